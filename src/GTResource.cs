/*
 * Single entry point for loading one asset bundle: each call makes a fresh record with no
 * dependencies and queues its load behind any earlier ones.
 */
using UnityEngine;


class GTResource
{
    private static GTResource mInstance;
    private GTResource()
    { 
        
    }
    public static GTResource GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new GTResource();
        }
        return mInstance;
    }


    public void LoadResouce(string assetName, System.Action<ABResource> action)
    {
        ABResource keyResource = new ABResource(assetName);
        if (keyResource != null)
        {
            LoadTask tsk = new LoadTask(keyResource);
            // The action is called without a null check once the load ends, whether it succeeded
            // or not, and receives the record so it can inspect IsLoadDone or MainObj.
            tsk.FinishedEvent += () =>
            {
                action(keyResource);
            };

            Sheduler.GetInstance().EnqueueJob(tsk);
        }
    }
}

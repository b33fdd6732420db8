/*
 * Pairs one record with a completion event; RunTask runs the record's Load coroutine on the shared
 * host and raises the event when it ends, including after a failed load.
 */
using System;


class LoadTask
{
    public ABResource Info;

    public LoadTask(ABResource info)
    {
        Info = info;
    }
    public event Action FinishedEvent;

    public void RunTask()
    {
        CoroutineManager.GetInstance().StartCoroutine(Info.Load(() =>
        {
            if (FinishedEvent != null)
            {
                FinishedEvent();
            }
        }));
    }
}

/*
 * Runs queued load tasks one at a time and starts the next only when the previous one raises its
 * finished event.
 */
using System.Collections;
using System.Collections.Generic;


class Sheduler
{
    Queue<LoadTask> mQueue;
    private static Sheduler mInstance;

    private Sheduler()
    {
        mQueue = new Queue<LoadTask>();
    }
    public static Sheduler GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new Sheduler();
        }
        return mInstance;
    }

    private bool mRunning = false;

    public void EnqueueJob(LoadTask loadTask)
    {
	    mQueue.Enqueue(loadTask);

	    // mRunning is set just after the first task starts. This works because Load always yields
	    // before calling back, so the finish handler cannot run in between.
	    if (mRunning == false)
	    {
            NotifyPendingWork();
            mRunning = true;
	    }
    }
    void NotifyPendingWork()
    {
        LoadTask tsk = mQueue.Dequeue();
        tsk.FinishedEvent += () =>
        {
            // Each finished task pulls the next one, so the queue drains in order; once it is
            // empty, the next EnqueueJob starts the chain again.
            if (mQueue.Count > 0)
            {
                NotifyPendingWork();
            }
            else
            {
                mRunning = false;
            }
        };
        tsk.RunTask();
    }
}

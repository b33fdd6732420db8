/*
 * Base component for long-lived logic objects. InstanceLogic creates each one as a named child of
 * a shared "GroupLogic" object, and ClearLogic later destroys those children by name. Each
 * instance registers for notifications in Start. It also turns frame time into a once-per-interval
 * tick that subclasses receive through OnDeltaUpdate.
 */
using UnityEngine;

public class GTLogic : MonoBehaviour
{
    public bool DebugLogSwitch;
    /// <summary>
    /// Parent of every logic object, created by the first InstanceLogic call; until then ClearLogic
    /// does nothing.
    /// </summary>
    protected static Transform mParentLogic;
    private int mLocalCount;
    private float mLocalTimeCount;
    public bool IgnoreTimeScale = true;
    /// <summary>
    /// Tick interval in seconds; it is one by default and is changed through ModifyDeltaUpdateTime.
    /// </summary>
    private float mDeltaUpdateTime = 1f;

    public static void ClearLogic(bool all)
    {
        if (mParentLogic == null)
            return;
        // Only a full clear removes anything.
        if (!all)
            return;

        // Destroy is deferred to the end of the frame, so childCount and the child indices stay
        // stable while this loop runs.
        for (int i = 0; i < mParentLogic.childCount; i++)
        {
            Transform child = mParentLogic.GetChild(i);
            string childName = child.gameObject.name;
            // Children are matched by object name, which InstanceLogic sets from the component
            // type, so only the login logic survives a full clear.
            if (childName == typeof(HRLogicLogin).Name)
            {
                // the login logic stays alive
            }
            else if (childName == typeof(HRLogicRole).Name)
            {
                Destroy(child.gameObject);
            }
            else if (childName == typeof(HRLogicCombat).Name)
            {
                Destroy(child.gameObject);
            }
            else
            {
                Destroy(child.gameObject);
            }
        }
    }

    public static T InstanceLogic<T>() where T : GTLogic
    {
        lock (typeof(T))
        {
            GameObject obj = new GameObject();
            if (mParentLogic == null)
            {
                GameObject group = new GameObject("GroupLogic");
                if (group != null)
                {
                    mParentLogic = group.transform;
                }
            }
            obj.transform.parent = mParentLogic;
            // This name is what ClearLogic compares against when it decides which children to
            // keep.
            obj.name = NGUITools.GetTypeName<T>();
            return obj.AddComponent<T>();
        }
    }

    void Start()
    {
        RegesterNotification();
    }

    public void ModifyDeltaUpdateTime(float deltaTime)
    {
        mDeltaUpdateTime = deltaTime;
    }

    void Update()
    {
        float delta = IgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        mLocalTimeCount += delta;
        // At most one tick fires per frame and the overshoot is kept. With a 1 second interval, a
        // total of 1.3 fires tick 1 and leaves 0.3; a total of 3.5 leaves 2.5 and fires again on
        // the next frame.
        if (mLocalTimeCount > mDeltaUpdateTime)
        {
            mLocalTimeCount = mLocalTimeCount - mDeltaUpdateTime;
            mLocalCount++;
            DeltaUpdate(mLocalCount);
        }
    }

    void LogicClearData(Notification ev)
    {
    }

    void RegesterNotification()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "LogicClearData");
        // Subclasses add their own registrations after the shared one.
        OnRegesterNotification();
    }

    void DeltaUpdate(int sec)
    {
        OnDeltaUpdate(sec);
    }

    protected virtual void OnClearData()
    {
    }

    protected virtual void OnRegesterNotification()
    {
    }

    protected virtual void OnDeltaUpdate(int sec)
    {
    }

    public void SetEnable(bool enable)
    {
        enabled = enable;
    }
}

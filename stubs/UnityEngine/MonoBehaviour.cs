// Stand-in for the Unity engine: MonoBehaviour (message methods, Invoke, coroutines) and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted, mLive;
        internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();
        readonly List<InvokeEntry> mInvokes = new List<InvokeEntry>();

        class InvokeEntry
        {
            public string method;
            public float time, rate;
        }

        internal void Wake()
        {
            if (!mAwoken)
            {
                mAwoken = true;
                Call(MessageCache.Awake);
            }
            if (mEnabled && !mDestroyed && gameObject.activeInHierarchy) Enable();
        }
        internal void Enable() { if (!mLive) { mLive = true; Call(MessageCache.OnEnable); } }
        internal void Disable() { if (mLive) { mLive = false; Call(MessageCache.OnDisable); } }

        internal void Teardown()
        {
            if (mDestroyed) return;
            Disable();
            StopAllCoroutines();
            mInvokes.Clear();
            if (mAwoken) Call(MessageCache.OnDestroy);
            mDestroyed = true;
        }

        internal void Call(string message)
        {
            MethodInfo m = MessageCache.Find(GetType(), message);
            if (m != null) Run(m, null);
        }
        internal void Call(string message, object arg)
        {
            MethodInfo m = MessageCache.Find(GetType(), message, arg);
            if (m != null) Run(m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
        internal void Run(MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(this, args) is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = MessageCache.Find(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            return Begin(routine, methodName);
        }
        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (mDestroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            mCoroutines.Add(c);
            c.Step();
            if (!c.mDone) EngineLoop.sCoroutines.Add(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine) { StopWhere(c => c.mRoot == routine); }
        public void StopCoroutine(Coroutine routine) { StopWhere(c => c == routine); }
        public void StopCoroutine(string methodName) { StopWhere(c => c.mMethodName == methodName); }
        public void StopAllCoroutines() { StopWhere(c => true); }
        void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in mCoroutines.ToArray())
                if (match(c)) c.Finish();
        }

        public void Invoke(string methodName, float time) { mInvokes.Add(new InvokeEntry { method = methodName, time = Time.time + time, rate = -1f }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { mInvokes.Add(new InvokeEntry { method = methodName, time = Time.time + time, rate = repeatRate }); }
        public void CancelInvoke() { mInvokes.Clear(); }
        public void CancelInvoke(string methodName) { mInvokes.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking() { return mInvokes.Count > 0; }
        public bool IsInvoking(string methodName) { return mInvokes.Exists(i => i.method == methodName); }

        internal void RunInvokes()
        {
            if (mInvokes.Count == 0) return;
            foreach (InvokeEntry i in mInvokes.ToArray())
            {
                if (i.time > Time.time || !mInvokes.Contains(i) || mDestroyed) continue;
                if (i.rate > 0f) i.time += i.rate; else mInvokes.Remove(i);
                MethodInfo m = MessageCache.Find(GetType(), i.method);
                if (m != null) Run(m, null);
                else Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + i.method + " couldn't be called.");
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        internal readonly IEnumerator mRoot;
        internal readonly string mMethodName;
        readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal bool mDone;
        object mWait;
        int mFrame;
        float mUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            mOwner = owner;
            mRoot = routine;
            mMethodName = methodName;
            mStack.Push(routine);
        }

        internal void Finish()
        {
            mDone = true;
            mOwner.mCoroutines.Remove(this);
        }

        // Whether what the coroutine waits for has come, in the normal (false) or end-of-frame (true) phase.
        internal bool Ready(bool endOfFrame)
        {
            if (mWait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || mFrame >= Time.frameCount) return false;
            switch (mWait)
            {
                case WaitForSeconds _: return Time.time >= mUntil;
                case Coroutine c: return c.mDone;
                case WWW w: return w.isDone;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal void Step()
        {
            while (!mDone)
            {
                IEnumerator top = mStack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (mDone) return;
                if (!moved)
                {
                    mStack.Pop();
                    if (mStack.Count == 0) { Finish(); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { mStack.Push(nested); continue; }
                mWait = current;
                mFrame = Time.frameCount;
                if (current is WaitForSeconds s) mUntil = Time.time + s.mSeconds;
                return;
            }
        }
    }

    // The host's frame loop: the start calls RunFrame once per frame.
    public static class EngineLoop
    {
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static readonly List<Object> sDestroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> sDelayedDestroy = new List<KeyValuePair<float, Object>>();

        public static bool QuitRequested { get; internal set; }

        internal static void Register(MonoBehaviour mb) { sBehaviours.Add(mb); }

        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            RunStarts();
            // FixedUpdate runs exactly once per frame whatever deltaTime is. Unity calls it zero
            // or more times per frame on its fixed timestep.
            Each(MessageCache.FixedUpdate);
            RunStarts();
            Each(MessageCache.Update);
            foreach (MonoBehaviour mb in sBehaviours.ToArray()) if (!mb.mDestroyed) mb.RunInvokes();
            ResumeCoroutines(false);
            RunStarts();
            Each(MessageCache.LateUpdate);
            // OnGUI is sent once per frame here, with no GUI event built for it. Unity calls OnGUI
            // once for each GUI event, which can be several times a frame.
            Each("OnGUI");
            ResumeCoroutines(true);
            RunDestroys();
            sBehaviours.RemoveAll(mb => mb.mDestroyed);
            GameObject.sLive.RemoveAll(go => go.mDestroyed);
            Input.EndFrame();
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour mb in sBehaviours.ToArray())
                {
                    if (mb.mStarted || !mb.mAwoken || mb.mDestroyed || !mb.mEnabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.mStarted = true;
                    again = true;
                    mb.Call(MessageCache.Start);
                }
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in sBehaviours.ToArray())
            {
                if (!mb.mStarted || mb.mDestroyed || !mb.mEnabled || !mb.gameObject.activeInHierarchy) continue;
                mb.Call(message);
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
                if (!c.mDone && c.Ready(endOfFrame)) c.Step();
            sCoroutines.RemoveAll(c => c.mDone);
        }

        static void RunDestroys()
        {
            for (int i = sDelayedDestroy.Count - 1; i >= 0; i--)
                if (sDelayedDestroy[i].Key <= Time.time)
                {
                    Object o = sDelayedDestroy[i].Value;
                    sDelayedDestroy.RemoveAt(i);
                    if (o) sDestroyQueue.Add(o);
                }
            while (sDestroyQueue.Count > 0)
            {
                Object[] batch = sDestroyQueue.ToArray();
                sDestroyQueue.Clear();
                foreach (Object o in batch) if (o) o.DestroyNow();
            }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in sBehaviours.ToArray())
                if (!mb.mDestroyed && mb.mAwoken) mb.Call(message, arg);
        }

        public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }
        public static void ApplicationFocus(bool focused) { SendToAll("OnApplicationFocus", focused); }

        // Destroys every object and starts Time, Input and PlayerPrefs afresh.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.sLive.ToArray())
                if (go && go.transform.parent == null) go.DestroyNow();
            GameObject.sLive.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sDestroyQueue.Clear();
            sDelayedDestroy.Clear();
            QuitRequested = false;
            Time.ResetTime();
            PlayerPrefs.ResetCache();
            Input.ResetState();
        }
    }
}

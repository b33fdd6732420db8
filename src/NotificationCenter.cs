using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What an observer's method receives: who posted, under which name, and the payload.
/// </summary>
public class Notification
{
    public object sender;
    public string name;
    public object data;

    public Notification(object aSender, string aName) : this(aSender, aName, null)
    {
    }

    public Notification(object aSender, string aName, object aData)
    {
        sender = aSender;
        name = aName;
        data = aData;
    }
}

/// <summary>
/// Name-based message bus. PostNotification calls, on every observer added under that name, the
/// method of the same name (public or not, declared on its class or a base class) that takes one
/// Notification, or else one that takes nothing. Observers without such a method are skipped, and
/// destroyed Unity objects are skipped and dropped. Delivery works on a copy of the observer list,
/// so observers may be added while a post is being delivered; they get the next post.
/// </summary>
public class NotificationCenter
{
    private static NotificationCenter mDefaultCenter = null;

    private Dictionary<string, List<object>> mObservers = new Dictionary<string, List<object>>();
    private Dictionary<Type, Dictionary<string, MethodInfo>> mMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
    private object mLock = new object();

    public static NotificationCenter DefaultCenter()
    {
        if (mDefaultCenter == null)
        {
            mDefaultCenter = new NotificationCenter();
        }
        return mDefaultCenter;
    }

    /// <summary>
    /// Adding the same observer twice under one name keeps one entry.
    /// </summary>
    public void AddObserver(object observer, string name)
    {
        if (observer == null || string.IsNullOrEmpty(name))
        {
            return;
        }
        lock (mLock)
        {
            List<object> list;
            if (!mObservers.TryGetValue(name, out list))
            {
                list = new List<object>();
                mObservers.Add(name, list);
            }
            list.RemoveAll(IsDestroyed);
            if (!list.Exists(o => ReferenceEquals(o, observer)))
            {
                list.Add(observer);
            }
        }
    }

    public void PostNotification(object aSender, string aName)
    {
        PostNotification(aSender, aName, null);
    }

    /// <summary>
    /// A null or empty name (a caller with no reply function set) is logged and delivers nothing.
    /// </summary>
    public void PostNotification(object aSender, string aName, object aData)
    {
        if (string.IsNullOrEmpty(aName))
        {
            Debug.LogWarning("NotificationCenter:PostNotification without a name");
            return;
        }
        object[] observers;
        lock (mLock)
        {
            List<object> list;
            if (!mObservers.TryGetValue(aName, out list) || list.Count == 0)
            {
                return;
            }
            observers = list.ToArray();
        }
        Notification notification = new Notification(aSender, aName, aData);
        bool haveDestroyed = false;
        for (int i = 0; i < observers.Length; i++)
        {
            object observer = observers[i];
            // Checked just before each call, since an earlier observer may have destroyed it.
            if (IsDestroyed(observer))
            {
                haveDestroyed = true;
                continue;
            }
            MethodInfo method = GetMethod(observer.GetType(), aName);
            if (method == null)
            {
                continue;
            }
            try
            {
                method.Invoke(observer, method.GetParameters().Length == 1 ? new object[] { notification } : null);
            }
            catch (TargetInvocationException e)
            {
                // As with Unity's messages, a failing observer is logged and the others still run.
                Debug.LogException(e.InnerException ?? e);
            }
        }
        if (haveDestroyed)
        {
            lock (mLock)
            {
                List<object> list;
                if (mObservers.TryGetValue(aName, out list))
                {
                    list.RemoveAll(IsDestroyed);
                }
            }
        }
    }

    private static bool IsDestroyed(object observer)
    {
        UnityEngine.Object unityObject = observer as UnityEngine.Object;
        return !ReferenceEquals(unityObject, null) && unityObject == null;
    }

    private MethodInfo GetMethod(Type type, string name)
    {
        lock (mLock)
        {
            Dictionary<string, MethodInfo> byName;
            if (!mMethods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                mMethods.Add(type, byName);
            }
            MethodInfo method;
            if (!byName.TryGetValue(name, out method))
            {
                method = FindMethod(type, name);
                byName.Add(name, method);
            }
            return method;
        }
    }

    /// <summary>
    /// The most derived class that declares the name wins; there a Notification parameter is
    /// preferred to none. Methods with other parameters are not called.
    /// </summary>
    private static MethodInfo FindMethod(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            MethodInfo noParameter = null;
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != name || m.IsGenericMethodDefinition)
                {
                    continue;
                }
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(typeof(Notification)))
                {
                    return m;
                }
                if (parameters.Length == 0 && noParameter == null)
                {
                    noParameter = m;
                }
            }
            if (noParameter != null)
            {
                return noParameter;
            }
        }
        return null;
    }
}

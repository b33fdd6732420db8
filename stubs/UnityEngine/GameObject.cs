// Stand-in for the Unity engine: GameObject, the registry of live objects, message sending and Instantiate's copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every object in the scene, in creation order; destroyed ones are dropped at the end of each frame.
        internal static readonly List<GameObject> sLive = new List<GameObject>();

        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mInScene;
        readonly Transform mTransform;
        string mTag = "Untagged";

        // Stands for art this repository lacks: Find and GetComponent answer with blank parts made on demand.
        public bool isPlaceholder;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            mInScene = inScene;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (inScene) sLive.Add(this);
        }

        internal void EnterScene()
        {
            mInScene = true;
            sLive.Add(this);
            foreach (Transform child in mTransform.mChildren) child.mGameObject.EnterScene();
        }

        internal static GameObject CreatePlaceholder(string name, bool inScene)
        {
            return new GameObject(name, inScene) { isPlaceholder = true };
        }

        // A prefab whose art is missing: a placeholder with one blank child, since callers test childCount before Find.
        internal static GameObject CreatePrefabPlaceholder(string name)
        {
            GameObject go = CreatePlaceholder(name, false);
            CreatePlaceholder("(placeholder)", false).transform.SetParentRaw(go.transform);
            AddLayout(go, name);
            return go;
        }

        // A prefab's view in its plainest form, where one ships: Assets/Layouts/<prefab name>.txt, one
        // object a line, indented two spaces a level below the prefab's root, with the components it
        // holds after a colon ("LabelName: UILabel"), each with the values its inspector would give
        // it in brackets. The objects are blank placeholders like the rest, but for one whose list ends
        // with "only" ("LabelName: UILabel only"): it holds just those, as the prefab's object would.
        // One marked "inactive" ("Item: inactive") starts inactive, as a prefab's row template does.
        static void AddLayout(GameObject root, string name)
        {
            string file = System.IO.Path.Combine(Application.dataPath, "Layouts", name + ".txt");
            if (!System.IO.File.Exists(file)) return;
            List<Transform> parents = new List<Transform> { root.transform };
            List<Action> links = new List<Action>();
            foreach (string raw in System.IO.File.ReadAllLines(file))
            {
                string line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string[] parts = line.Trim().Split(new[] { ':' }, 2);
                GameObject go = CreatePlaceholder(parts[0].Trim(), false);
                go.transform.SetParentRaw(parents[Math.Min(depth, parents.Count - 1)]);
                parents.RemoveRange(Math.Min(depth + 1, parents.Count), parents.Count - Math.Min(depth + 1, parents.Count));
                parents.Add(go.transform);
                if (parts.Length < 2) continue;
                if (parts[1].Trim() == "inactive") { go.mActiveSelf = false; continue; }
                if (parts[1].EndsWith(" only"))
                {
                    go.isPlaceholder = false;
                    parts[1] = parts[1].Substring(0, parts[1].Length - 5);
                }
                foreach (string entry in parts[1].Split(','))
                {
                    // A component's inspector values follow its name: "SelfEquipment(EquipType=2 Index=1)".
                    string[] typeAndValues = entry.Split('(');
                    Type type = FindType(typeAndValues[0].Trim());
                    if (type == null) { Debug.LogWarning("Layout " + name + ": no component " + entry.Trim()); continue; }
                    Component c = go.AddComponent(type);
                    if (typeAndValues.Length > 1)
                    {
                        foreach (string pair in typeAndValues[1].TrimEnd(')').Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            SetValue(c, pair.Split('=')[0], pair.Substring(pair.IndexOf('=') + 1), links);
                        }
                    }
                }
            }
            foreach (Action link in links) link();
        }

        static void SetValue(Component c, string member, string text, List<Action> links)
        {
            System.Reflection.FieldInfo field = c.GetType().GetField(member, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            System.Reflection.PropertyInfo property = field == null ? c.GetType().GetProperty(member) : null;
            Type type = field != null ? field.FieldType : property != null ? property.PropertyType : null;
            if (type == null) { Debug.LogWarning("Layout: " + c.GetType().Name + " has no " + member); return; }
            // A reference to another object of the view is its path below the component's object
            // ("mPortrait=Portrait"), set once the whole view is made.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (links != null) { links.Add(() => SetValue(c, member, text, null)); return; }
                Transform t = c.transform.Find(text);
                object target = t == null ? null : type == typeof(GameObject) ? t.gameObject : (object)t.GetComponent(type);
                if (field != null) field.SetValue(c, target); else property.SetValue(c, target);
                return;
            }
            // A vector is written with its parts joined by ";": "localPosition=-250;80;0". Art the inspector names
            // ("mainTexture=card_back") isn't in this repository: a blank placeholder of that name.
            string[] v = text.Split(';');
            object value = typeof(Object).IsAssignableFrom(type) ? Resources.Placeholder(type, text) : type.IsEnum ? Enum.Parse(type, text) : type == typeof(Vector3) ? new Vector3(float.Parse(v[0], System.Globalization.CultureInfo.InvariantCulture),
                float.Parse(v[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(v[2], System.Globalization.CultureInfo.InvariantCulture))
                : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
            if (field != null) field.SetValue(c, value); else property.SetValue(c, value);
        }

        static Type FindType(string typeName)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(typeName) ?? a.GetType("UnityEngine." + typeName);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any number is kept here, and tag below takes any name. Unity logs an error for a layer
        /// outside 0 to 31 and throws for a tag that is not defined in the project.
        /// </summary>
        public int layer { get; set; }
        public string tag { get { return mTag; } set { mTag = value; } }

        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!mInScene || mDestroyed) return false;
                for (Transform t = mTransform; t != null; t = t.mParent)
                    if (!t.mGameObject.mActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value || mDestroyed) return;
            bool parentActive = mTransform.mParent == null ? mInScene : mTransform.mParent.gameObject.activeInHierarchy;
            if (!parentActive) { mActiveSelf = value; return; }
            if (value)
            {
                mActiveSelf = true;
                Activate(this);
            }
            else
            {
                mActiveSelf = false;
                Deactivate(this, true);
            }
        }

        // Awake (first time) and OnEnable for every script below go that has just become active.
        internal static void Activate(GameObject go)
        {
            if (!go.mActiveSelf || go.mDestroyed) return;
            foreach (Component c in go.mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed && go.activeInHierarchy) mb.Wake();
            foreach (Transform child in go.mTransform.mChildren.ToArray())
                if (go.activeInHierarchy) Activate(child.mGameObject);
        }

        internal static void Deactivate(GameObject go, bool root)
        {
            if (!root && !go.mActiveSelf) return;
            foreach (Transform child in go.mTransform.mChildren.ToArray()) Deactivate(child.mGameObject, false);
            foreach (Component c in go.mComponents.ToArray())
                if (c is MonoBehaviour mb && mb.mAwoken && !mb.mDestroyed)
                {
                    mb.StopAllCoroutines();
                    mb.Disable();
                }
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return mTransform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null && !t.IsAbstract) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (c is MonoBehaviour mb)
            {
                EngineLoop.Register(mb);
                if (activeInHierarchy) mb.Wake();
            }
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component Lookup(Type type)
        {
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c)) return c;
            // On a placeholder, asking for a missing concrete component adds one and returns it.
            // Unity's GetComponent never adds a component and gives null.
            if (isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }
        public Component GetComponent(Type type) { return Lookup(type); }
        public T GetComponent<T>() { object c = Lookup(typeof(T)); return c is T t ? t : default(T); }
        public T[] GetComponents<T>() { return mComponents.OfType<T>().ToArray(); }

        IEnumerable<GameObject> Below(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && mInScene) yield break;
            yield return this;
            foreach (Transform child in mTransform.mChildren.ToArray())
                foreach (GameObject g in child.mGameObject.Below(includeInactive)) yield return g;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            object c = GetComponentInChildren(typeof(T), includeInactive);
            return c is T t ? t : default(T);
        }
        Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject g in Below(includeInactive))
                foreach (Component c in g.mComponents)
                    if (type.IsInstanceOfType(c)) return c;
            // Likewise, a placeholder gets the missing component on itself rather than on a child,
            // where Unity's search gives null.
            if (isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Below(includeInactive).SelectMany(g => g.mComponents.OfType<T>()).ToArray();
        }
        public T GetComponentInParent<T>() { object c = GetComponentInParent(typeof(T)); return c is T t ? t : default(T); }
        Component GetComponentInParent(Type type)
        {
            for (Transform t = mTransform; t != null; t = t.mParent)
                foreach (Component c in t.mGameObject.mComponents)
                    if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in sLive.ToArray())
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (rootOnly && go.mTransform.mParent != null)) continue;
                if (parts.Length == 1) return go;
                Transform t = go.mTransform.FindPath(parts, 1, false);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (GameObject g in Below(false).ToArray()) any |= g.Deliver(methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = mTransform; t != null; t = t.mParent) any |= t.mGameObject.Deliver(methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // Calls methodName on every script of this object, as Unity does (any access, no or one argument).
        bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in mComponents.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.mDestroyed) continue;
                MethodInfo m = MessageCache.Find(c.GetType(), methodName, value);
                if (m == null) continue;
                any = true;
                ParameterInfo[] ps = m.GetParameters();
                mb.Run(m, ps.Length == 0 ? null : new[] { value });
            }
            return any;
        }

        internal override void DestroyNow()
        {
            if (mDestroyed) return;
            bool wasActive = activeInHierarchy;
            if (wasActive) Deactivate(this, true);
            DestroyTree();
            mTransform.SetParentRaw(null);
        }
        void DestroyTree()
        {
            foreach (Transform child in mTransform.mChildren.ToArray()) child.mGameObject.DestroyTree();
            foreach (Component c in mComponents.ToArray())
            {
                if (c is MonoBehaviour mb) mb.Teardown();
                c.mDestroyed = true;
            }
            mDestroyed = true;
        }
    }

    // Message methods found by reflection, cached per type.
    internal static class MessageCache
    {
        internal const string Awake = "Awake", Start = "Start", Update = "Update", LateUpdate = "LateUpdate", FixedUpdate = "FixedUpdate",
            OnEnable = "OnEnable", OnDisable = "OnDisable", OnDestroy = "OnDestroy";
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo[]> sCache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] All(Type type, string name)
        {
            lock (sCache)
            {
                if (sCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                            list.Add(m);
                found = list.ToArray();
                sCache[(type, name)] = found;
                return found;
            }
        }
        internal static MethodInfo Find(Type type, string name)
        {
            foreach (MethodInfo m in All(type, name)) if (m.GetParameters().Length == 0) return m;
            return null;
        }
        internal static MethodInfo Find(Type type, string name, object arg)
        {
            MethodInfo any = null;
            foreach (MethodInfo m in All(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                if (ps.Length == 0 && any == null) any = m;
            }
            return any;
        }
        internal static bool Has(Type type, string name) { return Find(type, name) != null; }
    }

    // Instantiate: copies a GameObject tree (or the tree holding a component) with its components' fields,
    // pointing references into the copied tree at the copies.
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            lock (sFields)
            {
                if (sFields.TryGetValue(type, out FieldInfo[] found)) return found;
                List<FieldInfo> list = new List<FieldInfo>();
                // Private fields are copied whether they are marked [SerializeField] or not.
                // Unity's Instantiate copies only public fields and those marked [SerializeField],
                // so the others keep what the copy's initializers gave them.
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Flags))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
                found = list.ToArray();
                sFields[type] = found;
                return found;
            }
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject go) return CloneTree(go, parent);
            if (original is Component c) return CloneTree(c.gameObject, parent).mComponents[c.gameObject.mComponents.IndexOf(c)];
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            // A new blank instance of the same type, with only its name set. Unity's Instantiate
            // copies the object's data, such as a material's properties.
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObjects(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            copy.mActiveSelf = false;
            if (parent != null) copy.transform.SetParentRaw(parent);
            else if (original.transform.mParent != null)
            {
                copy.transform.mLocalPosition = original.transform.position;
                copy.transform.mLocalRotation = original.transform.rotation;
            }
            copy.SetActive(original.mActiveSelf);
            return copy;
        }

        static GameObject CopyObjects(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, true) { isPlaceholder = src.isPlaceholder, layer = src.layer, tag = src.tag };
            dst.mActiveSelf = src.mActiveSelf;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            dt.mLocalPosition = st.mLocalPosition; dt.mLocalRotation = st.mLocalRotation; dt.mLocalScale = st.mLocalScale;
            map[st] = dt;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.mGameObject = dst;
                if (c is Behaviour b) ((Behaviour)n).mEnabled = b.mEnabled;
                dst.mComponents.Add(n);
                map[c] = n;
                if (n is MonoBehaviour mb) EngineLoop.Register(mb);
            }
            foreach (Transform child in st.mChildren)
            {
                GameObject cc = CopyObjects(child.mGameObject, map);
                cc.transform.mParent = dt;
                dt.mChildren.Add(cc.transform);
            }
            return dst;
        }

        // Values Unity would not serialize (dictionaries, plain classes) keep what the copy's constructor gave them.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object value = f.GetValue(src);
                if (value == null || value is string || value is Object || value is Array || value.GetType().IsValueType || IsList(value)
                    || IsUserSerializable(value.GetType()) || value.GetType().Namespace == "UnityEngine")
                    f.SetValue(dst, Remap(value, map));
            }
        }
        static bool IsUserSerializable(Type t) { return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"); }
        static bool IsList(object value) { return value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>); }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            // Arrays of primitive elements, such as int[] or float[], are handed over as they are,
            // so the original and the copy share one array. Unity gives the copy its own array.
            if (value is Array arr && !arr.GetType().GetElementType().IsPrimitive)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && IsList(value))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // An instance of a [Serializable] class, whether held in a field, a list or an array,
            // is returned as it is, so the original and the copy share one object. Unity's
            // Instantiate gives the copy its own copy of it.
            return value;
        }
    }
}

// Stand-in for the Unity engine: Transform, the hierarchy of objects with local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        internal Vector3 mLocalPosition = Vector3.zero;
        internal Quaternion mLocalRotation = Quaternion.identity;
        internal Vector3 mLocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
        public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { mLocalRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(mLocalPosition, mLocalRotation, mLocalScale);
                return mParent == null ? local : mParent.localToWorldMatrix * local;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
        public Vector3 TransformPoint(Vector3 position) { return localToWorldMatrix.MultiplyPoint3x4(position); }
        public Vector3 InverseTransformPoint(Vector3 position) { return worldToLocalMatrix.MultiplyPoint3x4(position); }

        public Transform parent { get { return mParent; } set { SetParent(value, true); } }
        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == mParent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = mParent == null ? Vector3.one : mParent.lossyScale;
                mLocalScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
            }
            bool isActive = go.activeInHierarchy;
            if (isActive && !wasActive) GameObject.Activate(go);
            else if (wasActive && !isActive) GameObject.Deactivate(go, true);
        }
        internal void SetParentRaw(Transform parent)
        {
            mParent?.mChildren.Remove(this);
            mParent = parent;
            if (parent != null)
            {
                parent.mChildren.Add(this);
                if (parent.gameObject.mInScene && !gameObject.mInScene) gameObject.EnterScene();
            }
        }

        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

        public Transform Find(string name) { return FindPath(name.Split('/'), 0, true); }
        public Transform FindChild(string name) { return Find(name); }

        // Walks a slash path of child names; below a placeholder, missing parts are made as blank placeholder children.
        internal Transform FindPath(string[] parts, int index, bool create)
        {
            if (index >= parts.Length) return this;
            if (parts[index].Length == 0) return FindPath(parts, index + 1, create);
            bool named = false;
            foreach (Transform child in mChildren)
                if (child.name == parts[index])
                {
                    Transform found = child.FindPath(parts, index + 1, create);
                    if (found != null) return found;
                    named = true;
                }
            // Unity's Find gives null for any missing name; only this stub, under a placeholder,
            // builds the missing parts.
            if (named || !create || !gameObject.isPlaceholder) return null;
            GameObject made = GameObject.CreatePlaceholder(parts[index], gameObject.mInScene);
            made.transform.SetParentRaw(this);
            // Like a placeholder prefab, it has one blank child, since callers test childCount before Find.
            GameObject.CreatePlaceholder("(placeholder)", gameObject.mInScene).transform.SetParentRaw(made.transform);
            if (made.activeInHierarchy) GameObject.Activate(made);
            return made.transform.FindPath(parts, index + 1, true);
        }
    }
}

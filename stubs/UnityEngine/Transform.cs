// Stand-in for the Unity engine: Transform and RectTransform (the object tree, local and world pose).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return (object)parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return (object)parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            // Multiplies the scales component by component and ignores any rotation on the way up.
            // Unity's lossyScale takes rotation into account, so under a rotated parent with
            // uneven scale the two give different values.
            get { return (object)parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
            return (object)parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 p = (object)parentT == null ? w : parentT.InverseTransformPoint(w);
            Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            if ((object)parentT != null) parentT.children.Remove(this);
            parentT = p;
            if ((object)p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (go.activeInHierarchy) Host.Wake();
            else Host.StopInactiveCoroutines();
        }

        public Transform root
        {
            get { Transform t = this; while ((object)t.parentT != null) t = t.parentT; return t; }
        }

        /// <summary>
        /// A root object always reports 0 here, and SetSiblingIndex does nothing for it; in Unity
        /// both work on the order of the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return (object)parentT == null ? 0 : parentT.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if ((object)parentT == null) return;
            List<Transform> list = parentT.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        // Finds a child by name or by path "a/b" (inactive ones too).
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (!c.go.destroyed && c.go.name == part) { next = c; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }

        // GetComponentInChildren: the first on an active object, depth first.
        internal T FirstInChildren<T>()
        {
            if (!go.activeInHierarchy) return default(T);
            foreach (Component c in go.components) if (!c.destroyed && c is T) return (T)(object)c;
            foreach (Transform ch in children)
            {
                if (ch.go.destroyed) continue;
                T r = ch.FirstInChildren<T>();
                if (r != null) return r;
            }
            return default(T);
        }

        // GetComponentsInChildren: those on active objects.
        internal void Collect<T>(List<T> list)
        {
            if (go.destroyed || !go.activeSelfFlag) return;
            foreach (Component c in go.components) if (!c.destroyed && c is T) list.Add((T)(object)c);
            foreach (Transform ch in children) ch.Collect(list);
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 size;

        /// <summary>
        /// Reads and writes localPosition's x and y as if the anchors sat at the parent's pivot;
        /// Unity measures it from the anchors' reference point instead.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 sizeDelta { get { return size; } set { size = value; } }
    }
}

// Stand-in for UnityEngine's Transform and RectTransform: a plain parent/child tree with local position, rotation and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> kids = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = new Vector3(1f, 1f, 1f);

        // Takes the place of another transform (AddComponent<RectTransform>).
        internal void Take(Transform o)
        {
            lp = o.lp; lr = o.lr; ls = o.ls; parentT = o.parentT; kids = o.kids;
            if (parentT is not null) parentT.kids[parentT.kids.IndexOf(o)] = this;
            foreach (var k in kids) k.parentT = this;
        }
        internal void Detach() { parentT?.kids.Remove(this); parentT = null; }

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => kids.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException, where Unity throws
        /// a UnityException.
        /// </summary>
        public Transform GetChild(int index) => kids[index];
        /// <summary>
        /// On a transform with no parent this does nothing, while Unity moves it to the end of the
        /// scene's root objects.
        /// </summary>
        public void SetAsLastSibling() { if (parentT is null) return; parentT.kids.Remove(this); parentT.kids.Add(this); }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, parentT)) return;
            for (var a = p; a is not null; a = a.parentT) if (ReferenceEquals(a, this)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            Detach();
            parentT = p;
            p?.kids.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                ls = p is null ? scale : Div(scale, p.lossyScale);
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.Refresh(gameObject);
        }

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => parentT is null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT is null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT is null ? lr : parentT.rotation * lr;
            set => lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lr * Vector3.Scale(ls, p) + lp;
            return parentT is null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 w) =>
            Div(Quaternion.Inverse(lr) * ((parentT is null ? w : parentT.InverseTransformPoint(w)) - lp), ls);

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
        void Turn(Quaternion q, Space s) { if (s == Space.Self) lr = lr * q; else rotation = q * rotation; }
    }

    // No layout: anchoredPosition is the local position's x and y.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        public Vector3 anchoredPosition3D { get => lp; set => lp = value; }
    }
}

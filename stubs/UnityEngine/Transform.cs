// Stand-in for the Unity engine API (Transform, RectTransform, Space): plain C#, no renderer, physics or window system.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    /// <summary>Local pose and parent chain; world values are computed through the parents (B21).</summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = new Vector3(1, 1, 1);
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }

        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.ToWorld(lp); }
            set { localPosition = parentT == null ? value : parentT.ToLocal(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        internal Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>A point of this transform's space in world space.</summary>
        internal Vector3 ToWorld(Vector3 p)
        {
            var w = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? w : parentT.ToWorld(w);
        }

        /// <summary>A world point in this transform's space.</summary>
        internal Vector3 ToLocal(Vector3 w)
        {
            var v = Quaternion.Inverse(lr) * ((parentT == null ? w : parentT.ToLocal(w)) - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Matrix4x4 localToWorldMatrix
        {
            get { var m = Matrix4x4.TRS(lp, lr, ls); return parentT == null ? m : parentT.localToWorldMatrix * m; }
        }

        // ---- hierarchy -----------------------------------------------------------------------

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>Keeps the world pose, or the local values when worldPositionStays is false; activation follows the new parent.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (p != null && p.go.template && !go.template) EngineLoop.Mark(go);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
                ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            go.Refresh();
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// This call and SetAsLastSibling do nothing without a parent, unlike Unity, which then
        /// reorders the object among the scene's root objects.
        /// </summary>
        public void SetAsFirstSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Insert(0, this); } }
        public void SetAsLastSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Add(this); } }

        /// <summary>The direct children, as a snapshot so they can be destroyed while enumerating.</summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // ---- moves ---------------------------------------------------------------------------

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
        public virtual void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z, Space.Self); }
        public void Rotate(float x, float y, float z) { Rotate(x, y, z, Space.Self); }
        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            var q = Quaternion.Euler(x, y, z);
            if (relativeTo == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    /// <summary>A UI transform without layout: anchoredPosition is the local x/y, the rect is centred on it (B22).</summary>
    public class RectTransform : Transform
    {
        internal Vector2 size = new Vector2(100, 100);

        public Vector2 anchoredPosition { get { return new Vector2(lp.x, lp.y); } set { lp = new Vector3(value.x, value.y, lp.z); } }
        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - size * 0.5f; }
            set { var max = offsetMax; size = max - value; anchoredPosition = (value + max) * 0.5f; }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + size * 0.5f; }
            set { var min = offsetMin; size = value - min; anchoredPosition = (min + value) * 0.5f; }
        }
        /// <summary>
        /// Always centred on the pivot, as if the pivot were (0.5, 0.5), unlike Unity, whose rect
        /// starts at minus the pivot times the size.
        /// </summary>
        public Rect rect { get { return new Rect(-size.x / 2, -size.y / 2, size.x, size.y); } }

        /// <summary>Moves anchoredPosition.</summary>
        public override void Translate(Vector3 translation, Space relativeTo) { lp += translation; }
    }
}

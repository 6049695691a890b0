// Stand-in of UnityEngine's Transform and RectTransform: hierarchy, sibling order, plain position composition.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Multiplies the scales along the chain component by component and ignores rotation, while
        /// Unity reads lossyScale from the world matrix, so the two can differ under rotated
        /// parents with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT == null ? inParent : parentT.TransformPoint(inParent);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentT == null ? p : parentT.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRot = localRot * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public int childCount => children.Count;
        [System.Obsolete("use childCount")]
        public int GetChildCount() => children.Count;
        /// <summary>
        /// An index out of range throws List's ArgumentOutOfRangeException here, where Unity throws
        /// a UnityException about the child being out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (!p) p = null;
            if (ReferenceEquals(p, parentT)) return;
            for (var t = p; t != null; t = t.parentT)
                if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: cannot parent " + name + " under its own child"); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (gameObject.live && wasActive != gameObject.activeInHierarchy) UnityHost.Refresh(gameObject);
        }
        public void SetSiblingIndex(int index)
        {
            // A transform with no parent keeps its place here, while Unity reorders root objects
            // in the scene.
            if (parentT == null) return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // "a/b/c": a path of direct children, inactive ones included.
        public Transform Find(string n)
        {
            if (n == null) return null;
            if (n == "") return this;
            int slash = n.IndexOf('/');
            string head = slash < 0 ? n : n.Substring(0, slash);
            foreach (var c in children)
            {
                if (c.name != head) continue;
                if (slash < 0) return c;
                var found = c.Find(n.Substring(slash + 1));
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Walks a copy of the child list taken when enumeration starts, so reparenting inside a
        /// foreach changes nothing mid-loop, while Unity's enumerator reads the live children by
        /// index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal virtual void CopyFrom(Transform src)
        {
            localPos = src.localPos; localRot = src.localRot; localScl = src.localScl;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // The anchored position is kept as the local position (no anchor layout in the stand-in).
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        Vector2 ParentSize => parentT is RectTransform p ? p.rect.size : Vector2.zero;
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta + Vector2.Scale(ParentSize, anchorMax - anchorMin);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 sd = sizeDelta;
            sd[i] = size - ParentSize[i] * (anchorMax[i] - anchorMin[i]);
            sizeDelta = sd;
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta; }
        }
    }
}

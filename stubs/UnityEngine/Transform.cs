// Engine stand-in (UnityEngine): Transform with parents and children, RectTransform (units are screen pixels).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Vector3 lp = Vector3.zero, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentRef == null ? lp : parentRef.TransformPoint(lp);
            set => lp = parentRef == null ? value : parentRef.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentRef == null ? lr : parentRef.rotation * lr;
            set => lr = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Scales are multiplied axis by axis without regard to rotation, so under a rotated parent
        /// the result differs from Unity's lossyScale, which accounts for that rotation.
        /// </summary>
        public Vector3 lossyScale => parentRef == null ? ls : Vector3.Scale(parentRef.lossyScale, ls);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = lp + lr * Vector3.Scale(ls, p);
            return parentRef == null ? local : parentRef.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentRef == null ? p : parentRef.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(lr) * (inParent - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Transform parent { get => parentRef; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentRef) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            AttachTo(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (gameObject != null && !gameObject.isAsset) Engine.Refresh(gameObject);
        }
        internal void AttachTo(Transform p)
        {
            parentRef?.children.Remove(this);
            parentRef = p;
            p?.children.Add(this);
        }
        internal void CopyPose(Transform t)
        {
            lp = t.lp; lr = t.lr; ls = t.ls;
            if (this is RectTransform r && t is RectTransform s) { r.sizeDelta = s.sizeDelta; r.pivot = s.pivot; }
        }
        internal void ReplaceWith(Transform t)
        {
            if (parentRef != null) parentRef.children[parentRef.children.IndexOf(this)] = t;
            t.parentRef = parentRef;
            foreach (Transform c in children) { c.parentRef = t; t.children.Add(c); }
            children.Clear();
            parentRef = null;
            destroyed = true;
        }

        public Transform root => parentRef == null ? this : parentRef.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    // Canvas units are screen pixels: a UI object's world position is its screen point (origin bottom-left).
    // anchoredPosition is the local position's x,y (anchors and pivot in the middle).
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition
        {
            get => new Vector2(lp.x, lp.y);
            set => lp = new Vector3(value.x, value.y, lp.z);
        }
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}

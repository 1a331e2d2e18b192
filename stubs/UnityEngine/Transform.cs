// Stand-in for Unity's UnityEngine.Transform (the engine is not here): the hierarchy with local and world position, rotation and scale; Find makes missing children on prefab-made objects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        private Vector3 localPositionValue = new Vector3(0f, 0f, 0f);
        private Quaternion localRotationValue = new Quaternion(0f, 0f, 0f, 1f);
        private Vector3 localScaleValue = new Vector3(1f, 1f, 1f);

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        /// <summary>
        /// Read-only in this stub; Unity's can also be set.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
            set { localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotationValue : Mul(parentTransform.rotation, localRotationValue); }
            set { localRotationValue = parentTransform == null ? value : Mul(Inverse(parentTransform.rotation), value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null)
                {
                    return localScaleValue;
                }
                // A product of the component scales that ignores rotation; Unity's lossy scale
                // also takes rotated parent scales into account.
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScaleValue.x, p.y * localScaleValue.y, p.z * localScaleValue.z);
            }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.destroyed)
            {
                p = null;
            }
            if (p == parentTransform || destroyed)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.RemoveRoot(gameObject);
            }
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
                Lifecycle.SetAsset(gameObject, p.gameObject.isAsset);
            }
            else if (!gameObject.isAsset)
            {
                Engine.AddRoot(gameObject);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
                localScaleValue = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
            }
            Lifecycle.RefreshTree(gameObject);
        }

        public Transform GetChild(int index)
        {
            // An object made from a blank prefab lacks the children the prefab held: they are made blank, as Find does.
            while (gameObject.fromPrefab && index >= children.Count)
            {
                GameObject child = new GameObject("GameObject", gameObject.isAsset, true);
                child.transform.SetParent(this, false);
            }
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform found = FindExisting(n);
            // Unlike Unity, which gives null for a path that is not there, an object made from a
            // prefab gets the missing children made blank along the path, and the last one is
            // returned.
            if (found == null && gameObject.fromPrefab && n != null)
            {
                found = this;
                foreach (string segment in n.Split('/'))
                {
                    if (segment.Length == 0)
                    {
                        continue;
                    }
                    Transform next = found.FindDirect(segment);
                    if (next == null)
                    {
                        GameObject child = new GameObject(segment, found.gameObject.isAsset, true);
                        child.transform.SetParent(found, false);
                        next = child.transform;
                    }
                    found = next;
                }
            }
            return found;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                if (t == p)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            if (parentTransform != null)
            {
                SetSiblingIndex(parentTransform.children.Count - 1);
            }
        }

        public void SetSiblingIndex(int index)
        {
            // A root is left where it is here, while Unity reorders it among the scene's root
            // objects.
            if (parentTransform == null)
            {
                return;
            }
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            index = Math.Max(0, Math.Min(index, list.Count));
            list.Insert(index, this);
        }

        public int GetSiblingIndex()
        {
            // Gives 0 for every root here; Unity gives a root's place among the scene's root
            // objects.
            return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotationValue = Mul(localRotationValue, Euler(xAngle, yAngle, zAngle));
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers.x, eulers.y, eulers.z);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 scaled = new Vector3(p.x * localScaleValue.x, p.y * localScaleValue.y, p.z * localScaleValue.z);
            Vector3 rotated = Rotate(localRotationValue, scaled);
            Vector3 local = new Vector3(rotated.x + localPositionValue.x, rotated.y + localPositionValue.y, rotated.z + localPositionValue.z);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 moved = new Vector3(local.x - localPositionValue.x, local.y - localPositionValue.y, local.z - localPositionValue.z);
            Vector3 rotated = Rotate(Inverse(localRotationValue), moved);
            return new Vector3(Div(rotated.x, localScaleValue.x), Div(rotated.y, localScaleValue.y), Div(rotated.z, localScaleValue.z));
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal Transform FindExisting(string n)
        {
            if (n == null)
            {
                return null;
            }
            Transform t = this;
            foreach (string segment in n.Split('/'))
            {
                if (segment.Length == 0)
                {
                    continue;
                }
                t = t.FindDirect(segment);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        private Transform FindDirect(string segment)
        {
            if (segment == "..")
            {
                return parentTransform;
            }
            foreach (Transform child in children)
            {
                if (!child.destroyed && child.gameObject.name == segment)
                {
                    return child;
                }
            }
            return null;
        }

        internal virtual void CopyValues(Transform other)
        {
            localPositionValue = other.localPositionValue;
            localRotationValue = other.localRotationValue;
            localScaleValue = other.localScaleValue;
        }

        internal void CopyFrom(Transform other)
        {
            parentTransform = other.parentTransform;
            children = other.children;
            CopyValues(other);
            if (parentTransform != null)
            {
                int index = parentTransform.children.IndexOf(other);
                if (index >= 0)
                {
                    parentTransform.children[index] = this;
                }
            }
            foreach (Transform child in children)
            {
                child.parentTransform = this;
            }
        }

        internal override void OnCloned()
        {
            parentTransform = null;
            children = new List<Transform>();
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        internal static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0f)
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            if (q.x == 0f && q.y == 0f && q.z == 0f)
            {
                return v;
            }
            float x = q.x * 2f, y = q.y * 2f, z = q.z * 2f;
            float xx = q.x * x, yy = q.y * y, zz = q.z * z;
            float xy = q.x * y, xz = q.x * z, yz = q.y * z;
            float wx = q.w * x, wy = q.w * y, wz = q.w * z;
            return new Vector3(
                (1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
        }

        // Unity's order: z, then x, then y (degrees).
        internal static Quaternion Euler(float x, float y, float z)
        {
            float d = (float)(Math.PI / 360.0);
            Quaternion qx = new Quaternion((float)Math.Sin(x * d), 0f, 0f, (float)Math.Cos(x * d));
            Quaternion qy = new Quaternion(0f, (float)Math.Sin(y * d), 0f, (float)Math.Cos(y * d));
            Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(z * d), (float)Math.Cos(z * d));
            return Mul(Mul(qy, qx), qz);
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        public Vector2 anchorMin { get; set; }

        public Vector2 anchorMax { get; set; }

        public Vector2 pivot { get; set; }

        internal RectTransform()
        {
            anchorMin = new Vector2(0.5f, 0.5f);
            anchorMax = new Vector2(0.5f, 0.5f);
            pivot = new Vector2(0.5f, 0.5f);
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        public Vector2 anchoredPosition
        {
            // Read straight from localPosition with no regard to the anchors or the parent's rect,
            // unlike Unity, which measures it from the anchors.
            get
            {
                Vector3 p = localPosition;
                return new Vector2(p.x, p.y);
            }
            set
            {
                Vector3 p = localPosition;
                localPosition = new Vector3(value.x, value.y, p.z);
            }
        }

        public Vector2 offsetMin
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x - sizeDeltaValue.x * pivot.x, a.y - sizeDeltaValue.y * pivot.y);
            }
            set
            {
                Vector2 current = offsetMin;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                sizeDeltaValue = new Vector2(sizeDeltaValue.x - dx, sizeDeltaValue.y - dy);
                Vector2 a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + dx * (1f - pivot.x), a.y + dy * (1f - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x + sizeDeltaValue.x * (1f - pivot.x), a.y + sizeDeltaValue.y * (1f - pivot.y));
            }
            set
            {
                Vector2 current = offsetMax;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                sizeDeltaValue = new Vector2(sizeDeltaValue.x + dx, sizeDeltaValue.y + dy);
                Vector2 a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + dx * pivot.x, a.y + dy * pivot.y);
            }
        }

        public Rect rect
        {
            get
            {
                // Sized by sizeDelta alone; Unity adds the span between the anchors in the
                // parent's rect, so stretched anchors give other sizes there.
                return new Rect(-pivot.x * sizeDeltaValue.x, -pivot.y * sizeDeltaValue.y, sizeDeltaValue.x, sizeDeltaValue.y);
            }
        }

        internal override void CopyValues(Transform other)
        {
            base.CopyValues(other);
            RectTransform r = other as RectTransform;
            if (r != null)
            {
                sizeDeltaValue = r.sizeDeltaValue;
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
            }
        }
    }
}

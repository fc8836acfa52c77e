// Stand-in for the engine's Transform: the parent and children of a GameObject and its position,
// rotation and scale. World values add the parents' local positions (no rotation or scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// worldPositionStays is ignored and the local values are kept, so with true the world
        /// position follows the new parent; Unity recomputes the local values so the world ones
        /// stay.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (_parent == newParent) return;
            GameObject go = gameObject;
            bool wasLive = go.IsLive, wasActive = go.activeInHierarchy;
            if (_parent != null) _parent._children.Remove(this);
            else EngineLoop.RemoveRoot(go);
            _parent = newParent;
            if (newParent != null) newParent._children.Add(this);
            else if (!go._isAsset) EngineLoop.AddRoot(go);
            if (go.IsLive && (!wasLive || wasActive != go.activeInHierarchy))
            {
                if (wasLive) EngineLoop.PropagateActivation(go, go.activeInHierarchy);
                else go.Activate();
            }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t._children)
                {
                    if (child.name == part) { next = child; break; }
                }
                // Unity gives null when no child has the name; under a placeholder this stub makes
                // the missing child instead.
                if (next == null && t.gameObject._placeholder) next = EngineLoop.CreatePlaceholder(part, t);
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        // Lookup that never makes a placeholder (used by GameObject.Find).
        internal Transform FindExisting(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t._children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal Transform FindDescendant(string name)
        {
            foreach (Transform child in _children)
            {
                if (child.name == name) return child;
                Transform t = child.FindDescendant(name);
                if (t != null) return t;
            }
            return null;
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            // The value is stored as the local rotation without removing the parent's rotation;
            // Unity sets the world rotation.
            set { localRotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }
    }
}

// Stand-in for the engine's built-in components that the code touches: colliders, renderers,
// cameras (an identity projection onto the screen) and legacy animation (clips that only keep
// their names and lengths).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return new Bounds(transform.position + center, size); }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                // Falls back to any camera when none is tagged MainCamera; Unity returns null
                // then.
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : Object.FindObjectOfType<Camera>();
            }
        }

        /// <summary>
        /// Shifts by the camera position and half the screen with no projection, unlike Unity.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position - transform.position + new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = WorldToScreenPoint(position);
            return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = position - new Vector3(Screen.width / 2f, Screen.height / 2f, 0f) + transform.position;
            return new Ray(origin, Vector3.forward);
        }
    }

    public class AnimationState
    {
        public string name;
        public float length = 1f;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        public string playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                // An unknown clip name makes a new state here; Unity returns null.
                if (!_states.TryGetValue(name, out state))
                {
                    state = new AnimationState { name = name };
                    _states[name] = state;
                }
                return state;
            }
        }

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public void Rewind()
        {
        }
    }
}

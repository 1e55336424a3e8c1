// Stand-in for the Unity engine: camera, raycasts, colliders, animator, renderers, audio and GUI textures.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera looking along +z from its transform.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        float halfWidth { get { return orthographicSize * pixelWidth / pixelHeight; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x + halfWidth) / (2 * halfWidth) * pixelWidth,
                (position.y - c.y + orthographicSize) / (2 * orthographicSize) * pixelHeight, position.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 c = transform.position;
            // Unity's ray starts on the near clip plane and follows the camera's rotation. This
            // ray starts at the camera's own z and always points along +z.
            return new Ray(new Vector3(c.x + (position.x / pixelWidth * 2 - 1) * halfWidth,
                c.y + (position.y / pixelHeight * 2 - 1) * orthographicSize, c.z), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray) { return Raycast(ray, out _); }

        /// <summary>The nearest box of an enabled BoxCollider on an active object that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            bool hit = false;
            foreach (GameObject go in Scene.objects)
            {
                // Only BoxCollider is tested, and its box is not rotated with the object. Unity's
                // Raycast tests every 3D collider in its true orientation.
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (!go.live || box == null || !box.enabled) continue;
                Vector3 scale = go.transform.localScale, center = go.transform.position + box.center;
                var half = new Vector3(Mathf.Abs(box.size.x * scale.x), Mathf.Abs(box.size.y * scale.y), Mathf.Abs(box.size.z * scale.z)) / 2;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = 0;
                bool missed = false;
                for (int i = 0; i < 3 && !missed; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i], lo = center[i] - half[i], hi = center[i] + half[i];
                    if (d == 0)
                    {
                        missed = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; axis = i; }
                    if (t2 < far) far = t2;
                }
                if (missed || near < 0 || near > far || (hit && near >= hitInfo.distance)) continue;
                float sign = ray.direction[axis] > 0 ? -1 : 1;
                hit = true;
                hitInfo.distance = near;
                hitInfo.point = ray.origin + ray.direction * near;
                hitInfo.normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
                hitInfo.collider = box;
            }
            return hit;
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>
    /// Collider2D and BoxCollider2D have no size, offset or trigger flag here, unlike Unity's.
    /// Contacts come only from messages the host sends.
    /// </summary>
    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    /// <summary>Parameters and current states only: with no controller asset the host sets a layer's state with Play.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        Dictionary<int, string> states = new Dictionary<int, string>();
        Dictionary<int, string> entryStates = new Dictionary<int, string>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool v) && v; }
        /// <summary>
        /// A trigger stays set until ResetTrigger is called, whereas Unity's Animator clears it
        /// when a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(states.TryGetValue(layerIndex, out string s) ? s : "");
        }

        /// <summary>Clears the parameters and returns every layer to its first state.</summary>
        public void Rebind()
        {
            parameters.Clear();
            states = new Dictionary<int, string>(entryStates);
        }

        /// <summary>Host side: the layer's current state; the first one played is the layer's entry state.</summary>
        public void Play(string stateName, int layer)
        {
            if (!entryStates.ContainsKey(layer)) entryStates[layer] = stateName;
            states[layer] = stateName;
        }

        internal override Component Clone()
        {
            Animator copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<string, bool>(parameters);
            copy.states = new Dictionary<int, string>(states);
            copy.entryStates = new Dictionary<int, string>(entryStates);
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state) { this.state = state; }

        public bool IsName(string name) { return state == name; }
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public int sortingOrder;
        public Material material;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// No sound is made and isPlaying stays true after Play. In Unity it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;

        public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
    }
}

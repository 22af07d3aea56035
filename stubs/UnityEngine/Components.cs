// Stand-in for the Unity engine's built-in components (camera, rigidbodies, colliders, renderers,
// light, text, audio) and Physics.Linecast: the data the scripts use, and the little the engine
// computes from it.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Host.Objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// Only an orthographic camera sitting at its position without rotation is modelled.
        /// Unity's conversion also applies the camera's rotation and, for a perspective camera, its
        /// projection.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2f * HalfWidth) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2f * HalfWidth, c.y + (v.y - 0.5f) * 2f * orthographicSize, c.z + v.z);
        }
    }

    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

    public class Rigidbody2D : Component
    {
        public RigidbodyInterpolation2D interpolation;

        /// <summary>
        /// Read-only here and read straight from the transform. Unity's Rigidbody2D.position can
        /// also be set to move the body.
        /// </summary>
        public Vector2 position { get { return transform.position; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        /// <summary>
        /// Write-only here. Unity's rotation can also be read.
        /// </summary>
        public Quaternion rotation { set { transform.rotation = value; } }
    }

    public class Collider : Behaviour { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal bool Holds(Vector3 point) { return Vector3.Distance(point, transform.position) <= radius; }
    }

    public static class Physics
    {
        /// <summary>
        /// True when the segment crosses a sphere collider on a layer in the mask; as in the engine, one
        /// that holds the start point is not hit.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0))
            {
                // Only SphereColliders are tested. Unity's Linecast hits any collider type on the
                // masked layers.
                foreach (SphereCollider sphere in go.Components.OfType<SphereCollider>().Where(s => s.enabled && !s.Holds(start)))
                {
                    Vector3 segment = end - start;
                    float t = Mathf.Clamp(Vector3.Dot(sphere.transform.position - start, segment) / Mathf.Clamp(Vector3.SqrMagnitude(segment), 1e-6f, float.MaxValue), 0f, 1f);
                    if (sphere.Holds(start + segment * t)) return true;
                }
            }
            return false;
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 a = transform.position, b = other.transform.position;
            // The test ignores collider offset, rotation and transform scale. Unity's 2D physics
            // takes all of them into account.
            return Mathf.Abs(a.x - b.x) * 2f < size.x + other.size.x && Mathf.Abs(a.y - b.y) * 2f < size.y + other.size.y;
        }
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class Light : Behaviour
    {
        public float range = 10f;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private bool _Playing;
        private float _StartTime;

        /// <summary>A clip that does not loop stops after its length.</summary>
        public bool isPlaying { get { return _Playing && clip != null && (loop || Time.time - _StartTime < clip.length); } }

        public void Play()
        {
            _Playing = clip != null;
            _StartTime = Time.time;
            if (_Playing) Host.Played.Add(clip.name);
        }

        public void Stop() { _Playing = false; }
    }
}

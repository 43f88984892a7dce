// Stand-in for the Unity engine, not the engine: nothing is drawn, heard or simulated. These parts keep
// what is set on them and what was last played; colliders only give box bounds for trigger contacts.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // Axis-aligned boxes around the world position; rotation and scale are left out.
        internal bool Overlaps(BoxCollider box)
        {
            Vector3 a = transform.position + center, b = box.transform.position + box.center;
            return System.Math.Abs(a.x - b.x) * 2 < size.x + box.size.x
                && System.Math.Abs(a.y - b.y) * 2 < size.y + box.size.y
                && System.Math.Abs(a.z - b.z) * 2 < size.z + box.size.z;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string playing { get; private set; }
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName, int layer, float normalizedTime) { playing = stateName; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
    }

    public class ParticleSystem : Component
    {
        // Plays for Unity's default duration, 5 s, then stops.
        float stopTime = -1f;
        public bool isPlaying { get { return Time.time < stopTime; } }
        public void Play() { stopTime = Time.time + 5f; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>The one-shot clip last played; the stand-in's own record.</summary>
        public AudioClip lastOneShot { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public void SetColor(string name, Color value)
        {
            if (name == "_Color")
                color = value;
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }
}

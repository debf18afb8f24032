// Stand-in for the Unity engine: camera, renderers, materials, sprites, audio, particles, animator, canvas, GUI, attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Fixed default of 6.4; a new Unity camera starts at 5.
        /// </summary>
        public float orthographicSize = 6.4f;

        public static Camera main
        {
            get
            {
                foreach (Component comp in Host.components)
                {
                    Camera c = comp as Camera;
                    if ((object)c != null && c.go.tag == "MainCamera" && c.isActiveAndEnabled) return c;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        /// <summary>
        /// Treats the camera as orthographic and looking straight down +z: its rotation and
        /// projection mode are ignored, unlike Unity, which applies both.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 p = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(p.x + (screen.x - Screen.width / 2f) * u, p.y + (screen.y - Screen.height / 2f) * u, p.z + screen.z);
        }

        // For Host.WorldToScreen.
        internal Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            float u = UnitsPerPixel;
            return new Vector3((world.x - p.x) / u + Screen.width / 2f, (world.y - p.y) / u + Screen.height / 2f, world.z - p.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }
    }

    public class Renderer : Component
    {
        Material mat = new Material();
        /// <summary>
        /// The getter returns the stored material as it is. In Unity, reading material gives this
        /// renderer its own instance when it shares one; here two renderers given the same Material
        /// keep sharing it until one of them is cloned.
        /// </summary>
        public Material material { get { return mat; } set { mat = value; } }
        public string sortingLayerName = "Default";
        public int sortingOrder;

        // Each copy gets its own material, as renderer.material does in Unity.
        internal override void OnCloned() { if (mat != null) mat = new Material(mat); }
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    // No sound is played.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() { }
        public void Stop() { }
    }

    public sealed class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    // Legacy particle.
    public struct Particle
    {
        public Vector3 position { get; set; }
        public float energy { get; set; }
        internal Vector3 velocity;
        internal bool lived;
    }

    // Legacy particle emitter. In this stand-in a particle's energy grows by one per second from 0
    // (so it passes maxEnergy after maxEnergy seconds), it moves along worldVelocity, and a particle
    // whose energy is set to 0 or below is dropped on the next frame. Emission: (minEmission+maxEmission)/2 a second.
    public sealed class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minEmission = 10f;
        public float maxEmission = 10f;
        public float maxEnergy = 1f;
        public Vector3 worldVelocity = Vector3.zero;
        List<Particle> list = new List<Particle>();
        float toEmit;

        public Particle[] particles
        {
            get { return list.ToArray(); }
            set { list = new List<Particle>(value ?? new Particle[0]); }
        }
        public int particleCount { get { return list.Count; } }

        public void Emit(int count)
        {
            Vector3 p = transform.position;
            for (int i = 0; i < count; i++)
            {
                Particle pt = new Particle();
                pt.position = p;
                pt.velocity = worldVelocity;
                list.Add(pt);
            }
        }

        internal override void EngineUpdate(float dt)
        {
            if (!gameObject.activeInHierarchy) return;
            list.RemoveAll(pt => pt.lived && pt.energy <= 0f);
            if (emit)
            {
                toEmit += (minEmission + maxEmission) * 0.5f * dt;
                int n = (int)toEmit;
                toEmit -= n;
                Emit(n);
            }
            for (int i = 0; i < list.Count; i++)
            {
                Particle pt = list[i];
                pt.energy += dt;
                pt.position += pt.velocity * dt;
                pt.lived = true;
                list[i] = pt;
            }
        }

        internal override void OnCloned() { list = new List<Particle>(list); }
    }

    public sealed class Animator : Behaviour
    {
        public float speed = 1f;
        internal Dictionary<string, List<KeyValuePair<float, string>>> events = new Dictionary<string, List<KeyValuePair<float, string>>>();
        internal List<string> triggers = new List<string>();
        List<Playback> playing = new List<Playback>();

        class Playback
        {
            public string trigger;
            public float elapsed;
            public int next;
        }

        internal void AddEvent(string trigger, float time, string method)
        {
            List<KeyValuePair<float, string>> list;
            if (!events.TryGetValue(trigger, out list)) events[trigger] = list = new List<KeyValuePair<float, string>>();
            list.Add(new KeyValuePair<float, string>(time, method));
            list.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        // Plays that trigger's clip: its animation events are sent at their times.
        public void SetTrigger(string name)
        {
            if (!isActiveAndEnabled) return;
            triggers.Add(name);
            if (!events.ContainsKey(name)) return;
            playing.RemoveAll(p => p.trigger == name);
            Playback pb = new Playback();
            pb.trigger = name;
            pb.elapsed = -1f;
            playing.Add(pb);
        }

        internal override void EngineUpdate(float dt)
        {
            if (!isActiveAndEnabled) { playing.Clear(); return; }
            if (speed <= 0f) return;
            foreach (Playback pb in playing.ToArray())
            {
                // The first frame after the trigger starts the clip at 0.
                pb.elapsed = pb.elapsed < 0f ? 0f : pb.elapsed + dt * speed;
                List<KeyValuePair<float, string>> list = events[pb.trigger];
                while (pb.next < list.Count && list[pb.next].Key <= pb.elapsed + 1e-5f)
                {
                    string method = list[pb.next].Value;
                    pb.next++;
                    if (!isActiveAndEnabled) return;
                    gameObject.SendMessage(method);
                }
                if (pb.next >= list.Count) playing.Remove(pb);
            }
        }

        internal override void OnCloned()
        {
            Dictionary<string, List<KeyValuePair<float, string>>> copy = new Dictionary<string, List<KeyValuePair<float, string>>>();
            foreach (KeyValuePair<string, List<KeyValuePair<float, string>>> kv in events)
                copy[kv.Key] = new List<KeyValuePair<float, string>>(kv.Value);
            events = copy;
            triggers = new List<string>();
            playing = new List<Playback>();
        }
    }

    public sealed class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
    }

    public sealed class CanvasGroup : Component { }

    public static class GUI
    {
        // Immediate-mode GUI: a button is pressed in the OnGUI pass after the host pressed its label.
        internal static string pressed;

        /// <summary>
        /// The position rectangle is ignored, so every button whose label equals the pressed text
        /// reports true in that pass, even when two buttons share one label.
        /// </summary>
        public static bool Button(Rect position, string text) { return text == pressed; }
    }
}

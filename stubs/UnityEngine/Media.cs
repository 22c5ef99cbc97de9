// Stand-in for the Unity engine, written from this game's calls: cameras, lights, animation, sound,
// particles, materials and textures. Nothing is rendered or heard; the state they keep is real.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth;
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;

        public static Camera[] allCameras
        {
            get { return new List<Camera>(PlayerLoop.Behaviours<Camera>()).ToArray(); }
        }

        /// <summary>The point at the viewport's x and y (0..1), z units in front of the camera, by perspective.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float halfHeight = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * p.z;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return transform.position + transform.forward * p.z
                + transform.right * ((p.x * 2 - 1) * halfWidth) + transform.up * ((p.y * 2 - 1) * halfHeight);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float range = 10;
        public float spotAngle = 30;
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        /// <summary>A blank clip of the given length, with no curves.</summary>
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class AnimationState
    {
        public readonly string name;
        public readonly AnimationClip clip;
        public bool enabled;
        public float speed = 1;
        public float time;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public float length { get { return clip.length; } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        /// <summary>The default clip, played by Play() and at Start when playAutomatically is set.</summary>
        public AnimationClip clip;
        public bool playAutomatically = true;
        List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState(clip, newName)); }

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

        public bool isPlaying { get { return states.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { return this[name] != null && this[name].enabled; }

        public bool Play() { return clip != null && Play(clip.name); }

        /// <summary>Stops the other clips; a clip that is already playing goes on from where it is.</summary>
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null)
                return false;
            foreach (AnimationState s in states)
                if (s != state)
                    Stop(s);
            state.enabled = true;
            return true;
        }

        static void Stop(AnimationState s)
        {
            s.enabled = false;
            s.time = 0;
        }

        public void Stop() { states.ForEach(Stop); }
        public void Rewind() { states.ForEach(s => s.time = 0); }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        internal override void StartNow()
        {
            if (playAutomatically)
                Play();
        }

        /// <summary>Advances the playing clips, calls the events they pass and stops those that run off an end.</summary>
        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.ToArray())
            {
                if (!s.enabled)
                    continue;
                float before = s.time;
                s.time += dt * s.speed;
                foreach (AnimationEvent e in s.clip.events.ToArray())
                    if ((s.speed > 0 && before < e.time && e.time <= s.time) || (s.speed < 0 && s.time <= e.time && e.time < before))
                        gameObject.SendMessage(e.functionName);
                if (s.time > s.length || s.time < 0)
                    Stop(s);
            }
        }

        internal override void CopyFrom(Component original)
        {
            base.CopyFrom(original);
            states = new List<AnimationState>();
            foreach (AnimationState s in ((Animation)original).states)
                states.Add(new AnimationState(s.clip, s.name) { enabled = s.enabled, speed = s.speed, time = s.time });
        }
    }

    public class AudioClip : Object
    {
        public float length;

        /// <summary>A silent clip of the given length.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        float time;

        public void Play()
        {
            isPlaying = clip != null;
            time = 0;
        }

        public void Stop() { isPlaying = false; }

        /// <summary>Plays the clip once over the source's own, which goes on as it was; there is no sound to mix.</summary>
        public void PlayOneShot(AudioClip clip) { }

        /// <summary>A clip that is not looped falls silent at its end.</summary>
        internal void Advance(float dt)
        {
            time += dt;
            if (isPlaying && !loop && time > clip.length)
                isPlaying = false;
        }
    }

    /// <summary>
    /// Plays from its creation, as a system set to play on awake does. While it plays it emits emissionRate
    /// particles a second at its position, moving along its forward at startSpeed, startSize big, each living
    /// startLifetime seconds; out of loop it emits for duration seconds and plays until its last particle dies.
    /// </summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public float size;
            internal Vector3 velocity;
            internal float lifetime;
        }

        public float emissionRate = 10;
        public float startSpeed = 5;
        public float startSize = 1;
        public float startLifetime = 5;
        public bool loop = true;
        public float duration = 5;
        List<Particle> particles = new List<Particle>();
        float time, due; // seconds since Play; particles owed at the emission rate
        public bool isPlaying { get; private set; } = true;

        /// <summary>A system that is already playing goes on as it is.</summary>
        public void Play()
        {
            if (!isPlaying)
                time = 0;
            isPlaying = true;
        }

        /// <summary>Ends the emission; the particles already out live out their lives.</summary>
        public void Stop() { isPlaying = false; }
        public int particleCount { get { return particles.Count; } }

        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(into.Length, particles.Count);
            particles.CopyTo(0, into, 0, n);
            return n;
        }

        /// <summary>Moves and ages the particles, lets the dead ones go, then emits those that are due.</summary>
        internal void Advance(float dt)
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.position += p.velocity * dt;
                p.lifetime -= dt;
                if (p.lifetime > 0)
                    particles[i] = p;
                else
                    particles.RemoveAt(i);
            }
            if (!isPlaying)
                return;
            if (loop || time < duration)
                for (due += emissionRate * dt; due >= 1; due--)
                    particles.Add(new Particle
                    {
                        position = transform.position, velocity = transform.forward * startSpeed, size = startSize, lifetime = startLifetime
                    });
            time += dt;
            if (!loop && time >= duration && particles.Count == 0)
                isPlaying = false;
        }

        /// <summary>The copy has the settings and plays afresh.</summary>
        internal override void CopyFrom(Component original)
        {
            base.CopyFrom(original);
            particles = new List<Particle>();
            time = due = 0;
            isPlaying = true;
        }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
        public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : new Vector2(1, 1); }

        /// <summary>The offset of "_MainTex".</summary>
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void Apply() { }
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void DrawTexture(Rect position, Texture image) { }
    }
}

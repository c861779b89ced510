// Stand-in for the game engine's sound, animation, rendering and camera components. Nothing is drawn or heard:
// each keeps its state, and an animation or a sound plays for its clip's length and then stops.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        AudioClip current;
        /// <summary>Assigning another clip stops the one playing; the new one plays at the next Play.</summary>
        public AudioClip clip { get => current; set { if (value != current) Stop(); current = value; } }
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        [System.NonSerialized] float endsAt = -1;
        public bool isPlaying => endsAt >= 0 && (loop || Time.realtimeSinceStartup < endsAt);
        public void Play()
        {
            endsAt = Time.realtimeSinceStartup + (clip ? clip.length : 0);
            Audio.playing.Add(this);
        }
        public void Stop() => endsAt = -1;
    }

    /// <summary>The sources that have played, for the start to show those still playing.</summary>
    public static class Audio
    {
        internal static readonly List<AudioSource> playing = new List<AudioSource>();
        public static IEnumerable<AudioSource> Playing
        {
            get { playing.RemoveAll(s => !s || !s.isPlaying); return playing.Distinct().ToList(); }
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        [System.NonSerialized] string current;
        [System.NonSerialized] float endsAt;
        /// <summary>Every clip name played, in order, for the start to show.</summary>
        [System.NonSerialized] public List<string> played = new List<string>();

        public void AddClip(AnimationClip clip, string newName) { if (clip) clips.Add(new AnimationClip { name = newName, length = clip.length }); }
        AnimationClip Clip(string name) => clips.FirstOrDefault(c => c && c.name == name) ?? (clip && clip.name == name ? clip : null);
        public bool Play() => clip && Play(clip.name);
        public bool Play(string animation)
        {
            var c = Clip(animation);
            if (c == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            current = animation;
            endsAt = Time.time + c.length;
            played.Add(animation);
            return true;
        }
        /// <summary>
        /// fadeLength is ignored and the new clip starts at once with no blend, unlike Unity's
        /// CrossFade, which fades the weights over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
        public bool isPlaying => current != null && Time.time < endsAt;
        public bool IsPlaying(string name) => isPlaying && current == name;
    }

    public class Texture : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name yields a new Shader, unlike Unity, which returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Shader shader;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public void SetTextureOffset(string propertyName, Vector2 offset) => mainTextureOffset = offset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [UnityEngine.SerializeField] Material shared;
        /// <summary>
        /// Reading material hands back the one shared instance. Unity's renderer.material instead
        /// makes a copy of the shared material for that renderer on first access.
        /// </summary>
        public Material material { get => shared ??= new Material(); set => shared = value; }
    }
    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public Color startColor, endColor;
        public float startWidth, endWidth;
        public void SetPosition(int index, Vector3 position) { if (index < positions.Length) positions[index] = position; }
        public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class ParticleSystem : Component
    {
        public float startRotation;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>The camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>A ray from the camera through a screen point, for a perspective camera looking along its forward axis.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float h = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / (float)System.Math.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (position.x / Screen.width * 2 - 1) * h * aspect, y = (position.y / Screen.height * 2 - 1) * h;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }
}

// Stand-in for UnityEngine's assets and plain components (Unity engine, not available here): blank art
// (Sprite, Texture2D, Material, AudioClip, TextAsset, Mesh), and holders that only keep the state the
// scripts set (Renderer, Animator, Canvas, AudioSource, ParticleSystem, IMGUI). No rendering, no sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }
    public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }
    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Nothing is copied here, so the texture stays blank, and Apply uploads nothing; Unity
        /// reads the pixels of the active render target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        // A blank picture has no pixels worth encoding: an empty PNG.
        public byte[] EncodeToPNG() => new byte[0];
    }
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }
    public class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are ignored and the sprite only takes the texture's name; Unity
        /// builds the sprite from that part of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name ?? "" };
    }
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        internal string content = "";
        public string text => content;
    }
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
    }
    public class AnimationClip : Object { public float length { get; internal set; } = 1f; }
    // Its file (.controller) lists the clips, one "name length" a line.
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0];
        internal void Read(string text) => animationClips = text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(l => l.Split(' ')).Select(p => new AnimationClip { name = p[0], length = float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) }).ToArray();
    }

    public class Renderer : Component
    {
        Material _material;
        [NonSerialized] bool own;
        // Like Unity, the first use gives this renderer its own copy of the shared material.
        public Material material
        {
            get { if (!own) { own = true; _material = _material == null ? new Material() : Object.Instantiate(_material); } return _material; }
            set { _material = value; own = true; }
        }
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh = new Mesh(); }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// Only the state name is kept: the layer and normalized time are ignored, and no clip
        /// plays.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
        public float scaleFactor = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Pause or Stop, whatever the clip; Unity turns it false again
        /// when a clip that doesn't loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule { internal ParticleSystem ps; public float duration { get => ps.duration; set => ps.duration = value; } }
        public float duration = 1f;
        public bool isPlaying { get; private set; }
        public float time { get; private set; }
        public MainModule main => new MainModule { ps = this };
        public void Play() => isPlaying = true;
        public void Simulate(float t, bool withChildren, bool restart) => time = restart ? t : time + t;
    }

    // IMGUI: the debug overlays draw nothing here.
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class GUIStyleState { public Texture2D background { get; set; } public Color textColor { get; set; } }
    public class GUIStyle
    {
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
    public sealed class GUILayoutOption { }
    public static class GUI { public static void Label(Rect position, string text, GUIStyle style) { } }
    public static class GUILayout
    {
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Space(float pixels) { }
    }
}

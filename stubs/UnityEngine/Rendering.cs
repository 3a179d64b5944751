// Stand-in for the Unity engine's rendering, camera, text, animation, particle and audio
// components. Nothing is drawn: they keep their state as plain data, which the console's `look`
// command shows; an audio source that starts to play prints "sound: NAME".
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader carrying the asked name, even for a name no shader has;
        /// Unity's Shader.Find gives null when no such shader exists.
        /// </summary>
        public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
    }

    public class Texture : Object
    {
        public int width = 256;
        public int height = 256;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        Color[] Pixels { get { return pixels ?? (pixels = new Color[width * height]); } }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    if (x + i < width && y + j < height) block[j * blockWidth + i] = Pixels[(y + j) * width + x + i];
            return block;
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    if (x + i < width && y + j < height) Pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }
        /// <summary>
        /// Does nothing in this stub; in Unity, Apply uploads the pixels changed by SetPixels to
        /// the graphics card.
        /// </summary>
        public void Apply() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material ownMaterial;
        public Material material
        {
            // Builds a blank white material with no texture, named after the game object; Unity's
            // getter instead copies the renderer's shared material.
            get { return ownMaterial ?? (ownMaterial = new Material { name = gameObject.name }); }
            set { ownMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        /// <summary>
        /// Both widths are ignored here, while Unity's SetWidth sets the line's start and end
        /// widths.
        /// </summary>
        public void SetWidth(float start, float end) { }
    }

    public class Light : Behaviour
    {
    }

    public class Font : Object { }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Stays true until Stop is called, even for a clip that is not looping; Unity's
            // isPlaying turns false once such a clip ends.
            isPlaying = true;
            Engine.Output("sound: " + (clip != null ? clip.name : gameObject.name));
        }
        public void Stop() { isPlaying = false; }
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, float> playing = new Dictionary<string, float>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            get { AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(); return s; }
        }
        public bool IsPlaying(string name) { return playing.ContainsKey(name); }
        /// <summary>
        /// Returns true for any name, even one with no clip; Unity's Play returns false when the
        /// animation can't be played.
        /// </summary>
        public bool Play(string name) { playing.Clear(); playing[name] = 1; return true; }
        public void Blend(string name, float targetWeight, float fadeLength)
        {
            if (targetWeight > 0) playing[name] = targetWeight; else playing.Remove(name);
        }
        public void Stop() { playing.Clear(); }
        public IEnumerable<string> Playing { get { return playing.Keys; } }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
        public void ClearParticles() { }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.white;
        public static float fogDensity = 0.01f;
    }

    /// <summary>A perspective camera; the main camera is the object tagged MainCamera.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;

        public static Camera main
        {
            get
            {
                GameObject tagged = GameObject.FindWithTag("MainCamera");
                return tagged == null ? null : tagged.GetComponent<Camera>();
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }
        float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }

        Vector3 ViewPoint(Vector3 screen, float depth)
        {
            float nx = 2 * screen.x / Screen.width - 1, ny = 2 * screen.y / Screen.height - 1;
            return new Vector3(nx * TanHalf * aspect * depth, ny * TanHalf * depth, depth);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ViewPoint(position, nearClipPlane);
            return new Ray(transform.position + transform.rotation * near, transform.rotation * near);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * ViewPoint(position, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = local.z;
            float px = (local.x / (z * TanHalf * aspect) + 1) / 2 * Screen.width;
            float py = (local.y / (z * TanHalf) + 1) / 2 * Screen.height;
            return new Vector3(px, py, z);
        }
    }
}

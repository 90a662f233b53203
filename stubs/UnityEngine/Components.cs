// The engine's stand-in: cameras, lights, bodies, renderers, textures, sound and effects. Nothing is
// drawn or heard; what a person would see or hear is written as one console line.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
    }

    public class Light : Behaviour { }
    public class AudioListener : Behaviour { }
    public class BoxCollider : Component { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        /// <summary>
        /// Nothing moves the body here: velocity is only stored, where Unity's physics would
        /// integrate it each step.
        /// </summary>
        public Vector3 velocity;
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public override string ToString() => name + ", texture " + (mainTexture ? mainTexture.ToString() : "none");
    }

    public class Renderer : Component
    {
        Material current;
        bool own;

        /// <summary>Reading it gives this renderer its own copy of a shared material, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (current && !own) current = new Material { name = current.name + " (Instance)", mainTexture = current.mainTexture };
                own = true;
                return current;
            }
            set { current = value; own = false; }
        }
    }

    public class Texture : Object { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }
    public class Font : Object { }
    public class AudioClip : Object { }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        /// <summary>
        /// Coordinates are not clamped or wrapped by wrap mode as in Unity: an x past the width
        /// lands in the next row, and an index outside the array throws.
        /// </summary>
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void Apply() { }
        public override string ToString() => $"{width}x{height} texture, first pixel {GetPixel(0, 0)}";
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public void PlayOneShot(AudioClip clip, float volumeScale) =>
            Console.WriteLine("sound played: " + (clip ? clip.name : "none") + " on " + name + ", volume " + volume + " x " + volumeScale);
    }

    public class Animation : Behaviour
    {
        public void Play() => Console.WriteLine("animation played: " + name);
    }

    public class ParticleSystem : Component
    {
        public void Play() => Console.WriteLine("particle system played: " + name);
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

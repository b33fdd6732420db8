// Stand-in for the Unity engine: renderers, materials, textures, animation, audio, particles, camera, colliders, GUI, Android bridge.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader carrying that name, so a missing shader is never reported.
        /// Unity's Shader.Find returns null when no shader of that name is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    // Nothing is drawn here.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> mFloats = new Dictionary<string, float>();
        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = 3000;
        public void SetFloat(string propertyName, float value) { mFloats[propertyName] = value; }
    }

    public class Renderer : Component
    {
        Material mMaterial;
        public bool enabled { get; set; } = true;
        public Material material { get { return mMaterial ??= new Material(); } set { mMaterial = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    [RequireComponent(typeof(Renderer))]
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float time { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { time = 0f; }
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class Rigidbody : Component { }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { isPlaying = true; return true; }
        /// <summary>
        /// These overloads always set isPlaying and return true, whatever mode or clip name is
        /// given. Unity's Animation.Play returns false and plays nothing when the clip is not
        /// there.
        /// </summary>
        public bool Play(string animation) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour { }

    public class AudioClip : Object
    {
        float[] mData = new float[0];
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, mData = new float[lengthSamples * channels] };
        }
        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Copy(mData, Math.Min(offsetSamples * channels, mData.Length), data, 0, Math.Min(data.Length, Math.Max(0, mData.Length - offsetSamples * channels)));
            return true;
        }
        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, mData, offsetSamples * channels, Math.Min(data.Length, mData.Length - offsetSamples * channels));
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1f;
        public float panLevel { get; set; } = 1f;
        public float spread { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        /// <summary>
        /// The delays are ignored here: playback counts as started at once, and
        /// SetScheduledStartTime does nothing. Unity holds the sound back until the delay or
        /// scheduled time.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayScheduled(double time) { Play(); }
        public void SetScheduledStartTime(double time) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    // A camera looking at the screen-sized plane: screen points map to world points one to one.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.sLive.ToArray())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        public float orthographicSize { get; set; } = 1f;
        public bool orthographic { get; set; } = true;
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

        /// <summary>
        /// The orthographic flag is never read, so this mapping and ScreenPointToRay treat every
        /// camera as orthographic, with orthographicSize as half the screen height. Unity projects
        /// in perspective when orthographic is false.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float scale = orthographicSize * 2f / Screen.height;
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * scale, (position.y - Screen.height / 2f) * scale, position.z);
            return transform.TransformPoint(local);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float scale = orthographicSize * 2f / Screen.height;
            Vector3 local = transform.InverseTransformPoint(position);
            return new Vector3(local.x / scale + Screen.width / 2f, local.y / scale + Screen.height / 2f, local.z);
        }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), transform.rotation * Vector3.forward); }
    }

    public class Font : Object
    {
        public Material material { get; set; }
    }

    // Immediate-mode GUI: nothing is drawn and no button is ever pressed.
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
        public static string TextField(Rect position, string text) { return text; }
    }

    // No Android device here: calls log and answer default values.
    public class AndroidJavaObject : IDisposable
    {
        readonly string mClassName;
        public AndroidJavaObject(string className, params object[] args) { mClassName = className; }
        public void Call(string methodName, params object[] args) { Debug.Log("AndroidJavaObject " + mClassName + "." + methodName + ": no device"); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { Call(methodName, args); return Default<ReturnType>(); }
        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { Call(methodName, args); return Default<ReturnType>(); }
        public FieldType Get<FieldType>(string fieldName) { Call(fieldName); return Default<FieldType>(); }
        public FieldType GetStatic<FieldType>(string fieldName) { Call(fieldName); return Default<FieldType>(); }
        // No device: a Java object asked for (such as the current activity) is another plain object; other values are their defaults.
        static T Default<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("object") : default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

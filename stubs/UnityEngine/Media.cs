// Stand-in for the Unity engine (UnityEngine): Animator (parameters and current state), ParticleSystem, Renderer
// and Material, Shader ids, Camera, CanvasGroup, AudioClip and AudioSource (which prints "[audio] play/stop" lines).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's animation, particle, material, camera, canvas and audio classes as plain
    /// in-memory state, with AudioSource timing read from Time.now.
    /// </summary>
    public struct AnimatorStateInfo
    {
        private readonly int hash;

        internal AnimatorStateInfo(int hash)
        {
            this.hash = hash;
        }

        /// <summary>Matches the state name, with or without its layer path ("Base Layer.Idle").</summary>
        public bool IsName(string name) => Animator.StringToHash(name.Substring(name.LastIndexOf('.') + 1)) == hash || Animator.StringToHash(name) == hash;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        private int stateHash;

        /// <summary>Stable 32-bit FNV-1a hash of the name, the same in every run.</summary>
        public static int StringToHash(string name) => (int)(name ?? "").Aggregate(2166136261u, (hash, ch) => (hash ^ ch) * 16777619u);

        public void SetFloat(int id, float value) => parameters[id] = value;
        public void SetBool(int id, bool value) => parameters[id] = value;
        public void SetTrigger(int id) => parameters[id] = true;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => parameters.TryGetValue(id, out var v) && v is float f ? f : 0f;

        /// <summary>
        /// Both this layer argument and layerIndex below are ignored, so one state serves every
        /// layer, while Unity keeps a current state per layer.
        /// </summary>
        public void Play(string stateName, int layer = -1) => stateHash = StringToHash(stateName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(stateHash);
    }

    /// <summary>Play state only; particles exist only as a count that Emit raises and Clear empties.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) => particleCount += Math.Max(0, count);
        public void Clear() => particleCount = 0;
    }

    public class Shader : Object
    {
        public static int PropertyToID(string name) => Animator.StringToHash(name);
    }

    public class Material : Object
    {
        private static readonly int MainTex = Shader.PropertyToID("_MainTex");
        private readonly Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();

        public Material()
        {
        }

        /// <summary>
        /// Copies only the name and texture offsets, whereas Unity's copy constructor copies all of
        /// the source material's properties.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            offsets = new Dictionary<int, Vector2>(source.offsets);
        }

        public Vector2 mainTextureOffset
        {
            get => GetTextureOffset(MainTex);
            set => SetTextureOffset(MainTex, value);
        }

        public void SetTextureOffset(int nameID, Vector2 value) => offsets[nameID] = value;
        public Vector2 GetTextureOffset(string name) => GetTextureOffset(Shader.PropertyToID(name));
        public Vector2 GetTextureOffset(int nameID) => offsets.TryGetValue(nameID, out var v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        private Material[] slots = { new Material { name = "Default-Material" } };
        private int instancedFor;

        /// <summary>
        /// Write-only in this stub; Unity's sharedMaterial can also be read.
        /// </summary>
        public Material sharedMaterial
        {
            set => sharedMaterials = new[] { value };
        }

        public Material[] sharedMaterials
        {
            set => (slots, instancedFor) = ((Material[])value.Clone(), 0);
        }

        /// <summary>The renderer's own copy of the first material, made from the shared one on first access.</summary>
        public Material material
        {
            get => materials.FirstOrDefault();
        }

        public Material[] materials
        {
            get
            {
                if (instancedFor != id)
                    (slots, instancedFor) = (slots.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray(), id);
                return (Material[])slots.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled Camera on an active GameObject tagged "MainCamera".</summary>
        public static Camera main => Host.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private double clipEnd;
        private double oneShotEnd;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        /// <summary>True from Play until Stop, or until the clip's length has passed when not looping.</summary>
        public bool isPlaying => (playing && (loop || Time.now < clipEnd)) || Time.now < oneShotEnd;

        public void Play()
        {
            if (clip == null)
                return;
            (playing, clipEnd) = (true, Time.now + clip.length);
            Console.Out.WriteLine("[audio] play " + clip.name);
        }

        /// <summary>
        /// volumeScale is ignored here, and pitch never changes how long a clip counts as playing,
        /// unlike Unity, where pitch changes playback speed.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null)
                return;
            oneShotEnd = Math.Max(oneShotEnd, Time.now + clip.length);
            Console.Out.WriteLine("[audio] play " + clip.name);
        }

        public void Stop()
        {
            Pause();
            if (clip != null)
                Console.Out.WriteLine("[audio] stop " + clip.name);
        }

        public void Pause() => (playing, oneShotEnd) = (false, 0);

        // Play On Awake is on, as Unity's default.
        private void OnEnable() => Play();

        private void OnDisable() => Pause();
    }
}

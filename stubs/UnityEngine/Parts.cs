// Stand-in for the Unity engine's audio, animation, rendering, physics and canvas components,
// written from this project's calls; not Unity's code. Nothing is rendered or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>
    /// Reports isPlaying until its clip's length has passed; a loop keeps playing until stopped.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public float volume = 1f;

        private bool _Playing;
        private float _Until;

        public bool isPlaying => gameObject.activeInHierarchy && ((_Playing && loop) || Time.time < _Until);

        public void Play()
        {
            _Playing = clip != null;
            _Until = clip != null ? Time.time + clip.length : 0f;
        }

        public void Stop()
        {
            _Playing = false;
            _Until = 0f;
        }

        public void PlayOneShot(AudioClip clip) => _Until = Math.Max(_Until, Time.time + clip.length);
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>
    /// Holds its parameters; a trigger reads back as true with GetBool.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _Parameters = new Dictionary<string, bool>();

        public void SetTrigger(string name) => _Parameters[name] = true;

        public void SetBool(string name, bool value) => _Parameters[name] = value;

        public bool GetBool(string name) => _Parameters.TryGetValue(name, out bool value) && value;
    }

    public sealed class Material : Object
    {
    }

    public class Renderer : Component
    {
    }

    /// <summary>
    /// A sphere of the given radius around the object's position; only trigger overlaps are simulated.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public sealed class CharacterController : Collider
    {
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    /// <summary>
    /// The two-key ease-in-out curve: flat at both keys.
    /// </summary>
    [Serializable]
    public sealed class AnimationCurve
    {
        [SerializeField] private float _TimeStart;
        [SerializeField] private float _ValueStart;
        [SerializeField] private float _TimeEnd = 1f;
        [SerializeField] private float _ValueEnd = 1f;

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { _TimeStart = timeStart, _ValueStart = valueStart, _TimeEnd = timeEnd, _ValueEnd = valueEnd };

        public float Evaluate(float time)
        {
            float s = Mathf.Clamp01((time - _TimeStart) / (_TimeEnd - _TimeStart));
            return _ValueStart + (_ValueEnd - _ValueStart) * s * s * (3f - 2f * s);
        }
    }
}

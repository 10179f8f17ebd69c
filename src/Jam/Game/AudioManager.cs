/*
 * A singleton audio player that keeps two pools of inactive audio sources, one for effects and one
 * for music, under its own object, which survives scene loads. A play request takes the first
 * pooled source that isn't playing, sets it up and activates it. If every source is busy, the
 * request is dropped. Coroutines restore finished one-shot effects and faded music to default
 * settings and deactivate them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Jam.Game
{
    public class AudioManager : MonoBehaviour
    {
        [Header("Prefabs")]
        [SerializeField] private GameObject fxAudioPrefab;    // contains AudioSource
        [SerializeField] private GameObject musicAudioPrefab; // contains AudioSource

        [Header("Pool Sizes")]
        [SerializeField] private int fxPoolSize = 8;
        [SerializeField] private int musicPoolSize = 3;

        private readonly List<AudioSource> fxPool = new();
        private readonly List<AudioSource> musicPool = new();

        public static AudioManager instance;
        public bool isMuted = false;

        private void Awake()
        {
            // A later instance destroys its own object before building any pools, so only the
            // first instance owns sources.
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }

            instance = this;
            DontDestroyOnLoad(gameObject);

            // Create pools
            CreatePool(fxAudioPrefab, fxPoolSize, fxPool);
            CreatePool(musicAudioPrefab, musicPoolSize, musicPool);
        }

        private void CreatePool(GameObject prefab, int size, List<AudioSource> pool)
        {
            for (int i = 0; i < size; i++)
            {
                var obj = Instantiate(prefab, transform); // parent for organization
                obj.SetActive(false);
                pool.Add(obj.GetComponent<AudioSource>());
            }
        }

        public void PlaySound(AudioClip clip, bool loop = false, Vector2 volumeRange = default, Vector2 pitchRange = default)
        {
            var source = GetAvailableSource(fxPool);
            if (source == null)
            {
                return;
            }

            source.clip = clip;
            source.loop = loop;
            // The ranges are offsets around 1. With the default zero vectors, pitch and volume are
            // exactly 1. A pitchRange of (-0.1, 0.1) gives a pitch between 0.9 and 1.1.
            source.pitch = 1f + Random.Range(pitchRange.x, pitchRange.y);
            source.volume = 1f + Random.Range(volumeRange.x, volumeRange.y);
            source.gameObject.SetActive(true);
            source.Play();

            // Only one-shot sounds are handed back automatically. A looping source stays in use
            // until something stops it.
            if (!loop)
            {
                StartCoroutine(ReleaseWhenFinished(source));
            }
        }

        public void PlayMusic(AudioClip clip, bool loop = true, Vector2 pitchRange = default)
        {
            // Stop all other music
            foreach (var m in musicPool)
            {
                if (m.isPlaying)
                {
                    // Tracks that are fading still report isPlaying, so the lookup below picks a
                    // different source for the new clip.
                    StartCoroutine(FadeOut(m, 0.2f));
                }
            }

            var source = GetAvailableSource(musicPool);
            if (source == null)
            {
                return;
            }

            source.clip = clip;
            source.loop = loop;
            source.pitch = 1f + Random.Range(pitchRange.x, pitchRange.y);
            source.volume = 1f;
            source.gameObject.SetActive(true);
            source.Play();
        }

        private AudioSource GetAvailableSource(List<AudioSource> pool)
        {
            // The search runs in list order and returns the first idle source, or null when all
            // sources are busy.
            foreach (var s in pool)
            {
                if (!s.isPlaying)
                {
                    return s;
                }
            }
            return null;
        }

        private IEnumerator ReleaseWhenFinished(AudioSource source)
        {
            yield return new WaitWhile(() => source.isPlaying);
            ResetSource(source);
        }

        private IEnumerator FadeOut(AudioSource source, float duration)
        {
            float startVolume = source.volume;

            // Each frame removes the share of the starting volume that matches that frame's time.
            // From volume 1 over 0.2 s, a 0.02 s frame removes 0.1, so the loop ends after about
            // ten frames.
            while (source.volume > 0)
            {
                source.volume -= startVolume * Time.deltaTime / duration;
                yield return null;
            }

            source.Stop();
            ResetSource(source);
        }

        private void ResetSource(AudioSource source)
        {
            source.Stop();
            source.clip = null;
            source.loop = false;
            source.volume = 1f;
            source.pitch = 1f;
            source.gameObject.SetActive(false);
        }

        public void ToggleMute()
        {
            isMuted = !isMuted;
            // Changing the global listener volume also silences audio outside these pools.
            // Unmuting restores 1, not a value set by SetVolume.
            AudioListener.volume = isMuted ? 0f : 1f;
        }

        public void SetVolume(float vol)
        {
            vol = Mathf.Clamp01(vol);
            AudioListener.volume = vol;
        }
    }
}

/*
 * Tracks damageable objects inside this trigger and reports them through OnCollision while a timed
 * window is open. Objects that enter are recorded even while the component is disabled, since
 * Unity still sends trigger messages to disabled components. EnableFor opens the window and at
 * once reports everything already inside. Update closes the window once elapsed time passes the
 * duration. Objects that leave or are destroyed drop out through trigger exit or their destroy
 * callback.
 */
using System;
using System.Collections.Generic;
using Jam.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace Jam.Game
{
    public sealed class CollisionCheck : MonoBehaviour
    {
        private float _ElapsedTime;
        private float _Duration;
        private List<IDamageable> _AlreadyRegistered = new List<IDamageable>();

        /// <summary>
        /// When a collider is collided this callback will be invoked
        /// </summary>
        public event Action<IDamageable> OnCollision;

        public void EnableFor(float duration)
        {
            enabled = true;
            _ElapsedTime = 0.0f;
            _Duration = duration;

            foreach (var obj in _AlreadyRegistered)
            {
                HandleCollision(obj);
            }
        }

        private void Update()
        {
            _ElapsedTime += Time.deltaTime;

            // The comparison is strict, so after EnableFor(2) the window stays open until
            // accumulated frame time exceeds 2 seconds.
            if (_ElapsedTime > _Duration)
            {
                enabled = false;
            }
        }

        private void OnTriggerEnter(Collider collider)
        {
            var damageable = collider.gameObject.GetComponentInChildren<IDamageable>();
            if (damageable == null)
            {
                return;
            }

            // Skipping recorded objects means each one is reported once on entry and subscribes
            // its destroy callback only once.
            if (_AlreadyRegistered.Contains(damageable))
            {
                return;
            }

            var onDestroyCallback = collider.GetComponent<OnDestroyCallback>();
            // This lets a destroyed object leave the list even though no trigger exit arrives for
            // it.
            onDestroyCallback.Value += Dispose;

            _AlreadyRegistered.Add(damageable);

            if (enabled)
            {
                HandleCollision(damageable);
            }
        }

        private void OnTriggerExit(Collider collider)
        {
            var damageable = collider.gameObject.GetComponentInChildren<IDamageable>();
            if (damageable == null)
            {
                return;
            }

            var onDestroyCallback = collider.GetComponent<OnDestroyCallback>();
            onDestroyCallback.Value -= Dispose;

            _AlreadyRegistered.Remove(damageable);
        }

        [ContextMenu("EnableFor2s")]
        private void EnableFor2s()
        {
            EnableFor(2f);
        }

        private void HandleCollision(IDamageable damageable)
        {
            Debug.Log($"Test::Handle Collider:{damageable}");
            OnCollision?.Invoke(damageable);
        }

        private void Dispose(GameObject obj)
        {
            Debug.Log("Test::Disposing " + obj.name);
            var damageableObj = obj.GetComponentInChildren<IDamageable>(true);
            if (damageableObj == null)
            {
                return;
            }

            Debug.Log("Test::Disposed " + obj.name);
            _AlreadyRegistered.Remove(damageableObj);
        }
    }
}

// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and Transform, written from this project's calls; not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _GameObject;
        internal bool _Awoken;
        internal bool _Live;
        internal bool _Started;

        public GameObject gameObject => _GameObject;
        public Transform transform => _GameObject.transform;

        internal override bool Dead => _GameObject.Dead;

        public override string name
        {
            get => _GameObject.name;
            set => _GameObject.name = value;
        }

        public T GetComponent<T>() => _GameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => _GameObject.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool _Enabled = true;

        public bool enabled
        {
            get => _Enabled;
            set
            {
                _Enabled = value;
                Engine.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public sealed class Transform : Component
    {
        private Transform _Parent;
        internal readonly List<Transform> _Children = new List<Transform>();

        [SerializeField] private Vector3 _Forward = new Vector3(0, 0, 1);

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Stored apart from any rotation and normalized on set; in Unity forward is derived from
        /// the rotation.
        /// </summary>
        public Vector3 forward
        {
            get => _Forward;
            set => _Forward = value.normalized;
        }

        public Vector3 position
        {
            // Parent rotation and scale are ignored here: world position is the parent's position
            // plus localPosition, unlike Unity.
            get => _Parent == null ? localPosition : _Parent.position + localPosition;
            set => localPosition = _Parent == null ? value : value - _Parent.position;
        }

        public Transform parent => _Parent;

        public Transform root => _Parent == null ? this : _Parent.root;

        /// <summary>
        /// Keeps the world position, as Unity's default does.
        /// </summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            Attach(parent);
            position = world;
        }

        internal void Attach(Transform parent)
        {
            _Parent?._Children.Remove(this);
            _Parent = parent;
            _Parent?._Children.Add(this);
            Engine.Refresh(gameObject);
        }
    }
}

// Stand-in for the Unity engine's GameObject, written from this project's calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _Components = new List<Component>();
        internal readonly bool _Asset;
        internal bool _Active = true;
        internal Scene _Scene;

        /// <summary>
        /// Any string can be set as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public Transform transform { get; }

        public bool activeSelf => _Active;

        public bool activeInHierarchy => _Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Scene scene => transform.root.gameObject._Scene;

        public GameObject(string name)
        {
            this.name = name;
            _Asset = Engine.s_Asset > 0;
            transform = (Transform)Attach(typeof(Transform));
            Engine.Register(this);
        }

        public void SetActive(bool value)
        {
            _Active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = Attach(type);
            Engine.Refresh(this);
            return component;
        }

        private Component Attach(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component._GameObject = this;
            Engine.CreateSerializedClasses(component);
            _Components.Add(component);
            return component;
        }

        public T GetComponent<T>() => _Components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (includeInactive == false && go.activeInHierarchy == false)
            {
                return;
            }
            found.AddRange(go._Components.OfType<T>());
            foreach (Transform child in go.transform._Children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.s_Objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
    }
}

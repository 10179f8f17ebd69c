// Stand-in for the Unity engine's UnityEngine.Object and ScriptableObject, written from this project's calls; not Unity's code.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool _Destroyed;

        private string _Name;

        public virtual string name
        {
            get => _Name;
            set => _Name = value;
        }

        internal virtual bool Dead => _Destroyed;

        private static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.Dead;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => !IsNull(obj);

        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, position);

        public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => Engine.KeepAlive((GameObject)target);

        /// <summary>
        /// For host and tests: the first component of type T on an active object of a loaded scene.
        /// </summary>
        public static T FindFirstObjectByType<T>() where T : Object => Engine.Find<T>();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}

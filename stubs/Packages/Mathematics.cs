// Stand-in for Unity's Mathematics package, written from this project's calls (with UnityEngine vectors);
// not Unity's code.
using System;
using UnityEngine;

namespace Unity.Mathematics
{
    public static class math
    {
        public static float max(float x, float y) => Math.Max(x, y);

        public static float clamp(float x, float a, float b) => Math.Max(a, Math.Min(b, x));

        public static float saturate(float x) => clamp(x, 0f, 1f);

        public static float distance(Vector3 x, Vector3 y) => Vector3.Distance(x, y);

        public static float length(Vector3 x) => x.magnitude;
    }

    public struct quaternion
    {
        /// <summary>
        /// Unity's quaternion keeps its components in a float4 value field, not four float fields.
        /// </summary>
        public float x;
        public float y;
        public float z;
        public float w;

        public static readonly quaternion identity = new quaternion { w = 1f };

        public static implicit operator Quaternion(quaternion q) => new Quaternion(q.x, q.y, q.z, q.w);
    }
}

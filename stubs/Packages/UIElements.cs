// Stand-in for the Unity engine's UnityEngine.UIElements converters and Unity.Properties, written from
// this project's calls; not Unity's code.
using System;
using System.Collections.Generic;

namespace Unity.Properties
{
    public delegate TDestination TypeConverter<TSource, TDestination>(ref TSource value);

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class GeneratePropertyBagAttribute : Attribute
    {
    }
}

namespace UnityEngine.UIElements
{
    public static class ConverterGroups
    {
        private static readonly Dictionary<(Type, Type), Delegate> s_Global = new Dictionary<(Type, Type), Delegate>();

        public static void RegisterGlobalConverter<TSource, TDestination>(Unity.Properties.TypeConverter<TSource, TDestination> converter) =>
            s_Global[(typeof(TSource), typeof(TDestination))] = converter;

        /// <summary>
        /// What a binding does with a value: the global converter for the two types, if any.
        /// </summary>
        public static bool TryConvert<TSource, TDestination>(ref TSource source, out TDestination destination)
        {
            destination = default;
            if (s_Global.TryGetValue((typeof(TSource), typeof(TDestination)), out Delegate converter) == false)
            {
                return false;
            }
            destination = ((Unity.Properties.TypeConverter<TSource, TDestination>)converter)(ref source);
            return true;
        }
    }

    public struct Scale
    {
        public Scale(Vector3 scale) => value = scale;

        public Vector3 value { get; }
    }

    public struct StyleScale
    {
        public StyleScale(Scale scale) => value = scale;

        public Scale value { get; }
    }
}

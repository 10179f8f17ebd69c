/*
 * At startup, registers a UI Toolkit converter that turns a float into a StyleScale on x only, so
 * a bound 0 to 1 value stretches an element horizontally.
 */
using UnityEngine;
using UnityEngine.UIElements;

namespace Jam.Game
{
    internal static class RegisterGlobalConverters
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            ConverterGroups.RegisterGlobalConverter<float, StyleScale>((ref float progress) => new StyleScale(new Scale(new Vector3(progress, 1, 1))));
        }
    }
}

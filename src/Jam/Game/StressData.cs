/*
 * Stress meter asset. Add keeps the value within 0..max, updates the 0..1 progress and a matching
 * x scale, and emits GameEnd once progress is about full.
 */
using Jam.Events;
using Jam.Events.JEvent;
using Unity.Mathematics;
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(menuName = "Jam/StressData")]
    public class StressData : ScriptableObject
    {
        public float current;
        public float max;
        public float progress;
        public Vector3 scale = Vector3.one;

        public void Add(float value)
        {
            current = math.clamp(current + value, 0, max);

            // For example, max 100 and current 50 give progress 0.5. Every Add that leaves the
            // meter at max emits GameEnd again.
            progress = math.saturate(current / max);
            scale.x = progress;

            if (progress >= 0.999f)
            {
                EventAPI.Emit(new GameEnd());
            }
        }
    }
}

/*
 * Base asset for choosing which prefab Spawner instantiates next; each subclass decides how the
 * choice is made.
 */
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(fileName = "ObjectGeneratorSO", menuName = "Jam/Spawning/ObjectGeneratorSO")]
    public abstract class ObjectGeneratorSO : ScriptableObject
    {
        public abstract GameObject GetGameObject();
    }
}

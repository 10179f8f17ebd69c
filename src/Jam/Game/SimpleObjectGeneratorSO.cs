/*
 * Object generator that always returns the one configured prefab, whatever the difficulty.
 */
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(fileName = "SimpleObjectGeneratorSO", menuName = "Jam/Spawning/SimpleObjectGeneratorSO")]
    public class SimpleObjectGeneratorSO : ObjectGeneratorSO
    {
        [SerializeField] private GameObject _GameObject;

        public override GameObject GetGameObject()
        {
            return _GameObject;
        }
    }
}

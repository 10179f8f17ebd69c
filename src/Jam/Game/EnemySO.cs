/*
 * Per-enemy tuning asset: Enemy reads the two health values on spawn, and the behaviours read the
 * detection radius and sprint speed.
 */
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(fileName = "EnemySO", menuName = "ScriptableObjects/Enemy", order = 1)]
    public class EnemySO : ScriptableObject
    {
        public string enemyName;
        public int makHealth;
        public int maskResistance;
        public int enemyHealth;
        public int enemyHealthResistance;
        public float movementSpeed;
        public float sprintSpeed;
        public int detectionRadius;
        public float stressDecrease = 5;
    }
}

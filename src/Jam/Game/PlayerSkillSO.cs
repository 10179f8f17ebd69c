/*
 * Data asset with a skill's name, mask and health damage, cooldown and tier, plus a list of
 * further tier assets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(fileName = "PlayerSkillSO", menuName = "ScriptableObjects/PlayerSkill", order = 1)]
    public class PlayerSkillSO : ScriptableObject
    {
        public List<PlayerSkillSO> tiers;
        public string skillName;
        public int maskDamage;
        public int healthDamage;
        public float cooldown;
        public int tier;
    }
}

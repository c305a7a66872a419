/*
 * Holds the data types that describe effects. EffectStaticModel is the raw configuration record,
 * with strings plus per-level arrays. EffectModel wraps it with properties that read and write
 * straight through to that record, and it parses the effect type and target type strings into
 * enums once, at construction. EffectTarget pairs the character using a skill with the list of
 * characters it targets.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.RPG.Stats;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Rings.Gameplay.Effect
{
    public class EffectDynamicModel
    {
    }

    public class EffectModel
    {
        //Static model
        private EffectStaticModel template;

        //Dynamic model
        private EffectDynamicModel data;

        private EffectTargetType effectTargetType;
        private EffectType effectType;

        /// <summary>
        /// Both enums are parsed here only, with DAMAGE and OWN passed to ToEnum alongside the
        /// strings. Later changes to Effect_type or Target_type do not update EffectType or
        /// EffectTargetType.
        /// </summary>
        public EffectModel(EffectStaticModel staticModel, EffectDynamicModel dynamicModel)
        {
            this.template = staticModel;
            this.data = dynamicModel;

            effectType = template.effect_type.ToEnum<EffectType>(EffectType.DAMAGE);
            effectTargetType = template.target_type.ToEnum<EffectTargetType>(EffectTargetType.OWN);
        }

        /// <summary>
        /// These properties write through to the shared template, so a change affects every
        /// EffectModel built on the same static record.
        /// </summary>
        public string Id { get => template.id; set => template.id = value; }
        public string Script { get => template.script; set => template.script = value; }
        public string Target_type { get => template.target_type; set => template.target_type = value; }
        public string Effect_type { get => template.effect_type; set => template.effect_type = value; }
        /// <summary>
        /// Holds fractions per level; the controllers clamp their level into this array and
        /// multiply the value by 100.
        /// </summary>
        public float[] Probability { get => template.probability; set => template.probability = value; }
        public int[] Duration { get => template.duration; set => template.duration = value; }
        public int Target_count { get => template.target_count; set => template.target_count = value; }
        /// <summary>
        /// One string per level for most controllers, though several controllers always read only
        /// the first entry.
        /// </summary>
        public string[] Parameters { get => template.parameters; set => template.parameters = value; }

        public string SearchParameters { get => template.search_parameters; set => template.search_parameters = value; }

        public string SkillWhenFinish { get => template.skill_when_finish; set => template.skill_when_finish = value; }

        public EffectTargetType EffectTargetType { get => effectTargetType; }
        public EffectType EffectType { get => effectType; }
    }

    public class EffectStaticModel
    {
        //Static model
        public string id;
        public string script;        
        public string effect_type;
        public string target_type;        
        /// <summary>
        /// Indexed by skill level and clamped by callers, so it needs at least one entry.
        /// </summary>
        public float[] probability;
        public int[] duration;
        public int target_count;
        public string visual_action;

        public string[] parameters;

        /// <summary>
        /// Used as search input when the target type is own.
        /// </summary>
        public string search_parameters; //for target type own

        //WHen finish skill
        public string skill_when_finish;

    }

    public class EffectTarget
    {
        private RingsBattleCharacterController ownerCharacter;
        private List<RingsBattleCharacterController> targetCharacters;



        /// <summary>
        /// Stores the list reference as given, so later changes to the caller's list show through
        /// GetCharacters.
        /// </summary>
        public EffectTarget(RingsBattleCharacterController _ownerCharacter, List<RingsBattleCharacterController> _targets)
        {
            targetCharacters = _targets;
            ownerCharacter = _ownerCharacter;
        }

        /// <summary>
        /// Returns the stored list itself, so callers that change it change this target.
        /// </summary>
        public List<RingsBattleCharacterController> GetCharacters()
        {
            return targetCharacters;
        }
    }
}

/*
 * Defines a skill's static template, the runtime RingsSkillModel that wraps a template with
 * per-player dynamic data, and the result structs that a skill execution produces. RingsSkillModel
 * parses the trigger and animation names once at construction and builds one effect controller per
 * template effect id at the current level. Cooldown, tier and lock checks read the per-level
 * template arrays at the clamped dynamic level. SkillResult groups the SkillResultTarget entries
 * of one execution before they are sent to the visual processor.
 */
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.Gameplay.Effect;
using Zaltanix.Rings.RingsCharacter;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Zaltanix.Rings.Gameplay.Effect.EffectModel;
using static ConfigGameplay;
using Zaltanix.RPG.Stats;

namespace Zaltanix.Rings.Gameplay.Skill
{
	/// <summary>
	/// cooldown and level_up_tiers are indexed by skill level; trigger and the visual_action fields
	/// must name members of their enums.
	/// </summary>
	public class SkillStaticModel
	{
		public string id;
		public bool visible;
		public string visual_action_attacker;
        public string visual_action_receiver;
        public int[] cooldown;
		public string trigger;
		public float trigger_probability;
		public string[] effects;
		public string[] level_up_texts;
		public string[] level_up_tiers;


		public SkillStaticModel() { }
	}

	public class RingsSkillModel
	{

		private EffectControllerFactory effectControllerFactory;
		private ConfigAnimation.ANIMATION_TYPE visualActionAttacker;
		private ConfigAnimation.ANIMATION_TYPE visualActionReceiver;
		private List<EffectController> effectControllers;
		private SkillTriggerType triggerType;
		private int cooldown;
		/// <summary>
		/// Skills start as passive; only a SKILL trigger makes them active.
		/// </summary>
		private bool isPassiveSkill = true;
		/// <summary>
		/// Starts true, so the first DecreaseCooldownTurn after construction only clears it.
		/// </summary>
		private bool hasBeenUsed = true;


		public RingsSkillModel(SkillStaticModel staticMode, SkillDynamicModel dynamicModel, EffectControllerFactory effectControllerFactory)
		{
			template = staticMode;
			data = dynamicModel;
			// The parse ignores case; an unknown trigger name throws and aborts construction.
			triggerType = (SkillTriggerType)Enum.Parse(typeof(SkillTriggerType), template.trigger, true);
			cooldown = 0;
			this.effectControllerFactory = effectControllerFactory;
			if (triggerType == SkillTriggerType.SKILL)
				isPassiveSkill = false;
			try
			{

				// Names are uppercased before parsing. On failure the error is logged and
				// Debug.Break pauses the editor, and any value not yet parsed stays at its enum
				// default.
				visualActionAttacker = (ConfigAnimation.ANIMATION_TYPE)Enum.Parse(typeof(ConfigAnimation.ANIMATION_TYPE), template.visual_action_attacker.ToUpper());
                visualActionReceiver = (ConfigAnimation.ANIMATION_TYPE)Enum.Parse(typeof(ConfigAnimation.ANIMATION_TYPE), template.visual_action_receiver.ToUpper());
            }
            catch (Exception)
			{
                Debug.LogError("CANT PARSE " + template.visual_action_attacker + "  OR " + template.visual_action_receiver);
                Debug.Break();
            }
            effectControllers = new List<EffectController>();

			// Must follow the assignments of data and the list, because CreateEffects reads Level
			// from data and adds to effectControllers.
			CreateEffects();
		}

		public SkillStaticModel template { get; private set; }
		public SkillDynamicModel data { get; private set; }
		/// <summary>
		/// These properties write straight into the template or dynamic model objects instead of a
		/// copy.
		/// </summary>
		public string Id { get { return template.id; } set { template.id = value; } }
		public bool Visible { get { return template.visible; } set { template.visible = value; } }
		public int Level { get { return data.level; } set { data.level = value; } }
		public float Trigger_probability { get { return template.trigger_probability; } set { template.trigger_probability = value; } }
		public string[] Effects { get { return template.effects; } set { template.effects = value; } }
		public string[] Level_up_texts { get { return template.level_up_texts; } set { template.level_up_texts = value; } }
		public string[] Level_up_tiers { get { return template.level_up_tiers; } set { template.level_up_tiers = value; } }
		public ConfigAnimation.ANIMATION_TYPE VisualActionAttacker { get => visualActionAttacker; set => visualActionAttacker = value; }
		public ConfigAnimation.ANIMATION_TYPE VisualActionReceiver { get => visualActionReceiver; set => visualActionReceiver = value; }
		public List<EffectController> EffectControllers => effectControllers;
		public SkillTriggerType TriggerType => triggerType;
		public int Cooldown
		{
			get => cooldown;
			set
			{
				Debug.Log(Id + " SET COOLDOWN " + value);
				cooldown = value;
			}
		}
		public bool IsPassiveSkill => isPassiveSkill;
		public bool HasBeenUsed { get => hasBeenUsed; set => hasBeenUsed = value; }

		private void CreateEffects()
		{
			EffectController effect;
			for (int i = 0; i < template.effects.Length; i++)
			{
				effect = effectControllerFactory.CreateEffectController(template.effects[i], Level);
				effectControllers.Add(effect);
			}
		}

		public void ResetCooldown()
		{
			// Example: cooldown [3, 2, 1] at Level 5 clamps to index 2, giving 1; the array needs
			// at least one entry.
			cooldown = template.cooldown[Mathf.Clamp(Level, 0, template.cooldown.Length - 1)];
		}

		public int BaseCooldown()
		{
			return template.cooldown[Mathf.Clamp(Level, 0, template.cooldown.Length - 1)];
		}


		/// <summary>
		/// The turn right after use is skipped. While HasBeenUsed is true the call only clears the
		/// flag, so a reset cooldown of 2 reaches 0 after three calls.
		/// </summary>
		public void DecreaseCooldownTurn()
		{
			if (hasBeenUsed)
			{
				hasBeenUsed = false;
				return;
			}
			if (cooldown > 0)
			{
				cooldown--;
			}
		}

		/// <summary>
		/// Previews the target's HP after this skill's attack effects by summing each
		/// CalculateHitPowerToTarget passed through CalculateFinalDamage. Example: HP 200 and a
		/// total damage of 50 give (150, 0.75); no damage gives (HP, 1); a missing target gives (0,
		/// 1).
		/// </summary>
		public FinalDamageCalculation GetDamageAppliedFromTheEffects(Battle.BattleManager battleManager, string attackerId, string targetId)
		{
			float damageToReceive = 0;
			EffectController effect;
			EffectControllerAttackAndDie effectDamage;
			float damage;
			var attackerChar = battleManager.GetActiveCharacterById(attackerId);
			var targetChar = battleManager.GetActiveCharacterById(targetId);

			if (targetChar == null)
			{
				Debug.LogError("TARGETCHAR NULL");
				return new FinalDamageCalculation(0, 1);
			}
			for (int i = 0; i < effectControllers.Count; i++)
			{
				effect = effectControllers[i];
				// Only EffectControllerAttackAndDie effects and their subclasses count; other
				// effect types add nothing.
				if (effect is EffectControllerAttackAndDie)
				{
					effectDamage = (EffectControllerAttackAndDie)effect;
					if (effectDamage != null)
					{
						damage = effectDamage.CalculateHitPowerToTarget(attackerChar, targetChar);
						damageToReceive += ConfigGameplay.CalculateFinalDamage(damage, 0f, attackerChar.GetElementType(), targetChar);
					}
				}
			}

			float currentHP = targetChar.GetStatValue(StatType.HP);

			if (damageToReceive == 0)
			{
				return new FinalDamageCalculation(currentHP, 1);
			}

            float HPAfterDamage = currentHP - damageToReceive;
			return new FinalDamageCalculation(HPAfterDamage, HPAfterDamage / currentHP);
        }

		/// <summary>
		/// Looks up the key Id + "_NAME" in the SKILLS sheet; for example, id FIREBALL reads
		/// FIREBALL_NAME.
		/// </summary>
		public string LocalizedName { get => LanguageWrapper.Get(Id + "_NAME", LanguageSheetType.SKILLS); }
		public string LocalizedDescription { get => LanguageWrapper.Get(Id + "_DESCRIPTION", LanguageSheetType.SKILLS); }

		/// <summary>
		/// Only a level 0 skill can be blocked, and it is blocked when its level 0 tier is anything
		/// but "TIER-0". Example: tiers ["TIER-1", "TIER-2"] at Level 0 give "TIER-1", so the skill
		/// is blocked.
		/// </summary>
		public bool IsBlocked()
		{
			var tiers = new List<string>(template.level_up_tiers);

			var skillTier = tiers[Mathf.Clamp(Level, 0, tiers.Count - 1)];

			if(Level == 0)
			{
				return !skillTier.Equals("TIER-0");
			}

			return false;
		}

		/// <summary>
		/// Raises the level through the dynamic model, then takes the tier from level_up_tiers at
		/// the new clamped level. For example, with 3 tiers, going from level 2 to 3 uses index 2.
		/// </summary>
		public void LevelUp()
		{
			this.Level++;
			data.tier = this.template.level_up_tiers[Mathf.Clamp(this.Level, 0, this.template.level_up_tiers.Length - 1)];
		}
	}

	public struct SkillResult
	{
		public string skillName;
		public RingsBattleCharacterController fromCharacter;
		public ConfigAnimation.ANIMATION_TYPE visualAttacker;
		public ConfigAnimation.ANIMATION_TYPE visualReceiver;
        public List<SkillResultTarget> resultTargets;


		public SkillResult(string skillName,  RingsBattleCharacterController from, ConfigAnimation.ANIMATION_TYPE visualAttacker, ConfigAnimation.ANIMATION_TYPE visualReceiver, List<SkillResultTarget> skillResultTargets)
		{
			this.skillName = skillName;
			this.fromCharacter = from;
			this.visualAttacker = visualAttacker;
			this.visualReceiver = visualReceiver;
			this.resultTargets = skillResultTargets;
		}
	}

	public struct SkillResultTarget
	{
		public EffectType effectType;
		public RingsBattleCharacterController target;
		public float amount;
		public bool amountInPercentage;
		public SkillResultPermanent permanentType;
		public int animationEventNumber;
		public float progressPerc;
		public int duration;
		public int cooldown;
		public int initialDelay;
		public SkillResultSuccess resultType;
		public SkillResultIsCritical criticalType;
		public SkillResultApplyMode applyModeType;
		public StatModifier statModifier;


		public SkillResultTarget(EffectType _effectType, RingsBattleCharacterController _target, float _amount, bool _amountInPercentage, SkillResultPermanent _permanentType, 
								 int _duration, int _initialDelay, int _coolDown, int _animationEventNumber, SkillResultSuccess _resultType, SkillResultIsCritical _criticalType,
								 SkillResultApplyMode _applyModeType, StatModifier _statModifier = null)
		{
			effectType = _effectType;
			target = _target;
			amount = _amount;
			amountInPercentage = _amountInPercentage;
			permanentType = _permanentType;
			duration = _duration;
			initialDelay = _initialDelay;
			cooldown = _coolDown;
			animationEventNumber = _animationEventNumber;
			criticalType = _criticalType;
			resultType = _resultType;
			// progressPerc is not a parameter and always starts at 0.
			progressPerc = 0;
			applyModeType = _applyModeType;
			statModifier = _statModifier;
		}
	}
}

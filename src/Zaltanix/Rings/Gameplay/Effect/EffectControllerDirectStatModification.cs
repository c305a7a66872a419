/*
 * Adds a share of each target's own stat back to that stat. The level's parameter has the form
 * "STAT%factor", where an optional BASE prefix selects the base value instead of the current one.
 * Each living target gets a result that carries the computed value, an add modifier and a rolled
 * success. If parsing fails, an empty list is returned and the finish skill is not queued.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Lang;
using Zaltanix.RPG.Stats;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Rings.Gameplay.Effect
{
    public class EffectControllerDirectStatModification : EffectController
    {
        public EffectControllerDirectStatModification(EffectModel _model, int _skillLevel, StatModifierFactory _statFactory) : base(_model, _skillLevel, _statFactory)
        {
        }

        public override List<SkillResultTarget> Execute(BattleManager battleManager, RingsBattleCharacterController effectOwner, EffectTarget skillEffectTarget)
        {

            Debug.Log("#Effect# <color=yellow>-------- " + effectOwner.view.name + "  EXECUTES EFFECT DIRECT STAT MODIFICATION</color>");

            this.battleManager = battleManager;

            int levelIndex = Mathf.Clamp(level, 0, model.Parameters.Length - 1);
            // Level is clamped into Parameters, so levels above the last entry reuse the last
            // string.
            string rawParam = model.Parameters[levelIndex];
            
            string[] split = rawParam.Split('%');
            int probabilityLevel = Mathf.Clamp(level, 0, model.Probability.Length - 1);
            float probability = model.Probability[probabilityLevel] * 100;
            StatType stat = StatType.NONE;
            float amount = 0;
            ConfigGameplay.STATVALUETYPE valueType = ConfigGameplay.STATVALUETYPE.CURRENT;

            List<SkillResultTarget> resultTargets = new List<SkillResultTarget>();

            try
            {
                string statParam = split[0];
                // A stat part such as "BASE_X" sets base mode and keeps only the text after the
                // first '_'.
                if (statParam.ToUpper().Contains("BASE"))
                {
                    valueType = ConfigGameplay.STATVALUETYPE.BASE;
                    statParam = statParam.Split('_')[1];
                }
                stat = EnumBaseType.Parse<StatType, Rings.RPG.RingsStatType>(statParam);
                // A factor that is not a number leaves 0, which makes every modifier 0.
                float.TryParse(split[1], out amount);
            }
            catch (Exception)
            {
                Debug.LogError("--ERROR PARSING PARAMETERS FOR EFFECT " + model.Id);
                // Returning here skips target gathering and the finish skill entirely.
                return resultTargets;
            }

            List<RingsBattleCharacterController> targets = GetListOfTargets(skillEffectTarget, effectOwner.ID, battleManager, effectOwner.Owner.team.teamId);
            CleanDeadCharacters(ref targets);

            foreach (RingsBattleCharacterController target in targets)
            {

                float finaltargetValue = 0;
                // Base mode reads the target's base stat, and otherwise its current value, so
                // buffs already applied count in the second case.
                if (valueType == ConfigGameplay.STATVALUETYPE.BASE)
                {
                    finaltargetValue = target.GetStatBaseValue(stat);
                }
                else
                {
                    finaltargetValue = target.GetStatValue(stat);
                }

                // A current value of 200 with a factor of 0.1 gives 20, and a negative factor
                // gives a reduction.
                finaltargetValue *= amount;
                StatModifier mod;

                // The modifier is labelled with the stat's name and built for every target,
                // whether or not the roll below succeeds.
                mod = statFactory.CreateAddModifier(stat, stat.ToString(), finaltargetValue);



                SkillResultSuccess success = GetRandomResultSuccess(probability);

                // The result carries the computed value, the modifier and the duration for the
                // clamped level.
                SkillResultTarget resultTarget = new SkillResultTarget(model.EffectType, target, finaltargetValue, false, SkillResultPermanent.PERMANENT, model.Duration[Mathf.Clamp(level, 0, model.Duration.Length - 1)], 0, 0, 0, success, SkillResultIsCritical.REGULAR, SkillResultApplyMode.ONCE, mod);
                resultTargets.Add(resultTarget);
            }

            //check skillwhenfinish
            EnqueueOnFinishSkillIfExists(effectOwner, model.SkillWhenFinish, skillEffectTarget);


            return resultTargets;
        }
    }
}

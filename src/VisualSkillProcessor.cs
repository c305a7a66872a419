/*
 * Plays battle skill results one after another. Each SkillResult starts the attacker's animation
 * on its first target. That animation's finish callback pulls the next result, so the list drains
 * through animation completions rather than a loop. While a result is current, HitEvent plays the
 * receivers' animations and EvaluateSkill applies its effects. Both read the shared skillResult
 * field, so they must run before the attacker animation finishes and the next result replaces it.
 * When nothing remains, the caller's onEffectFinished callback fires.
 */
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class VisualSkillProcessor
{
    [Inject]
    private BattleManager battleManager;

    /// <summary>
    /// The result currently being animated and applied; it is replaced each time
    /// ProcessSkillResultList takes the next entry.
    /// </summary>
    private SkillResult skillResult;
    private System.Action onEffectFinished;
    private List<SkillResult> skillResultList;
    /// <summary>
    /// Keeps EvaluateSkill from applying a result's effects twice. It is reset for each newly taken
    /// result.
    /// </summary>
    private bool skillEvaluated = false;

    /// <summary>
    /// An empty list reports completion at once, through OnFinishAnimation.
    /// </summary>
    public void SendSkillResult(List<SkillResult> skillResultList, System.Action onEffectFinished)
    {
        this.onEffectFinished = onEffectFinished;
        this.skillResultList = skillResultList;
        ProcessSkillResultList();
    }

    private void ProcessSkillResultList()
    {
        if(skillResultList.Count == 0)
        {
            OnFinishAnimation();
            return;
        }

        // Takes the head and copies the rest into a fresh list, so the caller's list is never
        // shortened; for example, three results leave two queued.
        skillResult = skillResultList[0];
        List<SkillResult> newList = new List<SkillResult>();
        for (int i = 1; i < skillResultList.Count; i++)
        {
            newList.Add(skillResultList[i]);
        }

        skillResultList = new List<SkillResult>(newList);

        // A result without targets has nothing to animate, so it is skipped by recursing straight
        // to the next one.
        if (skillResult.resultTargets == null || skillResult.resultTargets.Count == 0)
        {
            ProcessSkillResultList();
            return;
        }

        skillEvaluated = false;
        SkillResultTarget skillResultTarget = skillResult.resultTargets[0];
        // Only the first target drives the attacker animation. Passing this method as the finish
        // callback chains the next result.
        PlaySkillVisual(skillResult.fromCharacter, skillResult.visualAttacker, skillResultTarget.target, false, ProcessSkillResultList);

    }

    /// <summary>
    /// Starts the animation on the given character's view. For the attacker only, it also shows a
    /// skill-name label, with a localized passive suffix when that character's skill of this name
    /// is passive.
    /// </summary>
    private void PlaySkillVisual(RingsBattleCharacterController _character, ConfigAnimation.ANIMATION_TYPE _visualAttacker,
        RingsBattleCharacterController _target, bool _isReceiver, System.Action _finishCallback)
    {
        Debug.Log("#Animation# PlaySkillVisual : " + skillResult.skillName + " VISUAL: " + _visualAttacker + " VIEW: " + _character.view.name);
        _character.view.animationEvent.PlayAnim(_visualAttacker, _target, _isReceiver, _finishCallback);
        if (!_isReceiver)
        {
            TemporaryLabel label = BattleCanvas._instance.Load<TemporaryLabel>();
            string playerPassive = string.Empty;
            RingsSkillModel skillmodel = _character.GetSkillByName(skillResult.skillName);

            if (skillmodel != null && skillmodel.IsPassiveSkill)
            {
                playerPassive = " (" + LanguageWrapper.Get("BU_PASSIVE", "BUILDER") + ")";
            }

            string name = LanguageWrapper.Get(skillResult.skillName + "_NAME", "SKILLS");
            label.Show(battleManager.GetActiveCharactersAmount(), _character.view.gameObject, name + playerPassive, TemporaryLabel.LABEL_TYPES.SKILL, 1.5f, false);
        }
    }

    /// <summary>
    /// Only turn 0 reacts. Every target of the current result plays the receiver visual, and they
    /// all share the same finish callback.
    /// </summary>
    public void HitEvent(int turn, System.Action _finishCallback)
    {
        if (turn == 0)
        {
            if (skillResult.resultTargets != null && skillResult.resultTargets.Count > 0)
            {
                for (int i = 0; i < skillResult.resultTargets.Count; i++)
                {
                    SkillResultTarget skillResultTarget = skillResult.resultTargets[i];
                    PlaySkillVisual(skillResultTarget.target, skillResult.visualReceiver, null, true, _finishCallback);
                }
            }
        }
    }

    public void EvaluateSkill()
    {
        if (!skillEvaluated)
        {
            ExecuteTargetResult();
            skillEvaluated = true;
        }
    }

    /// <summary>
    /// Applies each target entry of the current result. Dead targets are skipped unless the effect
    /// is REVIVE. Successful entries dispatch by effect type, and any type not listed below creates
    /// a buff. Failed entries show a MISS label over the target.
    /// </summary>
    private void ExecuteTargetResult()
    {
        for (int i = 0; i < skillResult.resultTargets.Count; i++)
        {
            SkillResultTarget str = skillResult.resultTargets[i];
            if (str.target.IsDead() && str.effectType != EffectType.REVIVE)
            {
                Debug.Log("#Dead target result# " + skillResult.fromCharacter.ID + "  Tried to apply " + str.effectType + " to " + str.target.ID);
                continue;
            }

            if (str.resultType == SkillResultSuccess.SUCCESS)
            {
                switch (str.effectType)
                {
                    case EffectType.DAMAGE:
                        str.target.ApplyDamage(skillResult.fromCharacter, str.target, string.Empty, str.amount, str.criticalType);
                        break;

                    case EffectType.TURN_EXTRA:
                        str.target.SetMaxProgress();
                        break;

                    case EffectType.TURN_PROGRESS:
                        str.target.SetProgress(str.amount, true);
                        break;

                    case EffectType.CLEAN_BUFF:
                        // amount is truncated to an int to give the number of random buffs
                        // removed; 2.7 removes 2.
                        str.target.RemoveRandomBuffs((int)str.amount, BuffType.BUFF);
                        break;

                    case EffectType.CLEAN_DEBUFF:
                        str.target.RemoveRandomBuffs((int)str.amount, BuffType.DEBUFF);
                        break;

                    case EffectType.REVIVE:
                        AttemptToReviveCharacter(str.target.ID, str);
                        break;

                    case EffectType.DIRECT_STAT_CHANGE:
                        str.target.CreateApplyDirectBuff(skillResult.fromCharacter, str);
                        break;

                    default:
                        str.target.CreateBuff(skillResult.fromCharacter, str);
                        break;

                }
            }
            else
            {
                TemporaryLabel label = BattleCanvas._instance.Load<TemporaryLabel>();
                label.Show(battleManager.GetActiveCharactersAmount(), str.target.view.gameObject, "MISS", TemporaryLabel.LABEL_TYPES.MISS, 1.5f, false);
            }
        }
    }

    public void OnFinishAnimation()
    {
        if (onEffectFinished != null)
        {
            onEffectFinished();
        }
    }

    /// <summary>
    /// Revives through the battle manager first, then applies the entry as a buff to the revived
    /// target. An entry that did not succeed only logs.
    /// </summary>
    public void AttemptToReviveCharacter(string id, SkillResultTarget skillResultTarget)
    {
        if (skillResultTarget.resultType == SkillResultSuccess.SUCCESS)
        {
            battleManager.ReviveCharacter(id);
            skillResultTarget.target.CreateBuff(skillResult.fromCharacter, skillResultTarget);
        }
        else
        {
            Debug.Log("#Revive# REVIVE FAILED FOR CHARACTER " + id);
        }
    }
}

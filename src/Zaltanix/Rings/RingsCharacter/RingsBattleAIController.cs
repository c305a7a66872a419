/*
 * Gives a battle character's behavior tree the queries and actions it needs to run that
 * character's turn. The constructor configures the tree on the character's view and binds itself
 * to the tree's Owner variable, and SelectSkill ticks the tree once by hand. Tree tasks then call
 * back into the checks (buffs, element matchups, stat percentages, predicted remaining life) and
 * the target pickers before ThrowSkill or PassTurn hands the choice to the owning character.
 * Targets are chosen by grouping candidates by element comparison against the owner, then taking
 * the lowest value of a requested stat, with a random pick as the fallback.
 */
using BehaviorDesigner.Runtime;
using Zaltanix.Lang;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config.ConfigGame;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.Gameplay.Effect;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Rings.RingsCharacter
{
    public class RingsBattleAIController
    {
        private BattleManager battleManager;
        private RingsBattleCharacterController owner;

        /// <summary>
        /// The tree is configured inside the constructor, so the view and its behaviorTree must
        /// already exist when the controller is built.
        /// </summary>
        public RingsBattleAIController(BattleManager battleManager, RingsBattleCharacterController _owner)
        {
            this.battleManager = battleManager;
            this.owner = _owner;
            CreateBehaviorTree();
        }

        private RingsBattleCharacterView view => owner.view;

        /// <summary>
        /// In arena battles no side counts as NPC; otherwise a character is NPC-driven exactly when
        /// its owner is not local.
        /// </summary>
        public bool IsNpcAI()
        {
            if (battleManager.GetBattleConfig().battleType == BattleType.ARENA)
            {
                return false;
            }
            return !owner.Owner.local;
        }

        public BehaviorTree behaviorTree => owner.view.behaviorTree;

        public void Disable()
        {
            behaviorTree.DisableBehavior();
        }

        public void Enable()
        {
            behaviorTree.EnableBehavior();
        }

        /// <summary>
        /// Sets the tree to stay idle until enabled, to restart with reset values after completing,
        /// and not to pause when disabled.
        /// </summary>
        public void CreateBehaviorTree()
        {
            behaviorTree.enabled = true;

            behaviorTree.StartWhenEnabled = false;
            behaviorTree.PauseWhenDisabled = false;
            behaviorTree.RestartWhenComplete = true;
            behaviorTree.ResetValuesOnRestart = true;
            behaviorTree.LogTaskChanges = false;

            // A missing Owner variable gives a null reference, and one of another type gives a
            // cast error. Both are caught and only logged, which leaves the tree without this
            // controller.
            try
            {
                var variable = (SharedRingsBattleAIController)behaviorTree.GetVariable("Owner");
                variable.Value = this;
            }
            catch (System.Exception)
            {
                Debug.LogError("VAR OWNER NULL: " + view.name);
            }
        }

        /// <summary>
        /// Manual mode stops the Behavior Designer manager from ticking trees on its own, so this
        /// tree advances only when this method runs: one tick per call.
        /// </summary>
        public void SelectSkill()
        {
            BehaviorManager.instance.UpdateInterval = UpdateIntervalType.Manual;
            BehaviorManager.instance.Tick(behaviorTree);
        }

        public bool CanAttack()
        {
            return true;
        }

        public RingsSkillModel GetSkillById(string _id)
        {
            return owner.GetSkillById(_id);
        }

        /// <summary>
        /// If no effect of the skill aims at ENEMY or TEAM, the given targets are replaced by an
        /// empty list before the skill is chosen, so those targets are dropped.
        /// </summary>
        public void ThrowSkill(RingsSkillModel _skillModel, List<RingsBattleCharacterController> _targets)
        {
            bool hasGoodTargets = false;
            for (int i = 0; i < _skillModel.EffectControllers.Count; i++)
            {
                if (_skillModel.EffectControllers[i].GetModel().EffectTargetType == EffectTargetType.ENEMY ||
                   _skillModel.EffectControllers[i].GetModel().EffectTargetType == EffectTargetType.TEAM)
                {
                    hasGoodTargets = true;
                }
            }
            
            if (!hasGoodTargets)
            {
                _targets = new List<RingsBattleCharacterController>();
            }

            owner.ChooseSKill(_skillModel, new EffectTarget(owner, _targets));
        }

        public void PassTurn()
        {
            Debug.Log("PassTurn "+ view.gameObject.name);
            owner.PassTurn();
        }

        /// <summary>
        /// Groups candidates into three lists by CompareElements(owner element, enemy element),
        /// each result indexing the array by its integer value. It returns null only when there is
        /// no battle manager.
        /// </summary>
        private List<RingsBattleCharacterController>[] GetSortedTargetsByComparision(EffectTargetType _typeTarget, List<RingsBattleCharacterController> _enemies)
        {
            if (battleManager != null)
            {
                List<RingsBattleCharacterController>[] lists = new List<RingsBattleCharacterController>[3];
                for (int i = 0; i < lists.Length; i++)
                {
                    lists[i] = new List<RingsBattleCharacterController>();
                }

                foreach (RingsBattleCharacterController enemy in _enemies)
                {
                    ConfigGameplay.ELEMENT_COMPARISION comparission = ConfigGameplay.CompareElements(owner.GetElementType(), enemy.GetElementType());
                    lists[((int)comparission)].Add(enemy);
                }

                return lists;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// For each requested stat, finds the target with the lowest value; the strict comparison
        /// keeps the earlier one on ties. For example, HP values 40, 25 and 25 pick the second
        /// target. The first non-null pick is returned, which is the first stat's pick unless no
        /// value there is below float.MaxValue. Empty targets give null.
        /// </summary>
        public RingsBattleCharacterController GetTargetByStats(List<RingsBattleCharacterController> targets, List<StatOperator> _stats)
        {
            if (targets.Count > 0)
            {
                RingsBattleCharacterController[] targetsByStat = new RingsBattleCharacterController[_stats.Count];
                for (int i = 0; i < _stats.Count; i++)
                {
                    float miniStat = float.MaxValue;
                    RingsBattleCharacterController target = null;
                    foreach (RingsBattleCharacterController trg in targets)
                    {
                        Zaltanix.RPG.Stats.StatType statType = EnumBaseType.Parse<Zaltanix.RPG.Stats.StatType, Zaltanix.Rings.RPG.RingsStatType>(_stats[i].stat.ToString());

                        if (trg.GetStatValue(statType) < miniStat)
                        {
                            miniStat = trg.GetStatValue(statType);
                            target = trg;
                        }
                    }

                    targetsByStat[i] = target;
                }

                for (int i = 0; i < targetsByStat.Length; i++)
                {
                    if (targetsByStat[i] != null)
                    {
                        Debug.Log("Target UP");
                        return targetsByStat[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same lowest-stat pick as GetTargetByStats, after optionally keeping only targets of the
        /// given element. With null stats it picks a random target instead. An empty stat list, or
        /// a filter that leaves no targets, returns null.
        /// </summary>
        public RingsBattleCharacterController GetTargetByStatsAndElementType(List<RingsBattleCharacterController> targets,
          List<StatOperator> _stats,
          ELEMENT_TYPE _elementType)
        {
            if (targets.Count > 0)
            {
                if (_elementType != ELEMENT_TYPE.NONE)
                {
                    Debug.LogError("_elementType != NONE");
                    List<RingsBattleCharacterController> _listTargetsWithElementType = new List<RingsBattleCharacterController>();
                    foreach (RingsBattleCharacterController _char in targets)
                    {
                        if (_char.GetElementType() == _elementType)
                        {
                            _listTargetsWithElementType.Add(_char);
                        }
                    }
                    // Reassigns only the local reference, so the caller's list is left unchanged.
                    targets = _listTargetsWithElementType;
                }

                if (_stats != null)
                {
                    RingsBattleCharacterController[] targetsByStat = new RingsBattleCharacterController[_stats.Count];
                    for (int i = 0; i < _stats.Count; i++)
                    {
                        float miniStat = float.MaxValue;
                        RingsBattleCharacterController target = null;
                        foreach (RingsBattleCharacterController trg in targets)
                        {
                            Zaltanix.RPG.Stats.StatType statType = EnumBaseType.Parse<Zaltanix.RPG.Stats.StatType, Zaltanix.Rings.RPG.RingsStatType>(_stats[i].stat.ToString());

                            if (trg.GetStatValue(statType) < miniStat)
                            {
                                miniStat = trg.GetStatValue(statType);
                                target = trg;
                            }
                        }

                        targetsByStat[i] = target;
                    }

                    for (int i = 0; i < targetsByStat.Length; i++)
                    {
                        if (targetsByStat[i] != null)
                        {
                            return targetsByStat[i];
                        }
                    }
                }
                else
                {
                    Debug.LogError("STATS NULL");
                    if (targets.Count > 0)
                    {
                        // Random.Range with int arguments excludes the upper bound, so the index
                        // always falls inside the list.
                        int iRnd = UnityEngine.Random.Range(0, targets.Count);
                        Debug.LogError("Target RND");
                        return targets[iRnd];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Every buff condition must hold, and a null or empty list passes. SELECTION checks each
        /// listed effect: DONT_HAVE fails on any the owner has, and HAVE fails on any it lacks. The
        /// ANY_BUFF and ANY_DEBUFF cases return their result at once, so conditions after them in
        /// the list are never checked.
        /// </summary>
        private bool AcomplishBuffs(List<BuffValue> _buffs)
        {
            bool acomplish = true;

            if (_buffs != null && _buffs.Count > 0)
            {
                foreach (BuffValue buffvalue in _buffs)
                {
                    switch (buffvalue.oper)
                    {
                        case TYPE_CONDITIONAL.DONT_HAVE:
                            switch (buffvalue.selectionBuffs)
                            {
                                case TYPE_BUFF_SELECTION.SELECTION:
                                    foreach (EffectType effectType in buffvalue.buffs)
                                    {
                                        if (owner.HasBuff(effectType))
                                        {
                                            acomplish = false;
                                            return acomplish;
                                        }
                                    }
                                    break;

                                case TYPE_BUFF_SELECTION.ANY_BUFF:
                                    if (!owner.HasAnyBuff())
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }

                                case TYPE_BUFF_SELECTION.ANY_DEBUFF:
                                    if (!owner.HasAnyDebuff())
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                            }
                            break;

                        case TYPE_CONDITIONAL.HAVE:
                            switch (buffvalue.selectionBuffs)
                            {
                                case TYPE_BUFF_SELECTION.SELECTION:
                                    foreach (EffectType effectType in buffvalue.buffs)
                                    {
                                        if (!owner.HasBuff(effectType))
                                        {
                                            acomplish = false;
                                            return acomplish;
                                        }
                                    }
                                    break;

                                case TYPE_BUFF_SELECTION.ANY_BUFF:
                                    if (owner.HasAnyBuff())
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                   
                                case TYPE_BUFF_SELECTION.ANY_DEBUFF:
                                    if (owner.HasAnyDebuff())
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                            }
                            break;
                    }
                }
            }

            return acomplish;
        }

        /// <summary>
        /// Checks, in order, the buff conditions, then a required owner element when it is not
        /// NONE, and then the element comparison and stat thresholds. Any failure makes the result
        /// false.
        /// </summary>
        public bool AcomplishRequirements(List<StatOperatorValue> _stats,
          ELEMENT_TYPE _especificElementType,
          ConfigGameplay.ELEMENT_COMPARISION[] _compared,
          ELEMENT_TYPE _enemyType,
          List<BuffValue> _buffs)
        {
            bool acomplish = true;

            if (!AcomplishBuffs(_buffs))
            {
                return false;
            }

            if (_especificElementType != ELEMENT_TYPE.NONE)
            {
                if (owner.GetElementType() != _especificElementType)
                {
                    return false;
                }
            }
            if (_compared != null && _compared.Length > 0)
            {
                // The enemy type comes first here, the reverse of GetSortedTargetsByComparision. A
                // MAX entry in the list accepts any matchup.
                ConfigGameplay.ELEMENT_COMPARISION comparision = ConfigGameplay.CompareElements(_enemyType, owner.GetElementType());
                bool applyComparision = false;
                for (int i = 0; i < _compared.Length; i++)
                {
                    if (_compared[i] == ConfigGameplay.ELEMENT_COMPARISION.MAX)
                    {
                        applyComparision = true;
                    }
                    else if (comparision == _compared[i])
                    {
                        applyComparision = true;
                    }
                }
                if (!applyComparision)
                {
                    acomplish = false;
                    return acomplish;
                }
            }

            // Every stat is checked without stopping early, and one failure is enough to fail.
            // currentStat is the current stat as a percent of its base value: total 50 over base
            // 200 gives 25. With LESS and a percent of 30, 30 <= 25 is false, so the check passes.
            if (_stats != null && _stats.Count > 0)
            {
                for (int i = 0; i < _stats.Count; i++)
                {
                    Zaltanix.RPG.Stats.StatType statType = EnumBaseType.Parse<Zaltanix.RPG.Stats.StatType, Zaltanix.Rings.RPG.RingsStatType>(_stats[i].stat.ToString());
                    StatOperatorValue statValue = _stats[i];
                    float statTotal = owner.GetStatValue(statType);
                    float statBase = owner.GetStatBaseValue(statType);
                    float currentStatPercent = statValue.percent * 0.1f;

                    float currentStat = statTotal * 100 / statBase;

                    switch (statValue.oper)
                    {
                        case TYPE_OPERATOR.LESS:
                            if (statValue.percent <= currentStat)
                            {
                                acomplish = false;
                            }

                            break;
                        case TYPE_OPERATOR.MORE:
                            if (statValue.percent >= currentStat)
                            {
                                acomplish = false;
                            }
                            break;
                        case TYPE_OPERATOR.LESS_OR_EQUAL:
                            if (statValue.percent < currentStat)
                            {
                                acomplish = false;
                            }
                            break;
                        case TYPE_OPERATOR.MORE_OR_EQUAL:
                            if (statValue.percent > currentStat)
                            {
                                acomplish = false;
                            }
                            break;
                    }
                }
            }

            return acomplish;
        }

        public bool ImLocal()
        {
            return owner.Owner.local;
        }

        /// <summary>
        /// Counts as provoked only with both the PROVOKED buff and a known provoker.
        /// </summary>
        public bool HaveProvocation()
        {
            if (owner.HasBuff(EffectType.PROVOKED) && owner.GetProvoker()!=null)
            {
                return true;
            }else
            {
                return false;
            }
        }

        public RingsBattleCharacterController GetProvokerTarget()
        {
            return owner.GetProvoker();
        }

        public bool HaveFocus()
        {
            return battleManager.HaveFocus();
        }

        public RingsBattleCharacterController GetFocus()
        {
            return battleManager.GetFocus();
        }

        /// <summary>
        /// OWN returns the owner right away. Otherwise the candidates are grouped by element
        /// comparison, and each requested comparison is tried in order against its group, returning
        /// the first hit. A MAX entry searches all candidates and ends the loop. When no comparison
        /// yields a target, the whole candidate list is searched, and a random candidate is the
        /// last resort.
        /// </summary>
        public RingsBattleCharacterController SelectTarget(EffectTargetType _typeTarget,
                                                      ELEMENT_TYPE _especificElementType,
                                                      ConfigGameplay.ELEMENT_COMPARISION[] _comparision,
                                                      List<StatOperator> _stats,
                                                      List<BuffValue> _buffs)
        {
            if (battleManager != null)
            {
                if (_typeTarget == EffectTargetType.OWN)
                {
                    return owner;
                }

                List<RingsBattleCharacterController> arrayTargets = battleManager.GetAllCharactersByTargetType(owner.ID, _typeTarget);

                if (arrayTargets.Count > 0)
                {
                    List<RingsBattleCharacterController>[] lists = GetSortedTargetsByComparision(_typeTarget, arrayTargets);
                    if (lists != null)
                    {
                        int i = 0;
                        List<RingsBattleCharacterController> list = null;

                        if (_comparision != null)
                        {
                            for (; i < _comparision.Length; i++)
                            {
                                bool applyComparision = false;
                                if (_comparision[i] == ConfigGameplay.ELEMENT_COMPARISION.MAX)
                                {
                                    applyComparision = true;
                                    list = arrayTargets;
                                }
                                else
                                {
                                    list = lists[((int)_comparision[i])];
                                }
                                RingsBattleCharacterController target = GetTargetByStatsAndElementType(list, _stats, _especificElementType);
                                if (target != null)
                                {
                                    return target;
                                }

                                if (applyComparision)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No candidates at all returns null. This is the only null outcome once the
                    // battle manager exists.
                    Debug.LogError("NO ENEMIES");
                    return null;
                }

                RingsBattleCharacterController trg = GetTargetByStatsAndElementType(arrayTargets, _stats, _especificElementType);
                if (trg != null)
                {
                    return trg;
                }
                else
                {
                    int iRnd = UnityEngine.Random.Range(0, arrayTargets.Count);
                    Debug.LogError("Target RND");
                    return arrayTargets[iRnd];
                }
            }
            else
            {
                Debug.LogError("Target NULL");
                return null;
            }
        }

        /// <summary>
        /// Reports true when enemies are at least as many as allies, so a tie counts as more
        /// enemies. It is false without a battle manager.
        /// </summary>
        public bool StatusBattleMoreEnemies()
        {
            if (battleManager != null)
            {
                List<RingsBattleCharacterController> lstEnemies = battleManager.GetAllCharactersByTargetType(owner.ID, EffectTargetType.ENEMY_ALL);
                List<RingsBattleCharacterController> lstTeam = battleManager.GetAllCharactersByTargetType(owner.ID, EffectTargetType.TEAM_ALL);

                if (lstTeam.Count > lstEnemies.Count)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The single, all and random variants of each side all map to the full count of that side.
        /// Any other type gives 0.
        /// </summary>
        public int StatusBattleCharsCount(EffectTargetType _type)
        {
            switch (_type)
            {
                case EffectTargetType.ENEMY:
                case EffectTargetType.ENEMY_ALL:
                case EffectTargetType.ENEMY_RND:
                    return battleManager.GetAllCharactersByTargetType(owner.ID, EffectTargetType.ENEMY_ALL).Count;
                case EffectTargetType.TEAM:
                case EffectTargetType.TEAM_ALL:
                case EffectTargetType.TEAM_RND:
                    return battleManager.GetAllCharactersByTargetType(owner.ID, EffectTargetType.TEAM_ALL).Count;
            }
            return 0;
        }

        public bool OwnConditions()
        {
            return true;
        }

        public ELEMENT_TYPE GetElementType()
        {
            return owner.GetElementType();
        }

        /// <summary>
        /// Asks the skill for the damage it would deal to the target, turns the remaining life
        /// fraction into a percent (0.2 becomes 20), and compares that with the threshold using the
        /// same rules as the stat checks. For example, LESS with 30 passes, because 30 &lt;= 20 is
        /// false.
        /// </summary>
        public bool PrecalculateHit(RingsBattleCharacterController _target, RingsSkillModel _skillModel, StatOperatorValue _stat)
        {
            string _playerAttackerID = owner.ID;
            string _playerDeffenderID = _target.ID;

            ConfigGameplay.FinalDamageCalculation calculation = _skillModel.GetDamageAppliedFromTheEffects(battleManager, _playerAttackerID, _playerDeffenderID);
            float targetFinalPercentage = calculation.remainingLifePerc * 100;
            bool acomplish = true;
            switch (_stat.oper)
            {
                case TYPE_OPERATOR.LESS:
                    if (_stat.percent <= targetFinalPercentage)
                    {
                        acomplish = false;
                    }

                    break;
                case TYPE_OPERATOR.MORE:
                    if (_stat.percent >= targetFinalPercentage)
                    {
                        acomplish = false;
                    }
                    break;
                case TYPE_OPERATOR.LESS_OR_EQUAL:
                    if (_stat.percent < targetFinalPercentage)
                    {
                        acomplish = false;
                    }
                    break;
                case TYPE_OPERATOR.MORE_OR_EQUAL:
                    if (_stat.percent > targetFinalPercentage)
                    {
                        acomplish = false;
                    }
                    break;
            }

            return acomplish;
        }
    }
}

/*
 * Runs one battle character through its turns. It wraps the character's stat model, view, buff
 * list and AI, and hands chosen and passive skills to the shared SkillManager. ExecuteTurnStart
 * updates buffs, fires TURN passives, then lets the AI choose or waits for the local player.
 * ChooseSKill or PassTurn call ExecuteTurnEnd, which lowers cooldowns, zeroes progress and starts
 * skill processing, and TurnFisnihed reports back to the BattleManager. Damage and buffs arrive
 * through the API methods, which fire reaction passives on both fighters. HP at or below zero only
 * marks DEAD_IN_CURRENT_SKILL, and KillCharacter sets the final DEAD state.
 */
using Zaltanix.Messaging;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.Gameplay.Effect;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.Inventories;
using Zaltanix.Rings.Items;
using Zaltanix.Rings.RPG;
using Zaltanix.Rings.UI;
using Zaltanix.RPG.Stats;
using Zaltanix.Kernel;
using Zaltanix.Rings.RPG.TurnManager;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using Zenject;
using Zaltanix.ExtensionMethods;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;

namespace Zaltanix.Rings.RingsCharacter
{
    /// <summary>
    /// The constructor does not subscribe to the message bus, so Enable must be called to receive
    /// MessageCharacterDead. Dispose or Destroy ends the HP subscription made in the constructor.
    /// </summary>
    public class RingsBattleCharacterController : TurnBasedCharacter, IDisposable
    {
        #region FIELDS

        Battle.BattleManager battleManager;
        CharacterState characterState;
        public const int INFINITE_TURN_NUMBER = 100;
        RingsBattleCharacterModel model;
        /// <summary>
        /// Starts as NOT_SELECTABLE, and while it stays so, OnClickView ignores clicks.
        /// </summary>
        CharacterSelectableState characterSelectableState = CharacterSelectableState.NOT_SELECTABLE;
        public RingsBattleCharacterView view;
        BuffController buffController;
        /// <summary>
        /// Turn gauge, held between 0 and TurnManager.MAX_PROGRESS by both SetProgress overloads
        /// and copied into the turn manager on each change.
        /// </summary>
        float progress;
        BattlePlayer owner;
        /// <summary>
        /// True only while a local, non-automatic character waits for the player to pick a skill.
        /// It is cleared when the AI selects or when ChooseSKill runs.
        /// </summary>
        public bool waitingForSkillFlag;
        IMessageBusGlobalSubscriber messageDispatcher;
        UniRx.IObservable<float> hpOnValueChange;
        IDisposable disposableOnCharacterDie;
        ModelFactory modelFactory;
        StatModifierFactory statFactory;
        SkillManager skillManager;
        /// <summary>
        /// The character whose PROVOKED buff sits on this one. AddBuff sets it, and DeleteBuff or
        /// the provoker's death clears it.
        /// </summary>
        RingsBattleCharacterController provoker;
        RingsGameConfig ringsGameConfig;
        Action clickViewCallback;

        public RingsBattleCharacterController(BattleManager battleManager,
            BattlePlayer owner,
            RingsBattleCharacterModel character,
            ModelFactory modelFactory,
            SkillManager skillExecutor,
            RingsBattleCharacterView view,
            IMessageBusGlobalSubscriber messageDispatcher)
        {
            this.battleManager = battleManager;
            this.owner = owner;
            this.model = character;
            this.modelFactory = modelFactory;
            this.messageDispatcher = messageDispatcher;
            this.skillManager = skillExecutor;
            this.buffController = new BuffController();
            this.view = view;
            this.characterState = CharacterState.ALIVE;
            this.statFactory = new StatModifierFactory();
            this.AIController = new RingsBattleAIController(battleManager, this);

            // Any HP value at or below zero moves the character to DEAD_IN_CURRENT_SKILL, not
            // DEAD. IsDead therefore stays false and triggers keep firing until KillCharacter
            // runs.
            disposableOnCharacterDie = model
                .GetStat(StatType.HP)
                .Where(x => x <= 0)
                .Subscribe(x =>
                {
                    SetCharacterAsDead();
                });

            // Resolved from the project-wide Zenject container instead of the constructor
            // arguments; ApplyDamage reads its fixed-damage settings.
            ringsGameConfig = ProjectContext.Instance.Container.Resolve<RingsGameConfig>();
        }

        #endregion



        #region GETTERS

        public CharacterState CharacterState { get { return characterState; } }

        public CharacterSelectableState CharacterSelectableState {
            get { return characterSelectableState; }
        }

        public void SetCharacterSelectableState(CharacterSelectableState state) {
            this.characterSelectableState = state;
        }


        /// <summary>
        /// The setter writes through to the model, so the ID used for turn manager and UI lookups
        /// changes with it.
        /// </summary>
        public string ID {
            get { return model.Id; }
            set { model.Id = value; }
        }
        public string StaticID { get { return model.StaticId; } }

        public RingsBattleAIController AIController { get; private set; }

        public List<Buff> Buffs { get { return this.buffController.GetBuffs(); } }

        public string GetViewId()
        {
            return model.View;
        }

        /// <summary>
        /// True only for DEAD; DEAD_IN_CURRENT_SKILL counts as not dead here.
        /// </summary>
        public bool IsDead()
        {
            if (characterState == CharacterState.DEAD) return true;
            return false;
        }

        public BattlePlayer Owner { get { return owner; } }

        internal RingsSkillModel GetSkillById(string id)
        {
            return model.skillsCollection.GetSkillById(id);
        }

        public float GetProgress()
        {
            return this.progress;
        }

        public RingsBattleCharacterController GetProvoker()
        {
            return this.provoker;
        }

        public ELEMENT_TYPE GetElementType()
        {
            return model.ElementType;
        }

        public bool HasStat(StatType type)
        {
            return model.HasStat(type);
        }

        public float GetStatValue(StatType type)
        {
            return model.GetStat(type).GetCurrentValue();
        }

        public float GetStatBaseValue(StatType type)
        {
            return model.GetStat(type).GetBaseValue();
        }

        public float GetAgility()
        {
            return model.GetStat(RingsStatType.AGI).GetCurrentValue();
        }

        #endregion



        #region SETTERS

        /// <summary>
        /// Subscribes MessageEnemyDead to the global bus; Disable and Destroy remove that
        /// subscription.
        /// </summary>
        public void Enable()
        {
            AIController.Enable();
            view.Enable();
            messageDispatcher.Subscribe<MessageCharacterDead>(MessageEnemyDead);
        }

        /// <summary>
        /// Clamps the value and pushes it to the turn manager. The progress bar is refreshed only
        /// when consumeSkill is left at -1. ExecuteTurnEnd passes 1, so its reset to 0 shows on the
        /// bar only when TurnFisnihed refreshes it. A call with a single float, as in
        /// SetMaxProgress, resolves here because the bool overload has no default.
        /// </summary>
        public void SetProgress(float progress, int consumeSkill = -1)
        {
            float lastProgress = this.progress;
            this.progress = progress;
            this.progress = Mathf.Clamp(this.progress, 0f, TurnManager.MAX_PROGRESS);

            battleManager.tm.SetCharacterProgress(this.ID, this.progress, false);

            if (consumeSkill == -1)
            {
                UIBattleController._instance.UpdateProgressBarById(this.ID);
            }
        }

        /// <summary>
        /// With percentage true, the value is a fraction added to the current gauge: 0.25 adds a
        /// quarter of MAX_PROGRESS, and the sum is clamped. With false, the value replaces the
        /// gauge. The bar is refreshed in both cases.
        /// </summary>
        public void SetProgress(float progress, bool percentage)
        {
            float lastProgress = this.progress;
            if (percentage == true)
            {
                this.progress += progress * TurnManager.MAX_PROGRESS;
            }
            else
            {
                this.progress = progress;
            }

            this.progress = Mathf.Clamp(this.progress, 0f, TurnManager.MAX_PROGRESS);

            UnityEngine.Debug.Log("#PROGRESS# ---- PERCENTAGE BY SKILL   " + ID + "  FROM " + lastProgress + "  TO " + this.progress);

            battleManager.tm.SetCharacterProgress(this.ID, this.progress, false);

            UIBattleController._instance.UpdateProgressBarById(this.ID);
        }

        public void SetMaxProgress()
        {
            UnityEngine.Debug.Log("#PROGRESS# ---- MAX PROGRESS");
            SetProgress(TurnManager.MAX_PROGRESS);
        }

        #endregion



        #region CHARACTER LOGIC

        public int GetLevel()
        {
            return model.Level;
        }

        public bool IsStunned()
        {
            if (HasBuff(EffectType.STUN))
            {
                return true;
            }
            return false;
        }

        public void InitializeForBattle()
        {
            ExecuteTrigger(SkillTriggerType.BATTLE_START, new EffectTarget(this, new List<RingsBattleCharacterController> { this }));
        }

        public void Revive() {
            characterState = CharacterState.ALIVE;
        }

        /// <summary>
        /// Heals by base HP times ConfigGameplay.NEW_WAVE_HP_RECOVERY as an additive HP modifier,
        /// whatever the current HP is.
        /// </summary>
        public void PrepareToNewWave()
        {
            StatModifier statModifier;
            statModifier = statFactory.CreateAddModifier(
                StatType.HP, "hp+20", model.GetStat(StatType.HP).GetBaseValue() * ConfigGameplay.NEW_WAVE_HP_RECOVERY, false);
            ApplyStatModifier(statModifier);
        }

        /// <summary>
        /// Buffs update before the stun check, so the check sees the buffs as UpdateBuffs leaves
        /// them. The turn owner is set before the early exits, so ExecuteTurnEnd processes skills
        /// with this character as owner.
        /// </summary>
        public void ExecuteTurnStart()
        {
            view.PlayTurnParticles();

            PrintLogOfSkillsState();

            buffController.UpdateBuffs();
  
            skillManager.SetTurnOwner(this);

            // Dead or stunned characters end the turn at once. Cooldowns still drop and progress
            // is zeroed, but no TURN passives fire and no skill is chosen.
            if (characterState == CharacterState.DEAD) {
                ExecuteTurnEnd();
                return;
            }

            if (IsStunned())
            {
                Debug.Log("#Stunned# " + view.name);
                ExecuteTurnEnd();
                return;
            }

            // TURN passives are queued and their processing started before the active skill is
            // chosen.
            ExecuteTrigger(SkillTriggerType.TURN, new EffectTarget(this, new List<RingsBattleCharacterController> { this }));
            skillManager.StartProcessingPassiveSkills();

            SelectSkillToLaunch();
        }

        /// <summary>
        /// Cooldowns drop and progress resets to 0 without a bar refresh, then the SkillManager
        /// works through the queued skills.
        /// </summary>
        public void ExecuteTurnEnd()
        {
            DecreaseCoolDownForSkills();
            SetProgress(0f, 1);
            skillManager.StartProcessingSkills();
        }

        void DecreaseCoolDownForSkills()
        {
            model.skillsCollection.DecreaseCoolDown();
        }

        public void SelectSkillToLaunch()
        {
            // The AI chooses when the battle is automatic or the owner is not local. Otherwise the
            // UI shows this character's skill buttons and the turn waits for ChooseSKill or
            // PassTurn.
            if (battleManager.GetBattleConfig().automaticBattle || !owner.local)
            {
                this.waitingForSkillFlag = false;
                AIController.SelectSkill();
            }
            else
            {
                this.waitingForSkillFlag = true;
                UIBattleController._instance.ConfigureSkillsButtons(this.ID);
            }
        }

        /// <summary>
        /// Used both for chosen active skills and for triggered passives. It marks the skill used
        /// and resets its cooldown, and ExecuteTrigger only queues passives whose Cooldown is 0.
        /// </summary>
        void PrepareSkillToBeEnqueued(
            RingsSkillModel skillModel,
            EffectTarget effectTarget)
        {
            EnqueueSkillInSkillManager(skillModel, effectTarget);
            skillModel.HasBeenUsed = true;
            skillModel.ResetCooldown();

        }

        /// <summary>
        /// Queues a skill built fresh by modelFactory with no dynamic data and credited to
        /// fromCharacter. Unlike PrepareSkillToBeEnqueued, it changes no cooldown on this
        /// character's own skills.
        /// </summary>
        public void EnqueueSkill(RingsBattleCharacterController fromCharacter, string skillId, EffectTarget effectTarget)
        {
            skillManager.EnqueueSkill(fromCharacter, modelFactory.GetSkillModel(skillId, null), effectTarget);
        }

        void EnqueueSkillInSkillManager(
            RingsSkillModel skillModel,
            EffectTarget effectTarget)
        {
            skillModel.ResetCooldown();
            skillManager.EnqueueSkill(this, skillModel, effectTarget);
        }

        public List<RingsSkillModel> GetSkillsList()
        {
            return model.skillsCollection.Skills;
        }

        /// <summary>
        /// Matches on skill Id with a linear scan, returning the first match or null.
        /// </summary>
        public RingsSkillModel GetSkillByName(string skillName)
        {
            for (int i = 0; i < model.skillsCollection.Skills.Count; i++)
            {
                if (model.skillsCollection.Skills[i].Id == skillName)
                {
                    return model.skillsCollection.Skills[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Logs each skill as PASSIVE or ACTIVE with its Id and cooldown, in the form [Id |
        /// Cooldown].
        /// </summary>
        private void PrintLogOfSkillsState()
        {
            string logString = "#Turn# <color=green>=>>> TURN STARTED FOR CHARACTER " +
                view.name + "</color>";
            foreach (var skill in GetSkillsList())
            {
                if (skill.IsPassiveSkill == true)
                {
                    logString += "\n PASSIVE skill: ";
                }
                else {
                    logString += "\n ACTIVE skill: ";
                }

                logString += "[" + skill.Id + " | " + skill.Cooldown + "]" + "\n";
            }
            Debug.Log(logString);
        }

        #endregion



        #region BUFFS

        /// <summary>
        /// Debuffs must first pass ConfigGameplay.CanApplyDebuff. On refusal the result is marked
        /// FAILED in place, so the caller sees it, and no buff is created. The buff is built for
        /// skillResultTarget.target but is checked against and stored in this controller's
        /// BuffController and view.
        /// </summary>
        public void CreateBuff(RingsBattleCharacterController from, SkillResultTarget skillResultTarget)
        {
            bool isDebuff = Buff.IsEffectADebuff(skillResultTarget.effectType);

            if (isDebuff && !ConfigGameplay.CanApplyDebuff(from, skillResultTarget.target))
            {
                skillResultTarget.resultType = SkillResultSuccess.FAILED;
                Debug.Log("#Buff# Create buff failed from  <color=cyan>" + from.view.name + "</color>  to  <color=green>" +
                    skillResultTarget.target.view.name + "</color>  type <color=cyan>" + skillResultTarget.effectType + "</color>");
                return;
            }

            Buff buff = BuffFactory.CreateBuff(statFactory,
                skillResultTarget.target,
                skillResultTarget.effectType,
                skillResultTarget.duration,
                skillResultTarget.initialDelay,
                0,
                skillResultTarget.amount,
                skillResultTarget.amountInPercentage);

            if (CanIAddThisBuff(buff)) {
                AddBuff(buff, skillResultTarget, from);
            }
        }

        private void AddBuff(Buff buff, SkillResultTarget skillResultTarget, RingsBattleCharacterController from)
        {
            buffController.AddBuff(buff);
            this.view.AddBuff(buff);

            // A PROVOKED buff records its caster, which MessageEnemyDead later compares with each
            // dead character.
            if (skillResultTarget.effectType == EffectType.PROVOKED) {
                this.SetProvokedByCharacter(from);
            }
        }

        public void DeleteBuff(Buff buff)
        {
            buffController.DeleteBuff(buff);

            if (buff.EffectType == EffectType.PROVOKED)
            {
                RemoveProvokedByCharacter();
            }
        }

        /// <summary>
        /// Applies the result's prepared modifier straight to the target's stats, without any buff
        /// entry.
        /// </summary>
        public void CreateApplyDirectBuff(RingsBattleCharacterController from, SkillResultTarget skillResultTarget)
        {
            skillResultTarget.target.ApplyStatModifier(skillResultTarget.statModifier);
        }

        bool CanIAddThisBuff(Buff _buff) {
            return buffController.CanIAddThisBuff(_buff);
        }

        public void RemoveRandomBuffs(int amount, BuffType buffType)
        {
            buffController.RemoveRandomBuffs(amount, buffType);
        }

        /// <summary>
        /// MessageEnemyDead uses this to drop one PROVOKED buff.
        /// </summary>
        void RemoveBuff(int amount, EffectType effectType) {
            buffController.RemoveBuff(amount, effectType);
        }

        public bool HasBuff(EffectType _type)
        {
            return (buffController.HasBuff(_type));
        }

        public bool HasAnyDebuff()
        {
            return (buffController.HasAnyDebuff());
        }

        public bool HasAnyBuff()
        {
            return (buffController.HasAnyBuff());
        }

        void SetProvokedByCharacter(RingsBattleCharacterController provoker) {
            this.provoker = provoker;
        }

        void RemoveProvokedByCharacter()
        {
            provoker = null;
        }

        #endregion



        #region TRIGGERS

        /// <summary>
        /// Only passives whose trigger matches and whose cooldown is 0 are queued. A DEAD character
        /// fires nothing except the DEAD trigger, which KillCharacter relies on after setting DEAD.
        /// </summary>
        void ExecuteTrigger(SkillTriggerType triggerType, EffectTarget effectTarget)
        {
            if (characterState == CharacterState.DEAD && triggerType != SkillTriggerType.DEAD) return;

            var passivesSkills = model.skillsCollection.GetPassiveSkills();
            for (int i = 0; i < passivesSkills.Count; i++)
            {
                if (passivesSkills[i].TriggerType == triggerType && passivesSkills[i].Cooldown == 0)
                {
                    Debug.Log("#PassiveSkill#  Passive " + passivesSkills[i].Id + " enqueded");
                    PrepareSkillToBeEnqueued(passivesSkills[i], effectTarget);
                }
            }
        }

        #endregion



        #region API

        public void ApplyStatModifier(StatModifier statModifier)
        {
            Debug.Log("#StatModified#  " + ID + "  StatModifierApplied: " + statModifier.type + "  = " + statModifier.GetValue());
            model.AddModifier(statModifier);
        }

        public void RemoveStatModifier(StatModifier statModifier)
        {
            model.RemoveModifier(statModifier);
        }

        /// <summary>
        /// The HP reduction, the damage label and the camera shake go to this controller and the
        /// scene, while triggers go to from and to. Reaction triggers are skipped once HP is at or
        /// below zero, so a lethal hit fires no HIT or CRITICAL passives.
        /// </summary>
        public void ApplyDamage(
            RingsBattleCharacterController from, 
            RingsBattleCharacterController to, 
            string effectName, 
            float damageAmount,
            SkillResultIsCritical critical)
        {
            // Debug builds can replace the computed damage with the configured fixed value.
            float finalDamage = ConfigGameplay.CalculateFinalDamage(damageAmount, 0f, from.GetElementType(), to);
            if (Debug.isDebugBuild && ringsGameConfig.SetFixedDamage) {
                finalDamage = ringsGameConfig.FixedDamageValue;
            }
            StatModifier statModifier = statFactory.CreateSubModifier(
                StatType.HP, "hp", finalDamage, true);

            Debug.Log("#Damage# " + from.ID + " APPLIES " + finalDamage + "  DAMAGE TO " + to.view.name);
            ApplyStatModifier(statModifier);

            if (critical == SkillResultIsCritical.CRITICAL)
            {
                battleManager.ShakeCamera();
            }

            TemporaryLabel label = BattleCanvas._instance.Load<TemporaryLabel>();
            // The label uses the "#" format, so 12.6 damage shows as 13.
            label.Show(battleManager.GetActiveCharactersAmount(), this.view.gameObject, finalDamage.ToString("#"), TemporaryLabel.LABEL_TYPES.DAMAGE, 1.4f, true);

            if (GetStatValue(StatType.HP) <= 0 || IsDead()) return;

            // A zero result counts as a failed hit. Each side gets its own EffectTarget, with
            // itself as source and the other fighter as the only target. Critical triggers fire in
            // addition to HIT or HIT_FAIL.
            if (finalDamage == 0f)
            {
                from.ExecuteTrigger(SkillTriggerType.HIT_FAIL, new EffectTarget(from, new List<RingsBattleCharacterController> { to }));
                to.ExecuteTrigger(SkillTriggerType.REC_HIT_FAIL, new EffectTarget(to, new List<RingsBattleCharacterController> { from }));
            }
            else
            {
                from.ExecuteTrigger(SkillTriggerType.HIT, new EffectTarget(from, new List<RingsBattleCharacterController> { to })); 
                to.ExecuteTrigger(SkillTriggerType.REC_HIT, new EffectTarget(to,  new List<RingsBattleCharacterController> { from }));
            }

            if (critical == SkillResultIsCritical.CRITICAL)
            {
                from.ExecuteTrigger(SkillTriggerType.CRITICAL, new EffectTarget(from, new List<RingsBattleCharacterController> { to }));
                to.ExecuteTrigger(SkillTriggerType.REC_CRITICAL, new EffectTarget(to, new List<RingsBattleCharacterController> { from }));
            }
        }

        /// <summary>
        /// A null item is logged as an error and ignored; otherwise all its modifiers are added to
        /// the model.
        /// </summary>
        public void EquipItem(RingsItemStaticModel item)
        {
            if (item.IsNull()) {
                Debug.LogError("#Item# Trying to add a null item");
                return;
            }

            model.AddModifierList(item.modifiers);
        }

        #endregion

        #region TURN API

        /// <summary>
        /// Final step of a turn: stops the turn particles, refreshes the bar that ExecuteTurnEnd
        /// left stale, and tells the BattleManager to move on.
        /// </summary>
        public void TurnFisnihed()
        {
            UnityEngine.Debug.Log("#Turn# <color=red>=<<< TURN FINISHED FOR CHARACTER " +
                view.name + "</color>");
            view.StopTurnParticles();

            UIBattleController._instance.UpdateProgressBarById(this.ID);

            battleManager.CharacterFinishedTurn();
        }

        #endregion


        #region UI

        [Obsolete("eliminar este método")]
        public string GetStatsStatus()
        {
            string status = string.Empty;
            var stats = model.GetStats();
            foreach (var stat in stats)
            {
                string color = string.Empty;
                string endColor = "</color>";
                if (stat.GetCurrentValue() < stat.GetBaseValue())
                    color = "<color=red>";
                else if (stat.GetCurrentValue() > stat.GetBaseValue())
                    color = "<color=cyan>";
                else
                    color = "<color=black>";
                status +=
                    "<color=yellow>" + stat.Type + endColor +
                    "[" + color + string.Format("{0:0000}", stat.GetCurrentValue()) + endColor +
                    "/" + string.Format("{0:0000}", stat.GetBaseValue()) + "]   ";
            }
            return status;
        }

        /// <summary>
        /// Clears the waiting flag and selectability, logs the first target's name or NONE, queues
        /// the skill and ends the turn.
        /// </summary>
        public void ChooseSKill(RingsSkillModel _skillModel, EffectTarget _effectTarget) {
            waitingForSkillFlag = false;
            UnityEngine.Debug.Log("#PROGRESS# ----SKILL CHOSEN "  + _skillModel.Id);
            characterSelectableState = CharacterSelectableState.NOT_SELECTABLE;

            string characterSelected = "NONE";
            if (_effectTarget.GetCharacters() != null && _effectTarget.GetCharacters().Count > 0)
            {
                characterSelected = _effectTarget.GetCharacters()[0].view.name;
            }

            Debug.Log("#Skill# EnqueueSkill " + 
                _skillModel.Id + " Cooldown: " +
                _skillModel.Cooldown + " By " +
                view.gameObject.name + " To " + characterSelected);

            PrepareSkillToBeEnqueued(_skillModel, _effectTarget);
            ExecuteTurnEnd();
        }

        public void PassTurn() {
            UnityEngine.Debug.Log("PassTurn");
            ExecuteTurnEnd();
        }

        /// <summary>
        /// A holding state only; KillCharacter performs the removal and the DEAD triggers.
        /// </summary>
        public void SetCharacterAsDead() {
            characterState = CharacterState.DEAD_IN_CURRENT_SKILL;
        }
        #endregion


        #region DEAD
        /// <summary>
        /// A second call is refused. State becomes DEAD before the battle manager is told and
        /// before the DEAD trigger, so ExecuteTrigger lets only DEAD passives through. All buffs
        /// are cleared before those passives are queued.
        /// </summary>
        public void KillCharacter() {
            if (characterState == CharacterState.DEAD) { 
                Debug.LogError("CharacterAlready set as dead");
                return;
            }

            characterState = CharacterState.DEAD;
            battleManager.CharacterHasDied(ID);

            buffController.RemoveAllBuffs();
            ExecuteTrigger(SkillTriggerType.DEAD, new EffectTarget(this, new List<RingsBattleCharacterController> { this }));
        }
        #endregion



        #region DISPOSE / DISABLE

        /// <summary>
        /// Ends only the HP subscription from the constructor; the message bus subscription is left
        /// to Disable.
        /// </summary>
        public void Dispose()
        {
            this.disposableOnCharacterDie.Dispose();
        }

        public void Disable() {
            AIController.Disable();

            view.Disable();
            messageDispatcher.UnSubscribe<MessageCharacterDead>(MessageEnemyDead);
        }

        /// <summary>
        /// Full teardown: unsubscribes from the bus, disables the AI and view, then drops the HP
        /// subscription.
        /// </summary>
        public void Destroy() {
            this.messageDispatcher.UnSubscribe<MessageCharacterDead>(this.MessageEnemyDead);
            Disable();
            Dispose();
        }


        /// <summary>
        /// For another character's death, fires TEAM_DEAD or ENEMY_DEAD, chosen by comparing owner
        /// teams, with the dead character as the target. When this character is provoked and the
        /// dead one is its provoker, one PROVOKED buff is removed and the provoker is cleared. This
        /// check also runs on this character's own death message.
        /// </summary>
        void MessageEnemyDead(IMessageBusEvent msg)
        {
            MessageCharacterDead msgActor = (msg as MessageCharacterDead);

            if (msgActor.character.ID != ID) {
                if (msgActor.character.owner.team == owner.team)
                {
                    ExecuteTrigger(SkillTriggerType.TEAM_DEAD, new EffectTarget(this, new List<RingsBattleCharacterController> { msgActor.character }));
                }
                else
                {
                    ExecuteTrigger(SkillTriggerType.ENEMY_DEAD, new EffectTarget(this, new List<RingsBattleCharacterController> { msgActor.character }));
                }
            }

            if (HasBuff(EffectType.PROVOKED))
            {
                if (msgActor.character.ID == provoker.ID)
                {
                    RemoveBuff(1, EffectType.PROVOKED);
                    RemoveProvokedByCharacter();
                }
            }
        }

        #endregion

        public void SubscribeOnClickView(Action _clickCallback)
        {
            clickViewCallback += _clickCallback;
        }

        public void DesubscribeOnClickView(Action _clickCallback)
        {
            clickViewCallback -= _clickCallback;
        }

        /// <summary>
        /// Clicks are ignored unless the character is selectable; otherwise this ID goes to the
        /// battle UI as the chosen character.
        /// </summary>
        public void OnClickView()
        {
            if (characterSelectableState == CharacterSelectableState.NOT_SELECTABLE)
                return;

            UIBattleController._instance.OnCharacterChoosen(ID);
        }
    }
}

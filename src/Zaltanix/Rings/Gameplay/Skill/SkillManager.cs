/*
 * Runs skills one at a time during a battle turn. EnqueueSkill files each request into a main or
 * buffer queue, ProcessNextSkill dequeues the next one, and ProcessSkill executes its effects and
 * hands the grouped results to the visual processor. The visual callback kills the characters
 * marked dead and loops back to ProcessNextSkill. The buffer holds skills from characters other
 * than the turn owner and is drained only once the main queue is empty. When both queues are empty
 * the turn owner's turn ends, unless passive skills are being processed.
 */
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.RingsCharacter;
using System.Collections.Generic;
using Zenject;
using Zaltanix.Kernel;
using System;
using Zaltanix.Rings.Gameplay.Effect;
using UnityEngine;
using Zaltanix.Messaging;

namespace Zaltanix.Rings.Gameplay.Skill
{
	public class SkillManager
	{
		public class SkillExecuteItem
		{
			public RingsBattleCharacterController fromCharacter;
			public EffectTarget effectTarget;
			public RingsSkillModel skillModel;

			public SkillExecuteItem(RingsBattleCharacterController _fromCharacter, RingsSkillModel _skillModel, EffectTarget _effectTarget)
			{
				fromCharacter = _fromCharacter;
				effectTarget = _effectTarget;
				skillModel = _skillModel;
			}
		}

		[Inject] VisualSkillProcessor visualSkillProcessor;
		[Inject] IMessageBusGlobalSubscriber messageBus;

		Queue<SkillExecuteItem> mainSkillQueue;
		Queue<SkillExecuteItem> bufferSkillQueue;
		SkillExecuteItem currentSkillItem;

		RingsBattleCharacterController turnOwnerCharacter;

		[Inject] Battle.BattleManager battleManager;

		bool processingPassiveSkills;
		EffectTarget curEffectTarget;

		public SkillManager()
		{
			mainSkillQueue = new Queue<SkillExecuteItem>();
			bufferSkillQueue = new Queue<SkillExecuteItem>();
		}
		public void Initialize()
		{
			// Subscribes to wave-finished messages so the queues are cleared when a wave ends.
			messageBus.Subscribe<MessageWaveFinished>(MessageWaveFinished);
		}

		public void StartProcessingSkills()
		{
			processingPassiveSkills = false;
			ProcessNextSkill();
		}

		public void StartProcessingPassiveSkills()
		{
			// With this flag set, an empty queue just stops instead of ending the turn owner's
			// turn.
			processingPassiveSkills = true;
			ProcessNextSkill();
		}

		public void SetTurnOwner(RingsBattleCharacterController character)
		{
			turnOwnerCharacter = character;
		}

		public void ProcessSkill(SkillExecuteItem item)
		{
			// Reads turnOwnerCharacter, so SetTurnOwner must have been called first.
			Debug.Log("#Skill# <color=red>==== " + turnOwnerCharacter.view.name + "  PROCESS SKILL " + item.skillModel.Id + "</color>");

			var skillResultList = new List<SkillResult>() ;

			var resultAddToSameSkillResult = new List<SkillResultTarget> ();

			// Multi-target attack effects yield one SkillResult per target result, so each one is
			// shown on its own; the results of all other effects are pooled into a single
			// SkillResult.
			foreach (var effect in item.skillModel.EffectControllers)
			{
				if(effect is EffectControllerAttackAndDieMultiple)
				{
					var results = effect.Execute(battleManager, currentSkillItem.fromCharacter, item.effectTarget);

					foreach (var result in results) {

						var skillResult = new SkillResult(currentSkillItem.skillModel.Id, currentSkillItem.fromCharacter, currentSkillItem.skillModel.VisualActionAttacker, currentSkillItem.skillModel.VisualActionReceiver, new List<SkillResultTarget>() { result });
						skillResultList.Add(skillResult);
					}
				} else
				{
					var results = effect.Execute(battleManager, currentSkillItem.fromCharacter, item.effectTarget);

					resultAddToSameSkillResult.AddRange(results);
				}
			}

			if(resultAddToSameSkillResult.Count > 0)
			{

                SkillResult skillResult;
                // If separate per-target results already exist, the pooled result gets NONE
                // animations, so only the per-target results carry the skill's attacker and
                // receiver animations.
                if (skillResultList.Count == 0)
                {
                    skillResult = new SkillResult(currentSkillItem.skillModel.Id, currentSkillItem.fromCharacter, currentSkillItem.skillModel.VisualActionAttacker, currentSkillItem.skillModel.VisualActionReceiver, resultAddToSameSkillResult);
                }
                else
                {
                    skillResult = new SkillResult(currentSkillItem.skillModel.Id, currentSkillItem.fromCharacter, ConfigAnimation.ANIMATION_TYPE.NONE, ConfigAnimation.ANIMATION_TYPE.NONE, resultAddToSameSkillResult);
                }
				skillResultList.Add(skillResult);
			}

			// Processing continues only through this callback; the next skill starts after the
			// visuals report completion.
			visualSkillProcessor.SendSkillResult(skillResultList, () => VisualSKillFinished());
		}

		private void VisualSKillFinished()
		{
            List<RingsBattleCharacterController> characters = battleManager.GetAllCharactersKillInLastSkill();

			for (int i = 0; i < characters.Count; i++) {
				
                characters[i].KillCharacter();
            }

			ProcessNextSkill();
		}

		public void EnqueueSkill(RingsBattleCharacterController fromCharacter, RingsSkillModel skillModel, EffectTarget effectTarget)
		{
			var newSkill = new SkillExecuteItem(fromCharacter, skillModel, effectTarget);

			// The first skill into an empty main queue always goes there, whoever cast it; after
			// that, skills from anyone but the turn owner wait in the buffer.
			if (mainSkillQueue.Count == 0)
			{
				mainSkillQueue.Enqueue(newSkill);
				return;
			}

			if(turnOwnerCharacter == fromCharacter)
			{
				mainSkillQueue.Enqueue(newSkill);
			}else
			{
				bufferSkillQueue.Enqueue(newSkill);
			}
		}

		/// <summary>
		/// should be called when the current skill has finished, to seek for the next expected skill to finish 
		/// </summary>
		public void ProcessNextSkill()
		{
			// Example: the main queue is empty and the buffer holds two counter skills. Both move
			// to main and the first runs; once both have finished and both queues are empty, the
			// turn owner's TurnFisnihed is called.
			if (mainSkillQueue.Count == 0)
			{
				if (bufferSkillQueue.Count > 0)
				{
					MoveBufferItemsToMainQueue();
				}

				if (mainSkillQueue.Count == 0)
				{
					if (processingPassiveSkills)	//avoid the finnish skill statement
						return;
					turnOwnerCharacter.TurnFisnihed();
					return;
				}
			}
			if (mainSkillQueue.Count == 0
			&& bufferSkillQueue.Count == 0)
			{
				return;
			}

			currentSkillItem = mainSkillQueue.Dequeue();	// extract first in queue

			ProcessSkill(currentSkillItem);     // process
		}

		public void ClearMainQueue()
		{
			mainSkillQueue.Clear();
		}

		public void MoveBufferItemsToMainQueue()
		{
			if (bufferSkillQueue.Count == 0)
				return;
			

			// Moves items one by one, so the buffer's order is kept behind any items already in
			// main.
			while (bufferSkillQueue.Count > 0) {
				mainSkillQueue.Enqueue(bufferSkillQueue.Dequeue());
			}
			bufferSkillQueue.Clear();
		}

		public bool HasSkillsInQueue()
		{
			return mainSkillQueue.Count > 0;
		}

		private void MessageWaveFinished(IMessageBusEvent msg)
		{
			Debug.Log("#WaveFinished# Wave finished");
			WaveFinished();
		}

		private void WaveFinished()
		{
			// Drops pending skills and the current item, so nothing from the ended wave runs
			// later.
			mainSkillQueue.Clear();
			bufferSkillQueue.Clear();
			curEffectTarget = null;
			currentSkillItem = null;
        }
	}
}

using System;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using Zaltanix.Messaging;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using Zenject;

namespace Rings.System.SkillSystem
{
	/// <summary>
	/// Raises the skills of the player's characters. A skill at level L costs the items of its tier
	/// level_up_tiers[L], taken from the MEMORIES inventory; the change is made here, then sent to
	/// the server, and a refused one is told as a SyncErrorEvent.
	/// </summary>
	public class SkillSystem
	{
		public const string MEMORIES_INVENTORY = "MEMORIES";

		[Inject]
		private IGameStaticModel _gameStaticModel;
		[Inject(Id = "localplayer")]
		private IGameDynamicModel _gameDynamicModel;
		[Inject]
		private ServerTimeController _serverTime;
		[Inject]
		private CallFactory _callFactory;
		[Inject]
		private IMessageBus _messageBus;

		/// <summary>
		/// Raises the character's skill one level, if it has tiers left and the player holds their
		/// cost; the callback tells whether it was raised and the server took it.
		/// </summary>
		public void ImproveSkill(string skillId, string characterId, ModelFactory factory, Action<bool> onFinish)
		{
			var character = _gameDynamicModel.GetCharacter(characterId) as RingsCharacterDynamicModel;
			SkillDynamicModel skill = character != null ? character.GetSkillByID(skillId) : null;
			if (skill == null)
			{
				onFinish(false);
				return;
			}
			RingsSkillModel model = factory.GetSkillModel(skillId, skill);
			SkillLevelUpCost cost = skill.level < model.Level_up_tiers.Length ? ((RingsGameStaticModel)_gameStaticModel).GetSkillCostByTier(model.Level_up_tiers[skill.level]) : null;
			if (cost == null)
			{
				onFinish(false);
				return;
			}
			string element = ((RingsCharacterStaticModel)_gameStaticModel.GetCharacter(character.templateId)).Element.ToString();
			var items = new ItemDynamicModel[cost.resources.Length];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = ((RingsGameDynamicModel)_gameDynamicModel).GetInventoryItemByTemplate(MEMORIES_INVENTORY, cost.resources[i].Replace("ELEMENT", element));
				if (items[i] == null || items[i].quantity < cost.amount[i])
				{
					onFinish(false);
					return;
				}
			}
			for (int i = 0; i < items.Length; i++)
				items[i].quantity -= cost.amount[i];
			model.LevelUp();

			SkillImproveCall call = _callFactory.Create<SkillImproveCall>();
			call.CharacterId = characterId;
			call.SkillID = skillId;
			call.Time = _serverTime.GetServerTimestamp();
			call.Call(callObject => onFinish(true), callObject =>
			{
				_messageBus.Notify(new SyncErrorEvent(callObject.errorCode));
				onFinish(false);
			});
		}
	}
}

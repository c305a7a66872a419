using System;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using Zaltanix.Messaging;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.RingsCharacter;
using Zenject;
using static zaltanix.ErrorCodes;

namespace Zaltanix.Rings.Characters
{
	/// <summary>
	/// Evolves the player's characters and summons new ones from fragments, which are kept in the
	/// FRAGMENTS inventory. A character's id is its template's. Each change is checked and made here,
	/// then sent to the server; a refused change is told as a SyncErrorEvent.
	/// </summary>
	public class CharacterSystem
	{
		public const string FRAGMENTS_INVENTORY = "FRAGMENTS";

		[Inject]
		private IGameStaticModel _gameStaticModel;
		[Inject(Id = "localplayer")]
		private IGameDynamicModel _gameDynamicModel;
		[Inject]
		private UserController _userController;
		[Inject]
		private ServerTimeController _serverTime;
		[Inject]
		private CallFactory _callFactory;
		[Inject]
		private IMessageBus _messageBus;

		/// <summary>
		/// CharacterNone when the character can evolve: it is at its maximum level, has evolutions
		/// left (one per entry of EvolutionAmount), and the player holds that evolution's resource
		/// and fragments.
		/// </summary>
		public int CanEvolveCharacter(string id)
		{
			var character = _gameDynamicModel.GetCharacter(id) as RingsCharacterDynamicModel;
			if (character == null)
				return CharacterInvalidInstanceId;
			var template = _gameStaticModel.GetCharacter(character.templateId) as RingsCharacterStaticModel;
			if (template == null)
				return CharacterInvalidDefinition;
			int step = character.evolution;
			if (step >= template.EvolutionAmount.Length)
				return CharacterMaxRarityReached;
			if (character.level < template.max_level)
				return CharacterMaxLevelNeeded;
			if (_userController.GetResourceAmount(template.EvolutionResources[step]) < template.EvolutionAmount[step])
				return CharacterNoResources;
			if (FragmentsHeld(template) < template.EvolutionQuantity[step])
				return ItemsNoQuantity;
			return CharacterNone;
		}

		/// <summary>
		/// CharacterNone when the player does not have the character of that template yet and holds
		/// its FragmentsToInvoke fragments.
		/// </summary>
		public int CanInvoke(string id)
		{
			var template = _gameStaticModel.GetCharacter(id) as RingsCharacterStaticModel;
			if (template == null)
				return CharacterInvalidDefinition;
			if (_gameDynamicModel.GetCharacter(id) != null)
				return CharacterInvalidInstanceId;
			if (FragmentsHeld(template) < template.FragmentsToInvoke)
				return ItemsNoQuantity;
			return CharacterNone;
		}

		/// <summary>
		/// Pays the evolution and raises the character's rarity by one; it starts again from level 0.
		/// The callback tells whether the server took it.
		/// </summary>
		public void Evolve(string id, Action<bool> onFinish)
		{
			if (CanEvolveCharacter(id) != CharacterNone)
			{
				onFinish(false);
				return;
			}
			var character = (RingsCharacterDynamicModel)_gameDynamicModel.GetCharacter(id);
			var template = (RingsCharacterStaticModel)_gameStaticModel.GetCharacter(character.templateId);
			int step = character.evolution;
			_userController.AddResourceAmount(template.EvolutionResources[step], -template.EvolutionAmount[step]);
			FindFragments(template).quantity -= template.EvolutionQuantity[step];
			character.evolution++;
			character.level = 0;
			character.xp = 0;
			character.percent_xp = 0;

			CallCharacterEvolve call = _callFactory.Create<CallCharacterEvolve>();
			call.Id = id;
			call.Time = _serverTime.GetServerTimestamp();
			Send(call, onFinish);
		}

		/// <summary>
		/// Takes the template's FragmentsToInvoke fragments and gives the player its character, at
		/// level 0; the warehouses are told to take it in. The callback tells whether the server took it.
		/// </summary>
		public void Invoke(string id, Action<bool> onFinish)
		{
			if (CanInvoke(id) != CharacterNone)
			{
				onFinish(false);
				return;
			}
			var template = (RingsCharacterStaticModel)_gameStaticModel.GetCharacter(id);
			FindFragments(template).quantity -= template.FragmentsToInvoke;
			_gameDynamicModel.SetCharacter(id, new RingsCharacterDynamicModel { id = id, templateId = id });
			_messageBus.Notify(new EventRefreshWarehouses());

			CallCharacterInvoke call = _callFactory.Create<CallCharacterInvoke>();
			call.Id = id;
			call.Time = _serverTime.GetServerTimestamp();
			Send(call, onFinish);
		}

		private void Send(CallBase call, Action<bool> onFinish)
		{
			call.Call(callObject => onFinish(true), callObject =>
			{
				_messageBus.Notify(new SyncErrorEvent(callObject.errorCode));
				onFinish(false);
			});
		}

		/// <summary>
		/// How many of the character's fragments the player holds.
		/// </summary>
		private int FragmentsHeld(RingsCharacterStaticModel template)
		{
			ItemDynamicModel fragments = FindFragments(template);
			return fragments != null ? fragments.quantity : 0;
		}

		/// <summary>
		/// The stack of the character's fragments in the FRAGMENTS inventory: the item of its first
		/// evolution item, or else of "fragment_" and its id; null when there is none.
		/// </summary>
		private ItemDynamicModel FindFragments(RingsCharacterStaticModel template)
		{
			string fragmentId = template.EvolutionItems.Length > 0 ? template.EvolutionItems[0] : "fragment_" + template.id;
			return ((RingsGameDynamicModel)_gameDynamicModel).GetInventoryItemByTemplate(FRAGMENTS_INVENTORY, fragmentId);
		}
	}
}

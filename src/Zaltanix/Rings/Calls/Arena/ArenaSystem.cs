using System;
using System.Collections.Generic;
using zaltanix;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Messaging;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zenject;

namespace Zaltanix.Rings.Calls.Arena
{
	/// <summary>
	/// The player's arena: the defense team, the rivals, and the battles against them, each done by
	/// the server, whose reply brings the player's new state.
	/// </summary>
	public class ArenaSystem
	{
		public enum ArenaSystemStatus
		{
			NONE,
			CALLING_SET_DEFENSE,
			SET_DEFENSE_OK,
			SET_DEFENSE_ERROR
		}

		/// <summary>
		/// Where the last SetDefense is: sent, done, or refused.
		/// </summary>
		public ArenaSystemStatus Status { get; private set; }

		[Inject]
		private CallFactory _callFactory;
		[Inject(Id = "localplayer")]
		private RingsUserModel _user;
		[Inject]
		private IMessageBus _messageBus;
		[Inject(Id = "localplayer")]
		private IGameDynamicModel _player;

		private string _rivalId;

		public bool IsDefenseReady()
		{
			return GetDefense().Count > 0;
		}

		public List<ArenaRivalCharacter> GetDefense()
		{
			return _user.arena_defense != null ? _user.arena_defense.characters : new List<ArenaRivalCharacter>();
		}

		/// <summary>
		/// Sends the characters, by id, that are to defend from now on.
		/// </summary>
		public void SetDefense(List<string> characters)
		{
			Status = ArenaSystemStatus.CALLING_SET_DEFENSE;
			CallArenaSetDefense call = _callFactory.Create<CallArenaSetDefense>();
			call.characters = string.Join(",", characters);
			call.Call(callObject => Status = ArenaSystemStatus.SET_DEFENSE_OK, callObject => Status = ArenaSystemStatus.SET_DEFENSE_ERROR);
		}

		/// <summary>
		/// Gets new rivals; the callback gets ErrorCodes.None, or the error that refused them.
		/// </summary>
		public void RefreshRivals(Action<int> onFinish)
		{
			_callFactory.Create<CallArenaRefreshRivals>().Call(callObject => onFinish(ErrorCodes.None), callObject => onFinish(ErrorOf(callObject)));
		}

		/// <summary>
		/// Gets the rival's defending characters as a game model of its own, which the callback gets
		/// (null when it could not be had); the battle to start is then against this rival.
		/// </summary>
		public void PrepareBattle(string rivalId, Action<string, RingsGameDynamicModel> onPrepared)
		{
			_rivalId = rivalId;
			CallArenaPrepareBattle call = _callFactory.Create<CallArenaPrepareBattle>();
			call.rivalId = rivalId;
			call.Call(callObject => onPrepared(rivalId, call.rival), callObject => onPrepared(rivalId, null));
		}

		/// <summary>
		/// Starts the battle against the rival last prepared, for an arena ticket.
		/// </summary>
		public void StartBattle()
		{
			CallArenaStartBattle call = _callFactory.Create<CallArenaStartBattle>();
			call.rivalId = _rivalId;
			call.Call(null, callObject => _messageBus.Notify(new SyncErrorEvent(ErrorOf(callObject))));
		}

		/// <summary>
		/// Ends the battle against the rival, won on VICTORY; onFinish gets the result, the level
		/// and xp the player's characters had before the server's reply, and the loot.
		/// </summary>
		public void EndBattle(BattleConfig battleConfig, Dictionary<string, DynamicCharacterPreBattleInfo> enemiesKilled, string rivalId, ConfigGameplay.BATTLE_RESULT result, Action<ConfigGameplay.BATTLE_RESULT, Dictionary<string, DynamicCharacterPreBattleInfo>, GachaPrizesModel[]> onFinish)
		{
			var prebattleCharsInfo = new Dictionary<string, DynamicCharacterPreBattleInfo>();
			foreach (string id in battleConfig.realCharacters)
			{
				prebattleCharsInfo[id] = new DynamicCharacterPreBattleInfo(id, _player.GetCharacter(id).level, _player.GetCharacter(id).xp);
			}
			CallArenaEndBattle call = _callFactory.Create<CallArenaEndBattle>();
			call.rivalId = rivalId;
			call.win = result == ConfigGameplay.BATTLE_RESULT.VICTORY ? "1" : "0";
			call.Call(callObject => onFinish(result, prebattleCharsInfo, call.loot), callObject => _messageBus.Notify(new SyncErrorEvent(ErrorOf(callObject))));
		}

		/// <summary>
		/// The error a call was refused with; ResultCallError when it got no answer.
		/// </summary>
		private static int ErrorOf(CallBase call)
		{
			return call.errorCode != ErrorCodes.None ? call.errorCode : ErrorCodes.ResultCallError;
		}
	}
}

/*
 * Sends battle start and end requests to the game server through calls made by the injected call
 * factory. It turns a battle config into call parameters and passes the call's outcome on to the
 * caller's optional success and failure actions. StartBattle sends the level name and the chosen
 * characters. EndBattle sends the level and the killed enemies, then gives the caller the
 * characters' level and xp as read before the request, together with the loot on the finished
 * call.
 */
using UnityEngine;
using System;
using Zenject;
using System.Collections.Generic;
using zaltanix.coreserver.calls;
using zaltanix.corebase;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Rings.Base;

namespace Zaltanix.Rings.Calls.Battle
{
    public class BattleCallsSystem
    {
        [Inject] DiContainer _zenject;
        [Inject(Id="localplayer")] public IGameDynamicModel player;
        [Inject] CallFactory _callFactory;
        public BattleCallsSystem()
        {
            
        }

        public void StartBattle(Rings.Battle.BattleConfig battleConfig, Action SuccessCallback = null, Action FailureCallback = null)
        {   
            CallBattleStart battleStart = _callFactory.Create<CallBattleStart>();
            battleStart.level = battleConfig.levelName;
            // Joins the character ids with commas, so a list of "a", "b", "c" becomes "a,b,c"; a
            // null or empty list sends an empty string.
            var characters = string.Empty;
            if(battleConfig.realCharacters!=null&& battleConfig.realCharacters.Count>0){
                characters = battleConfig.realCharacters[0];
                for (int i = 1; i < battleConfig.realCharacters.Count; i++){
                    characters += ","+battleConfig.realCharacters[i];
                }
            }
            battleStart.characters = characters;

            battleStart.Call(

				(callObject) => {
					
                    Debug.LogError("SUCCESS");
					if( SuccessCallback != null )
						SuccessCallback();
					return;
					
				},
				(callObject) =>{
					
                    Debug.LogError("FAILURE");
					if( FailureCallback != null )
						FailureCallback();
					
				}
			);

        }

        public void EndBattle(Rings.Battle.BattleConfig battleConfig, Dictionary<string, Rings.Battle.DynamicCharacterPreBattleInfo> enemiesKilled, string level, ConfigGameplay.BATTLE_RESULT result, Action<ConfigGameplay.BATTLE_RESULT,Dictionary<string, Rings.Battle.DynamicCharacterPreBattleInfo>, GachaPrizesModel[]> SuccessCallback, Action FailureCallback = null)
        {            
            CallBattleEnd callEnd = _callFactory.Create<CallBattleEnd>();

            // Level and xp are read from the local player model before the end call is sent, so
            // the success action receives the values from before the battle. Dictionary.Add throws
            // if a character id appears twice in the list.
            var prebattleCharsInfo = new Dictionary<string, Rings.Battle.DynamicCharacterPreBattleInfo>();
            for (int i = 0; i < battleConfig.realCharacters.Count; i++)
            {
                var characterId = battleConfig.realCharacters[i];
                var charInfo = new Rings.Battle.DynamicCharacterPreBattleInfo(characterId, player.GetCharacter(characterId).level, player.GetCharacter(characterId).xp);
                prebattleCharsInfo.Add(characterId,charInfo);
            }

            callEnd.level = level;
            // Only the id and level of each value are sent; the dictionary keys themselves are not
            // passed to the call.
            callEnd.ClearEnemiesKilled();
            foreach (var key in enemiesKilled.Keys)
            {
                callEnd.AddKilledEnemy(enemiesKilled[key].id,enemiesKilled[key].level);
            }

			callEnd.Call(

				(callObject) => {
					
                    Debug.LogError("SUCCESS");
					if( SuccessCallback != null )
						SuccessCallback(result, prebattleCharsInfo, callEnd.loot);
					return;
					
				},
				(callObject) =>{
					
                    Debug.LogError("FAILURE");
					if( FailureCallback != null )
						FailureCallback();
					
				}
			);

        }
    }

	
}

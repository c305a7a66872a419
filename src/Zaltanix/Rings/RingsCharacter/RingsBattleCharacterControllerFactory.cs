/*
 * Builds battle character controllers from a character model, a warehouse ID or a static template
 * ID. Each path makes a RingsBattleCharacterModel, loads a view from RingsCharactersPool by the
 * character's view key and configures that view with the model. It then wraps both in a controller
 * that shares the injected BattleManager, SkillManager, ModelFactory and message bus. The
 * controllers are returned without Enable having been called.
 */
using UnityEngine;
using Zaltanix.Rings.Gameplay.Skill;
using Zenject;
using Zaltanix.Kernel;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Rings.Inventories;
using Zaltanix.Rings.Battle;
using System.Collections.Generic;

namespace Zaltanix.Rings.RingsCharacter
{
    // This factory class creates characters controllers in runtime
    public class RingsBattleCharacterControllerFactory
    {
        /// <summary>
        /// Filled by Zenject injection, as are the private fields below.
        /// </summary>
        [Inject] public ModelFactory modelFactory;
        [Inject] public SkillManager skillManager;

        [Inject] IWarehouse<RingsCharacterModel> characterWarehouse;
        [Inject] RingsBattleCharacterModelFactory characterFactory;
        [Inject] IMessageBusGlobalSubscriber messageDispatcher;
        [Inject] IGameStaticModel gameStaticModel;
        [Inject] BattleManager battleManager;
        [Inject] RingsInventoryWarehouse inventoryWarehouse;

        public RingsBattleCharacterController CreateCharacterControllerByCharacterModel(
            RingsCharacterModel character,
            BattlePlayer bPlayer)
        {
            // The view comes from the pool and is configured with the battle model before the
            // controller is built around it.
            RingsBattleCharacterModel battleCharacter = characterFactory.CreateByCharacterModel(character);
            RingsBattleCharacterView prefab = RingsCharactersPool._instance.Load(character.View);
            prefab.Configure(battleCharacter);

            return new RingsBattleCharacterController(battleManager, bPlayer, battleCharacter, modelFactory, skillManager, prefab, messageDispatcher);
        }

        /// <summary>
        /// The warehouse entry supplies only the view key. Stats and skills come from
        /// characterFactory, with the given level in place of the stored one.
        /// </summary>
        public RingsBattleCharacterController CreateCharacterControllerByID(string ID, BattlePlayer bPlayer, int level) {
            RingsCharacterModel character = characterWarehouse.Find(ID);
            RingsBattleCharacterModel battleCharacter = characterFactory.CreateByID(ID, level);
            RingsBattleCharacterView prefab = RingsCharactersPool._instance.Load(character.View);
            prefab.Configure(battleCharacter);

            return new RingsBattleCharacterController(battleManager, bPlayer, battleCharacter, modelFactory, skillManager, prefab, messageDispatcher);
        }

        public RingsBattleCharacterController CreateCharacterControllerByTemplateID(string templateID, BattlePlayer bPlayer, bool isBoss, int level) {
            // Joins the template ID, the current UTC time, Time.time and a random number from 0 to
            // 99999 to tell repeated spawns of one template apart.
            string uniqueId = templateID + " -> " + System.DateTime.UtcNow.ToString() + Time.time + UnityEngine.Random.Range(0, 100000);

            RingsCharacterStaticModel staticModel;
            RingsCharacterDynamicModel dynamicModel = new RingsCharacterDynamicModelFake(uniqueId, templateID);
            string[] skillList;
            // A template ID unknown to gameStaticModel gets a built-in static model with a fixed
            // list of six skills. A known ID uses its static model's skill list.
            if (gameStaticModel.GetCharacter(templateID) ==  null)
            {
                skillList = new string[]
                {
                    "VALKYRIA_ODIN_SWORD",
                    "VALHALLA_FIRE",
                    "VALKYRIA_TACTIC",
                    "VALKYRIA_PROUD",
                    "PASSIVE_TURN",
                    "PASSIVE_HIT"
                };
                staticModel = new RingsCharacterStaticModelFake(templateID, "FIRE", new List<string> (skillList));
            }
            else
            {
                staticModel = (RingsCharacterStaticModel)gameStaticModel.GetCharacter(templateID);
                skillList = staticModel.Skills;
                
            }

            List<RingsSkillModel> characterSkillsList = new List<RingsSkillModel>();
            // Template skills carry no per-character dynamic data, unlike those built by
            // RingsBattleCharacterModelFactory.
            foreach (var item in skillList) {
                 characterSkillsList.Add(modelFactory.GetSkillModel(item, null));
            }

            // The character model starts with an empty inventory dictionary and the game's
            // leveling data; isBoss and level go to the battle model.
            RingsCharacterModel characterModel = new RingsCharacterModel(staticModel, dynamicModel, gameStaticModel.GetLeveling(), new Dictionary<string, zaltanix.corebase.Inventory>());
            RingsBattleCharacterModel battleCharacter = new RingsBattleCharacterModel(characterModel, characterSkillsList, isBoss, level);
            RingsBattleCharacterView prefab = RingsCharactersPool._instance.Load(staticModel.view);
            prefab.Configure(battleCharacter);

            return new RingsBattleCharacterController(battleManager, bPlayer, battleCharacter, modelFactory, skillManager, prefab, messageDispatcher);
        }
    }
}

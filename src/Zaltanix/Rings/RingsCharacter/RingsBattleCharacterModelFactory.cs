/*
 * Turns stored character models into battle models by resolving each skill name into a
 * RingsSkillModel paired with the character's saved skill data. Both methods mark the result as
 * non-boss. They differ in where the character comes from and which level is used.
 */
using UnityEngine;
using Zaltanix.Rings.Gameplay.Skill;
using Zenject;
using Zaltanix.Kernel;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Rings.Inventories;
using System.Collections.Generic;

namespace Zaltanix.Rings.RingsCharacter
{
    // This factory class creates character models in runtime
    public class RingsBattleCharacterModelFactory
    {
        [Inject] IWarehouse<RingsCharacterModel> characterWarehouse;
        [Inject] ModelFactory factory;

        public RingsBattleCharacterModel CreateByCharacterModel(RingsCharacterModel model)
        {
            List<RingsSkillModel> skills = new List<RingsSkillModel>();
            // Skill order follows SkillsList, and each skill is paired with the dynamic entry of
            // the same name.
            foreach(var item in model.SkillsList)
            {
                skills.Add(factory.GetSkillModel(item, model.GetDynamicSkillByName(item)));
            }

            return new RingsBattleCharacterModel(model, skills, false, model.Level);
        }

        /// <summary>
        /// Looks the character up in the warehouse and uses the given level instead of the stored
        /// one.
        /// </summary>
        public RingsBattleCharacterModel CreateByID(string id, int level)
        {
            List<RingsSkillModel> skills = new List<RingsSkillModel>();
            RingsCharacterModel model = characterWarehouse.Find(id);
            foreach (var item in model.SkillsList)
            {
                skills.Add(factory.GetSkillModel(item, model.GetDynamicSkillByName(item)));
            }

            return new RingsBattleCharacterModel(model, skills, false, level);
        }
    }
}

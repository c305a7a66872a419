/*
 * Maps an effect's Script text to the controller class that runs it, and builds a new controller
 * for each call from the model fetched by name. One StatModifierFactory is created with the
 * factory and shared by every controller it makes. The two turn controllers also receive the
 * injected message bus. An unknown script logs an error, pauses the editor and returns null.
 */
using Zaltanix.Messaging;
using Zaltanix.RPG.Stats;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using System;
using UnityEngine;
using Zenject;

namespace Zaltanix.Rings.Gameplay.Effect
{
    public class EffectControllerFactory
    {
        [Inject]
        IMessageBus messageBus;

        [Inject]
        public ModelFactory modelFactory;

        /// <summary>
        /// Built once in the constructor and passed to every controller, so they all share one
        /// instance.
        /// </summary>
        StatModifierFactory statsFactory;

        public EffectControllerFactory()
        {
            statsFactory = new StatModifierFactory();
        }

        public EffectController CreateEffectController(string effectName, int skillLevel)
        {
            // modelFactory is injected after construction, so this method must not be called
            // before injection has run.
            EffectModel model = modelFactory.GetEffectModel(effectName);
            EffectController effectController = null;
            // Upper-casing the script makes the match case-insensitive, e.g. "buff" selects the
            // buff controller.
            switch (model.Script.ToUpper())
            {
                case "ATTACK_AND_DIE_EFFECT":
                    effectController = new EffectControllerAttackAndDie(model, skillLevel, statsFactory);
                    break;
                case "ATTACK_AND_DIE_EFFECT_MULTIPLE":
                    effectController = new EffectControllerAttackAndDieMultiple(model, skillLevel, statsFactory);
                    break;
                case "BUFF":
                    effectController = new EffectControllerCreateBuff(model, skillLevel, statsFactory);
                    break;
                case "TURN_EXTRA":
                    effectController = new EffectControllerTurnExtra(model, skillLevel, statsFactory, messageBus);
                    break;
                case "TURN_PROGRESS":
                    effectController = new EffectControllerTurnProgress(model, skillLevel, statsFactory, messageBus);
                    break;
                case "CLEAN":                    
                    effectController = new EffectControllerCleanBuff(model, skillLevel, statsFactory);
                    break;
                case "REVIVE":
                    effectController = new EffectControllerRevive(model, skillLevel, statsFactory);
                    break;
                case "DIRECT_STAT_MODIFICATION":
                    effectController = new EffectControllerDirectStatModification(model, skillLevel, statsFactory);
                    break;
                // Debug.Break pauses play in the editor; callers still receive null and must
                // handle it.
                default:
                    effectController = null;
                    Debug.LogError("EFFECT SCRIPT " + model.Script + " NOT FOUND FOR EFFECT " + effectName);
                    Debug.Break();
                    break;
            }

            return effectController;
        }
    }
}

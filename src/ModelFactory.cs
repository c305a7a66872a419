/*
 * Builds runtime skill and effect models by pairing a static template, looked up by id in the
 * injected game static model, with a dynamic state object. Both methods share the
 * RingsGameStaticModel field, which is cast on first use. A skill also receives the injected
 * effect factory so it can build its effect controllers.
 */
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Gameplay.Effect;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.Battle;
using zaltanix.corebase;
using Zaltanix.RPG;
using Zaltanix.Rings.RPG;
using Zaltanix.RPG.Stats;
using Zaltanix.Rings.RingsCharacter;
using UnityEngine;
using Zenject;
using static Zaltanix.Rings.Gameplay.Effect.EffectModel;
using Zaltanix.Kernel;
using Zaltanix.Rings.Items;

public class ModelFactory
{
	[Inject]
	public IGameStaticModel staticData;			// game static model
	RingsGameStaticModel ringsStaticData;               //game static model
	[Inject(Id = "localplayer")]
	public IGameDynamicModel dynamicData;       // game dynamic model (player specific model)
	[Inject]
	public EffectControllerFactory effectFactory;	// effect factory


	public ModelFactory()
	{
		ringsStaticData = (RingsGameStaticModel)staticData;
	}

	/*
	 * Create an skill model based on their static data passed as param
	 */
	public RingsSkillModel GetSkillModel(string skillName, SkillDynamicModel dynamicModel = null)
	{
		// Casts the injected static model on first use if the field is still null; the cast throws
		// if the injected model is not a RingsGameStaticModel.
		if (ringsStaticData == null)
		{
			ringsStaticData = (RingsGameStaticModel)staticData;
		}

		SkillStaticModel skillTemplate = ringsStaticData.GetSkillStaticModelById(skillName);

		// Without saved state a fresh SkillDynamicModel is used, so the skill starts at level 0.
		if (dynamicModel == null)
		{
			dynamicModel = new SkillDynamicModel();
		}

		return new RingsSkillModel(skillTemplate, dynamicModel, effectFactory);
	}

	public EffectModel GetEffectModel(string effectName)
	{
		if (ringsStaticData == null)
		{
			ringsStaticData = (RingsGameStaticModel)staticData;
		}

		EffectStaticModel effectTemplate = ringsStaticData.GetEffectStaticModelById(effectName);

		// Every effect model gets its own new dynamic state; none is passed in or shared.
		EffectDynamicModel dynamicModel = new EffectDynamicModel();

		return new EffectModel(effectTemplate, dynamicModel);
	}
}

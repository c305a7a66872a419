/*
 * Task type that holds an injected static game model; its DoStart override has an empty body.
 */
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Gameplay.Skill;
using zaltanix.corebase;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Rings.Gameplay
{
	public class TaskEffectValidation : Task
	{
		[Inject] IGameStaticModel _baseGameStaticModel;

		protected override void DoStart()
		{
        }
    }
}

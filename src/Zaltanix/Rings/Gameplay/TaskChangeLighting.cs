/*
 * Task that applies the configured skybox and sun lighting when a scene lighting config is
 * assigned, then completes either way.
 */
using zaltanix.taskmanager;
using UnityEngine;

namespace Zaltanix.Rings.Gameplay
{
	public class TaskChangeLighting : Task
	{
        [SerializeField] Config.SceneLightingConfig sceneLightConfig;
        [SerializeField] Material skybox;
        [SerializeField] Light sun;

		protected override void DoStart()
		{
            if (sceneLightConfig != null)
            {
                sceneLightConfig.ApplyLigthingSettings(skybox, sun);
            }

            Complete();
		}
	}
}

/*
 * Main menu actions: showing a video ad and moving to the map scene. Initialize resolves the video
 * ad system from the scene container once, while GoMapScene resolves Kernel from the project-wide
 * container.
 */
namespace zaltanix.game.ui
{
    using UnityEngine;
    using Zenject;
    using zaltanix.kernel;
    using zaltanix.video;
    using Zaltanix.Rings.UI;

    public class MainMenu : MonoBehaviour
    {
        /// <summary>
        /// Id of the scene that GoMapScene enters through the kernel's scene settings.
        /// </summary>
        private const int SCENE_MAP_ID = 2;

		public BattleEditorMenu battleEditorMenu;

        private DiContainer _container;
        private VideoAdSystem _videoAdSystem;

        public void Initialize()
        {
            if (_container == null)
            {
                _container = FindObjectOfType<SceneContext>().Container;
                _videoAdSystem = _container.Resolve<VideoAdSystem>();
            }
        }

        public void OnVideoAdsButtonClick()
        {
            // Requires Initialize to have run; "MAIN_MENU" is passed as the ad placement key.
            _videoAdSystem.ShowVideo("MAIN_MENU");
        }

		public void GoMapScene()
		{
			DiContainer container = ProjectContext.Instance.Container;
			// The battle editor's external zone level is reset with string.Empty and false before
			// the scene change.
			battleEditorMenu.SetExternalZoneLevel(string.Empty, false);

			Kernel kernel = container.Resolve<Kernel>();
			SceneModel sceneModel = kernel.settings.GetSceneById(SCENE_MAP_ID);
			kernel.EnterScene(sceneModel);
		}
    }
}

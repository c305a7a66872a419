namespace zaltanix.game.ui
{
    using zaltanix.corebase;
    using TMPro;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;
    using Zenject;

    /// <summary>
    /// Loading screen that follows the load progress of scene 1, reveals an enter button when
    /// Unlock is called and shows an error popup on ShowError. Setup runs at injection, and Update
    /// copies the scene's loadProgress through SetProgress while RefreshProgressUI pushes progress
    /// onto the slider. The enter button asks the kernel to enter the scene, and finishing the out
    /// animation unloads the initial scene.
    /// </summary>
    public class SplashScreen : LoadingScreen
    {
        public Slider progressBar;
        public Button enterButton;
        public GameObject popupError;
        public TextMeshProUGUI popupErrorText;
        public TextMeshProUGUI downloadingText;

        private zaltanix.kernel.SceneModel _sceneModel;

        /// <summary>
        /// Zenject calls [Inject] methods during injection, so the screen is set up as soon as it
        /// is injected.
        /// </summary>
        [Inject]
        private void OnInject()
        {
            OnInAnimationStart();
        }

        public override void OnInAnimationStart()
        {
            base.OnInAnimationStart();
            // Scene 1 is cached here; Update tracks its progress and the enter button enters it.
            _sceneModel = _kernel.settings.GetSceneById(1);
            // Both the enter button and the error popup start hidden; only Unlock and ShowError
            // reveal them.
            enterButton.gameObject.SetActive(false);
            popupError.SetActive(false);
        }

        public void OnOutAnimationFinish()
        {
            zaltanix.kernel.SceneModel initialSceneModel = _kernel.settings.GetSceneById(_kernel.settings.initialSceneId);
            // Unloads the initial scene by name asynchronously; the returned operation is not
            // kept.
            SceneManager.UnloadSceneAsync(initialSceneModel.sceneName);
        }

        public void OnEnterButtonClick()
        {
            _kernel.EnterScene(_sceneModel);
        }

        protected override void RefreshProgressUI()
        {
            progressBar.value = progress;
        }

        private void Update()
        {
            // Skips updates until OnInAnimationStart has cached the scene model.
            if (_sceneModel != null)
                SetProgress(_sceneModel.loadProgress);
        }

        /// <summary>
        /// Shows the enter button hidden at start, with the text beside it.
        /// </summary>
        public void Unlock(string text)
        {
            enterButton.gameObject.SetActive(true);
            downloadingText.text = text;
        }

        public void ShowError(string text)
        {
            popupError.SetActive(true);
            popupErrorText.text = text;
        }
    }
}

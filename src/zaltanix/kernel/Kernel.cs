using System.Collections;
using zaltanix.corebase;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zenject;

namespace zaltanix.kernel
{
    /// <summary>
    /// Lives in the project context and moves the player between scenes.
    /// </summary>
    public class Kernel : MonoBehaviour
    {
        public KernelSettings settings;
        [Inject]
        public IGameStaticModel gameData;

        [Inject]
        private void OnInject(IMessageBusGlobalSubscriber messageBus)
        {
            messageBus.Subscribe<SyncErrorEvent>(OnSyncError);
        }

        /// <summary>
        /// The game no longer agrees with the server: it starts over from the initial scene, logging in
        /// again with the stored user id, or registering when there is none.
        /// </summary>
        private void OnSyncError(IMessageBusEvent syncError)
        {
            EnterScene(settings.GetSceneById(settings.initialSceneId));
        }

        /// <summary>
        /// Loads the scene in place of the current ones; its loadProgress rises to 1 as it loads.
        /// </summary>
        public void EnterScene(SceneModel scene)
        {
            StartCoroutine(LoadScene(scene));
        }

        private IEnumerator LoadScene(SceneModel scene)
        {
            scene.loadProgress = 0;
            AsyncOperation operation = SceneManager.LoadSceneAsync(scene.sceneName);
            while (!operation.isDone)
            {
                scene.loadProgress = operation.progress;
                yield return null;
            }
            scene.loadProgress = 1;
        }
    }
}

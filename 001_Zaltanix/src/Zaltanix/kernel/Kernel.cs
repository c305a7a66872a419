using System.Collections;
using zaltanix.corebase;
using UnityEngine;
using UnityEngine.SceneManagement;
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

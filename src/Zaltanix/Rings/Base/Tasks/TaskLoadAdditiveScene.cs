using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using zaltanix.taskmanager;

namespace Zaltanix.Rings.Base.Tasks
{
    /// <summary>
    /// Loading step that adds a scene to the open one, then lets a subclass take what it needs from
    /// it before completing.
    /// </summary>
    public class TaskLoadAdditiveScene : Task
    {
        public string sceneName;

        protected override void DoStart()
        {
            StartCoroutine(LoadScene());
        }

        private IEnumerator LoadScene()
        {
            yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            DoBeforeComplete();
            Complete();
        }

        public virtual void DoBeforeComplete()
        {
        }
    }
}

using System;

namespace zaltanix.kernel
{
    [Serializable]
    public class SceneModel
    {
        public int id;
        public string sceneName;
        /// <summary>
        /// From 0 to 1 while Kernel.EnterScene loads the scene.
        /// </summary>
        [NonSerialized]
        public float loadProgress;
    }
}

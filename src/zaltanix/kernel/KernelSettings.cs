using System;
using UnityEngine;

namespace zaltanix.kernel
{
    /// <summary>
    /// The scenes of the game by id, and the one the player starts in.
    /// </summary>
    [CreateAssetMenu(fileName = "KernelSettings", menuName = "Zaltanix/KernelSettings")]
    public class KernelSettings : ScriptableObject
    {
        public SceneModel[] scenes = new SceneModel[0];
        public int initialSceneId;

        public SceneModel GetSceneById(int id)
        {
            return Array.Find(scenes, scene => scene.id == id);
        }

        public int GetSceneIndexById(int id)
        {
            return Array.FindIndex(scenes, scene => scene.id == id);
        }
    }
}

/*
 * Scene component pairing a lighting asset with this scene's skybox and sun, applying them
 * together when Apply is called.
 */
using UnityEngine;

namespace Zaltanix.Rings.Config
{
    public class SceneLightingData : MonoBehaviour
    {
        public SceneLightingConfig lightData;
        public Material skybox;
        public Light sun;

        public void Apply()
        {
            lightData.ApplyLigthingSettings(skybox, sun);
        }
    }
}

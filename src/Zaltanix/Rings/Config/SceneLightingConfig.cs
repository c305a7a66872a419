/*
 * Keeps a snapshot of the scene's ambient and fog render settings in an asset: SaveSettings copies
 * the current global RenderSettings into the fields, and ApplyLigthingSettings writes them back,
 * optionally replacing the skybox and sun as well. Both methods act on the same global state, so
 * applying changes the lighting of whichever scene is active.
 */
using UnityEngine;

namespace Zaltanix.Rings.Config
{
    /// <summary>
    /// Lets these assets be created from the editor's Create menu.
    /// </summary>
    [CreateAssetMenu(fileName = "SceneLightingConfig", menuName = "Zaltanix/Create lighting settings for the scene")]
    public class SceneLightingConfig : ScriptableObject
    {
        [SerializeField] public UnityEngine.Rendering.AmbientMode ambientMode;
        [SerializeField] public Color ambientColor;
        [SerializeField] public FogMode fogMode;
        [SerializeField] public bool fogEnabled;
        [SerializeField] public Color fogColor;
        [SerializeField] public float fogStart;
        [SerializeField] public float fogDensity;
        [SerializeField] public float fogEnd;

        public void SaveSettings()
        {
            ambientMode = RenderSettings.ambientMode;
            ambientColor = RenderSettings.ambientLight;
            fogMode = RenderSettings.fogMode;
            fogEnabled = RenderSettings.fog;
            fogColor = RenderSettings.fogColor;
            fogStart = RenderSettings.fogStartDistance;
            fogEnd = RenderSettings.fogEndDistance;
            fogDensity = RenderSettings.fogDensity;
        }

        public void ApplyLigthingSettings(Material skybox, Light sun)
        {
            // A null skybox or sun keeps the current global one rather than clearing it.
            if (skybox != null)
            {
                RenderSettings.skybox = skybox;
            }
            if (sun != null)
            {
                RenderSettings.sun = sun;
            }

            RenderSettings.ambientMode = ambientMode;
            RenderSettings.ambientLight = ambientColor;
            RenderSettings.fogMode = fogMode;
            RenderSettings.fog = fogEnabled;
            RenderSettings.fogColor = fogColor;
            RenderSettings.fogStartDistance = fogStart;
            RenderSettings.fogEndDistance = fogEnd;
            RenderSettings.fogDensity = fogDensity;
        }
    }
}

/*
 * Loads and instantiates the same Resources prefab on each call, whatever model is passed, and
 * keeps no reference to the new object.
 */
using Zaltanix.Rings.Gameplay.Effect;
using UnityEngine;
using Zenject;

namespace Zaltanix.Rings.Gameplay.Effect
{
    public class EffectViewFactory
    {
        public EffectViewFactory()
        {
        }

        public void CreateEffectView(EffectModel effectModel)
        {
            GameObject testView = GameObject.Instantiate(Resources.Load("TestVisualEffects/TestVisualEffect")) as GameObject;
        }
    }
}

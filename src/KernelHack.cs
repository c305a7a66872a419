/*
 * Unity component that, once Zenject injects it, has the same container inject the model bound
 * under the "localplayer" id.
 */
using zaltanix.game;
using zaltanix.corebase;
using zaltanix.kernel;
using Zenject;
using UnityEngine;

public class KernelHack : MonoBehaviour
{
    public KernelSettings settings;

    [Inject(Id = "localplayer")]
    IGameDynamicModel _gameDynamicModel;

    [Inject]
   DiContainer container;

    [Inject]
    void OnInject()
    {
        // Zenject calls this method after filling the injected fields, so both the model and the
        // container are already set here.
        container.Inject(_gameDynamicModel);
    }
}

/*
 * Binds the item improve and craft request types into the Zenject container; their nested
 * factories are not bound.
 */
using zaltanix.coreserver.calls.buildingservice;
using UnityEngine;
using Zenject;

public class DIItemServiceInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<CallImproveItem>();
        Container.Bind<CallCraftItem>();
    }
}

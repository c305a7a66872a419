/*
 * Binds the swap, move and remove inventory request types into the Zenject container under fully
 * qualified names, with no factory bindings.
 */
using UnityEngine;
using Zenject;

public class DIInventoryServiceInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<zaltanix.coreserver.calls.inventoryService.CallSwap>();
        Container.Bind<zaltanix.coreserver.calls.inventoryService.CallMove>();
        Container.Bind<zaltanix.coreserver.calls.inventoryService.CallRemove>();
    }
}

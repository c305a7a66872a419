/*
 * Registers each building-service request type with the Zenject container, along with a factory
 * binding for each one. Each type gets a plain Bind and a BindFactory that names its nested
 * Factory class. NonLazy makes the container build each factory at startup rather than on first
 * use.
 */
using UnityEngine;
using Zenject;
using zaltanix.coreserver.calls.buildingservice;

public class DIBuildingServiceInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<CallCreateMainBuilding>();
        Container.Bind<CallCreate>();
        Container.Bind<CallCreateInstantly>();
        Container.Bind<CallCancelLevelUp>();
        Container.Bind<CallLevelUp>();
        Container.Bind<CallLevelUpInstantly>();
        Container.Bind<CallFinishLevelUp>();
        Container.Bind<CallFinishLevelUpInstantly>();
        Container.Bind<CallProduce>();
        Container.Bind<CallCollect>();
        Container.Bind<CallBoost>();

        // A new building call follows the same pattern: one Bind line above and one BindFactory
        // line here that pairs the call with its own nested Factory class.
        Container.BindFactory<CallCreateMainBuilding, CallCreateMainBuilding.Factory>().NonLazy();
        Container.BindFactory<CallCreate, CallCreate.Factory>().NonLazy();
        Container.BindFactory<CallCreateInstantly, CallCreateInstantly.Factory>().NonLazy();
        Container.BindFactory<CallCancelLevelUp, CallCancelLevelUp.Factory>().NonLazy();
        Container.BindFactory<CallLevelUp, CallLevelUp.Factory>().NonLazy();
        Container.BindFactory<CallLevelUpInstantly, CallLevelUpInstantly.Factory>().NonLazy();
        Container.BindFactory<CallFinishLevelUp, CallFinishLevelUp.Factory>().NonLazy();
        Container.BindFactory<CallFinishLevelUpInstantly, CallFinishLevelUpInstantly.Factory>().NonLazy();
        Container.BindFactory<CallProduce, CallProduce.Factory>().NonLazy();
        Container.BindFactory<CallCollect, CallCollect.Factory>().NonLazy();
        Container.BindFactory<CallBoost, CallBoost.Factory>().NonLazy();
    }
}

/*
 * Registers UI services with the Zenject container for injection: the inspector-set settings and
 * menu provider, implementations for the asset-provider and chat interfaces, and two factories,
 * each bound as one shared instance.
 */
using UnityEngine;
using Zenject;
using zaltanix.ui;
using Zaltanix.Rings.UI;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Gameplay.Effect;

public class DIUIInstaller : MonoInstaller
{
    public UISettings settings;
    public MenuProvider menuProvider;
    public override void InstallBindings()
    {
        // Both bindings reuse the inspector-assigned instances, so every injection gets the same
        // object.
        Container.Bind<UISettings>().FromInstance(settings).AsSingle();        
        Container.Bind<MenuProvider>().FromInstance(menuProvider).AsSingle();
        // Consumers injecting IAssetProvider receive a ResourcesAssetProvider created by the
        // container.
        Container.Bind<IAssetProvider>().To<ResourcesAssetProvider>().AsSingle();
        Container.Bind<IChatController>().To<ChatController>().AsSingle();
        Container.Bind<ModelFactory>().AsSingle();
        Container.Bind<EffectControllerFactory>().AsSingle();
    }    
}

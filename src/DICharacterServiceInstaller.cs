/*
 * Binds the character evolve request and its nested factory; the factory is built eagerly when the
 * container starts.
 */
using UnityEngine;
using Zenject;

public class DICharacterServiceInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<CallCharacterEvolve>();
        Container.BindFactory<CallCharacterEvolve, CallCharacterEvolve.Factory>().NonLazy();
    }
}

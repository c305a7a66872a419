/*
 * Shared enums and small contracts for the dependency-injection container: injection sources,
 * scene container modes, scopes, binding choices and invalid-bind handling, plus interfaces for
 * building a sub-container, per-frame ticking and validation.
 */
using System.Collections.Generic;


namespace Zenject
{
    /// <summary>
    /// Mouse-button enum; None is 0 and so is the default value.
    /// </summary>
    public enum MouseButtons
    {
        None,
        Left,
        Right,
        Middle,
    }

    public enum InjectSources
    {
        Any,
        Local,
		Parent,
        AnyParent,
    }

    public enum LoadSceneContainerMode
    {
        None,
        Child,
        Sibling,
    }

    public enum ScopeTypes
    {
        Transient,
        Singleton,
        Cached,
    }

    public enum ToChoices
    {
        Self,
        Concrete,
    }

    public enum SingletonTypes
    {
        To,
        ToMethod,
        ToSubContainerMethod,
        ToSubContainerInstaller,
        ToInstance,
        ToPrefab,
        ToPrefabResource,
        ToFactory,
        ToGameObject,
        ToComponent,
        ToComponentGameObject,
        ToGetter,
        ToResolve,
        ToResource,
        ToSubContainerPrefab,
        ToSubContainerPrefabResource,
    }

    /// <summary>
    /// Chooses how an invalid binding is answered; Assert is 0 and therefore the default.
    /// </summary>
    public enum InvalidBindResponses
    {
        Assert,
        Skip,
    }

    public interface ISubContainerCreator
    {
        /// <summary>
        /// Builds a new DiContainer from arguments given as type/value pairs.
        /// </summary>
        DiContainer CreateSubContainer(List<TypeValuePair> args);
    }

    public interface ITickable
    {
        /// <summary>
        /// Same as monobehaviour's Update method
        /// </summary>
        void Tick();
    }

    public interface IValidatable
    {
        /// <summary>
        /// Throw zen exception when something is invalid
        /// </summary>
        void Validate();
    }
}

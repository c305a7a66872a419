using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Warehouses
{
    /// <summary>
    /// The game's objects of one kind by id. An object is registered first and its references to
    /// other objects are resolved after, since those may not be registered yet.
    /// </summary>
    public interface IWarehouse<T> : IEnumerable<T>
    {
        void Register(string id, T model);
        void RegisterAndResolve(string id, T model);
        bool ResolveReferences(T model);
        T Find(string id);
        void Unregister(string id);
        void Clear();
        bool ResolveReferences(string id);
        bool ResolveAllReferences();
        bool ResolvePending();
        bool ResolveFailed();
    }
}

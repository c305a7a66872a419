/*
 * Defines a building subtype and a warehouse that stores it while also serving as an
 * IWarehouse<Building>. Building-typed methods downcast with as and forward to the
 * DataWarehouse<ChildBuilding> base, while the explicit interface members pass lookups, removal,
 * clearing and the resolve passes straight through to the base.
 */
using UnityEngine;

using zaltanix.taskmanager;
using zaltanix.corebase;
using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Warehouses;
using System.Collections.Generic;
using Zenject;
using System.Collections;
using zaltanix.core.model.character;

namespace Zaltanix.Tests.Warehouses
{
    public class ChildBuilding : Building
    {
       public string child_name;
    }

    /// <summary>
    /// Adapts a ChildBuilding store to IWarehouse&lt;Building&gt;; arguments that are not
    /// ChildBuilding reach base as null.
    /// </summary>
    public class ChildBuildingWarehouse : DataWarehouse<ChildBuilding>, IWarehouse<Building>
    {
        public void Register(string id, Building model)
        {
            base.Register(id, model as ChildBuilding);
        }

        public void RegisterAndResolve(string id, Building model)
        {
            base.RegisterAndResolve(id, model as ChildBuilding);
        }

        public bool ResolveReferences(Building model)
        {
            // A base-qualified call is bound non-virtually, so DataWarehouse's own
            // ResolveReferences runs here, not the override below.
            return base.ResolveReferences(model as ChildBuilding);
        }

        /// <summary>
        /// No references to resolve, so this always reports success.
        /// </summary>
        protected override bool ResolveReferences(ChildBuilding model)
        {
            return true;
        }

        #region IWarehouse<Building> implementation

        /// <summary>
        /// Explicit implementations are reachable only through an IWarehouse&lt;Building&gt;
        /// reference; callers holding the concrete type see the base members instead.
        /// </summary>
        Building IWarehouse<Building>.Find(string id)
        {
            // The ChildBuilding result is widened to Building implicitly, so no cast is needed in
            // this direction.
            return base.Find(id);
        }

        IEnumerator<Building> IEnumerable<Building>.GetEnumerator()
        {
            // Yields null unless the base enumerator also implements IEnumerator<Building>.
            return GetEnumerator() as IEnumerator<Building>;
        }

        void IWarehouse<Building>.Unregister(string id)
        {
            base.Unregister(id);
        }

        void IWarehouse<Building>.Clear()
        {
            base.Clear();
        }

        bool IWarehouse<Building>.ResolveReferences(string id)
        {
            return base.ResolveReferences(id);
        }

        bool IWarehouse<Building>.ResolveAllReferences()
        {
            return base.ResolveAllReferences();
        }

        bool IWarehouse<Building>.ResolvePending()
        {
            return base.ResolvePending();
        }

        bool IWarehouse<Building>.ResolveFailed()
        {
            return base.ResolveFailed();
        }

        #endregion

    }
}

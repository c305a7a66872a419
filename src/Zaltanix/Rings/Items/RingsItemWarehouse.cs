/*
 * Lets the item warehouse serve as an IWarehouse of RingsItem: registering and resolving pass
 * straight to the base methods, while lookup and enumeration keep only RingsItem entries.
 */
using System.Collections.Generic;
using System.Linq;
using zaltanix.warehouses;
using Zaltanix.Core.Game.Base.Warehouses;

namespace Zaltanix.Rings.Items
{
	/// <summary>
	/// The scene's item warehouse, answering also for the Rings items it holds.
	/// </summary>
	public class RingsItemWarehouse : ItemWarehouse, IWarehouse<RingsItem>
	{
		public void Register(string id, RingsItem model)
		{
			base.Register(id, model);
		}

		public void RegisterAndResolve(string id, RingsItem model)
		{
			base.RegisterAndResolve(id, model);
		}

		public bool ResolveReferences(RingsItem model)
		{
			return base.ResolveReferences(model);
		}

		/// <summary>
		/// The as cast returns null for an entry that is not a RingsItem.
		/// </summary>
		RingsItem IWarehouse<RingsItem>.Find(string id)
		{
			return Find(id) as RingsItem;
		}

		/// <summary>
		/// OfType skips entries of other item types instead of throwing.
		/// </summary>
		IEnumerator<RingsItem> IEnumerable<RingsItem>.GetEnumerator()
		{
			return this.OfType<RingsItem>().GetEnumerator();
		}

		/// <summary>
		/// The remaining members forward to the base method of the same name.
		/// </summary>
		void IWarehouse<RingsItem>.Unregister(string id)
		{
			Unregister(id);
		}

		void IWarehouse<RingsItem>.Clear()
		{
			Clear();
		}

		bool IWarehouse<RingsItem>.ResolveReferences(string id)
		{
			return ResolveReferences(id);
		}

		bool IWarehouse<RingsItem>.ResolveAllReferences()
		{
			return ResolveAllReferences();
		}

		bool IWarehouse<RingsItem>.ResolvePending()
		{
			return ResolvePending();
		}

		bool IWarehouse<RingsItem>.ResolveFailed()
		{
			return ResolveFailed();
		}
	}
}

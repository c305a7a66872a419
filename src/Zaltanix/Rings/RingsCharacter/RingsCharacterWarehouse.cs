/*
 * Lets code that works with plain characters store and resolve the player's characters in a
 * warehouse of Rings characters. Each member of the character warehouse interface passes the call
 * on to the Rings warehouse's own member of the same name, casting the given character down to a
 * Rings character where there is one.
 */
using System.Collections.Generic;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;

namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// The player's characters, reached both as Rings characters and as plain characters.
	/// </summary>
	public class RingsCharacterWarehouse : DataWarehouse<RingsCharacterModel>, IWarehouse<Character>
	{
		public void Register(string id, Character model)
		{
			// The cast throws for any character that is not a RingsCharacterModel, so only
			// characters made as Rings characters can be stored here.
			base.Register(id, (RingsCharacterModel)model);
		}

		public void RegisterAndResolve(string id, Character model)
		{
			base.RegisterAndResolve(id, (RingsCharacterModel)model);
		}

		public bool ResolveReferences(Character model)
		{
			return base.ResolveReferences((RingsCharacterModel)model);
		}

		/// <summary>
		/// Explicit, so it is reached only through the interface; the Rings character found is
		/// returned as it is.
		/// </summary>
		Character IWarehouse<Character>.Find(string id)
		{
			return Find(id);
		}

		/// <summary>
		/// The enumerator of Rings characters serves as one of characters because
		/// IEnumerator&lt;T&gt; is covariant.
		/// </summary>
		IEnumerator<Character> IEnumerable<Character>.GetEnumerator()
		{
			return GetEnumerator();
		}

		void IWarehouse<Character>.Unregister(string id)
		{
			Unregister(id);
		}

		void IWarehouse<Character>.Clear()
		{
			Clear();
		}

		bool IWarehouse<Character>.ResolveReferences(string id)
		{
			return ResolveReferences(id);
		}

		bool IWarehouse<Character>.ResolveAllReferences()
		{
			return ResolveAllReferences();
		}

		bool IWarehouse<Character>.ResolvePending()
		{
			return ResolvePending();
		}

		bool IWarehouse<Character>.ResolveFailed()
		{
			return ResolveFailed();
		}
	}
}

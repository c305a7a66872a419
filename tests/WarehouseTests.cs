/*
 * Checks DataWarehouse's resolving of registered objects with a subclass whose ResolveReferences
 * counts its calls and succeeds as the model says. ResolvePending tries newly registered objects
 * once, and ResolveFailed retries only those that failed. Each returns true once nothing in its
 * group is left unresolved, and ResolveAllReferences tries every registered object again.
 */
using Xunit;
using Zaltanix.Core.Game.Base.Warehouses;

public class WarehouseTests
{
	private class Model
	{
		public bool resolvable;
	}

	private class ModelWarehouse : DataWarehouse<Model>
	{
		public int resolved;

		protected override bool ResolveReferences(Model model)
		{
			resolved++;
			return model.resolvable;
		}
	}

	[Fact]
	public void PendingObjectsResolveOnceAndFailedOnesAreTriedAgain()
	{
		var warehouse = new ModelWarehouse();
		var good = new Model { resolvable = true };
		var bad = new Model();
		warehouse.Register("good", good);
		warehouse.Register("bad", bad);

		// Both objects are tried, two calls, and bad's failure makes the result false. The second
		// call finds nothing pending, so no further call is made.
		Assert.False(warehouse.ResolvePending());
		Assert.Equal(2, warehouse.resolved);
		Assert.True(warehouse.ResolvePending());
		Assert.Equal(2, warehouse.resolved);

		bad.resolvable = true;
		// Only bad is retried, making 3 calls; after it succeeds, nothing failed remains to retry.
		Assert.True(warehouse.ResolveFailed());
		Assert.Equal(3, warehouse.resolved);
		Assert.True(warehouse.ResolveFailed());
		Assert.Equal(3, warehouse.resolved);

		// All objects are tried again, adding two calls for 5.
		Assert.True(warehouse.ResolveAllReferences());
		Assert.Equal(5, warehouse.resolved);
		Assert.Same(good, warehouse.Find("good"));
		warehouse.Unregister("good");
		Assert.Null(warehouse.Find("good"));
		// Once unregistered, the key is not found, and resolving it by key gives false.
		Assert.False(warehouse.ResolveReferences("good"));
	}
}

// Stand-in for Zenject's factories: Create builds a new value through the container that bound the factory.
namespace Zenject
{
	public interface IFactory<TValue>
	{
		TValue Create();
	}

	public class PlaceholderFactory<TValue> : IFactory<TValue>
	{
		[Inject] private DiContainer _container;

		public virtual TValue Create() { return _container.Instantiate<TValue>(); }
	}
}

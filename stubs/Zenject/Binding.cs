// Stand-in for Zenject's fluent binders: Bind<T>().WithId().To<>().FromInstance/FromResolve().AsSingle/AsCached().NonLazy().
using System;

namespace Zenject
{
	internal class Binding
	{
		internal enum From { New, Instance, Resolve }

		internal enum Lifetime { Transient, Single, Cached }

		internal readonly DiContainer Owner;
		internal readonly Type Contract;
		internal Type Concrete;
		internal object Id, ResolveId, Instance, Cached;
		internal From Kind;
		internal Lifetime Scope;
		internal bool NonLazy;

		internal Binding(DiContainer owner, Type contract)
		{
			Owner = owner;
			Contract = contract;
			Concrete = contract;
		}
	}

	public class NonLazyBinder
	{
		internal readonly Binding _binding;

		internal NonLazyBinder(Binding binding) { _binding = binding; }

		public void NonLazy() { _binding.NonLazy = true; }

		public void Lazy() { _binding.NonLazy = false; }
	}

	public class ScopeBinder : NonLazyBinder
	{
		internal ScopeBinder(Binding binding) : base(binding) { }

		/// <summary>One instance for every AsSingle binding of the same concrete type in the container.</summary>
		public NonLazyBinder AsSingle()
		{
			_binding.Scope = Binding.Lifetime.Single;
			return this;
		}

		/// <summary>One instance for this binding.</summary>
		public NonLazyBinder AsCached()
		{
			_binding.Scope = Binding.Lifetime.Cached;
			return this;
		}

		public NonLazyBinder AsTransient()
		{
			_binding.Scope = Binding.Lifetime.Transient;
			return this;
		}
	}

	public class FromBinder : ScopeBinder
	{
		internal FromBinder(Binding binding) : base(binding) { }

		public ScopeBinder FromInstance(object instance)
		{
			_binding.Kind = Binding.From.Instance;
			_binding.Instance = instance;
			_binding.Owner.QueueForInject(instance);
			return this;
		}

		/// <summary>Resolves the concrete type (without an id, or with the given one) from the containers.</summary>
		public ScopeBinder FromResolve(object id = null)
		{
			_binding.Kind = Binding.From.Resolve;
			_binding.ResolveId = id;
			return this;
		}

		public ScopeBinder FromNew()
		{
			_binding.Kind = Binding.From.New;
			return this;
		}
	}

	public class ConcreteBinderNonGeneric : FromBinder
	{
		internal ConcreteBinderNonGeneric(Binding binding) : base(binding) { }

		public FromBinder To(Type concrete)
		{
			_binding.Concrete = concrete;
			return this;
		}

		public FromBinder To<TConcrete>() { return To(typeof(TConcrete)); }
	}

	public class ConcreteIdBinderNonGeneric : ConcreteBinderNonGeneric
	{
		internal ConcreteIdBinderNonGeneric(Binding binding) : base(binding) { }

		public ConcreteBinderNonGeneric WithId(object id)
		{
			_binding.Id = id;
			return this;
		}
	}

	/// <summary>
	/// This inherits the unconstrained To, so Bind&lt;T&gt;().To&lt;X&gt;() compiles for an X that
	/// is no T; Zenject's generic binder requires TConcrete to derive from TContract.
	/// </summary>
	public class ConcreteIdBinderGeneric<TContract> : ConcreteIdBinderNonGeneric
	{
		internal ConcreteIdBinderGeneric(Binding binding) : base(binding) { }

		public new ConcreteIdBinderGeneric<TContract> WithId(object id)
		{
			_binding.Id = id;
			return this;
		}
	}

	public class IdBinder : NonLazyBinder
	{
		internal IdBinder(Binding binding) : base(binding) { }

		public NonLazyBinder WithId(object id)
		{
			_binding.Id = id;
			return this;
		}
	}

	public class FactoryBinder : NonLazyBinder
	{
		internal FactoryBinder(Binding binding) : base(binding) { }
	}
}

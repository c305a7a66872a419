// Stand-in for Zenject's DiContainer: bindings with ids and scopes, a parent container, and injection of
// constructors, fields, properties and methods marked [Inject], private and inherited ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
	public class DiContainer
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private readonly List<Binding> _bindings = new List<Binding>();
		private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
		private readonly List<object> _queued = new List<object>();
		private readonly HashSet<object> _injected = new HashSet<object>(ReferenceEqualityComparer.Instance);
		private readonly HashSet<Binding> _resolving = new HashSet<Binding>();

		public DiContainer() { }

		public DiContainer(DiContainer parent) { ParentContainer = parent; }

		public DiContainer ParentContainer { get; }

		public ConcreteIdBinderGeneric<T> Bind<T>() { return new ConcreteIdBinderGeneric<T>(Add(typeof(T))); }

		public ConcreteIdBinderNonGeneric Bind(Type type) { return new ConcreteIdBinderNonGeneric(Add(type)); }

		public IdBinder BindInstance<T>(T instance)
		{
			Binding b = Add(typeof(T));
			b.Instance = instance;
			b.Kind = Binding.From.Instance;
			QueueForInject(instance);
			return new IdBinder(b);
		}

		/// <summary>Binds the factory type; its Create builds a new TValue through this container.</summary>
		public FactoryBinder BindFactory<TValue, TFactory>() where TFactory : PlaceholderFactory<TValue>
		{
			Binding b = Add(typeof(TFactory));
			b.Scope = Binding.Lifetime.Cached;
			return new FactoryBinder(b);
		}

		private Binding Add(Type contract)
		{
			var b = new Binding(this, contract);
			_bindings.Add(b);
			return b;
		}

		internal void QueueForInject(object instance)
		{
			if (instance != null)
				_queued.Add(instance);
		}

		public bool HasBinding<T>() { return HasBindingId(typeof(T), null); }

		public bool HasBindingId(Type contract, object id)
		{
			return Find(contract, id).Any() || (ParentContainer != null && ParentContainer.HasBindingId(contract, id));
		}

		private IEnumerable<Binding> Find(Type contract, object id)
		{
			return _bindings.Where(b => b.Contract == contract && Equals(b.Id, id));
		}

		public T Resolve<T>() { return (T)Resolve(typeof(T)); }

		public T ResolveId<T>(object id) { return (T)ResolveId(typeof(T), id); }

		public T Resolve<T>(object id) { return ResolveId<T>(id); }

		public object Resolve(Type contract) { return ResolveId(contract, null); }

		public object ResolveId(Type contract, object id)
		{
			if (TryResolve(contract, id, out object value))
				return value;
			throw new ZenjectException("Unable to resolve '" + contract.Name + "'" + (id == null ? "" : " with ID '" + id + "'"));
		}

		public T TryResolve<T>() where T : class { return TryResolve(typeof(T), null, out object v) ? (T)v : null; }

		public T TryResolveId<T>(object id) where T : class { return TryResolve(typeof(T), id, out object v) ? (T)v : null; }

		/// <summary>Looks here, then in the parent; more than one match in one container is an error.</summary>
		private bool TryResolve(Type contract, object id, out object value)
		{
			if (contract == typeof(DiContainer) && id == null)
			{
				value = this;
				return true;
			}
			for (DiContainer c = this; c != null; c = c.ParentContainer)
			{
				List<Binding> found = c.Find(contract, id).ToList();
				if (found.Count > 1)
					throw new ZenjectException("Found multiple matches when only one was expected for type '" + contract.Name + "'" + (id == null ? "" : " with ID '" + id + "'"));
				if (found.Count == 1)
				{
					value = found[0].Owner.Provide(found[0]);
					return true;
				}
			}
			if (contract.IsGenericType && contract.GetGenericTypeDefinition() == typeof(List<>))
			{
				value = ResolveAll(contract.GetGenericArguments()[0], id);
				return true;
			}
			value = null;
			return false;
		}

		public List<T> ResolveAll<T>() { return ((IList)ResolveAll(typeof(T), null)).Cast<T>().ToList(); }

		private IList ResolveAll(Type contract, object id)
		{
			var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(contract));
			for (DiContainer c = this; c != null; c = c.ParentContainer)
				foreach (Binding b in c.Find(contract, id).ToList())
					list.Add(c.Provide(b));
			return list;
		}

		private object Provide(Binding b)
		{
			switch (b.Kind)
			{
				case Binding.From.Instance:
					return b.Instance;
				case Binding.From.Resolve:
					return ResolveId(b.Concrete, b.ResolveId);
			}
			if (b.Scope == Binding.Lifetime.Cached && b.Cached != null)
				return b.Cached;
			if (b.Scope == Binding.Lifetime.Single && _singletons.TryGetValue(b.Concrete, out object single))
				return single;
			if (!_resolving.Add(b))
				throw new ZenjectException("Circular dependency while building '" + b.Concrete.Name + "'");
			try
			{
				return Instantiate(b.Concrete, null, instance =>
				{
					if (b.Scope == Binding.Lifetime.Cached)
						b.Cached = instance;
					else if (b.Scope == Binding.Lifetime.Single)
						_singletons[b.Concrete] = instance;
				});
			}
			finally
			{
				_resolving.Remove(b);
			}
		}

		public T Instantiate<T>(IEnumerable<object> extraArgs = null) { return (T)Instantiate(typeof(T), extraArgs); }

		public object Instantiate(Type type, IEnumerable<object> extraArgs = null) { return Instantiate(type, extraArgs, null); }

		/// <summary>Builds through the [Inject] constructor (else the one with fewest parameters), then injects members.</summary>
		private object Instantiate(Type type, IEnumerable<object> extraArgs, Action<object> created)
		{
			// Component types get a new GameObject here, unlike Zenject, whose Instantiate refuses
			// components and asks for InstantiateComponent or a prefab instead.
			if (typeof(Component).IsAssignableFrom(type))
				return InstantiateComponentOnNewGameObject(type, extraArgs);
			List<object> extras = extraArgs?.ToList() ?? new List<object>();
			ConstructorInfo[] ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			ConstructorInfo ctor = ctors.FirstOrDefault(c => c.GetCustomAttribute<InjectAttribute>() != null)
				?? ctors.Where(c => c.IsPublic).OrderBy(c => c.GetParameters().Length).FirstOrDefault()
				?? ctors.OrderBy(c => c.GetParameters().Length).FirstOrDefault();
			if (ctor == null)
				throw new ZenjectException("No constructor for '" + type.Name + "'");
			object[] args = ctor.GetParameters().Select(p => ResolveParameter(p, extras)).ToArray();
			object instance;
			try
			{
				instance = ctor.Invoke(args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
			created?.Invoke(instance);
			Inject(instance, extras);
			return instance;
		}

		private object ResolveParameter(ParameterInfo p, List<object> extras)
		{
			object extra = extras.FirstOrDefault(e => p.ParameterType.IsInstanceOfType(e));
			if (extra != null)
			{
				extras.Remove(extra);
				return extra;
			}
			var attr = p.GetCustomAttribute<InjectAttribute>();
			if (TryResolve(p.ParameterType, attr?.Id, out object value))
				return value;
			if (p.HasDefaultValue || (attr != null && attr.Optional))
				return p.HasDefaultValue ? p.DefaultValue : null;
			throw new ZenjectException("Unable to resolve '" + p.ParameterType.Name + "' for a parameter of '" + p.Member.DeclaringType.Name + "'");
		}

		public void Inject(object injectable) { Inject(injectable, null); }

		/// <summary>Fills [Inject] fields and properties, then calls [Inject] methods, base classes first.</summary>
		public void Inject(object injectable, IEnumerable<object> extraArgs)
		{
			// An object is injected at most once per container in this stub; Zenject's Inject
			// fills and calls the members again on each call.
			if (injectable == null || !_injected.Add(injectable))
				return;
			List<object> extras = extraArgs?.ToList() ?? new List<object>();
			var types = new List<Type>();
			for (Type t = injectable.GetType(); t != null && t != typeof(object); t = t.BaseType)
				types.Insert(0, t);
			foreach (Type t in types)
			{
				foreach (FieldInfo f in t.GetFields(Members))
				{
					var attr = f.GetCustomAttribute<InjectAttribute>();
					if (attr != null && Member(f.FieldType, attr, extras, f.Name, out object v))
						f.SetValue(injectable, v);
				}
				foreach (PropertyInfo p in t.GetProperties(Members))
				{
					var attr = p.GetCustomAttribute<InjectAttribute>();
					if (attr != null && Member(p.PropertyType, attr, extras, p.Name, out object v))
						p.SetValue(injectable, v);
				}
			}
			foreach (Type t in types)
				foreach (MethodInfo m in t.GetMethods(Members).Where(m => m.GetCustomAttribute<InjectAttribute>() != null))
				{
					object[] args = m.GetParameters().Select(p => ResolveParameter(p, extras)).ToArray();
					try
					{
						m.Invoke(injectable, args);
					}
					catch (TargetInvocationException e)
					{
						throw e.InnerException;
					}
				}
		}

		private bool Member(Type type, InjectAttribute attr, List<object> extras, string name, out object value)
		{
			value = extras.FirstOrDefault(e => type.IsInstanceOfType(e));
			if (value != null)
			{
				extras.Remove(value);
				return true;
			}
			if (TryResolve(type, attr.Id, out value))
				return true;
			if (attr.Optional)
				return false;
			throw new ZenjectException("Unable to resolve '" + type.Name + "'" + (attr.Id == null ? "" : " with ID '" + attr.Id + "'") + " while injecting '" + name + "'");
		}

		/// <summary>Injects every component of the object and its children, inactive ones too.</summary>
		public void InjectGameObject(GameObject gameObject)
		{
			foreach (MonoBehaviour mb in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
				Inject(mb);
		}

		public T InstantiateComponent<T>(GameObject gameObject) where T : Component
		{
			var c = gameObject.AddComponent<T>();
			Inject(c);
			return c;
		}

		private Component InstantiateComponentOnNewGameObject(Type type, IEnumerable<object> extraArgs)
		{
			var go = new GameObject(type.Name);
			Component c = go.AddComponent(type);
			Inject(c, extraArgs);
			return c;
		}

		public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parent = null)
		{
			GameObject source = prefab as GameObject ?? ((Component)prefab).gameObject;
			// An active prefab's Awake and OnEnable run here, before injection, unlike Zenject,
			// which instantiates it inactive and injects before activating it.
			GameObject go = UnityEngine.Object.Instantiate(source, parent);
			InjectGameObject(go);
			return go;
		}

		public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, Transform parent = null)
		{
			return InstantiatePrefab(prefab, parent).GetComponentInChildren<T>(true);
		}

		/// <summary>After the installers: injects queued instances, then builds the NonLazy bindings.</summary>
		public void ResolveRoots()
		{
			foreach (object o in _queued.ToList())
				Inject(o);
			_queued.Clear();
			foreach (Binding b in _bindings.Where(b => b.NonLazy).ToList())
				Provide(b);
		}
	}
}

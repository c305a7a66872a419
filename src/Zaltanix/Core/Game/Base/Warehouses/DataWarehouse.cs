using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zaltanix.Core.Game.Base.Warehouses
{
    /// <summary>
    /// Keeps the objects by id, with those whose references are still to resolve (pending) and
    /// those whose resolving failed, to try again later.
    /// </summary>
    public abstract class DataWarehouse<T> : IWarehouse<T> where T : class
    {
        private readonly Dictionary<string, T> _models = new Dictionary<string, T>();
        private readonly List<string> _pending = new List<string>();
        private readonly List<string> _failed = new List<string>();

        /// <summary>
        /// Links the object to the others it refers to; false when one of them is missing.
        /// </summary>
        protected virtual bool ResolveReferences(T model)
        {
            return true;
        }

        bool IWarehouse<T>.ResolveReferences(T model)
        {
            return ResolveReferences(model);
        }

        public void Register(string id, T model)
        {
            _models[id] = model;
            _failed.Remove(id);
            if (!_pending.Contains(id))
                _pending.Add(id);
        }

        public void RegisterAndResolve(string id, T model)
        {
            Register(id, model);
            ResolveReferences(id);
        }

        public T Find(string id)
        {
            T model;
            return id != null && _models.TryGetValue(id, out model) ? model : null;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _models.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Unregister(string id)
        {
            _models.Remove(id);
            _pending.Remove(id);
            _failed.Remove(id);
        }

        public void Clear()
        {
            _models.Clear();
            _pending.Clear();
            _failed.Clear();
        }

        /// <summary>
        /// Resolves one object; it is then no longer pending, and is kept as failed if it did not
        /// resolve.
        /// </summary>
        public bool ResolveReferences(string id)
        {
            T model = Find(id);
            if (model == null)
                return false;
            _pending.Remove(id);
            bool resolved = ResolveReferences(model);
            if (resolved)
                _failed.Remove(id);
            else if (!_failed.Contains(id))
                _failed.Add(id);
            return resolved;
        }

        public bool ResolveAllReferences()
        {
            return Resolve(_models.Keys);
        }

        public bool ResolvePending()
        {
            return Resolve(_pending);
        }

        public bool ResolveFailed()
        {
            return Resolve(_failed);
        }

        private bool Resolve(IEnumerable<string> ids)
        {
            bool all = true;
            foreach (string id in ids.ToList())
                all &= ResolveReferences(id);
            return all;
        }
    }
}

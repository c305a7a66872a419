using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// The battle's canvas and its pools of widgets (labels, bars, icons, arrows): Load hands out a
    /// free widget of a type, or a new clone of that type's prefab, and Unload takes it back.
    /// </summary>
    public class BattleCanvas : MonoBehaviour
    {
        public static BattleCanvas _instance;

        /// <summary>
        /// One prefab for each widget type that is pooled.
        /// </summary>
        [SerializeField] private List<Component> prefabs = new List<Component>();

        private readonly Dictionary<Type, Stack<Component>> _free = new Dictionary<Type, Stack<Component>>();

        private void Awake()
        {
            _instance = this;
        }

        public T Load<T>() where T : Component
        {
            Stack<Component> free;
            T widget;
            if (_free.TryGetValue(typeof(T), out free) && free.Count > 0)
            {
                widget = (T)free.Pop();
            }
            else
            {
                widget = Instantiate((T)prefabs.Find(p => p is T), transform);
            }
            widget.gameObject.SetActive(true);
            return widget;
        }

        public void Unload<T>(T widget) where T : Component
        {
            widget.gameObject.SetActive(false);
            Stack<Component> free;
            if (!_free.TryGetValue(widget.GetType(), out free))
            {
                _free[widget.GetType()] = free = new Stack<Component>();
            }
            free.Push(widget);
        }
    }
}

// Stand-in for Behavior Designer's behavior tree component: its shared variables and its root task, run once per tick.
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	/// <summary>
	/// Runs only while its behavior is enabled: started by EnableBehavior (or on enabling the component if
	/// StartWhenEnabled), stopped by DisableBehavior, by disabling the component (unless PauseWhenDisabled)
	/// or when the root task finishes (unless RestartWhenComplete).
	/// </summary>
	public class BehaviorTree : MonoBehaviour
	{
		public bool StartWhenEnabled = true;
		public bool PauseWhenDisabled;
		public bool RestartWhenComplete;
		public bool ResetValuesOnRestart;
		public bool LogTaskChanges;

		[SerializeField] public Task RootTask;
		[SerializeField] private List<SharedVariable> _variables = new List<SharedVariable>();
		private Dictionary<string, object> _startValues;
		private bool _running;

		/// <summary>The variable of that name, or null.</summary>
		public SharedVariable GetVariable(string name)
		{
			int i = _variables.FindIndex(v => v.Name == name);
			if (i < 0)
				return null;
			if (_variables[i].Tree != this)
			{
				var copy = (SharedVariable)Activator.CreateInstance(_variables[i].GetType());
				copy.Name = name;
				copy.SetValue(_variables[i].GetValue());
				copy.Tree = this;
				_variables[i] = copy;
			}
			return _variables[i];
		}

		/// <summary>Adds the variable under that name, or puts it in place of the one of that name.</summary>
		public void SetVariable(string name, SharedVariable item)
		{
			item.Name = name;
			item.Tree = this;
			int i = _variables.FindIndex(v => v.Name == name);
			if (i < 0)
				_variables.Add(item);
			else
				_variables[i] = item;
		}

		/// <summary>Starts the behavior; the values its variables hold at its first tick are those a restart goes back to.</summary>
		public void EnableBehavior()
		{
			_running = true;
			_startValues = null;
		}

		public void DisableBehavior() { _running = false; }

		private void OnEnable()
		{
			if (StartWhenEnabled)
				EnableBehavior();
		}

		private void OnDisable()
		{
			if (!PauseWhenDisabled)
				DisableBehavior();
		}

		/// <summary>Runs the root task once, if the behavior runs.</summary>
		internal void Tick()
		{
			if (!_running || !enabled || RootTask == null)
				return;
			if (_startValues == null)
			{
				_startValues = new Dictionary<string, object>();
				foreach (SharedVariable v in _variables.ToArray())
					_startValues[v.Name] = GetVariable(v.Name).GetValue();
			}
			RootTask.Owner = this;
			TaskStatus status = RootTask.OnUpdate();
			if (LogTaskChanges)
				Debug.Log(name + ": " + RootTask.GetType().Name + " " + status);
			if (status == TaskStatus.Running)
				return;
			if (!RestartWhenComplete)
				_running = false;
			else if (ResetValuesOnRestart)
				foreach (KeyValuePair<string, object> start in _startValues)
					GetVariable(start.Key)?.SetValue(start.Value);
		}
	}
}

using System;
using System.Collections.Generic;
using UniRx;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// A stat with its base value and its current value: (base + permanent changes + held adds) *
	/// (1 + held mults). A permanent change never takes the current value below zero, so a revive
	/// always starts from an empty bar however large the killing blow was.
	/// </summary>
	public class Stat : IStat
	{
		private readonly float _baseValue;
		private readonly List<StatModifier> _modifiers = new List<StatModifier>();
		private readonly ReactiveProperty<float> _currentValue;
		private float _permanent;

		public StatType Type { get; private set; }

		public Stat(StatType type, float baseValue)
		{
			Type = type;
			_baseValue = baseValue;
			_currentValue = new ReactiveProperty<float>(baseValue);
		}

		public float GetBaseValue()
		{
			return _baseValue;
		}

		public float GetCurrentValue()
		{
			return _currentValue.Value;
		}

		/// <summary>
		/// A permanent multiplier changes the value by that fraction of the base value.
		/// </summary>
		public void AddModifier(StatModifier modifier)
		{
			if (!modifier.permanent)
			{
				_modifiers.Add(modifier);
			}
			else
			{
				_permanent += modifier.multiplies ? _baseValue * modifier.GetValue() : modifier.GetValue();
				float factor = Factor();
				float value = Calculate(factor);
				if (value < 0 && factor > 0)
				{
					_permanent -= value / factor;
				}
			}
			_currentValue.Value = Calculate(Factor());
		}

		public void RemoveModifier(StatModifier modifier)
		{
			if (_modifiers.Remove(modifier))
			{
				_currentValue.Value = Calculate(Factor());
			}
		}

		public IDisposable Subscribe(UniRx.IObserver<float> observer)
		{
			return _currentValue.Subscribe(observer);
		}

		private float Factor()
		{
			float factor = 1;
			foreach (StatModifier modifier in _modifiers)
			{
				if (modifier.multiplies)
				{
					factor += modifier.GetValue();
				}
			}
			return factor;
		}

		private float Calculate(float factor)
		{
			float value = _baseValue + _permanent;
			foreach (StatModifier modifier in _modifiers)
			{
				if (!modifier.multiplies)
				{
					value += modifier.GetValue();
				}
			}
			return value * factor;
		}
	}
}

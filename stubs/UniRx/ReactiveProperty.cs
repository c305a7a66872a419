// Stand-in for UniRx's observables and ReactiveProperty: a subscriber gets the current value at once,
// then every change.
using System;
using System.Collections.Generic;

namespace UniRx
{
	public interface IObserver<T>
	{
		void OnNext(T value);
		void OnError(Exception error);
		void OnCompleted();
	}

	public interface IObservable<T>
	{
		IDisposable Subscribe(IObserver<T> observer);
	}

	/// <summary>
	/// Unlike UniRx's, this stub cannot be disposed, so its subscribers never get OnCompleted.
	/// </summary>
	public class ReactiveProperty<T> : IObservable<T>
	{
		private readonly List<IObserver<T>> _observers = new List<IObserver<T>>();
		private T _value;

		public ReactiveProperty() { }

		public ReactiveProperty(T initialValue) { _value = initialValue; }

		/// <summary>Setting an equal value notifies no one.</summary>
		public T Value
		{
			get { return _value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(_value, value))
					return;
				_value = value;
				foreach (IObserver<T> observer in _observers.ToArray())
					if (_observers.Contains(observer))
						observer.OnNext(value);
			}
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			_observers.Add(observer);
			observer.OnNext(_value);
			return new Subscription(() => _observers.Remove(observer));
		}

		public override string ToString() { return _value == null ? "null" : _value.ToString(); }

		private class Subscription : IDisposable
		{
			private Action _dispose;

			public Subscription(Action dispose) { _dispose = dispose; }

			public void Dispose()
			{
				_dispose?.Invoke();
				_dispose = null;
			}
		}
	}

	public static class ObservableExtensions
	{
		private class ActionObserver<T> : IObserver<T>
		{
			private readonly Action<T> _onNext;

			public ActionObserver(Action<T> onNext) { _onNext = onNext; }

			public void OnNext(T value) { _onNext(value); }

			public void OnError(Exception error) { throw error; }

			public void OnCompleted() { }
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new ActionObserver<T>(onNext));
		}
	}
}

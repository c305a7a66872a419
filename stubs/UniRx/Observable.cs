// Stand-in for UniRx's operators on observables: Where, and AsObservable, which hides the source.
using System;

namespace UniRx
{
	public static class Observable
	{
		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return new AnonymousObservable<T>(observer => source.Subscribe(new WhereObserver<T>(observer, predicate)));
		}

		public static IObservable<T> AsObservable<T>(this IObservable<T> source)
		{
			return new AnonymousObservable<T>(source.Subscribe);
		}

		private class AnonymousObservable<T> : IObservable<T>
		{
			private readonly Func<IObserver<T>, IDisposable> _subscribe;

			public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { _subscribe = subscribe; }

			public IDisposable Subscribe(IObserver<T> observer) { return _subscribe(observer); }
		}

		private class WhereObserver<T> : IObserver<T>
		{
			private readonly IObserver<T> _observer;
			private readonly Func<T, bool> _predicate;

			public WhereObserver(IObserver<T> observer, Func<T, bool> predicate)
			{
				_observer = observer;
				_predicate = predicate;
			}

			public void OnNext(T value)
			{
				// A throwing predicate throws straight to the caller here; UniRx instead passes
				// the exception to OnError and ends the subscription.
				if (_predicate(value))
					_observer.OnNext(value);
			}

			public void OnError(Exception error) { _observer.OnError(error); }

			public void OnCompleted() { _observer.OnCompleted(); }
		}
	}
}

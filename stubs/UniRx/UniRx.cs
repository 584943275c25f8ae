// Stand-in for UniRx, handing on to System.Reactive; timers follow the player's simulated time.
global using System.Reactive.Disposables;
global using System.Reactive.Subjects;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx {
	public static class Observable {
		static readonly HistoricalScheduler mainThread = new HistoricalScheduler();

		static Observable() {
			Advance();
			Player.frameHooks += Advance;
		}

		static void Advance() => mainThread.AdvanceTo(DateTimeOffset.MinValue + Frames(Time.frameCount));

		/// <summary>
		/// Sixty frames make one second on this clock, so Timer(2 s) fires 120 frames after it is
		/// subscribed, however long those frames take. UniRx timers follow Unity's clock instead.
		/// </summary>
		static TimeSpan Frames(int count) => TimeSpan.FromTicks(count * TimeSpan.TicksPerSecond / 60);

		public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, mainThread);
		public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, mainThread);
		public static IObservable<long> TimerFrame(int dueTimeFrameCount) => Rx.Timer(Frames(dueTimeFrameCount), mainThread);

		public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
		public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) => Rx.Select(source, selector);

		public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable {
			container.Add(disposable);
			return disposable;
		}

		// Disposed when the component's object is destroyed.
		public static T AddTo<T>(this T disposable, Component component) where T : IDisposable {
			(component.GetComponent<DestroyTrigger>() ?? component.gameObject.AddComponent<DestroyTrigger>()).disposables.Add(disposable);
			return disposable;
		}

		public static IObservable<Unit> OnClickAsObservable(this Button button) => Rx.Create<Unit>(observer => {
			UnityEngine.Events.UnityAction call = () => observer.OnNext(Unit.Default);
			button.onClick.AddListener(call);
			return () => button.onClick.RemoveListener(call);
		});
	}

	public class DestroyTrigger : MonoBehaviour {
		internal readonly CompositeDisposable disposables = new CompositeDisposable();
		void OnDestroy() => disposables.Dispose();
	}

	// Emits its value on subscribe and each change.
	public class ReactiveProperty<T> : IObservable<T> {
		readonly BehaviorSubject<T> subject;
		public ReactiveProperty(T initialValue = default) { subject = new BehaviorSubject<T>(initialValue); }

		public T Value {
			get => subject.Value;
			set { if (!EqualityComparer<T>.Default.Equals(value, subject.Value)) subject.OnNext(value); }
		}

		public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);
	}
}

namespace UniRx.Triggers {
	public class ObservablePointerTrigger : UIBehaviour, IPointerDownHandler, IPointerUpHandler {
		internal readonly Subject<PointerEventData> down = new Subject<PointerEventData>(), up = new Subject<PointerEventData>();
		public void OnPointerDown(PointerEventData eventData) => down.OnNext(eventData);
		public void OnPointerUp(PointerEventData eventData) => up.OnNext(eventData);
	}

	public static class ObservableTriggerExtensions {
		static ObservablePointerTrigger Trigger(UIBehaviour c) => c.GetComponent<ObservablePointerTrigger>() ?? c.gameObject.AddComponent<ObservablePointerTrigger>();
		public static IObservable<PointerEventData> OnPointerDownAsObservable(this UIBehaviour component) => Trigger(component).down;
		public static IObservable<PointerEventData> OnPointerUpAsObservable(this UIBehaviour component) => Trigger(component).up;
	}
}

// Replacement for RSG promises (RSG.Promise, RSG.Promise<T>): synchronous promises; handlers run in the order they were added,
// as soon as the promise settles; a rejection skips Then handlers until a Catch; an exception thrown in a handler rejects the next promise.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
	public enum PromiseState { Pending, Rejected, Resolved }

	public class PromiseStateException : Exception
	{
		public PromiseStateException(string message) : base(message) { }
	}

	public class ExceptionEventArgs : EventArgs
	{
		public ExceptionEventArgs(Exception exception) { Exception = exception; }
		public Exception Exception { get; }
	}

	public interface IPromise
	{
		IPromise Then(Action onResolved);
		IPromise Then(Action onResolved, Action<Exception> onRejected);
		IPromise Then(Func<IPromise> onResolved);
		IPromise Then(Func<IPromise> onResolved, Action<Exception> onRejected);
		IPromise<T> Then<T>(Func<IPromise<T>> onResolved);
		IPromise Catch(Action<Exception> onRejected);
		void Done();
		void Done(Action onResolved);
		void Done(Action onResolved, Action<Exception> onRejected);
	}

	public interface IPromise<T>
	{
		IPromise Then(Action<T> onResolved);
		IPromise Then(Action<T> onResolved, Action<Exception> onRejected);
		IPromise Then(Func<T, IPromise> onResolved);
		IPromise<R> Then<R>(Func<T, IPromise<R>> onResolved);
		IPromise<R> Then<R>(Func<T, R> transform);
		IPromise<T> Catch(Func<Exception, T> onRejected);
		IPromise<T> Catch(Action<Exception> onRejected);
		void Done();
		void Done(Action<T> onResolved);
		void Done(Action<T> onResolved, Action<Exception> onRejected);
	}

	// State and handler bookkeeping shared by both kinds of promise.
	public abstract class PromiseBase<T>
	{
		public PromiseState CurState { get; private set; }
		protected T value;
		protected Exception rejection;
		private List<Action> resolveHandlers = new List<Action>();
		private List<Action<Exception>> rejectHandlers = new List<Action<Exception>>();

		protected void Init(Action<Action<T>, Action<Exception>> resolver)
		{
			try { resolver(Settle, Reject); }
			catch (Exception ex) { if (CurState == PromiseState.Pending) Reject(ex); }
		}

		protected void Settle(T result)
		{
			if (CurState != PromiseState.Pending) throw new PromiseStateException("Resolve on a promise in state " + CurState);
			value = result;
			CurState = PromiseState.Resolved;
			var handlers = resolveHandlers;
			resolveHandlers = null; rejectHandlers = null;
			handlers.ForEach(h => h());
		}

		public void Reject(Exception ex)
		{
			if (CurState != PromiseState.Pending) throw new PromiseStateException("Reject on a promise in state " + CurState);
			rejection = ex;
			CurState = PromiseState.Rejected;
			var handlers = rejectHandlers;
			resolveHandlers = null; rejectHandlers = null;
			handlers.ForEach(h => h(ex));
		}

		// Runs onResolved / onRejected when settled; an exception thrown by them rejects `next`.
		protected void AddHandlers<R>(PromiseBase<R> next, Action onResolved, Action<Exception> onRejected) => AddHandlers(next.Reject, onResolved, onRejected);

		private void AddHandlers(Action<Exception> fail, Action onResolved, Action<Exception> onRejected)
		{
			Action res = () => { try { onResolved(); } catch (Exception e) { fail(e); } };
			Action<Exception> rej = ex => { try { onRejected(ex); } catch (Exception e) { fail(e); } };
			if (CurState == PromiseState.Resolved) res();
			else if (CurState == PromiseState.Rejected) rej(rejection);
			else { resolveHandlers.Add(res); rejectHandlers.Add(rej); }
		}

		protected static void PropagateUnhandled(object sender, Exception ex)
		{
			var handler = Promise.unhandledException;
			// With no UnhandledException subscriber this stub logs the exception through Unity's
			// Debug.LogException, whereas RSG raises the event only when someone has subscribed
			// and otherwise lets the exception go unreported.
			if (handler != null) handler(sender, new ExceptionEventArgs(ex));
			else UnityEngine.Debug.LogException(ex);
		}
	}

	public class Promise : PromiseBase<object>, IPromise
	{
		internal static EventHandler<ExceptionEventArgs> unhandledException;
		public static event EventHandler<ExceptionEventArgs> UnhandledException { add => unhandledException += value; remove => unhandledException -= value; }
		public Promise() { }
		public Promise(Action<Action, Action<Exception>> onResolveAndReject) { Init((res, rej) => onResolveAndReject(() => res(null), rej)); }

		public void Resolve() => Settle(null);

		public static IPromise Resolved() { var p = new Promise(); p.Resolve(); return p; }
		public static IPromise Rejected(Exception ex) { var p = new Promise(); p.Reject(ex); return p; }

		public IPromise Then(Action onResolved) => Then(onResolved, null);
		public IPromise Then(Action onResolved, Action<Exception> onRejected)
		{
			var next = new Promise();
			AddHandlers(next, () => { onResolved?.Invoke(); next.Resolve(); },
				ex => { if (onRejected == null) next.Reject(ex); else { onRejected(ex); next.Resolve(); } });
			return next;
		}
		public IPromise Then(Func<IPromise> onResolved) => Then(onResolved, null);
		public IPromise Then(Func<IPromise> onResolved, Action<Exception> onRejected)
		{
			var next = new Promise();
			AddHandlers(next, () => { var chained = onResolved(); if (chained == null) next.Resolve(); else chained.Done(next.Resolve, next.Reject); },
				ex => { if (onRejected == null) next.Reject(ex); else { onRejected(ex); next.Resolve(); } });
			return next;
		}
		public IPromise<T> Then<T>(Func<IPromise<T>> onResolved)
		{
			var next = new Promise<T>();
			AddHandlers(next, () => onResolved().Done(next.Resolve, next.Reject), next.Reject);
			return next;
		}
		public IPromise Catch(Action<Exception> onRejected)
		{
			var next = new Promise();
			AddHandlers(next, next.Resolve, ex => { onRejected(ex); next.Resolve(); });
			return next;
		}

		public void Done() => Catch(ex => PropagateUnhandled(this, ex));
		public void Done(Action onResolved) => Then(onResolved).Catch(ex => PropagateUnhandled(this, ex));
		public void Done(Action onResolved, Action<Exception> onRejected) => Then(onResolved, onRejected).Catch(ex => PropagateUnhandled(this, ex));

		// Resolves when every promise has resolved; rejects with the first rejection.
		public static IPromise All(params IPromise[] promises) => All((IEnumerable<IPromise>)promises);
		public static IPromise All(IEnumerable<IPromise> promises)
		{
			var list = promises.ToList();
			var result = new Promise();
			int remaining = list.Count;
			if (remaining == 0) { result.Resolve(); return result; }
			foreach (var p in list)
				p.Then(() => { if (--remaining == 0 && result.CurState == PromiseState.Pending) result.Resolve(); },
					ex => { if (result.CurState == PromiseState.Pending) result.Reject(ex); });
			return result;
		}

		// Runs the functions one after another, each when the previous promise has resolved.
		public static IPromise Sequence(params Func<IPromise>[] fns) => Sequence((IEnumerable<Func<IPromise>>)fns);
		public static IPromise Sequence(IEnumerable<Func<IPromise>> fns) => fns.Aggregate(Resolved(), (prev, fn) => prev.Then(fn));
	}

	public class Promise<T> : PromiseBase<T>, IPromise<T>
	{
		public Promise() { }
		public Promise(Action<Action<T>, Action<Exception>> resolver) { Init(resolver); }

		public void Resolve(T result) => Settle(result);

		public static IPromise<T> Resolved(T result) { var p = new Promise<T>(); p.Resolve(result); return p; }
		public static IPromise<T> Rejected(Exception ex) { var p = new Promise<T>(); p.Reject(ex); return p; }

		public IPromise Then(Action<T> onResolved) => Then(onResolved, null);
		public IPromise Then(Action<T> onResolved, Action<Exception> onRejected)
		{
			var next = new Promise();
			AddHandlers(next, () => { onResolved?.Invoke(value); next.Resolve(); },
				ex => { if (onRejected == null) next.Reject(ex); else { onRejected(ex); next.Resolve(); } });
			return next;
		}
		public IPromise Then(Func<T, IPromise> onResolved)
		{
			var next = new Promise();
			AddHandlers(next, () => onResolved(value).Done(next.Resolve, next.Reject), next.Reject);
			return next;
		}
		public IPromise<R> Then<R>(Func<T, IPromise<R>> onResolved)
		{
			var next = new Promise<R>();
			AddHandlers(next, () => onResolved(value).Done(next.Resolve, next.Reject), next.Reject);
			return next;
		}
		public IPromise<R> Then<R>(Func<T, R> transform)
		{
			var next = new Promise<R>();
			AddHandlers(next, () => next.Resolve(transform(value)), next.Reject);
			return next;
		}
		public IPromise<T> Catch(Func<Exception, T> onRejected)
		{
			var next = new Promise<T>();
			AddHandlers(next, () => next.Resolve(value), ex => next.Resolve(onRejected(ex)));
			return next;
		}
		public IPromise<T> Catch(Action<Exception> onRejected)
		{
			var next = new Promise<T>();
			AddHandlers(next, () => next.Resolve(value), ex => { onRejected(ex); next.Resolve(default(T)); });
			return next;
		}
		public void Done() => Catch(ex => PropagateUnhandled(this, ex));
		public void Done(Action<T> onResolved) => Then(onResolved).Catch(ex => PropagateUnhandled(this, ex));
		public void Done(Action<T> onResolved, Action<Exception> onRejected) => Then(onResolved, onRejected).Catch(ex => PropagateUnhandled(this, ex));
	}
}

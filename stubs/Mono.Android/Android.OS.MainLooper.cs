// Stand-in for Android's main (UI) thread and its Looper/Handler: one thread running a queue of work
// and timers, with a SynchronizationContext so async continuations come back to it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.Runtime;

namespace Android.OS
{
	public static class MainLooper
	{
		static readonly object gate = new object();
		static readonly Queue<Action> queue = new Queue<Action>();
		static readonly List<(long due, long seq, Action action)> timers = new List<(long, long, Action)>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static long seq;
		static readonly Thread thread;

		/// <summary>The exception that stopped the loop (unhandled by AndroidEnvironment.UnhandledExceptionRaiser); null while it runs.</summary>
		public static Exception Crash { get; private set; }

		static MainLooper()
		{
			thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			thread.Start();
		}

		public static bool IsMainThread => Thread.CurrentThread == thread;

		public static void Post(Action action)
		{
			lock (gate) { queue.Enqueue(action); Monitor.PulseAll(gate); }
		}

		public static void PostDelayed(Action action, TimeSpan delay)
		{
			lock (gate)
			{
				timers.Add((clock.ElapsedMilliseconds + (long)Math.Max(0, delay.TotalMilliseconds), seq++, action));
				timers.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
				Monitor.PulseAll(gate);
			}
		}

		/// <summary>Device.StartTimer: runs callback every interval on the loop while it returns true.</summary>
		public static void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			PostDelayed(() => { if (callback()) StartTimer(interval, callback); }, interval);
		}

		/// <summary>Runs action on the loop and waits for it; its exception is rethrown to the caller.</summary>
		public static void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

		public static T Invoke<T>(Func<T> func)
		{
			if (IsMainThread) return func();
			T result = default;
			Exception error = null;
			using var done = new ManualResetEventSlim();
			Post(() =>
			{
				try { result = func(); }
				catch (Exception e) { error = e; }
				finally { done.Set(); }
			});
			while (!done.Wait(50))
				if (Crash != null) throw new InvalidOperationException("The main loop has stopped", Crash);
			if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
			return result;
		}

		static void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext());
			while (Crash == null) RunOne();
		}

		// Waits for the next due item and runs it.
		static void RunOne()
		{
			Action action = null;
			lock (gate)
			{
				while (true)
				{
					long now = clock.ElapsedMilliseconds;
					if (queue.Count > 0) { action = queue.Dequeue(); break; }
					if (timers.Count > 0 && timers[0].due <= now) { action = timers[0].action; timers.RemoveAt(0); break; }
					int ms = timers.Count > 0 ? (int)Math.Min(int.MaxValue, timers[0].due - now) : Timeout.Infinite;
					Monitor.Wait(gate, ms);
				}
			}
			try { action(); }
			catch (Exception e)
			{
				if (!AndroidEnvironment.Raise(e))
				{
					Console.WriteLine("[crash] " + e);
					Crash = e;
				}
			}
		}

		sealed class LooperSynchronizationContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) => MainLooper.Post(() => d(state));
			public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
			public override SynchronizationContext CreateCopy() => this;
		}
	}
}

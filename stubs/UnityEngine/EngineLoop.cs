// Stand-in for the Unity engine's player loop (the engine itself is not rebuilt): scenes registered by the
// host, the frame (Start, Update, Invoke, coroutines) and a TaskScheduler on which everything the loop runs
// executes, so that a ContinueWith started by game code runs on the loop at the next frame, in order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly FrameScheduler scheduler = new FrameScheduler();
		static string pendingScene;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(double time, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)>();
		internal static bool loading;
		internal static double time;
		internal static int frame;

		public static bool quit;

		public static IEnumerable<GameObject> Roots => roots.ToArray();

		// the loop's scheduler: what runs on it runs on the main thread at the next frame
		internal static TaskScheduler Scheduler => scheduler;

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		internal static void RequestScene(string name)
		{
			pendingScene = name;
		}

		// Clears the scene, the queues and the clock (a fresh start of the engine, for tests).
		public static void Reset()
		{
			DestroyScene();
			scheduler.Clear();
			invokes.Clear();
			pendingScene = null;
			quit = false;
			time = 0;
			frame = 0;
		}

		// One frame: a requested scene is loaded, work posted during the last frame runs, then Start, Update,
		// due Invokes and coroutines.
		public static void Step(float deltaTime)
		{
			frame++;
			// deltaTime is taken as given, with no cap. Unity clamps it to Time.maximumDeltaTime,
			// a third of a second by default.
			Time.deltaTime = deltaTime;
			time += deltaTime;
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				Run(() => LoadScene(name));
			}
			scheduler.RunQueued();
			Run(RunFrame);
		}

		// Runs an action now, inside a task on the engine's scheduler (a click, a lifecycle call).
		public static void Run(Action action)
		{
			scheduler.RunNow(new Task(action));
		}

		// Runs an action at the next frame, after what was posted before it.
		internal static void Post(Action action)
		{
			new Task(action).Start(scheduler);
		}

		// Calls the method of that name on every active behaviour that has it (SendMessage to the scene).
		public static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, method, args);
			}
		}

		static void LoadScene(string name)
		{
			DestroyScene();
			loading = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject root in roots.ToArray())
			{
				if (root.activeSelf)
					Activate(root);
			}
		}

		static void DestroyScene()
		{
			foreach (GameObject root in roots.ToArray())
				Object.Destroy(root);
			roots.Clear();
			behaviours.Clear();
		}

		static void RunFrame()
		{
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour b in live)
			{
				if (b.IsRunning && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (b.IsRunning && b.started)
					Call(b, "Update");
			}
			foreach (var invoke in invokes.Where(i => i.time <= time + 1e-9).ToArray())
			{
				invokes.Remove(invoke);
				if (!invoke.target.destroyed)
					Call(invoke.target, invoke.method);
			}
			foreach (MonoBehaviour b in live)
			{
				if (!b.destroyed)
					b.StepCoroutines();
			}
		}

		// A hierarchy that became active: Awake for each behaviour never awake, then OnEnable for each.
		internal static void Activate(GameObject go)
		{
			MonoBehaviour[] found = Behaviours(go).Where(b => b.gameObject.activeInHierarchy).ToArray();
			foreach (MonoBehaviour b in found)
			{
				if (!b.awake && !b.destroyed)
				{
					b.awake = true;
					Call(b, "Awake");
				}
			}
			foreach (MonoBehaviour b in found)
			{
				if (!b.enabledState && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					b.enabledState = true;
					Call(b, "OnEnable");
				}
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (MonoBehaviour b in Behaviours(go).ToArray())
			{
				b.StopAllCoroutines();
				if (b.enabledState)
				{
					b.enabledState = false;
					Call(b, "OnDisable");
				}
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b)
					yield return b;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				foreach (MonoBehaviour b in Behaviours(child.gameObject))
					yield return b;
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && (m.GetParameters().Length == argCount || m.GetParameters().Length == 0))
						return m;
				}
			}
			return null;
		}

		// Calls a message method; an exception is logged and the loop goes on, as in Unity.
		internal static void Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			if (m == null)
				return;
			object[] callArgs = m.GetParameters().Length == 0 ? null : args;
			Guard(() => m.Invoke(b, callArgs));
		}

		internal static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				LogException(e);
			}
		}

		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		sealed class FrameScheduler : TaskScheduler
		{
			readonly List<Task> queue = new List<Task>();

			protected override void QueueTask(Task task)
			{
				lock (queue)
					queue.Add(task);
			}

			protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
			{
				return false;
			}

			protected override IEnumerable<Task> GetScheduledTasks()
			{
				lock (queue)
					return queue.ToArray();
			}

			public void RunNow(Task task)
			{
				task.Start(this);
				lock (queue)
					queue.Remove(task);
				Execute(task);
			}

			public void RunQueued()
			{
				Task[] batch;
				lock (queue)
				{
					batch = queue.ToArray();
					queue.Clear();
				}
				foreach (Task task in batch)
					Execute(task);
			}

			public void Clear()
			{
				lock (queue)
					queue.Clear();
			}

			void Execute(Task task)
			{
				TryExecuteTask(task);
				if (task.IsFaulted)
					LogException(task.Exception.InnerException);
			}
		}
	}
}

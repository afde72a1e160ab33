// Stand-in for Firebase.Extensions (Firebase Unity SDK): a continuation that runs on Unity's main thread,
// here the engine's frame loop at the next frame.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
	public static class TaskExtension
	{
		public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation) => task.ContinueWith(continuation, EngineLoop.Scheduler);

		public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation) => task.ContinueWith(continuation, EngineLoop.Scheduler);
	}
}

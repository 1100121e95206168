// Stand-in for the main-thread dispatcher package (not the package itself): actions queued from any
// thread run in its next Update, on the engine's thread.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
	private static UnityMainThreadDispatcher instance;
	private readonly Queue<Action> actions = new Queue<Action>();

	public static UnityMainThreadDispatcher Instance()
	{
		if (instance == null)
		{
			instance = new GameObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
		}
		return instance;
	}

	public void Enqueue(Action action)
	{
		lock (actions)
		{
			actions.Enqueue(action);
		}
	}

	void Update()
	{
		lock (actions)
		{
			while (actions.Count > 0)
			{
				actions.Dequeue()();
			}
		}
	}
}

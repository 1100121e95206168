using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine and reads what the scripts wrote to the log.
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Engine.Reset();
		AppStore.AcceptPaymentsForTest(false);
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		AppStore.AcceptPaymentsForTest(false);
	}

	protected string log { get { return output.ToString(); } }

	protected static MissionManager StartMission()
	{
		Scenes.Register();
		Engine.LoadScene("Mission");
		return Scenes.mission;
	}
}

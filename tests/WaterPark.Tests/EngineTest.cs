using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a cleared engine, as a fresh start of the game would.
public abstract class EngineTest : IDisposable
{
	protected const float Frame = 1f / 60f;

	protected EngineTest()
	{
		EngineLoop.Reset();
		UnityEngine.Random.InitState(1);
	}

	public void Dispose()
	{
		EngineLoop.Reset();
	}

	protected static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Frame)
			EngineLoop.RunFrame(Frame);
	}

	protected static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
	}

	// The engine logs what a script throws and goes on; a test fails on it.
	protected static void NoScriptErrors()
	{
		Assert.Empty(EngineLoop.Exceptions);
	}
}

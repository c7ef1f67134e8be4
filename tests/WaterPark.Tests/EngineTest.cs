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

	// The engine logs what a script throws and goes on; a test fails on it.
	protected static void NoScriptErrors()
	{
		Assert.Empty(EngineLoop.Exceptions);
	}
}

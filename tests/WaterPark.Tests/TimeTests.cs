/*
 * Runs the time keeper against a local test server and checks the game clock, its tick events and
 * its checks. From measures in seconds how far the game clock is from an expected UTC time. One
 * test covers taking the server's time at start, ticking an hour in one frame, a forced check and
 * a fresh check once the last is stale. The other covers a clock two days off being flagged, and a
 * stopped server falling back to the local clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Services.Impl;
using WelbeVel.TimeTools;
using Xunit;
using static SceneBuilder;

public class TimeTests : EngineTest
{
	static double From(DateTime expected)
	{
		return Math.Abs((TimeEvents.CurrentUTCTime - expected).TotalSeconds);
	}

	[Fact]
	public void KeeperTakesTheServerTimeTicksItOnAndRaisesTheTimeEvents()
	{
		TimeServer server = TimeServer.Start(0, TimeSpan.FromMinutes(30));
		var checks = new List<HourCheckResult>();
		int seconds = 0, minutes = 0, hours = 0;
		Action<HourCheckResult> check = checks.Add;
		Action<int> second = n => seconds += n, minute = n => minutes += n, hour = n => hours += n;
		TimeEvents.OnCheckResult += check;
		TimeEvents.OnSecondPassed += second;
		TimeEvents.OnMinutePassed += minute;
		TimeEvents.OnHourPassed += hour;
		try
		{
			// The address is saved before the keeper is added, so its first check at start asks
			// this server.
			PlayerPrefs.SetString(TimeServerClient.AddressKey, server.Address);
			TimeKeeper keeper = Obj("Time").AddComponent<TimeKeeper>();
			Assert.True(From(DateTime.UtcNow.AddMinutes(30)) < 5);
			Assert.True(Assert.Single(checks).Success);
			DateTime start = TimeEvents.CurrentUTCTime;

			// An hour in one paused frame; the server now runs two hours ahead, but the hour's check
			// replays the cached answer and leaves the clock running.
			server.Offset = TimeSpan.FromHours(2);
			Time.timeScale = 0f;
			// A time scale of 0 does not stop the clock. One 3600 s frame moves it an hour and
			// raises 3600 second, 60 minute and one hour events.
			EngineLoop.RunFrame(3600f);
			Assert.True(From(start.AddHours(1)) < 1);
			Assert.Equal(3600, seconds);
			Assert.Equal(60, minutes);
			Assert.Equal(1, hours);
			Assert.Equal(2, checks.Count);
			Assert.True(checks[1].Success);
			Assert.Equal(TimeEvents.CurrentUTCTime, checks[1].TimeChecked);

			TimeEvents.ForceTimeCheck();
			Assert.True(From(DateTime.UtcNow.AddHours(2)) < 5);

			// A day and 20 minutes after the last check, the server is asked again.
			server.Offset = TimeSpan.FromHours(3);
			// Backdating the private last-check time makes the cached answer old without waiting a
			// real day.
			Set(Get<ServerTimeUtility>(keeper, "_serverTimeUtility"), "_lastTimeChecked", DateTime.UtcNow.AddHours(-24).AddMinutes(-20));
			keeper.CheckTime();
			Assert.True(From(DateTime.UtcNow.AddHours(3)) < 5);
		}
		finally
		{
			// Done in finally so a failing assert leaves no running server and no static handlers
			// for later tests.
			server.Stop();
			TimeEvents.OnCheckResult -= check;
			TimeEvents.OnSecondPassed -= second;
			TimeEvents.OnMinutePassed -= minute;
			TimeEvents.OnHourPassed -= hour;
		}
		NoScriptErrors();
	}

	[Fact]
	public void TamperedClockIsFlaggedAndAFailedServerFallsBackToTheLocalClock()
	{
		TimeServer server = TimeServer.Start(0, TimeSpan.FromDays(2));
		int cheats = 0;
		Action cheat = () => cheats++;
		TimeEvents.OnCheatDetected += cheat;
		try
		{
			PlayerPrefs.SetString(TimeServerClient.AddressKey, server.Address);
			Obj("Time").AddComponent<TimeKeeper>();
			// Two days ahead is flagged once, yet the clock still takes the server's time.
			Assert.Equal(1, cheats);
			Assert.True(From(DateTime.UtcNow.AddDays(2)) < 5);

			server.Stop();
			TimeEvents.ForceTimeCheck();
			Assert.Equal(1, cheats);
			Assert.False(TimeEvents.GetLastTimeCheck().Success);
			Assert.True(From(DateTime.UtcNow) < 5);
		}
		finally
		{
			server.Stop();
			TimeEvents.OnCheatDetected -= cheat;
		}
		NoScriptErrors();
	}
}

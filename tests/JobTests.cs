/*
 * Drives whole scenes through the Play base and checks what they record. Engine.Load picks a scene
 * by number or name, and Engine.Run and Engine.Frame advance time. Do feeds command lines to
 * Program.Do and asserts that each one was accepted. Assertions then read the recorded effects:
 * GUI.drawn lines, PlayerPrefs, the loaded level, audio states, and statics such as
 * CoinAct.race_mode. Race loads Track1Scene with the menu's prefs set and, unless go is false,
 * runs 3.1 seconds before the test acts. Statics carry over between the steps of one test, so each
 * later check depends on the earlier steps.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job of the game.
public class JobTests : Play
{
	[Fact]
	public void SplashFillsTheScreenThenTheMenuLoadsAfterTwoSeconds()
	{
		// Load 0 shows the splash, and 1.9 s is still short of the two-second switch, so the only
		// thing drawn is the full 800 x 480 texture.
		Engine.Load(0);
		Engine.Run(1.9f);
		Assert.Equal(new[] { "Texture splash (0, 0, 800 x 480)" }, GUI.drawn);
		// Another 0.2 s brings the total to 2.1 s, past the switch.
		Engine.Run(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void MenuStepsInAndBackAndEscapeOnTheTitleAsksToQuit()
	{
		// Console output is captured so the test can check the interstitial message printed when
		// Escape opens the quit prompt.
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Engine.Load(1);
		// These clicks walk from the title through the race and world menus to the level menu, and
		// each Escape below steps back one box.
		Do("click 100 300", "click 100 180", "click 100 250");
		Assert.True(Drawn("Box levelMenu"));
		Do("key Escape");
		Assert.True(Drawn("Box WorldMenu") && !Drawn("Box levelMenu"));
		Do("key Escape");
		Assert.True(Drawn("Box RaceMenu") && !Drawn("Box WorldMenu"));
		Do("key Escape");
		Assert.True(Drawn("Button play") && !Drawn("Box RaceMenu") && !Drawn("Box OverMenu"));
		Do("key Escape");
		Assert.True(Drawn("Box OverMenu"));
		Assert.Contains("interstitial", log.ToString());
		// Clicking 500 280 dismisses the quit prompt, and one 0.02 s step passes before the check.
		Do("click 500 280", "wait 0.02");
		Assert.False(Drawn("Box OverMenu"));
		// Reopening the prompt and clicking 280 280 sets Application.quit.
		Do("key Escape", "click 280 280");
		Assert.True(Application.quit);
	}

	[Fact]
	public void SoundOffPausesTheMenuBikeHoldsOnReloadAndSilencesTheRace()
	{
		Engine.Load(1);
		// The sound button stores SoundOff as 1, and its drawn label switches to the soundOff art.
		Do("click 50 430", "wait 0.02");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundOff"));
		Assert.True(Drawn("Button sound [soundOff]"));
		// The reloaded menu reads the stored flag, so the bike's engine sound starts paused.
		Engine.Load(1);
		Assert.Equal("paused", Find("Bike").GetComponent<AudioSource>().state);
		Race(1);
		Assert.Equal("stopped", Find("Rival1").GetComponent<AudioSource>().state);
		Assert.Equal("stopped", Find("Rival2").GetComponent<AudioSource>().state);
		// A drop from 20 to 5 crashes the bike, and with sound off no fall one-shot is played.
		Do("speed 20", "speed 5");
		Assert.Equal("GameOver", CoinAct.race_mode);
		Assert.Empty(Find("Bike").GetComponent<AudioSource>().oneShots);
		Engine.Load(1);
		// SoundOff is still stored as 1, so on a fresh menu load one click toggles sound back on
		// and the bike's audio plays.
		Do("click 50 430");
		Assert.Equal("playing", Find("Bike").GetComponent<AudioSource>().state);
	}

	[Fact]
	public void KnockoutLoadsTrackOneAndTimeTrialOpensTheWorldPicker()
	{
		Engine.Load(1);
		// The first click at 100 300 opens the race menu and the second picks knockout, which
		// loads track 1 directly with KnockOutLevel 1.
		Do("click 100 300", "click 100 300");
		Assert.Equal("Track1Scene", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("Knockout"));
		Assert.Equal(1, PlayerPrefs.GetInt("KnockOutLevel"));
		Engine.Load(1);
		// The click at 100 400 picks time trial, stored as Knockout 2, which shows the world menu
		// instead of a track.
		Do("click 100 300", "click 100 400");
		Assert.Equal(2, PlayerPrefs.GetInt("Knockout"));
		Assert.True(Drawn("Box WorldMenu"));
	}

	[Fact]
	public void WorldOpensTheLevelPickerInASingleRaceAndItsTrackInATimeTrial()
	{
		Engine.Load(1);
		// In a single race, world 2 at 400 250 opens the level picker, and level 1 at 100 250 then
		// loads Track2Scene.
		Do("click 100 300", "click 100 180", "click 400 250");
		Assert.True(Drawn("Box levelMenu"));
		Do("click 100 250");
		Assert.Equal("Track2Scene", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("World"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level2Selected"));
		Engine.Load(1);
		// In time trial, the third world at 650 250 loads Track3Scene without a level step.
		Do("click 100 300", "click 100 400", "click 650 250");
		Assert.Equal("Track3Scene", Application.loadedLevelName);
	}

	[Fact]
	public void LockedLevelShowsLockedArtAndDoesNothingUntilTheWorldUnlocksIt()
	{
		Engine.Load(1);
		// With Level1 unset, level 2 is drawn with its locked art, and the clicks at 400 and 650
		// leave both the menu and World unchanged.
		Do("click 100 300", "click 100 180", "click 100 250", "wait 0.02");
		Assert.True(Drawn("Button level2 [level 2locked]"));
		Do("click 400 250", "click 650 250");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("World"));
		// Raising Level1 to 2 opens level 2, and after one 0.02 s step the buttons redraw with
		// level 3 still locked.
		PlayerPrefs.SetInt("Level1", 2);
		Do("wait 0.02");
		Assert.True(Drawn("Button level2 [level2]") && Drawn("Button level3 [level-3-lock]"));
		Do("click 400 250");
		// Level 2 of world 1 still loads Track1Scene, and the choice is kept in Level1Selected.
		Assert.Equal("Track1Scene", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("Level1Selected"));
	}

	[Fact]
	public void CountdownShowsOneTwoThreeGoThenTheRaceStartsAndTheTextGoes()
	{
		// Passing go: false stops Race before the countdown runs, so every frame can be sampled.
		Race(0, go: false);
		GUIText text = Find("text").GetComponent<GUIText>();
		var shown = new System.Collections.Generic.List<string>();
		// The 250 frames outlast the countdown, and a text is recorded only while active and
		// different from the last one, giving the sequence that was shown.
		for (int i = 0; i < 250; i++)
		{
			Engine.Frame();
			if (text.active && shown.LastOrDefault() != text.text)
				shown.Add(text.text);
		}
		Assert.Equal(new[] { "1", "2", "3", "Go!" }, shown);
		Assert.False(text.active);
		Assert.True(MotoBike_01.start);
	}

	[Fact]
	public void RidingLeansSteersDrivesAndFollowsTheNearestWaypoint()
	{
		MotoBike_01 moto = Race(0);
		Vector3 wheel = moto.WRmesh.rotation.eulerAngles;
		// A -0.5 tilt and a left axis at speed 8 for half a second lean the body 5 to 15 degrees
		// and start the left-turn animations.
		Do("tilt -0.5", "axis Horizontal -0.5", "speed 8", "wait 0.5");
		float lean = moto.transform.rotation.eulerAngles.z;
		Assert.InRange(lean, 5, 15);
		Assert.Equal("SteerLeft", moto.animation.playing);
		Assert.Equal("TurnLeft", moto.man.animation.playing);
		// -7.5 is the -0.5 axis times 15, which is the full-lock angle (30 / 2) the RuleTests
		// steering check expects at speed 5.
		Assert.Equal(-7.5f, moto.WheelF.steerAngle, 3);
		Assert.Equal(75, moto.WheelR.motorTorque);
		// The rear wheel mesh's rotation must change, showing that it spins.
		Assert.NotEqual(wheel, moto.WRmesh.rotation.eulerAngles);
		// Moving point3 to the origin and the bike 3 units from it makes point3 the nearest
		// waypoint, so currentWaypoint becomes 3.
		Do("place point3 0 0 0", "place Bike 3 0.5 0");
		Assert.Equal(3, MotoBike_01.currentWaypoint);
	}

	[Fact]
	public void CrashEndsTheRaceThrowsTheRagdollAndStopsTheControls()
	{
		MotoBike_01 moto = Race(0);
		Vector3 rider = moto.man.position;
		// A drop from 20 to 12.5 is not yet a crash and the race stays Idle, but the next drop to
		// 4 ends it.
		Do("speed 20", "speed 12.5");
		Assert.Equal("Idle", CoinAct.race_mode);
		Do("speed 4");
		Assert.Equal("GameOver", CoinAct.race_mode);
		GameObject ragdoll = Find("Ragdoll(Clone)");
		Assert.True(ragdoll.active);
		Assert.Contains("fall", moto.audio.oneShots);
		// After the crash the camera follows the spawned ragdoll, the bike's control script is
		// removed and the rider is hidden.
		Assert.Same(ragdoll.transform, Find("mainCamera").GetComponent<SmoothFollow>().target);
		Assert.Null(Find("Bike").GetComponent<MotoBike_01>());
		Assert.False(moto.man.gameObject.active);
	}

	[Fact]
	public void TimeTrialClockCountsDownAndEachLapGivesFiveSecondsLess()
	{
		GUIText clock = Race(2).timeText;
		Engine.Run(1);
		Assert.StartsWith("0:2:", clock.text);
		// One second in, the clock text starts with 0:2:. The first finish crossing then sets it
		// to 1:34:9 and the second to 1:29:9, five seconds less.
		Do("enter finishLine");
		Assert.Equal("1:34:9", clock.text);
		Do("enter finishLine");
		Assert.Equal("1:29:9", clock.text);
		// Two crossings count as one timed lap.
		Assert.Equal(1, Common.TimeLaps);
		// A run of 89.9 s stops just short of the 1:29:9 left on the clock, so the race stays
		// Idle, and 0.2 s more runs it out.
		Engine.Run(89.9f);
		Assert.Equal("Idle", CoinAct.race_mode);
		Engine.Run(0.2f);
		Assert.Equal("GameOver", CoinAct.race_mode);
	}

	[Fact]
	public void RivalsAreKeptByMode()
	{
		// Mode 0 (single race) keeps Rival1 only, mode 2 (time trial) keeps neither, and mode 1
		// (knockout) keeps both; one frame runs before each check.
		foreach (var (mode, rivals) in new[] { (0, new[] { true, false }), (2, new[] { false, false }), (1, new[] { true, true }) })
		{
			Race(mode, go: false);
			Engine.Frame();
			Assert.Equal(rivals, new[] { Find("Rival1") != null, Find("Rival2") != null });
		}
	}

	[Fact]
	public void ThreeFinishLineCrossingsCompleteTheRaceOpenTheNextLevelAndBrakeEveryBike()
	{
		MotoBike_01 moto = Race(0);
		// Entering the ring adds exactly one checkpoint, two finish crossings still leave the race
		// Idle, and the third completes it.
		int checkpoint = TriggerScript.checkpoint;
		Do("enter ring", "enter finishLine", "enter finishLine");
		Assert.Equal(checkpoint + 1, TriggerScript.checkpoint);
		Assert.Equal("Idle", CoinAct.race_mode);
		Do("enter finishLine");
		Assert.Equal("LevelComplete", CoinAct.race_mode);
		// Winning level 1 opens level 2, and every bike, the rival included, gets 200 brake
		// torque.
		Assert.Equal(2, PlayerPrefs.GetInt("Level1"));
		Assert.Equal(200, moto.WheelR.brakeTorque);
		Assert.Equal(200, Find("Rival1").GetComponent<BikePlay1>().WheelR.brakeTorque);
		Do("key Escape");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void RivalBrakesForABendByDifficultyPassesOnAtItsWaypointAndCountsLaps()
	{
		Race(0, level: 1);
		BikePlay1 rival = Find("Rival1").GetComponent<BikePlay1>();
		// At level 1, a bend 20 degrees off the heading makes the rival brake and steer 30 x sin
		// 20°, about 10.26, which is checked to whole degrees.
		Aim(rival, "point1", 20);
		Assert.True(rival.brakeApply);
		Assert.Equal(30 * MathF.Sin(20 * MathF.PI / 180), rival.WheelF.steerAngle, 0);
		// Placing Rival1 at 35, 36 reaches its waypoint and moves the index on to 1.
		Do("place Rival1 35 0.5 36");
		Assert.Equal(1, BikePlay1.currentWaypoint);
		// From waypoint 7, reaching the point near 0, 49 wraps the index back to 0.
		BikePlay1.currentWaypoint = 7;
		Do("place Rival1 0 0.5 49");
		Assert.Equal(0, BikePlay1.currentWaypoint);
		Do("enter finishLine Rival1");
		Assert.Equal(1, BikePlay1.laps);

		Race(1);
		BikePlay2 knockout = Find("Rival2").GetComponent<BikePlay2>();
		// The knockout rival does not brake for the same 20-degree bend.
		Aim(knockout, "point1", 20);
		Assert.False(knockout.brakeApply);
		// Two crossings leave its brakes off, and the third makes laps 3 and applies 200 brake
		// torque.
		Do("enter finishLine Rival2", "enter finishLine Rival2");
		Assert.Equal(0, knockout.WheelR.brakeTorque);
		Do("enter finishLine Rival2");
		Assert.Equal(3, BikePlay2.laps);
		Assert.Equal(200, knockout.WheelR.brakeTorque);
	}

	[Fact]
	public void WheelMeshSitsOnTheGroundTurnsSpinsAndLeavesASlipMark()
	{
		Race(1, go: false);
		Engine.Frame();
		WheelCollider wheel = Find("Rival1").GetComponent<BikePlay1>().WheelF;
		Transform mesh = Find("Rival1").GetComponent<BikePlay1>().WFmesh;
		// After one frame the mesh sits 0.35 above the ground, the stub's default wheel radius.
		Assert.Equal(0.35f, mesh.position.y, 3);
		Do("place Rival1 0 5 0");
		// The new height of 4.8 is the placed height of 5 less 0.2, the stub's default
		// suspensionDistance.
		Assert.Equal(4.8f, mesh.position.y, 3);
		wheel.steerAngle = 20;
		wheel.rpm = 60;
		Vector3 before = mesh.rotation.eulerAngles;
		Engine.Run(0.04f);
		// With steer 20 and rpm 60, the mesh's yaw reaches 110 and its pitch changes over 0.04 s.
		Assert.Equal(110, mesh.rotation.eulerAngles.y, 1);
		Assert.NotEqual(before.x, mesh.rotation.eulerAngles.x);
		Assert.Null(Find("Slip(Clone)"));
		// A sideways slip of 2.5 on the rival's wheels spawns a slip mark.
		Do("slip 2.5 Rival1");
		Assert.NotNull(Find("Slip(Clone)"));
	}

	[Fact]
	public void MenuCameraTurnsHalfADegreeEachPhysicsStep()
	{
		Engine.Load(1);
		Transform camera = Find("Main Camera").transform;
		Engine.Frame();
		float start = camera.rotation.eulerAngles.y;
		Engine.Run(1);
		// A turn of 25 degrees in one second at half a degree per step means 50 physics steps a
		// second.
		Assert.Equal(start + 25, camera.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void PlayerShiftsGearsBetweenItsEngineRpmLimitsAndDrivesByThrottle()
	{
		Engine.Load(1);
		Player player = Find("Bike").GetComponent<Player>();
		// Full throttle at speed 60 gives gear 3, torque 380 / 1.5, pitch 1 + rpm x 1.5 / 3000,
		// and drag 60 / 250 = 0.24.
		Do("axis Vertical 1", "speed 60", "wait 0.04");
		Assert.Equal(3, player.CurrentGear);
		Assert.Equal(380 / 1.5f, player.BackWheel.motorTorque, 2);
		Assert.Equal(1 + player.BackWheel.rpm * 1.5f / 3000, player.audio.pitch, 3);
		Assert.Equal(60 / 250f, player.rigidbody.drag, 3);
		// Dropping to 10 shifts down to gear 0, and 40 shifts back up to gear 2.
		Do("speed 10", "wait 0.04");
		Assert.Equal(0, player.CurrentGear);
		Do("speed 40", "wait 0.04");
		Assert.Equal(2, player.CurrentGear);
		// Steering right for a second at speed 10 leaves a z angle of 330 to 350, a lean of 10 to
		// 30 degrees the other way.
		Do("speed 10", "axis Horizontal 1", "wait 1");
		Assert.InRange(player.transform.rotation.eulerAngles.z, 330, 350);
	}
}

/*
 * Checks the thresholds and branches behind the JobTests scenarios: speed bands, corner braking by
 * difficulty, steering limits, key and touch overrides, air control and level unlocking. Each is
 * set up through Race, Aim and Do from Play.
 */
using System;
using UnityEngine;
using Xunit;

// The rules, branches and harmless mistakes that the jobs rest on.
public class RuleTests : Play
{
	/// <summary>
	/// The speed is formatted invariantly, so 27.5 is written with a dot in any culture, and it
	/// goes to the player's bike unless another name is given.
	/// </summary>
	static void Speed(float speed, string bike = "Bike") => Do(FormattableString.Invariant($"speed {speed} {bike}"));

	[Fact]
	public void SpeedBandsSetDriveTorqueAndPitchUntilTheRearWheelsRpmCap()
	{
		MotoBike_01 moto = Race(1);
		// Each band keeps torque at 75 but sets its own pitch; at 15 the pitch is 1 + 10 / 15,
		// about 1.67.
		foreach (var (speed, pitch) in new[] { (4f, 2.6f), (8f, 2.2f), (12f, 1.8f), (15f, 1 + 10 / 15f), (25f, 2.5f) })
		{
			Speed(speed);
			Assert.Equal(75, moto.WheelR.motorTorque);
			Assert.Equal(pitch, moto.bikeSound.pitch, 2);
		}
		// At 30 the drive stops. At 27.5 Rival1 still drives, while Rival2 has already cut out.
		Speed(30);
		Assert.Equal(0, moto.WheelR.motorTorque);
		Speed(27.5f, "Rival1");
		Speed(27.5f, "Rival2");
		Assert.Equal(75, Find("Rival1").GetComponent<BikePlay1>().WheelR.motorTorque);
		Assert.Equal(0, Find("Rival2").GetComponent<BikePlay2>().WheelR.motorTorque);
	}

	[Fact]
	public void CornerBrakingThresholdNarrowsWithDifficultyOnBothSides()
	{
		// At level 2 a 20-degree bend makes the rival brake but 15 does not, while at level 1 even
		// -10 does.
		Race(0, level: 2);
		BikePlay1 rival = Find("Rival1").GetComponent<BikePlay1>();
		Aim(rival, "point1", 20);
		Assert.True(rival.brakeApply);
		Aim(rival, "point1", 15);
		Assert.False(rival.brakeApply);
		Race(0, level: 1);
		rival = Find("Rival1").GetComponent<BikePlay1>();
		Aim(rival, "point1", -10);
		Assert.True(rival.brakeApply);
	}

	[Fact]
	public void FinishLineResetsTheTimeTrialClockOnlyWhileRacing()
	{
		// Four seconds into a time trial the race is over. A finish crossing then leaves TimeLaps
		// at -1 and leaves the stored time below the current time.
		Race(2);
		Engine.Run(4);
		Assert.Equal("GameOver", CoinAct.race_mode);
		Do("enter finishLine");
		Assert.Equal(-1, Common.TimeLaps);
		Assert.True(MotoBike_01.time < Time.time);
	}

	[Fact]
	public void SteeringAngleNarrowsWithSpeed()
	{
		MotoBike_01 moto = Race(0);
		Do("axis Horizontal 1");
		// At full steer the race bike takes half of each listed angle, while the menu Player takes
		// its listed angle whole.
		foreach (var (speed, angle) in new[] { (5f, 30f), (12f, 12f), (25f, 8f), (40f, 6f), (60f, 4f) })
		{
			Speed(speed);
			Do("wait 0.02");
			Assert.Equal(angle / 2, moto.WheelF.steerAngle, 3);
		}
		Engine.Load(1);
		Player player = Find("Bike").GetComponent<Player>();
		foreach (var (speed, angle) in new[] { (5f, 10), (12f, 7), (25f, 4), (40f, 2), (60f, 1) })
		{
			Speed(speed);
			Do("wait 0.02");
			Assert.Equal(angle, player.FrontWheel.steerAngle);
		}
	}

	[Fact]
	public void TurboBrakeAndTouchesOverrideTheDriveAndTheBoosterWaitsForTheCountdownText()
	{
		MotoBike_01 moto = Race(0);
		// Holding W gives the turbo torque of 50 and a pitch of 3, and Space gives -100. A touch
		// at 700 400 keeps -100 with no smoke until a second passes, then drives at 120 with
		// smoke, and a touch at 100 100 returns to -100.
		Do("speed 8", "hold W");
		Assert.Equal(50, moto.WheelR.motorTorque);
		Assert.Equal(3, moto.bikeSound.pitch);
		Do("release W", "hold Space");
		Assert.Equal(-100, moto.WheelR.motorTorque);
		Do("release Space", "touch 700 400");
		Assert.Equal(-100, moto.WheelR.motorTorque);
		Assert.False(moto.Smoke.active);
		Do("wait 1");
		Assert.Equal(120, moto.WheelR.motorTorque);
		Assert.True(moto.Smoke.active);
		Do("touch 100 100");
		Assert.Equal(-100, moto.WheelR.motorTorque);
		Assert.False(moto.Smoke.active);
	}

	[Fact]
	public void KeysFlipAndTurnTheBikeOnlyInTheAir()
	{
		MotoBike_01 moto = Race(0);
		// Throttle, tilt and held W and D add no torque on the ground. Once airborne they add 1500
		// about x and -75 about z.
		Do("axis Vertical 1", "tilt 0.5", "hold W", "hold D");
		Assert.Equal(Vector3.zero, moto.rigidbody.relativeTorque);
		Do("air on");
		Assert.Equal(1500, moto.rigidbody.relativeTorque.x, 1);
		Assert.Equal(-75, moto.rigidbody.relativeTorque.z, 1);
	}

	[Fact]
	public void WinningOpensOnlyTheNextLevelOfASingleRaceWorldAndAtMostLevelThree()
	{
		// A win at level 3 sets Level1 to 3, a later win at level 1 does not lower it, and a
		// knockout win leaves it at 1.
		string[] win = { "enter finishLine", "enter finishLine", "enter finishLine" };
		Race(0, level: 3);
		Do(win);
		Assert.Equal(3, PlayerPrefs.GetInt("Level1"));
		Race(0, level: 1);
		Do(win);
		Assert.Equal(3, PlayerPrefs.GetInt("Level1"));
		PlayerPrefs.SetInt("Level1", 1);
		Race(1);
		Do(win);
		Assert.Equal("LevelComplete", CoinAct.race_mode);
		Assert.Equal(1, PlayerPrefs.GetInt("Level1"));
	}
}

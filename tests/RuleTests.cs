/*
 * Tests the rules under the jobs in JobTests, using its helpers through the static import: which
 * collisions park a car, how crashes and bests change stars, how the timer and flashes behave, the
 * two box-game scoring variants, and how the steering wheel is held. Each test builds its state
 * with Play commands and then reads fields of the components directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static JobTests;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests {

	/// <summary>
	/// Gives each test a fresh host, as in JobTests.
	/// </summary>
	public RuleTests () {
		Host.Start ();
	}

	[Fact]
	public void Parking_NeedsTheCarsColourAndBothSecondaryColliders () {
		// A blue mark in the red checkpoint does not count, so only one condition is met.
		Play ("load Level1", "enter blueCarMark redCheckpointA", "enter redCarMark redCheckpointA", "stay redCar redCheckpoint");
		Assert.Equal (1, Get<checkpoint> ("redCheckpoint").conditions);
		// Leaving B takes its condition back, and a blue car staying in the red checkpoint parks
		// nothing.
		Play ("enter redCarMark redCheckpointB", "exit redCarMark redCheckpointB", "stay redCar redCheckpoint");
		Play ("enter redCarMark redCheckpointB", "stay blueCar redCheckpoint", "frames 1");
		Assert.False (Get<carController> ("redCar").parked || Get<carController> ("blueCar").parked);
		Assert.Equal (0, Game.parkedCars);
	}

	[Fact]
	public void Crash_CostsEachCarInvolvedAStar_AndNoneInABoxLevel () {
		// A collision between two cars costs a star for each car, so 3 - 2 = 1.
		Play ("load Level1", "hit redCar blueCar");
		Assert.Equal (1, Game.starsCollected);
		// In a box level, a wall crash still plays the sound but keeps the star count earned from
		// boxes.
		Play ("load Level3", "enter box0 boxZone", "enter box1 boxZone", "frames 1", "hit redCar wall", "frames 1");
		Assert.Equal (1, Game.starsCollected);
		Assert.Equal (1, Sounds ("crash"));
	}

	[Fact]
	public void Stars_AreAddedToTheTotalOnlyWhenBetterThanTheLevelsBest () {
		// A first win with 2 stars adds 2. A 3-star replay adds 1 more, to 3. A later 2-star win
		// adds nothing and leaves the best at 3.
		Play ("load Level1", "hit redCar wall", "key LeftAlt", "frames 1");
		Assert.Equal (2, PlayerPrefs.GetInt ("stars"));
		Play ("click camera Restart", "key LeftAlt", "frames 1");
		Assert.Equal (3, PlayerPrefs.GetInt ("stars"));
		Play ("click camera Restart", "hit redCar wall", "key LeftAlt", "frames 1");
		Assert.Equal (3, PlayerPrefs.GetInt ("stars"));
		Assert.Equal (3, PlayerPrefs.GetInt ("oldStarsCollected:Level1"));
	}

	[Fact]
	public void Timer_CarriesAMinute_AndAFlashIsSpentOnlyWhenThereIsOne () {
		Play ("load Level3");
		Assert.Equal (0, Get<LevelSettings> ("LevelSettings").minutes);
		// Level3 has 0 minutes and its timer reads 00:59.
		Assert.Equal ("00:59", Get<Text> ("timer").text);
		// With no flash held, UseFlash changes nothing.
		Play ("click camera UseFlash", "frames 1");
		Assert.Equal (0, PlayerPrefs.GetInt ("flash"));
		Assert.False (Obj ("freezeImage").activeSelf);
		Assert.True (Get<Button> ("flashButton").interactable);
	}

	[Fact]
	public void BoxGame_AlternativeVariantCountsBoxesAndWinsAtTimeOut () {
		// In the alternative variant, 3 boxes give 1 star and 4 give 2. A box that leaves is
		// subtracted, so 4 - 1 = 3.
		Play ("load Level3", "enter box0 boxZone", "enter box1 boxZone", "frames 1", "enter box2 boxZone", "frames 1");
		Assert.Equal (1, Game.starsCollected);
		Play ("enter box3 boxZone", "exit box3 boxZone", "frames 1");
		Assert.Equal (3, Get<boxController> ("boxZone").boxes);
		Play ("enter box3 boxZone", "frames 1");
		Assert.Equal (2, Game.starsCollected);
		// 3100 frames are 62 s, past 59 s, and the variant wins with the stars it had instead of
		// timing out.
		Play ("frames 3100");
		Assert.True (Game.levelEnd && Obj ("congratulations").activeSelf && !Obj ("timeOutText").activeSelf);
		Assert.Equal (2, PlayerPrefs.GetInt ("stars"));
	}

	[Fact]
	public void BoxGame_OtherVariantLowersStarsPastEachIntervalAndLosesAtTimeOut () {
		Play ("load Level3", "set LevelSettings boxGameAlternativeVariant false", "set LevelSettings minutes 2", "set LevelSettings seconds 0",
			"set LevelSettings firstIntervalSeconds 100", "set LevelSettings secondIntervalSeconds 20", "frames 5");
		LevelSettings settings = Get<LevelSettings> ("LevelSettings");
		// A firstIntervalSeconds of 100 carries over into 1 minute 40 seconds.
		Assert.Equal (1, settings.firstIntervalMinutes);
		Assert.Equal (40, settings.firstIntervalSeconds);
		Play ("enter box0 boxZone", "enter box1 boxZone", "enter box2 boxZone", "enter box3 boxZone", "frames 1");
		Assert.Equal (2, Game.starsCollected);
		// 1100 frames are 22 s, which takes the 2:00 timer below 1:40. A recount then gives one
		// star less, and all six boxes end the level on 2.
		Play ("frames 1100", "exit box3 boxZone", "frames 1");
		Assert.Equal (1, Game.starsCollected);
		Play ("enter box3 boxZone", "enter box4 boxZone", "enter box5 boxZone", "frames 1");
		Assert.Equal (2, Game.starsCollected);
		Assert.True (Game.levelEnd);

		// With 0:45 left against a first interval of 2:30, three boxes give 1 star.
		Play ("load Level3", "set LevelSettings boxGameAlternativeVariant false", "set LevelSettings seconds 45", "set LevelSettings firstIntervalMinutes 2",
			"set LevelSettings firstIntervalSeconds 30", "enter box0 boxZone", "enter box1 boxZone", "enter box2 boxZone", "frames 1");
		Assert.Equal (1, Game.starsCollected);

		// 3020 frames pass the 59 s, so this variant times out without a win and shows the lose
		// text 160 frames later.
		Play ("load Level3", "set LevelSettings boxGameAlternativeVariant false", "frames 3020");
		Assert.True (Obj ("timeOutText").activeSelf && !Game.levelEnd);
		Play ("frames 160");
		Assert.True (Obj ("loseText").activeSelf);
	}

	[Fact]
	public void Resume_LoadsTheNextLevelOnlyAfterAWin () {
		// Resume only continues the level before a win. After a LeftAlt win, it loads Level2.
		Play ("load Level1", "click camera Pause", "click camera Resume", "frames 1");
		Assert.Equal ("Level1", SceneManager.GetActiveScene ().name);
		Play ("key LeftAlt", "frames 1", "click camera Resume", "frames 1");
		Assert.Equal ("Level2", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void SteeringWheel_ClampsHeldOnlyFromTheWheelAndReturnsGradually () {
		// A press that starts outside the wheel at (400,400) does not grab it, even when dragged
		// across it.
		Play ("load Level1", "mouse 400 400", "press", "frames 1", "mouse 150 240", "frames 1", "mouse 240 150", "frames 1");
		steeringWheelUI wheel = Get<steeringWheelUILeft> ("redCar");
		Assert.Equal (0, wheel.GetClampedValue ());
		Play ("release", "frames 1", "press", "frames 1");
		// A full turn through four points clamps the wheel at 1.
		foreach (string position in new[] { "150 60", "60 150", "150 240", "240 150" }) {
			Play ("mouse " + position, "frames 1");
		}
		Assert.Equal (1, wheel.GetClampedValue ());
		Play ("release", "frames 1");
		// One frame after release, the wheel has moved back only from 1 to 0.965.
		Assert.Equal (193f / 200, wheel.GetClampedValue (), 3);
	}
}

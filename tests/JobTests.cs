/*
 * Drives the game one job per test by sending text commands through Host.Do and then reading the
 * live objects in Engine.objects, components on them and PlayerPrefs. Play sends a batch of
 * commands, and a test fails as soon as any command gives a non-empty reply. Obj, Get, Sounds,
 * Star and Game look objects up by name. "frames N" advances time, and the shown timer checks work
 * out to 50 frames per second. All tests share static host state and PlayerPrefs, so the assembly
 * attribute turns off parallel test runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// One test a job of the game, played through the example host's scenes and the engine stand-in's loop.
public class JobTests {

	/// <summary>
	/// xUnit builds a new instance for every test, so Host.Start runs before each one and no test
	/// sees another test's scene.
	/// </summary>
	public JobTests () {
		Host.Start ();
	}

	/// <summary>
	/// Each line is one host command, for example "load Level1", "tap blueCar" or "frames 20".
	/// </summary>
	internal static void Play (params string[] lines) {
		foreach (string line in lines) {
			Assert.Equal ("", Host.Do (line));
		}
	}

	/// <summary>
	/// First throws if no object has the name, and with duplicate names it takes the earliest in
	/// Engine.objects.
	/// </summary>
	internal static GameObject Obj (string name) => Engine.objects.First (g => g.name == name);
	internal static T Get<T> (string name) => Obj (name).GetComponent<T> ();
	/// <summary>
	/// Counts objects whose AudioSource is playing the named clip right now, so a sound that has
	/// already ended is not counted.
	/// </summary>
	internal static int Sounds (string clip) => Engine.objects.Count (g => g.GetComponent<AudioSource> () is AudioSource a && a.isPlaying && a.clip.name == clip);
	/// <summary>
	/// Reads the Animator integer "state", which both star icons and intro slides use.
	/// </summary>
	internal static int Star (string name) => Get<Animator> (name).GetInteger ("state");
	internal static gameController Game => Get<gameController> ("camera");

	/// <summary>
	/// Enters the car's mark collider into checkpoints A and B, then reports the car staying in the
	/// checkpoint and runs one frame so the park takes effect.
	/// </summary>
	internal static void Park (string colour) {
		Play ("enter " + colour + "CarMark " + colour + "CheckpointA", "enter " + colour + "CarMark " + colour + "CheckpointB",
			"stay " + colour + "Car " + colour + "Checkpoint", "frames 1");
	}

	[Fact]
	public void DriveTheChosenCar () {
		// After 50 frames on the accelerator, the speed has reached 0.35 and the car has moved
		// straight along z, with x still 0.
		Play ("load Level1", "click redCar AcceleratorOn", "frames 50");
		carController car = Get<carController> ("redCar");
		Assert.Equal (0.35f, car.carCurrentSpeed);
		Assert.True (car.transform.position.z > 10 && car.transform.position.x == 0);
		// A local x angle of 356.5 is a 3.5 degree tilt of the mesh.
		Assert.Equal (356.5f, Obj ("redCarMesh").transform.localEulerAngles.x, 2);
		Assert.Equal (2.75f, Get<AudioSource> ("redCar").pitch, 2);
		Play ("click camera Pause", "frames 1");
		// Pausing sets the pitch to 0 on the mesh's AudioSource, not on the car's.
		Assert.Equal (0, Get<AudioSource> ("redCarMesh").pitch);
		Play ("click camera Resume", "click redCar AcceleratorOff", "frames 100");
		Assert.True (car.carCurrentSpeed < 0.1f);
	}

	[Fact]
	public void SteerWithTheWheel () {
		// A press at (150,240) on the left wheel that is then dragged to (250,150) turns the wheel
		// to 0.45, which steers the car and turns the front wheel mesh to 105 degrees.
		Play ("load Level1", "mouse 150 240", "press", "frames 1", "mouse 250 150", "click redCar AcceleratorOn", "frames 20");
		Assert.Equal (0.45f, Get<steeringWheelUILeft> ("redCar").GetClampedValue (), 3);
		Assert.InRange (Obj ("redCar").transform.rotation.eulerAngles.y, 10, 90);
		Assert.Equal (105, Obj ("redCarWheelL").transform.localEulerAngles.y, 2);
		// After release, the wheel is back at 0 within 20 frames.
		Play ("release", "frames 20");
		Assert.Equal (0, Get<steeringWheelUILeft> ("redCar").GetClampedValue ());
	}

	[Fact]
	public void ChooseACarByTapping () {
		// At frame 25 the red car is the chosen car, with smoke on and lights off, while the other
		// car shows its lights.
		Play ("load Level1", "frames 25");
		Assert.True (Obj ("redCarSmoke").activeSelf && !Obj ("redCarLights").activeSelf && Obj ("blueCarLights").activeSelf);
		Assert.True (Obj ("blueCarLight0").activeSelf);
		// blueCarLight0 turns off by frame 45, so the light blinks.
		Play ("frames 20");
		Assert.False (Obj ("blueCarLight0").activeSelf);
		Play ("tap blueCar", "frames 1");
		Assert.Equal ("blueCar", Get<SmoothCamFollow> ("camera").target.name);
		// Two "start" sounds play at once after the switch.
		Assert.Equal (2, Sounds ("start"));
		Assert.True (Obj ("redCarLights").activeSelf && Obj ("blueCarSmoke").activeSelf);
		// Tapping the red car after the mouse moves does not move the camera back to it.
		Play ("mouse 150 150", "frames 1", "tap redCar", "frames 1");
		Assert.Equal ("blueCar", Get<SmoothCamFollow> ("camera").target.name);
	}

	[Fact]
	public void CameraFollows () {
		Play ("load Level1", "frames 1");
		// Positions are compared as strings, so differences below the printed precision do not
		// count.
		Assert.Equal (new Vector3 (0, 10, -8).ToString (), Obj ("camera").transform.position.ToString ());
		Play ("tap blueCar", "frames 150");
		Transform cam = Obj ("camera").transform;
		Assert.InRange (cam.position.x, 5.5f, 6);
		Assert.InRange (cam.rotation.eulerAngles.x, 20, 30);
	}

	[Fact]
	public void Crash () {
		// The first wall hit costs one star (3 to 2), and star2's animator goes to state 1.
		Play ("load Level1", "hit redCar wall", "frames 1");
		Assert.Equal (2, Game.starsCollected);
		Assert.Equal (1, Star ("star2"));
		Assert.Equal (1, Sounds ("crash"));
		// A second hit 80 frames later costs nothing, but a third hit after 90 frames in total
		// costs a star. Hits are therefore ignored for a stretch of frames between 80 and 90.
		Play ("frames 80", "hit redCar wall");
		Assert.Equal (2, Game.starsCollected);
		Play ("frames 10", "hit redCar wall");
		Assert.Equal (1, Game.starsCollected);
	}

	[Fact]
	public void ParkACar () {
		Play ("load Level1");
		Park ("red");
		carController car = Get<carController> ("redCar");
		// A parked car is locked in place, with speed 0, a kinematic rigidbody and no control.
		Assert.True (car.parked && !car.canUse && car.carCurrentSpeed == 0 && car.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (Obj ("redCheckpoint").activeSelf);
		Assert.Equal ("Cars: 1", Get<Text> ("carsText").text);
		Assert.Equal ("3", Get<Text> ("changeCarTimer").text);
		// The change-car countdown starts at "3", and after 160 frames (3.2 s) the camera has
		// moved to the next car.
		Play ("frames 160");
		Assert.Equal ("blueCar", Get<SmoothCamFollow> ("camera").target.name);
	}

	[Fact]
	public void WinALevel () {
		Play ("load Level1");
		// Once both cars are parked, the level is won. PlayerPrefs then holds the next level as
		// opened, the star total and the level's best.
		Park ("red");
		Park ("blue");
		Assert.True (Obj ("congratulations").activeSelf);
		Assert.False (Get<carController> ("blueCar").canUse);
		Assert.Equal (1, PlayerPrefs.GetInt ("openedLevels_2"));
		Assert.Equal (3, PlayerPrefs.GetInt ("stars"));
		Assert.Equal (3, PlayerPrefs.GetInt ("oldStarsCollected:Level1"));
		Assert.Equal (0, Star ("endStar2"));
	}

	[Fact]
	public void LoseALevel () {
		// PlayerPrefs loses the level at once and takes control away from the car.
		Play ("load Level1", "click camera PlayerLose", "frames 1");
		Assert.True (Obj ("loseText").activeSelf);
		Assert.False (Get<carController> ("redCar").canUse);
		Play ("load Level1");
		Park ("red");
		// Losing after a park stops the change-car countdown, which still reads "3" after 160
		// frames.
		Play ("click camera PlayerLose", "frames 160");
		Assert.Equal ("3", Get<Text> ("changeCarTimer").text);
	}

	[Fact]
	public void TimeLevel () {
		// Level2 counts down from 20 seconds. 500 frames at 50 fps take 10 seconds off, to 00:10,
		// where the text turns red and the camera's warning audio is on.
		Play ("load Level2", "frames 1");
		Text timer = Get<Text> ("timer");
		Assert.Equal ("00:20", timer.text);
		Play ("frames 500");
		Assert.Equal ("00:10", timer.text);
		Assert.Equal (new Color (1, 0, 0, 1), timer.color);
		Assert.True (Get<AudioSource> ("camera").enabled);
		// At zero, the time-out text and sound come first, and the lose text follows 150 frames
		// later.
		Play ("frames 500");
		Assert.True (Obj ("timeOutText").activeSelf && !Obj ("loseText").activeSelf);
		Assert.Equal (1, Sounds ("timeEnd"));
		Assert.False (Get<carController> ("redCar").canUse);
		Play ("frames 150");
		Assert.True (Obj ("loseText").activeSelf);
	}

	[Fact]
	public void Flashes () {
		// A flash that is picked up is saved as a count and removed from Level2, and it stays gone
		// when Level2 is loaded again. Level1's flash is not affected.
		Play ("load Level2", "enter redCar flash", "frames 1");
		Assert.Equal (1, PlayerPrefs.GetInt ("flash"));
		Assert.Equal (1, Sounds ("flashCollected"));
		Assert.Null (GameObject.Find ("flash"));
		Play ("load Level1", "frames 1");
		Assert.NotNull (GameObject.Find ("flash"));
		Play ("load Level2", "frames 1");
		Assert.Null (GameObject.Find ("flash"));
		// Spending the flash freezes the timer. After 700 frames (14 s) it still reads 00:20 and
		// is fading, and by 800 frames it runs again at 00:19 with the button usable.
		Play ("click camera UseFlash", "frames 1");
		Assert.Equal (0, PlayerPrefs.GetInt ("flash"));
		Assert.True (Obj ("freezeImage").activeSelf && Get<UIeffect> ("timer").enabled);
		Assert.False (Get<Button> ("flashButton").interactable);
		Play ("frames 700");
		Assert.Equal ("00:20", Get<Text> ("timer").text);
		Assert.NotEqual (1, Get<Text> ("timer").color.a);
		Play ("frames 100");
		Assert.Equal ("00:19", Get<Text> ("timer").text);
		Assert.True (Get<Button> ("flashButton").interactable);
	}

	[Fact]
	public void BoxLevel () {
		Play ("load Level3");
		// The six boxes enter the zone before any frame runs, so one frame handles all of them.
		for (int i = 0; i < 6; i++) {
			Play ("enter box" + i + " boxZone");
		}
		Play ("frames 1");
		// Each placed box becomes kinematic, loses its collider and drops to half opacity.
		Assert.True (Get<Rigidbody> ("box0").isKinematic && !Get<BoxCollider> ("box0").enabled);
		Assert.Equal (0.5f, Get<Renderer> ("box0").material.color.a);
		Assert.Equal (6, Sounds ("boxRange"));
		Assert.Equal (3, Game.starsCollected);
		Assert.True (Game.levelEnd && Obj ("congratulations").activeSelf);
	}

	[Fact]
	public void PauseAndResume () {
		Play ("load Level2", "click camera Pause", "frames 1");
		Assert.True (Obj ("pauseDialog").activeSelf && Obj ("MUSICMENU").activeSelf && !Obj ("MUSIC").activeSelf);
		// A culling mask of 0 hides every layer while paused, and -1 shows them all again.
		Assert.Equal (0, Get<Camera> ("camera").cullingMask);
		Play ("frames 100");
		// 100 paused frames leave the timer at 00:20, and 100 resumed frames take it to 00:18.
		Assert.Equal ("00:20", Get<Text> ("timer").text);
		Play ("click camera Resume", "frames 100");
		Assert.False (Obj ("pauseDialog").activeSelf || Obj ("MUSICMENU").activeSelf);
		Assert.Equal (-1, Get<Camera> ("camera").cullingMask);
		Assert.Equal ("00:18", Get<Text> ("timer").text);
		Play ("load Level1", "frames 1", "set LevelSettings seconds 30");
		// Turns Level1 into a 30-second time game, to check that pausing also stops the timer in a
		// level that normally has none.
		Get<LevelSettings> ("LevelSettings").type = LevelSettings.ComponentType.timeGame;
		Park ("red");
		Play ("click camera Pause", "frames 300");
		Assert.Equal ("00:30", Get<Text> ("timer").text);
	}

	[Fact]
	public void RestartAndMainMenu () {
		// Restart gives back the star the crash took.
		Play ("load Level1", "hit redCar wall", "click camera Restart", "frames 1");
		Assert.Equal (3, Game.starsCollected);
		Play ("click camera ToMainMenu", "frames 1");
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		// LeftAlt wins the level, after which CloseAllSubmenu returns to the menu.
		Play ("load Level1", "key LeftAlt", "frames 1", "click camera CloseAllSubmenu", "frames 1");
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void MenuWindows () {
		Play ("load Level1", "click camera OpenOptions", "frames 1");
		// menuWindows is ordered options first and level select third.
		Assert.Equal (new[] { true, false, false, false }, Game.menuWindows.Select (w => w.activeSelf));
		Play ("click camera OpenLevelSelect", "frames 10");
		Assert.Equal (new[] { false, false, true, false }, Game.menuWindows.Select (w => w.activeSelf));
		Assert.InRange (Obj ("levelSelect").transform.localPosition.x, 1, 1000);
		Play ("click camera ClosedLevels", "frames 1");
		Assert.True (Obj ("closedLevels").activeSelf && !Obj ("levelSelect").activeSelf);
	}

	[Fact]
	public void LevelPagesAndLoading () {
		Play ("load Level1", "click camera NextLevels", "frames 1");
		// With no stars, NextLevels stays on page 0. With 3 stars, two clicks reach page 1.
		Assert.Equal (0, Game.levelsBarNumber);
		PlayerPrefs.SetInt ("stars", 3);
		Play ("click camera NextLevels", "frames 1", "click camera NextLevels", "frames 1");
		Assert.Equal (1, Game.levelsBarNumber);
		// A drag released at x = -700 snaps over 100 frames to page 2 at x = -1280, and the page
		// dot moves to dotPlace2.
		Play ("click camera PreviousLevels", "press", "set levelScrollContent localPosition -700,0,0", "frames 1", "release", "frames 100");
		Assert.Equal (2, Game.levelsBarNumber);
		Assert.Equal (Obj ("dotPlace2").transform.position.ToString (), Obj ("dot").transform.position.ToString ());
		Assert.Equal (-1280, Obj ("levelScrollContent").transform.localPosition.x, 0);
		Play ("set camera levelToOpen Level3", "click camera LoadLevel", "frames 1");
		Assert.Equal ("Level3", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void Handing () {
		// changeHanding stores 0 (right-handed), shows the right HUD and enables the right
		// steering wheel in place of the left.
		Play ("load Level1", "click camera changeHanding", "frames 1");
		Assert.Equal (0, PlayerPrefs.GetInt ("leftHandSystem"));
		Assert.True (Obj ("rightHandHUD").activeSelf && !Obj ("leftHandHUD").activeSelf);
		Assert.True (Get<steeringWheelUIRight> ("redCar").enabled && !Get<steeringWheelUILeft> ("redCar").enabled);
		Play ("click camera Restore", "frames 1");
		Assert.True (Obj ("leftHandHUD").activeSelf && !Obj ("rightHandHUD").activeSelf);
		Play ("click camera OpenOptionsHanding", "frames 1", "click handingButton Click", "frames 1");
		Assert.Equal (0, Game.leftHandSystem);
		Assert.Equal ("leftHandSystemOff", Get<Image> ("handingButton").sprite.name);
	}

	[Fact]
	public void MusicButton () {
		// Runs in the starting scene with no load.
		Play ("click musicButton Click", "frames 1");
		Assert.Equal ("musicOn", Get<Image> ("musicButton").sprite.name);
		Play ("load Level1", "frames 1");
		Assert.Equal (0.8f, Get<AudioSource> ("MUSIC").volume);
		Assert.Equal (0.6f, Get<AudioSource> ("MUSICMENU").volume);
		PlayerPrefs.SetInt ("music", 0);
		Play ("frames 1");
		// Setting the music pref to 0 silences both music sources within one frame.
		Assert.Equal (0, Get<AudioSource> ("MUSIC").volume + Get<AudioSource> ("MUSICMENU").volume);
	}

	[Fact]
	public void IntroSlides () {
		// The starting scene holds the intro. On the first slide there is no back button, and on
		// the last slide Play replaces Next.
		Play ("frames 1");
		Assert.False (Obj ("prevButton").activeSelf);
		Play ("click intro NextSlide", "frames 1");
		Assert.Equal (0, Star ("slide1"));
		Assert.True (Obj ("prevButton").activeSelf && Obj ("nextButton").activeSelf && !Obj ("playButton").activeSelf);
		Play ("click intro NextSlide", "frames 1");
		Assert.True (Obj ("playButton").activeSelf && !Obj ("nextButton").activeSelf);
		Play ("click intro PrevSlide", "frames 1");
		Assert.Equal (1, Star ("slide2"));
		Assert.Equal (1, Get<IntroSlides> ("intro").currentSlide);
	}

	[Fact]
	public void AdBanner () {
		Assert.Contains ("banner loaded: True, shown: False", Host.Do ("print ADBanner"));
		Play ("load Level1", "frames 1");
		Assert.Contains ("shown: True", Host.Do ("print ADBanner"));
		Play ("load Menu", "load Level2");
		Assert.Contains ("shown: True", Host.Do ("print ADBanner"));
		// One banner object lasts across scene loads and is not duplicated.
		Assert.Single (Engine.objects, g => g.name == "ADBanner");
		// A showAds value of 1 hides the banner on the next frame.
		PlayerPrefs.SetInt ("showAds", 1);
		Play ("frames 1");
		Assert.Contains ("shown: False", Host.Do ("print ADBanner"));
	}

	[Fact]
	public void MainMenuSettings () {
		// Level names and block thresholds are in PlayerPrefs before any level loads.
		Assert.Equal ("Level2", PlayerPrefs.GetString ("levelNames_2"));
		Assert.Equal (6, PlayerPrefs.GetInt ("starsToOpenBlock2"));
		Play ("load Level1", "quit");
		Assert.Equal (1, menuController.openLogo);
	}

	[Fact]
	public void DebugKeysAndFps () {
		// RightAlt sets the star total to 1, and fpsText shows 50.
		Play ("load Level1", "key RightAlt", "frames 1");
		Assert.Equal (1, PlayerPrefs.GetInt ("stars"));
		Assert.Equal ("fps: 50", Get<Text> ("fpsText").text);
		Play ("key LeftAlt", "frames 1");
		Assert.True (Game.levelEnd && Obj ("congratulations").activeSelf);
	}
}

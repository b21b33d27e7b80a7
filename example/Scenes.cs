/*
 * Builds each scene's objects in code when the scene manager reports a load, choosing what to
 * build by the scene's name. Make and Add create the objects, which register themselves with the
 * engine, and attach components whose fields are then filled in. AddComponent already calls
 * OnEnable, but Start only runs on the next Engine.Frame, so every value set here is in place when
 * a behaviour's Start reads it. The three levels share Level, which adds the settings, the camera
 * with its gameController and UI references, one car and checkpoint per colour, and a following
 * camera.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build, made in code as the engine would load them from its scene files: objects,
/// the project's components and the values a scene fills in. Screen positions are in pixels of 1280x720.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Host.Start copies these into the build list in this order, so load 1 opens Level1 and load
	/// Level3 opens index 3.
	/// </summary>
	public static readonly string[] names = { "Menu", "Level1", "Level2", "Level3" };

	public static void Build (Scene scene) {
		switch (scene.name) {
		case "Menu":
			Menu ();
			break;
		case "Level1":
			// Level1 is a mainGame with minutes and seconds both 0 and two cars, red and blue; the
			// levels differ only in type, timer values, colours and extra objects.
			Level (LevelSettings.ComponentType.mainGame, 0, 0, "red", "blue");
			Flash ();
			break;
		case "Level2":
			Level (LevelSettings.ComponentType.timeGame, 0, 20, "red");
			Flash ();
			break;
		case "Level3":
			// Level3 sets one minute and adds six boxes and a zone instead of a flash.
			Level (LevelSettings.ComponentType.boxGame, 1, 0, "red");
			// No position is set for the boxes, so all six start at the origin; each one carries
			// the boxRange clip.
			for (int i = 0; i < 6; i++) {
				GameObject box = Make ("box" + i, null, "box");
				box.AddComponent<Rigidbody> ();
				box.AddComponent<BoxCollider> ();
				box.AddComponent<Renderer> ();
				boxController b = box.AddComponent<boxController> ();
				b.type = boxController.ComponentType.box;
				b.boxRangeSound = Clip ("boxRange");
			}
			GameObject zone = Make ("boxZone", null, "boxZone");
			zone.AddComponent<BoxCollider> ();
			zone.AddComponent<boxController> ().type = boxController.ComponentType.controller;
			break;
		}
	}

	static void Menu () {
		menuController menu = Add<menuController> ("menu");
		// There are 31 names, matching the 31-entry arrays of a level's gameController; entries
		// beyond the four scenes are empty strings.
		menu.levelNames = new string[31];
		for (int i = 0; i < menu.levelNames.Length; i++) {
			menu.levelNames[i] = i < names.Length ? names[i] : "";
		}
		// menuController.Start writes both counts and each level name into PlayerPrefs.
		menu.starsToOpenBlock1 = 3;
		menu.starsToOpenBlock2 = 6;

		IntroSlides intro = Add<IntroSlides> ("intro");
		intro.slides = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Each slide is a child of intro with an Animator and is stored as its GameObject.
			intro.slides[i] = Add<Animator> ("slide" + i, intro.transform).gameObject;
		}
		intro.prevBtn = Make ("prevButton", intro.transform);
		intro.nextBtn = Make ("nextButton", intro.transform);
		intro.playBtn = Make ("playButton", intro.transform);

		ImageButton ("musicButton", "music", null);
		// GameObject.Find only sees active objects; scene loads keep objects whose root was passed
		// to DontDestroyOnLoad, so a banner kept that way is found here when the menu loads again
		// and is not added twice.
		if (GameObject.Find ("ADBanner") == null) {
			Add<ADBanner> ("ADBanner");
		}
	}

	static void Level (LevelSettings.ComponentType type, float minutes, float seconds, params string[] colours) {
		LevelSettings settings = Add<LevelSettings> ("LevelSettings");
		settings.type = type;
		settings.minutes = minutes;
		settings.seconds = seconds;
		Add<AudioSource> ("MUSIC").volume = 0.8f;
		Add<AudioSource> ("MUSICMENU").volume = 0.6f;

		// The camera is tagged MainCamera so that Camera.main returns it.
		GameObject cam = Make ("camera", null, "MainCamera");
		cam.AddComponent<Camera> ();
		cam.AddComponent<AudioSource> ().clip = Clip ("timerEnds");
		gameController game = cam.AddComponent<gameController> ();
		game.t_parkedCars = Add<Text> ("carsText");
		game.t_fps = Add<Text> ("fpsText");
		game.congradilations = Make ("congratulations");
		// Objects made with active set to false are skipped by the frame loop and by
		// GameObject.Find until SetActive(true) is called, which then runs their behaviours'
		// OnEnable.
		game.t_lose = Make ("loseText", null, "Untagged", false);
		game.pauseDialog = Make ("pauseDialog");
		game.stars = Stars ("star");
		game.starsEndScreen = Stars ("endStar");
		game.t_changeCarTimer = Add<Text> ("changeCarTimer");
		game.changeCarTimerImage = Make ("changeCarTimerImage", null, "Untagged", false);
		// The order matters: index 1 is the parent of the handing button, and index 2 is used as
		// levelsSelect below.
		game.menuWindows = new[] { Make ("options"), Make ("optionsHanding"), Make ("levelSelect"), Make ("closedLevels") };
		ImageButton ("handingButton", "leftHandSystem", game.menuWindows[1].transform);
		game.levelsSelect = game.menuWindows[2].transform;
		game.levelsSelectEndPos = Make ("levelsSelectEndPos").transform;
		game.levelScrollContent = Make ("levelScrollContent", game.levelsSelect).transform;
		// The scroll content starts one screen width, 1280 pixels, to the right of the level
		// select window.
		game.levelScrollContent.localPosition = new Vector3 (1280, 0, 0);
		game.levelsSelectBars = new[] { Make ("levelsBar0", game.levelScrollContent), Make ("levelsBar1", game.levelScrollContent), Make ("levelsBar2", game.levelScrollContent) };
		game.dots = new Transform[4];
		for (int i = 0; i < 4; i++) {
			// There are four dots, the first named dot and the rest dotPlace0 to dotPlace2, at x
			// 0, 40, 80 and 120 and y -300 inside the level select window.
			game.dots[i] = Make (i == 0 ? "dot" : "dotPlace" + (i - 1), game.levelsSelect).transform;
			game.dots[i].localPosition = new Vector3 (i * 40, -300, 0);
		}
		game.openedLevels = new int[31];
		game.levelNames = new string[31];
		// Index 0 is the right-hand HUD and index 1 the left-hand one; each is the parent of its
		// wheel.
		game.handingSystems = new[] { Make ("rightHandHUD"), Make ("leftHandHUD") };
		// The right wheel covers x 1030 to 1230 and y 50 to 250, centred on (1130, 150); the left
		// one mirrors it, centred on (150, 150). Entries from an earlier level stay in placed
		// until Host.Start clears it, but the load destroys their objects, so RaycastAll skips
		// them as inactive.
		GameObject rightWheel = Placed ("rightWheel", game.handingSystems[0].transform, new Rect (1030, 50, 200, 200));
		GameObject leftWheel = Placed ("leftWheel", game.handingSystems[1].transform, new Rect (50, 50, 200, 200));
		game.carOff = Clip ("carOff");
		game.timeEnd = Clip ("timeEnd");
		game.flashCollected = Clip ("flashCollected");
		game.count321 = Clip ("count321");
		game.timerUI = Add<Text> ("timer");
		// The timer's UIeffect starts disabled, and enabling it later runs its OnEnable.
		game.timerUI.gameObject.AddComponent<UIeffect> ().enabled = false;
		game.timeOutText = Make ("timeOutText", null, "Untagged", false);
		game.timerEndsColor = new Color (1, 0, 0, 1);
		game.flashBtn = Add<Button> ("flashButton");
		game.freezeImage = Make ("freezeImage", null, "Untagged", false);

		for (int i = 0; i < colours.Length; i++) {
			// Cars stand 6 apart along x, each with its checkpoint 20 ahead in z: blue, the second
			// colour, gets its car at (6, 0, 0) and its checkpoint at (6, 0, 20).
			Car (colours[i], new Vector3 (i * 6, 0, 0), leftWheel, rightWheel);
			Checkpoint (colours[i], new Vector3 (i * 6, 0, 20));
		}
		Make ("wall", null, "deadly").AddComponent<BoxCollider> ();
		SmoothCamFollow follow = cam.AddComponent<SmoothCamFollow> ();
		// This follows the first colour's car; GameObject.Find succeeds because that car was just
		// made active.
		follow.target = GameObject.Find (colours[0] + "Car").transform;
		follow.translateFollow = true;
		follow.offsetY = 10;
		follow.offsetZ = -8;
		follow.m_RotationRange = new Vector2 (60, 60);
	}

	static void Car (string colour, Vector3 position, GameObject leftWheel, GameObject rightWheel) {
		GameObject car = Make (colour + "Car", null, "car");
		car.transform.position = position;
		car.AddComponent<AudioSource> ().clip = Clip ("engine");
		car.AddComponent<Rigidbody> ();
		car.AddComponent<BoxCollider> ();
		// Every car gets both wheel components, each reading one hand's on-screen wheel.
		car.AddComponent<steeringWheelUILeft> ().wheel = leftWheel;
		car.AddComponent<steeringWheelUIRight> ().wheel = rightWheel;
		carController c = car.AddComponent<carController> ();
		c.color = colour;
		c.carCrash = Clip ("crash");
		c.carStart = Clip ("start");
		// The CarMesh child has its own AudioSource with the accelerator clip, separate from the
		// car's engine clip.
		c.carMesh = Add<AudioSource> (colour + "CarMesh", car.transform).gameObject;
		c.carMesh.GetComponent<AudioSource> ().clip = Clip ("accelerator");
		c.carForwardWheels = new[] { Make (colour + "CarWheelL", car.transform).transform, Make (colour + "CarWheelR", car.transform).transform };
		c.smokePart = Make (colour + "CarSmoke", car.transform);
		emergencyGang gang = Add<emergencyGang> (colour + "CarLights", car.transform);
		// Both lights start inactive under the lights object.
		gang.lights = new[] { Make (colour + "CarLight0", gang.transform, "Untagged", false), Make (colour + "CarLight1", gang.transform, "Untagged", false) };
		c.emergencyGang = gang.gameObject;
		// The collider that the parking place's secondary colliders know by the car's colour.
		Make (colour + "CarMark", car.transform, colour).AddComponent<BoxCollider> ();
	}

	static void Checkpoint (string colour, Vector3 position) {
		// Each colour's checkpoint is a main collider with two secondary children, A and B, all
		// with the same colour and a BoxCollider.
		checkpoint main = Add<checkpoint> (colour + "Checkpoint");
		main.transform.position = position;
		main.type = checkpoint.ComponentType.mainCollider;
		main.color = colour;
		main.gameObject.AddComponent<BoxCollider> ();
		foreach (string side in new[] { "A", "B" }) {
			checkpoint secondary = Add<checkpoint> (colour + "Checkpoint" + side, main.transform);
			secondary.type = checkpoint.ComponentType.secondaryCollider;
			secondary.color = colour;
			secondary.gameObject.AddComponent<BoxCollider> ();
		}
	}

	static void Flash () {
		// Only Level1 and Level2 call this, and each gets one flash at (0, 0, 10).
		GameObject flash = Make ("flash", null, "flash");
		flash.transform.position = new Vector3 (0, 0, 10);
		flash.AddComponent<BoxCollider> ();
		flash.AddComponent<flashController> ();
	}

	static Image[] Stars (string name) {
		Image[] stars = new Image[3];
		for (int i = 0; i < 3; i++) {
			stars[i] = Add<Image> (name + i);
			// The Animator is added before starAnimator so that it exists when starAnimator.Start
			// looks it up.
			stars[i].gameObject.AddComponent<Animator> ();
			stars[i].gameObject.AddComponent<starAnimator> ();
		}
		return stars;
	}

	static void ImageButton (string name, string prefsName, Transform parent) {
		ChangeImageByClick button = Add<Image> (name, parent).gameObject.AddComponent<ChangeImageByClick> ();
		button.prefsName = prefsName;
		// Sprite names come from prefsName: music gives musicOn and musicOff.
		button.spr = new[] { new Sprite { name = prefsName + "On" }, new Sprite { name = prefsName + "Off" } };
	}

	// A UI object where the event system finds it under the pointer.
	static GameObject Placed (string name, Transform parent, Rect rect) {
		GameObject g = Make (name, parent);
		// The position is set after the parent, so the world position equals the rect's centre,
		// which is the point steeringWheelUI measures the pointer's angle around.
		g.transform.position = rect.center;
		EventSystem.current.placed[g] = rect;
		return g;
	}

	static AudioClip Clip (string name) {
		// Every clip lasts one second.
		return new AudioClip { name = name, length = 1 };
	}

	static GameObject Make (string name, Transform parent = null, string tag = "Untagged", bool active = true) {
		// The constructor adds the object to Engine.objects, so it is part of the scene from here
		// on.
		GameObject g = new GameObject (name) { tag = tag };
		g.transform.parent = parent;
		// SetActive(true) changes nothing on a new object; false hides it from the frame loop and
		// from GameObject.Find.
		g.SetActive (active);
		return g;
	}

	static T Add<T> (string name, Transform parent = null) where T : Component, new() {
		return Make (name, parent).AddComponent<T> ();
	}
}

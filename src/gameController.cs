/*
 * Runs one level scene. It counts parked cars against the objects tagged "car", drives the
 * countdown for timed and box levels, shows stars and submenus, and saves progress to PlayerPrefs.
 * Start caches scene objects and loads saved values. Update polls input, flags and PlayerPrefs
 * each frame to switch UI, while FixedUpdate is the only place LevelSettings minutes and seconds
 * are decremented. PlayerWin, PlayerLose and the timeout coroutine end play by clearing canUse on
 * every car. Most public methods only set flags or the _window string, which Update turns into
 * visible panels on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class gameController : MonoBehaviour {
	/// <summary>
	/// Cleared right after Update calls PlayerWin, so a win is processed once even though the
	/// trigger conditions stay true.
	/// </summary>
	public bool _canWin = true;
	private LevelSettings _levelSet;
	/// <summary>
	/// Compared every frame with cars.Length; equality wins the level.
	/// </summary>
	public int parkedCars;
	public Text t_parkedCars;
	public Text t_fps;
	private float _fps;
	public GameObject congradilations;
	public GameObject t_lose;

	[Space(10)]
	public GameObject[] cars;
	private SmoothCamFollow _camLook;

	[Space(10)]
	public bool paused;
	public GameObject pauseDialog;
	private float _startTimescale;

	[Space(10)]
	public int starsCollected = 3;
	/// <summary>
	/// Best count saved earlier for this scene under "oldStarsCollected:" plus the scene name;
	/// PlayerWin adds only the improvement to the global total.
	/// </summary>
	public int oldStarsCollected;
	public Image[] stars;
	public Image[] starsEndScreen;

	public Text t_changeCarTimer;
	public GameObject changeCarTimerImage;

	public GameObject[] menuWindows;
	/// <summary>
	/// Level-select page index, 0 to 2 from the drag thresholds in Update, which also snaps the
	/// scroll content to it.
	/// </summary>
	public int levelsBarNumber;
	public Transform levelScrollContent;
	public GameObject[] levelsSelectBars;
	public Transform[] dots;
	public Transform levelsSelectEndPos;
	public Transform levelsSelect;

	[Space(10)]
	public string levelToOpen;
	/// <summary>
	/// Unlock flags saved as "openedLevels_" plus the index. Element 0 is reused by PlayerWin to
	/// hold this level's index in levelNames.
	/// </summary>
	public int[] openedLevels;
	public string[] levelNames;

	public int leftHandSystem = 1;
	[Space(10)]
	public GameObject[] handingSystems;
	[Space(10)]
	private string _window = string.Empty;
	private string _nameOfLevel = string.Empty;
	private int globalStars;
	private int starsToOpenBlock1;
	private int starsToOpenBlock2;


	public bool levelEnd;
	[HideInInspector]public bool levelLose;
	[HideInInspector]public Coroutine changeCarsTimer;
	[HideInInspector]public bool title;

	private GameObject music;
	private GameObject musicmenu;
	public AudioClip carOff;
	public AudioClip timeEnd;
	public AudioClip flashCollected;
	public AudioClip count321;
	private float gameMusicVolume;
	private float menuMusicVolume;
	/// <summary>
	/// Lets the losing timeout branch in Update run only once.
	/// </summary>
	private bool canTimeOut = true;

	[Space(10)]
	public Text timerUI;
	public GameObject timeOutText;
	/// <summary>
	/// Countdown runs only while this is true, no freeze is active and title is false.
	/// </summary>
	private bool timeGo;
	private bool timeOut;
	public Color timerEndsColor;
	private AudioSource timerEndsSound;
	private Color timerNormalColor = new Color(1, 1, 1, 1);

	[Space(10)]
	public Button flashBtn;
	/// <summary>
	/// While true, FixedUpdate stops the level timer and Update drains flashTimeCount instead.
	/// </summary>
	private bool flashTime;
	private bool _canFlashTime = true;
	public float flashTimeCount = 15;
	/// <summary>
	/// Inspector value of flashTimeCount, restored after each freeze ends.
	/// </summary>
	private float flashTimeCountOrigin;
	public GameObject freezeImage;
	public GameObject[] flashesObj;


	void OnApplicationQuit()
	{
		menuController.openLogo = 1;
	}

	void Start () 
	{
		// Needs scene objects named LevelSettings, MUSIC and MUSICMENU; the following lines use
		// them without null checks.
		_levelSet = GameObject.Find("LevelSettings").GetComponent<LevelSettings>();

		music = GameObject.Find("MUSIC");
		musicmenu = GameObject.Find("MUSICMENU");
		musicmenu.SetActive(false);

		// Inspector volumes kept so Update can restore them when the "music" setting returns to 1.
		gameMusicVolume = music.GetComponent<AudioSource>().volume;
		menuMusicVolume = musicmenu.GetComponent<AudioSource>().volume;

		_nameOfLevel = SceneManager.GetActiveScene().name;

		PlayerPrefs.SetInt("openLogo", 0);

		congradilations.SetActive(false);
		// The car set is fixed here, so objects tagged "car" later do not count toward the win.
		cars = GameObject.FindGameObjectsWithTag("car");
		_camLook = Camera.main.GetComponent<SmoothCamFollow>();
		_startTimescale = Time.timeScale;

		t_changeCarTimer.enabled = false;

		// Update deactivates it on the first frame unless _window is "levelSelect".
		menuWindows[2].SetActive(true);

		globalStars = PlayerPrefs.GetInt("stars");
		starsToOpenBlock1 = PlayerPrefs.GetInt("starsToOpenBlock1");
		starsToOpenBlock2 = PlayerPrefs.GetInt("starsToOpenBlock2");
		// No key means this level never awarded stars, so the baseline is 0.
		if(PlayerPrefs.HasKey("oldStarsCollected:" + _nameOfLevel)){oldStarsCollected = PlayerPrefs.GetInt("oldStarsCollected:" + _nameOfLevel);}
		else{oldStarsCollected = 0;}

		if(PlayerPrefs.HasKey("leftHandSystem")){leftHandSystem = PlayerPrefs.GetInt("leftHandSystem");}
		else{leftHandSystem = 1;}

		// Both arrays keep their inspector length; only their contents come from PlayerPrefs, and
		// missing keys read as defaults.
		for(int i = 0; i < levelNames.Length; i++)
		{
			levelNames[i] = PlayerPrefs.GetString("levelNames_"+i);
		}

		for(int i = 0; i < openedLevels.Length; i++)
		{
			openedLevels[i] = PlayerPrefs.GetInt("openedLevels_"+i);
		}

		if(_levelSet.type == LevelSettings.ComponentType.timeGame || _levelSet.type == LevelSettings.ComponentType.boxGame)
		{
			timerUI.enabled = true;
		}
		else
		{
			timerUI.enabled = false;
		}

		timerEndsSound = GetComponent<AudioSource>();
		if(_levelSet.type == LevelSettings.ComponentType.timeGame || _levelSet.type == LevelSettings.ComponentType.boxGame){timeGo = true;}
		// Box levels earn stars from zero; other modes keep the field value.
		if(_levelSet.type == LevelSettings.ComponentType.boxGame){starsCollected = 0;}

		flashTimeCountOrigin =  flashTimeCount;
		flashesObj = GameObject.FindGameObjectsWithTag("flash");
	}
	IEnumerator _Start()
	{
		yield return new WaitForSeconds(0.1f);
		flashesObj = GameObject.FindGameObjectsWithTag("flash");
	}

	// Update is called once per frame
	void Update () 
	{
		// Set every frame, so index 1 always reads as unlocked, including when PlayerWin saves the
		// array.
		openedLevels[1] = 1;
		// LeftAlt makes parkedCars equal the car count, which fires the win check below; RightAlt
		// adds one saved star.
		if(Input.GetKeyUp(KeyCode.LeftAlt))
		{
			parkedCars = cars.Length;
		}
		if(Input.GetKeyUp(KeyCode.RightAlt))
		{
			globalStars += 1;
			PlayerPrefs.SetInt("stars", globalStars);
		}

		// Read back every frame so changeHanding and Restore take effect at once; 0 shows
		// handingSystems[0], any other value handingSystems[1].
		if(PlayerPrefs.HasKey("leftHandSystem")){leftHandSystem = PlayerPrefs.GetInt("leftHandSystem");}
		if(leftHandSystem == 0)
		{
			handingSystems[0].SetActive(true);
			handingSystems[1].SetActive(false);
		}
		else
		{
			handingSystems[0].SetActive(false);
			handingSystems[1].SetActive(true);
		}

		// Rate from the last frame only, for example deltaTime 0.02 gives 50; the "##" format
		// drops decimals.
		_fps = 1/Time.deltaTime;
		t_fps.text = "fps: " + _fps.ToString("##");
		t_parkedCars.text = "Cars: " + parkedCars.ToString();

		if(parkedCars == cars.Length && _canWin)
		{
			PlayerWin();
			_canWin = false; 
		}

		if(paused)
		{
			pauseDialog.SetActive(true);
		}
		else
		{
			pauseDialog.SetActive(false);
		}

		if(_levelSet.type != LevelSettings.ComponentType.boxGame)
		{
			// Each case sets animator state 1 on HUD stars at or above the count and state 0 on
			// end-screen stars below it, and disables the remaining end-screen images; counts
			// outside 0 to 3 change nothing.
			switch (starsCollected)
			{
			case 0:
				stars[0].GetComponent<starAnimator>().state = 1;
				stars[1].GetComponent<starAnimator>().state = 1;
				stars[2].GetComponent<starAnimator>().state = 1;

				starsEndScreen [0].enabled = false;
				starsEndScreen [1].enabled = false;
				starsEndScreen [2].enabled = false;
				break;
			case 1:
				stars[0].enabled = true;
				stars[1].GetComponent<starAnimator>().state = 1;
				stars[2].GetComponent<starAnimator>().state = 1;

				starsEndScreen [0].GetComponent<starAnimator>().state = 0;
				starsEndScreen [1].enabled = false;
				starsEndScreen [2].enabled = false;
				break;
			case 2:
				stars[0].enabled = true;
				stars[1].enabled = true;
				stars[2].GetComponent<starAnimator>().state = 1;

				starsEndScreen [0].GetComponent<starAnimator>().state = 0;
				starsEndScreen [1].GetComponent<starAnimator>().state = 0;
				starsEndScreen [2].enabled = false;
				break;
			case 3:
				stars[0].enabled = true;
				stars[1].enabled = true;
				stars[2].enabled = true;
				starsEndScreen [0].GetComponent<starAnimator> ().state = 0;
				starsEndScreen [1].GetComponent<starAnimator> ().state = 0;
				starsEndScreen [2].GetComponent<starAnimator> ().state = 0;
				break;
			}
		}
		else
		{
			// Box levels disable no images, and cases 1 and 2 touch only stars below the count, so
			// higher stars keep whatever state they last had.
			switch (starsCollected)
			{
			case 0:
				stars [0].GetComponent<starAnimator> ().state = 1;
				stars [1].GetComponent<starAnimator> ().state = 1;
				stars [2].GetComponent<starAnimator> ().state = 1;

				starsEndScreen [0].GetComponent<starAnimator> ().state = 1;
				starsEndScreen [1].GetComponent<starAnimator> ().state = 1;
				starsEndScreen [2].GetComponent<starAnimator> ().state = 1;
				break;
			case 1:
				stars [0].GetComponent<starAnimator> ().state = 0;
				starsEndScreen [0].GetComponent<starAnimator> ().state = 0;
				break;
			case 2:
				stars [0].GetComponent<starAnimator> ().state = 0;
				stars [1].GetComponent<starAnimator> ().state = 0;

				starsEndScreen [0].GetComponent<starAnimator> ().state = 0;
				starsEndScreen [1].GetComponent<starAnimator> ().state = 0;
				break;
			case 3:
				stars [0].GetComponent<starAnimator> ().state = 0;
				stars [1].GetComponent<starAnimator> ().state = 0;
				stars [2].GetComponent<starAnimator> ().state = 0;

				starsEndScreen [0].GetComponent<starAnimator> ().state = 0;
				starsEndScreen [1].GetComponent<starAnimator> ().state = 0;
				starsEndScreen [2].GetComponent<starAnimator> ().state = 0;
				break;
			}
		}

		// Runs after the switch, so a negative count matches no case this frame and shows as 0
		// from the next.
		if(starsCollected < 0){starsCollected = 0;}

		if(_window == "options")
		{
			menuWindows[0].SetActive(true);
		}
		else
		{
			menuWindows[0].SetActive(false);
		}

		if(_window == "optionsHanding")
		{
			menuWindows[1].SetActive(true);
		}
		else
		{
			menuWindows[1].SetActive(false);
		}
		
		if(_window == "levelSelect")
		{
			// Eases toward levelsSelectEndPos at 7 times deltaTime per frame; when closed, the
			// panel is parked at x 2000 so reopening slides it in again.
			levelsSelect.localPosition = new Vector2(Mathf.Lerp(levelsSelect.localPosition.x, levelsSelectEndPos.localPosition.x, Time.deltaTime*7), -79);
			menuWindows[2].SetActive(true);
		}
		else
		{
			levelsSelect.localPosition = new Vector2(2000, -79);
			menuWindows[2].SetActive(false);
		}

		if(_window == "closedLevels")
		{
			menuWindows[3].SetActive(true);
		}
		else
		{
			menuWindows[3].SetActive(false);
		}

		// While the button or touch is held, the scroll x picks the page: between 600 and 2000 is
		// page 0, between -600 and 600 page 1, between -2000 and -600 page 2; exactly ±600 matches
		// none.
		if(levelScrollContent.localPosition.x < 2000)
		{
			if(levelScrollContent.localPosition.x > 600)
			{
				if(Input.GetMouseButton(0))
				{
					levelsBarNumber = 0;
				}
			}
		}

		if(levelScrollContent.localPosition.x < 600)
		{
			if(levelScrollContent.localPosition.x > -600)
			{
				if(Input.GetMouseButton(0))
				{
					levelsBarNumber = 1;
				}
			}
		}
		
		if(levelScrollContent.localPosition.x < -600)
		{
			if(levelScrollContent.localPosition.x > -2000)
			{
				if(Input.GetMouseButton(0))
				{
					levelsBarNumber = 2;
				}
			}
		}
		
		// On release the content eases toward the page's rest x (1280, 0 or -1280), and dots[0]
		// jumps to that page's marker.
		if(levelsBarNumber == 0)
		{
			dots[0].position = dots[1].position;
			if(!Input.GetMouseButton(0))
			{
				levelScrollContent.localPosition = new Vector3(Mathf.Lerp(levelScrollContent.localPosition.x, 1280, 5*Time.deltaTime), levelScrollContent.localPosition.y, 0);
			}
		}
		if(levelsBarNumber == 1)
		{
			dots[0].position = dots[2].position;
			if(!Input.GetMouseButton(0))
			{
				levelScrollContent.localPosition = new Vector3(Mathf.Lerp(levelScrollContent.localPosition.x, 0, 5*Time.deltaTime), levelScrollContent.localPosition.y, 0);
			}
		}
		if(levelsBarNumber == 2)
		{
			dots[0].position = dots[3].position;
			if(!Input.GetMouseButton(0))
			{
				levelScrollContent.localPosition = new Vector3(Mathf.Lerp(levelScrollContent.localPosition.x, -1280, 5*Time.deltaTime), levelScrollContent.localPosition.y, 0);
			}
		}
		// Runs after the snapping above, so an out-of-range index is corrected only for the next
		// frame.
		if(levelsBarNumber > levelsSelectBars.Length-1){levelsBarNumber = levelsSelectBars.Length-1;}
		if(levelsBarNumber < 0){levelsBarNumber = 0;}

		// Values other than 0 and 1 leave both volumes as they are.
		if(PlayerPrefs.GetInt("music") == 1)
		{
			music.GetComponent<AudioSource>().volume = gameMusicVolume;
			musicmenu.GetComponent<AudioSource>().volume = menuMusicVolume;
		}
		if(PlayerPrefs.GetInt("music") == 0)
		{
			music.GetComponent<AudioSource>().volume = 0;
			musicmenu.GetComponent<AudioSource>().volume = 0;
		}

		if(_levelSet.type == LevelSettings.ComponentType.timeGame || _levelSet.type == LevelSettings.ComponentType.boxGame)
		{
			// The "0#" format rounds the float seconds, so 7.6 is shown as "08".
			timerUI.text = _levelSet.minutes.ToString("0#") + ":" + _levelSet.seconds.ToString("0#");

			// Time-out is when seconds reaches 0 with no minutes left; timeOut stays set from then
			// on.
			if(_levelSet.seconds <= 0.0f && _levelSet.minutes <= 0)
			{
				timeGo = false;
				timeOut = true;
			}

			// Warning during the last ten seconds of the final minute: the AudioSource on this
			// object is enabled, and the timer is recolored unless a freeze owns its look.
			if(_levelSet.seconds < 11 && _levelSet.seconds > 0 && _levelSet.minutes == 0 && title == false)
			{
				timerEndsSound.enabled = true;
				if(flashTime == false)
				{
					timerUI.color = timerEndsColor;
				}
			}
			if(_levelSet.seconds > 10 || _levelSet.minutes > 0)
			{
				timerEndsSound.enabled = false;
				if(flashTime == false)
				{
					timerUI.color = timerNormalColor;
				}
			}
			// In time games and the standard box variant, the timeout freezes cars and later shows
			// the lose panel; in the alternative box variant it counts as a win, guarded by
			// _canWin.
			if(timeOut && canTimeOut)
			{
				if(_levelSet.type == LevelSettings.ComponentType.timeGame || (_levelSet.type == LevelSettings.ComponentType.boxGame && _levelSet.boxGameAlternativeVariant == false))
				{
					timeOutText.SetActive(true);
					PlaySound.SoundPlay(timeEnd, 0.7f, false, 0.0f, 50.0f, transform.position);
					StartCoroutine(takeTimeOut());
					canTimeOut = false;
				}
				if(_levelSet.type == LevelSettings.ComponentType.boxGame && _levelSet.boxGameAlternativeVariant == true && _canWin == true)
				{
					PlayerWin();
					_canWin = false;
				}
			}

			if(!timeGo)
			{
				timerEndsSound.enabled = false;
			}

			if(levelEnd)
			{
				timeGo = false;
			}
		}

		// During a freeze the overlay shows only in active play, the button stays locked, and
		// flashTimeCount drains only while timeGo is set and the game is not paused. Below 0.1 the
		// freeze ends and the count resets, for example back to 15.
		if(!flashTime)
		{
			flashBtn.interactable = true;
			_canFlashTime = true;
		}
		else
		{
			if(!paused && !levelEnd && !levelLose)
			{
				freezeImage.SetActive(true);
			}
			if(paused || levelEnd || levelLose)
			{
				freezeImage.SetActive(false);
			}
			flashBtn.interactable = false;
			if(flashTimeCount > 0 && !paused && timeGo)
			{
				flashTimeCount -= 1 * Time.deltaTime;
			}
			if(flashTimeCount < 0.1f)
			{
				flashTime = false;
				freezeImage.SetActive(false);
				timerUI.GetComponent<UIeffect>().enabled = false;
				flashTimeCount = flashTimeCountOrigin;
			}
		}
	}

	/// <summary>
	/// Counts time down in fixed steps. When seconds reach 0 with minutes left, one minute becomes
	/// 59 seconds plus the negative remainder, for example minutes 1 and seconds -0.01 become
	/// minutes 0 and seconds 58.99.
	/// </summary>
	void FixedUpdate () 
	{
		if(_levelSet.type == LevelSettings.ComponentType.timeGame || _levelSet.type == LevelSettings.ComponentType.boxGame)
		{
			if((timeGo && flashTime == false) && title == false)
			{
				if(_levelSet.seconds <= 0.0f && _levelSet.minutes > 0)
				{
					_levelSet.minutes--;
					_levelSet.seconds = _levelSet.seconds + 59;
				}

				if(_levelSet.seconds > 0.0f)
				{
					_levelSet.seconds -= 1 * Time.deltaTime;
				}
			}
		}
	}

	/// <summary>
	/// Points the follow camera at the first car whose canUse is set; if none is usable, the target
	/// stays as it was.
	/// </summary>
	public void ChangeCarAfterCheckpoint()
	{
		for (int i = 0; i < cars.Length; i++) 
		{
			if(cars[i].GetComponent<carController>().canUse)
			{
				_camLook.target = cars[i].transform;
				break;
			}
		}
	}

	public void PlayerWin()
	{
		levelEnd = true;

		if(_levelSet.type == LevelSettings.ComponentType.timeGame || _levelSet.type == LevelSettings.ComponentType.boxGame){timeGo = false;}

		// The panel always appears in box levels; otherwise it appears only when every car is
		// parked.
		if(_levelSet.type == LevelSettings.ComponentType.boxGame || parkedCars == cars.Length)
		{
			congradilations.SetActive(true);
		}
		DeactivateAllCars();

		// Last match wins if a name repeats; if the scene isn't listed, openedLevels[0] keeps its
		// loaded value.
		for (int i = 0; i < levelNames.Length; i++) 
		{
			if(levelNames[i] == _nameOfLevel)
			{
				openedLevels[0] = i;
			}
		}

		if((openedLevels[0] + 1) < openedLevels.Length)
		{
			openedLevels[openedLevels[0] + 1] = 1;
		}

		for(int i = 0; i < openedLevels.Length; i++)
		{
			PlayerPrefs.SetInt("openedLevels_"+i, openedLevels[i]);
		}

		// Only the gain is added, for example old best 1 and now 3 adds 2 to "stars" and saves 3
		// as the new best.
		if(starsCollected > oldStarsCollected)
		{
			PlayerPrefs.SetInt("stars", PlayerPrefs.GetInt("stars") + starsCollected - oldStarsCollected);
			PlayerPrefs.SetInt("oldStarsCollected:" + _nameOfLevel, starsCollected);
		}
	}

	public void PlayerLose()
	{
		t_lose.SetActive(true);
		levelLose = true;
		DeactivateAllCars();
		// Stops the car-change countdown if one is stored, so it can't retarget the camera after
		// the loss.
		if(changeCarsTimer != null){StopCoroutine(changeCarsTimer);}
	}

	public void Restart()
	{
		paused = false;
		// Time.timeScale persists across scene loads, so it is reset to the value captured in
		// Start before reloading.
		Time.timeScale = _startTimescale;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void Pause()
	{
		// Needs a Camera on this object; mask 0 renders no layers, and Resume sets -1 for all
		// layers.
		GetComponent<Camera>().cullingMask = 0;
		musicmenu.SetActive(true);
		music.SetActive(false);
		paused = true;
		timeGo = false;
	}

	public void Resume()
	{
		GetComponent<Camera>().cullingMask = -1;
		paused = false;
		// After a finished level this loads the scene after this one in levelNames, unless the
		// saved index is 30 or the match is at index 30 or beyond. Otherwise the timer restarts
		// only if seconds remain.
		if(levelEnd && openedLevels[0] != 30)
		{
			for(int i = 0; i < levelNames.Length; i++)
			{
				if(levelNames[i] == SceneManager.GetActiveScene().name && i < 30)
				{
					SceneManager.LoadScene(levelNames[i+1]);
				}
			}
		}
		musicmenu.SetActive(false);
		music.SetActive(true);
		if(_levelSet.seconds > 0)
		{
			timeGo = true;
		}
	}

	public void ToMainMenu()
	{
		SceneManager.LoadScene(0);
	}


	public void OpenOptions()
	{
		_window = "options";
	}

	/// <summary>
	/// Spends one saved "flash" charge to start a freeze; with no charges nothing happens.
	/// </summary>
	public void UseFlash()
	{
		if(PlayerPrefs.GetInt("flash") > 0)
		{
			timerUI.GetComponent<UIeffect>().enabled = true;
			PlayerPrefs.SetInt("flash", PlayerPrefs.GetInt("flash") - 1);
			flashTime = true;
		}
	}
	public void OpenOptionsHanding()
	{
		_window = "optionsHanding";
	}
	public void OpenLevelSelect()
	{
		_window = "levelSelect";
	}
	public void CloseAllSubmenu()
	{
		_window = string.Empty;
		// Once the level has ended, closing a submenu leaves for the scene named Menu.
		if(levelEnd)
		{
			SceneManager.LoadScene("Menu");
		}
	}
	public void ClosedLevels()
	{
		_window = "closedLevels";
	}
	public void Restore()
	{
		leftHandSystem = 1;
		PlayerPrefs.SetInt("leftHandSystem", leftHandSystem);
	}
	/// <summary>
	/// Reachable pages depend on the saved star total: at starsToOpenBlock2 every page, at
	/// starsToOpenBlock1 all but the last, and below that the index never advances. Turning each
	/// bar off and on fires Unity's disable and enable callbacks on it.
	/// </summary>
	public void NextLevels()
	{
		globalStars = PlayerPrefs.GetInt("stars");

		if(globalStars >= starsToOpenBlock2)
		{
			if(levelsBarNumber < levelsSelectBars.Length-1)
			{
				levelsBarNumber += 1;
				for(int i = 0; i < levelsSelectBars.Length; i++)
				{
					levelsSelectBars[i].SetActive(false);
					levelsSelectBars[i].SetActive(true);
				}
			}
		}
		else if(globalStars >= starsToOpenBlock1)
		{
			if(levelsBarNumber < levelsSelectBars.Length-2)
			{
				levelsBarNumber += 1;
				for(int i = 0; i < levelsSelectBars.Length; i++)
				{
					levelsSelectBars[i].SetActive(false);
					levelsSelectBars[i].SetActive(true);
				}
			}
		}

	}

	public void LoadLevel()
	{
		SceneManager.LoadScene(levelToOpen);
	}

	public void PreviousLevels()
	{
		if(levelsBarNumber > 0)
		{
			levelsBarNumber -= 1;
			for(int i = 0; i < levelsSelectBars.Length; i++)
			{
				levelsSelectBars[i].SetActive(false);
				levelsSelectBars[i].SetActive(true);
			}
		}
	}

	void DeactivateAllCars()
	{
		for(int i = 0; i < cars.Length; i++)
		{
			// Needs a carController on every object found in Start.
			cars[i].GetComponent<carController>().canUse = false;
		}
	}

	public void changeHanding()
	{
		// Flips between 1 and 0 and saves it; Update picks it up on the next frame.
		if(leftHandSystem == 1){leftHandSystem = 0;}
		else{leftHandSystem = 1;}
		PlayerPrefs.SetInt("leftHandSystem", leftHandSystem);
	}

	/// <summary>
	/// Three one-second ticks with a sound each, with the level timer stopped, then the camera
	/// moves to the next usable car. Timing resumes only if the game is not paused at that point.
	/// </summary>
	public IEnumerator takeTimerChangeCars()
	{
		if(_levelSet.type == LevelSettings.ComponentType.timeGame || _levelSet.type == LevelSettings.ComponentType.boxGame){timeGo = false;}
		PlaySound.SoundPlay(carOff, 0.7f, false, 0.0f, 50.0f, transform.position);
		changeCarTimerImage.SetActive(true);
		t_changeCarTimer.enabled = true;
		PlaySound.SoundPlay(count321, 1f, false, 0.0f, 50.0f, transform.position);
		t_changeCarTimer.text = "3";
		yield return new WaitForSeconds(1f);
		PlaySound.SoundPlay(count321, 1f, false, 0.0f, 50.0f, transform.position);
		t_changeCarTimer.text = "2";
		yield return new WaitForSeconds(1f);
		PlaySound.SoundPlay(count321, 1f, false, 0.0f, 50.0f, transform.position);
		t_changeCarTimer.text = "1";
		yield return new WaitForSeconds(1f);
		t_changeCarTimer.text = string.Empty;
		ChangeCarAfterCheckpoint();
		t_changeCarTimer.enabled = false;
		changeCarTimerImage.SetActive(false);
		if((_levelSet.type == LevelSettings.ComponentType.timeGame || _levelSet.type == LevelSettings.ComponentType.boxGame) && !paused){timeGo = true;}
	}

	/// <summary>
	/// Cars are frozen at once, and the lose panel appears after three seconds of scaled time.
	/// </summary>
	IEnumerator takeTimeOut()
	{
		if(_levelSet.type == LevelSettings.ComponentType.timeGame)
		{
			timeGo = false;
		}
		DeactivateAllCars();
		yield return new WaitForSeconds(3);
		t_lose.SetActive(true);
	}



	IEnumerator takeFlashAct()
	{
		yield return new WaitForSeconds(flashTimeCount);
	}
}

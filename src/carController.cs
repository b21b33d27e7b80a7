/*
 * Drives one car that the player selects by tapping it. Only the car the camera follows reads the
 * steering wheel and pedal inputs; every other car slows to a stop with its emergency lights on.
 * FixedUpdate moves the car along its facing and applies steering, pedals, wheel angle and body
 * tilt. Update handles audio, visuals and selection. The pedal methods only set flags, and a crash
 * costs at most one star per damage cooldown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class carController : MonoBehaviour {

	SmoothCamFollow _camLook;
    public Transform[] carForwardWheels;
    public float carCurrentSpeed;
    /// <summary>
    /// Visual yaw of the front wheels in degrees, kept within ±15.
    /// </summary>
    float _carWheelTurnAngle;
    /// <summary>
    /// Pitch of carMesh in degrees, kept within ±3.5. It dips while accelerating and rises while
    /// braking.
    /// </summary>
    float _carTurnAngle;
    public AudioClip carCrash;
    public AudioClip carStart;
    private bool _accelerator;
    private bool _brake;
    public GameObject carMesh;
    private steeringWheelUILeft _steerLeft;
    private steeringWheelUIRight _steerRight;
	private gameController _cont;
	private float _v;
	private float _h;

	[Space(10)]
	public bool parked;
	public GameObject smokePart;
	public bool emergencyGangON;
	public GameObject emergencyGang;
	public bool canTouch;
    public bool canUse = true;
    private AudioSource _audio;
    private AudioSource _audioAccel;

    LevelSettings _levelSet;
	public string color = string.Empty;

    [Space(10)]
    public float carSpeed = 2f;
    public float carMaxSpeed = 0.35f;
    public bool canDamage = true;
    /// <summary>
    /// Cleared once the start sound plays and reset whenever the car stops being the active usable
    /// car, so the sound plays once per selection.
    /// </summary>
    bool canStartEngine = true;

    void Start () {
		_camLook = Camera.main.GetComponent<SmoothCamFollow>();
		_cont = Camera.main.GetComponent<gameController>();

        _steerLeft = GetComponent<steeringWheelUILeft>();
        _steerRight = GetComponent<steeringWheelUIRight>();

        _audio = GetComponent<AudioSource>();
        _audioAccel = carMesh.GetComponent<AudioSource>();

        _levelSet = GameObject.Find("LevelSettings").GetComponent<LevelSettings>();

    }


    void FixedUpdate () {
		// The world forward vector is converted to local space before a self-space Translate, so
		// the car moves along its own facing by carCurrentSpeed units each physics step.
		transform.Translate(transform.worldToLocalMatrix.MultiplyVector(transform.forward * carCurrentSpeed));
		if(_cont.leftHandSystem == 0) {
			_steerLeft.enabled = false;
			_steerRight.enabled = true;
		} else {
			_steerLeft.enabled = true;
			_steerRight.enabled = false;
		}

		if(_camLook.target == transform && canUse) {
			if(_cont.leftHandSystem == 1) {
                
                float steer = _steerLeft.GetClampedValue() * 3f;
                // Turning is scaled by current speed, so a stopped car does not rotate and a
                // reversing car turns the other way.
                transform.Rotate(Vector3.up * steer * carCurrentSpeed * 6.5f);
                if(steer != 0) {
                    _carWheelTurnAngle += _steerLeft.GetClampedValue() * 5f;
                } else {
                    // With no steering input the wheel angle loses a quarter per step, e.g. 12 → 9
                    // → 6.75.
                    _carWheelTurnAngle -= _carWheelTurnAngle /4f;
                }
            } else {
                float steer = _steerRight.GetClampedValue() * 3f;
                transform.Rotate(Vector3.up * steer * carCurrentSpeed * 6.5f);
                if(steer != 0) {
                    _carWheelTurnAngle += _steerRight.GetClampedValue() * 5f;
                } else {
                    _carWheelTurnAngle -= _carWheelTurnAngle /4f;
                }
			}

            if(_accelerator) {
                _carTurnAngle -= 0.5f;
                // With carSpeed 2 each step adds about 0.0133, so the default carMaxSpeed of 0.35
                // is reached after roughly 27 steps.
                carCurrentSpeed += carSpeed / 150;
            } else {
                _carTurnAngle -= _carTurnAngle / 5;
                // Coasting loses 2% of speed per step, which approaches zero without reaching it.
                carCurrentSpeed -= carCurrentSpeed / 50f;
            }
            // Braking runs after the accelerator branch, so holding both pedals cancels out.
            // Braking past zero drives the car backwards.
            if(_brake) {
                _carTurnAngle += 0.5f;
                carCurrentSpeed -= carSpeed / 150;
            }

        
        }

        // These clamps sit outside the selection check, so the limits hold for every car.
        if(_carWheelTurnAngle > 15f) { _carWheelTurnAngle = 15f; }
		if(_carWheelTurnAngle < -15f) { _carWheelTurnAngle = -15f; }

		if(_carTurnAngle < -3.5f) { _carTurnAngle = -3.5f; }
		if(_carTurnAngle > 3.5f) { _carTurnAngle = 3.5f; }

		if(carCurrentSpeed > carMaxSpeed) { carCurrentSpeed = carMaxSpeed; }
		if(carCurrentSpeed < -carMaxSpeed) { carCurrentSpeed = -carMaxSpeed; }
        
    }

    void Update () {
        if(!canUse) {
            // A car marked unusable, as a parked one is, halves its speed every frame.
            carCurrentSpeed -= carCurrentSpeed / 2f;
        }

        // Engine audio runs only for the selected, usable car outside the title screen. Leaving
        // that state re-arms the start sound.
        if(_camLook.target == transform && (canUse) && !_cont.title) {
            _audio.enabled = true;
            _audioAccel.enabled = true;
            if (canStartEngine)
            {
                StartEngine();
            }
        }
		else {
            _audio.enabled = false;
            _audioAccel.enabled = false;
            canStartEngine = true;
        }
		if(_camLook.target == transform) {
			smokePart.SetActive(true);
			emergencyGangON = false;
		} else {
            // Unselected cars lose a fifth of their speed each frame, so a car abandoned at speed
            // glides to a halt.
            carCurrentSpeed -= carCurrentSpeed / 5f;
                
			smokePart.SetActive(false);
			emergencyGangON = true;
		}
		if(_cont.paused) {
			_audio.pitch = 0f;
			_audioAccel.pitch = 0;
		} else {
            // Pitch follows speed: at 0.35 the engine plays at 2.75 and the accelerator loop at
            // 3.35. Reverse drops both below their idle values.
            _audio.pitch =  (carCurrentSpeed * 5f) + 1;
            _audioAccel.pitch = (carCurrentSpeed * 9f) + 0.2f;
            _audioAccel.volume = 0.4f;
        }

        carMesh.transform.localRotation = Quaternion.Euler(_carTurnAngle, 0, 0);
        for(int i = 0; i < carForwardWheels.Length; i++) {
			// Straight ahead is a local yaw of 90 degrees, and the steering angle swings the
			// wheels around it.
			carForwardWheels[i].localEulerAngles = new Vector3(0, (_carWheelTurnAngle + 90), 0);
		}

		if(emergencyGangON && parked == false) {
			emergencyGang.SetActive(true);
		} else {
            emergencyGang.SetActive(false);
		}
		// This is recomputed each frame so that OnMouseDown ignores taps that land on UI.
		if(IsPointerOverUIObject()) {
			canTouch = false;
		} else {
			canTouch = true;
		}
	}

	private bool IsPointerOverUIObject() {
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
	}

	void OnMouseDown () {
		// Tapping makes this car the camera target, which also hands it the steering and pedal
		// input.
		if(canUse && this.gameObject.tag == "car" && canTouch) {
			_camLook.target = this.transform;
		}
	}

	void OnCollisionEnter (Collision other) {
		if(other.gameObject.tag == "deadly" || other.gameObject.tag == "car") {
            // canDamage stays false for the cooldown, so a crash with several contacts removes at
            // most one star.
            if(canDamage == true && canUse) {
                canDamage = false;
                // Box game levels play the crash sound but keep the star count.
                if (_levelSet.type != LevelSettings.ComponentType.boxGame)
                {
                    Camera.main.GetComponent<gameController>().starsCollected--;
                }
                StartCoroutine(takeDamageDelay());
            }
		}
	}
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "flash") {
			other.GetComponent<flashController>().destroyed = true;
		}
	}

	IEnumerator takeDamageDelay () {
		PlaySound.SoundPlay(carCrash, 0.5f, false, 1, 80, transform.position);
		yield return new WaitForSeconds(1.75f);
		canDamage = true;
	}
    public void StartEngine()
    {
        // Update calls this every frame while the car is selected, but canStartEngine limits it to
        // one start sound per selection.
        if (canStartEngine && canUse) {
            PlaySound.SoundPlay(carStart, 0.4f, false, 1, 40, transform.position);
            canStartEngine = false;
        }
        
    }

    /// <summary>
    /// The pedal methods only latch flags. FixedUpdate applies them while this car is selected.
    /// </summary>
    public void AcceleratorOn()
    {
        _accelerator = true;
    }
    public void AcceleratorOff()
    {
        _accelerator = false;
    }
    public void BrakeOn()
    {
        _brake = true;
    }
    public void BrakeOff()
    {
        _brake = false;
    }
}

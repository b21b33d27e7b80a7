/*
 * Serves two roles picked by type. A box marks itself placed when it enters a boxZone trigger. The
 * controller counts boxes inside its own trigger and turns that count into the game controller's
 * stars and win. Both read LevelSettings, found by name at Start. In the timed variant, stars per
 * box count drop as the clock passes the two interval thresholds.
 */
using UnityEngine;

public class boxController : MonoBehaviour {

	public enum ComponentType{controller=1, box};
	public ComponentType type;
	[Space(10)]
	public int boxes;
	private Rigidbody _rigid;
	private BoxCollider _coll;
	private bool _boxRanged;
	public AudioClip boxRangeSound;
	private gameController _cont;
	[Space(20)]
	private LevelSettings _levelSet;
	private bool firstIntervalReached;
	private bool secondIntervalReached;

	void Start () {
	
		if (type == ComponentType.box) {
			_rigid = GetComponent<Rigidbody> ();
			_coll = GetComponent<BoxCollider> ();
		}

		if (type == ComponentType.controller) {
			_cont = Camera.main.GetComponent<gameController> ();
		}

		_levelSet = GameObject.Find ("LevelSettings").GetComponent<LevelSettings> ();
	
	}

	void FixedUpdate(){

		if (type == ComponentType.box) {
			
			if (_boxRanged) {
				// A placed box becomes kinematic, loses its collider and turns half-transparent
				// white; once _boxRanged is set this repeats every physics step.
				_rigid.isKinematic = true;
				_coll.enabled = false;
				GetComponent<Renderer>().material.color = new Color (1, 1, 1, 0.5f);
			}	
		}

	    if (type == ComponentType.controller) {

			if (!_levelSet.boxGameAlternativeVariant) {
				// An interval is reached once the time left is at or below its minutes and seconds;
				// the flags are never cleared.
				if(_levelSet.minutes*60+_levelSet.seconds<=_levelSet.firstIntervalMinutes*60+_levelSet.firstIntervalSeconds){
					firstIntervalReached=true;
				}

				if(_levelSet.minutes*60+_levelSet.seconds<=_levelSet.secondIntervalMinutes*60+_levelSet.secondIntervalSeconds){
					secondIntervalReached=true;
				}


				// Before either interval, 2, 4 and 6 boxes give 1, 2 and 3 stars; after the first,
				// 3 and 6 give 1 and 2; other counts keep the last value.
				if(!firstIntervalReached && !secondIntervalReached){
					if(boxes==2){
						_cont.starsCollected=1;	
					}
					if(boxes==4){
						_cont.starsCollected=2;	
					}
					if(boxes==6){
						_cont.starsCollected=3;	
					}	
				}

				if(firstIntervalReached && !secondIntervalReached){
					if(boxes==3){
						_cont.starsCollected=1;	
					}
					if(boxes==6){
						_cont.starsCollected=2;	
					}

				
				}


				if(firstIntervalReached && secondIntervalReached && boxes==6){
					
					
					// After both intervals only a full set of 6 scores: 1 star while any time
					// remains, 0 once it is out.
					if(_levelSet.seconds>0 || _levelSet.minutes>0){
						_cont.starsCollected=1;					
					}

					if(_levelSet.seconds<=0 && _levelSet.minutes<=0){
						_cont.starsCollected=0;
					}
				}

				// Interval seconds above 60 carry one minute per physics step, so 0 min 75 s
				// becomes 1 min 15 s.
				if(_levelSet.firstIntervalSeconds>60){
					_levelSet.firstIntervalMinutes++;
					_levelSet.firstIntervalSeconds-=60;
				}
				
				if(_levelSet.secondIntervalSeconds>60){
					_levelSet.secondIntervalMinutes++;
					_levelSet.secondIntervalSeconds-=60;
				}

				// Clearing _canWin stops PlayerWin from being called again on later steps.
				if(boxes==6 && _cont._canWin){
					_cont.PlayerWin();
					_cont._canWin=false;
				}
			} else {
				// This variant ignores the clock, so stars depend only on the box count.
				if (boxes == 2) {
					_cont.starsCollected = 1;	
				}
				if (boxes == 4) {
					_cont.starsCollected = 2;	
				}
				if (boxes == 6) {
					_cont.starsCollected = 3;	
				}	
			
				if (boxes == 6 && _cont._canWin) {
					_cont.PlayerWin ();
					_cont._canWin = false;
				}
			}
		}
	}

	void OnTriggerEnter(Collider other){

		if (type == ComponentType.controller && other.tag == "box") {
			
			boxes++;
		}

		if (type == ComponentType.box && other.tag == "boxZone") {
			
			_boxRanged = true;

			PlaySound.SoundPlay (boxRangeSound, 1, false, 0, 100, transform.position);
		}		

	}

	void OnTriggerExit(Collider other){

		if (type == ComponentType.controller && other.tag == "box") {

			boxes--;
		}		
	
	}
	


}

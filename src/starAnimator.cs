using UnityEngine;

/// <summary>
/// Hands state to the star's Animator each frame as its integer parameter "state": 0 shown, 1 lost.
/// </summary>
public class starAnimator : MonoBehaviour {

	public int state;
	private Animator _anim;

	void Start () {
		_anim = GetComponent<Animator>();
	}

	void Update () {
		_anim.SetInteger("state", state);
	}
}

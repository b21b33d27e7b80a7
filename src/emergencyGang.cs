/*
 * Blinks all lights on and off every 0.4 seconds for as long as the object is active.
 */
using System.Collections;
using UnityEngine;

public class emergencyGang : MonoBehaviour {

	public GameObject[] lights;
	float _timer = 0.4f;

	void OnEnable () {
		// The coroutine is restarted on each enable because Unity stops an object's coroutines
		// when it is deactivated.
		StartCoroutine(Lighting());
    }

	IEnumerator Lighting() {
		while (true) {
			yield return new WaitForSeconds(_timer);
			lightOn();
			yield return new WaitForSeconds(_timer);
			lightOff();
		}
	}

	void lightOn() {
		for(int i = 0; i < lights.Length; i++) {
			lights[i].SetActive(true);
		}
	}
	void lightOff() {
		for(int i = 0; i < lights.Length; i++) {
			lights[i].SetActive(false);
		}
	}
}

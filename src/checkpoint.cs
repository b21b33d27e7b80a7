/*
 * Parks a car in a bay of the same color. Child secondary colliders add or remove one from the
 * parent's conditions as objects tagged with the bay's color enter or leave. The main collider
 * parks a same-colored car once that count is exactly 2.
 */
using UnityEngine;

public class checkpoint : MonoBehaviour {

	gameController _controller;
	checkpoint _parentCheck;
	public int conditions;

	public ComponentType type;
	public string color = string.Empty;

	void Start () {
		_controller = Camera.main.GetComponent<gameController>();
        if(type == ComponentType.secondaryCollider) {
            _parentCheck = transform.parent.GetComponent<checkpoint>();
        }
	}

    void OnTriggerStay (Collider other) {
        if(type == ComponentType.mainCollider && other.tag == "car" && other.GetComponent<carController>().color == color && conditions == 2) {
            other.GetComponent<carController>().canUse = false;
            other.GetComponent<carController>().carCurrentSpeed = 0;
            other.GetComponent<carController>().parked = true;
            other.GetComponent<Rigidbody>().isKinematic = true;
            _controller.parkedCars += 1;
            // Another car change is scheduled only while the level is undecided and some cars
            // remain unparked.
            if(_controller.levelEnd == false && _controller.levelLose == false && _controller.parkedCars != _controller.cars.Length) {
                _controller.changeCarsTimer = _controller.StartCoroutine(_controller.takeTimerChangeCars());
            }
            // Deactivating the bay stops OnTriggerStay from counting the same car again.
            this.gameObject.SetActive(false);
        }
	}
	void OnTriggerEnter(Collider other) {
		if(type == ComponentType.secondaryCollider && other.tag == color) {
			_parentCheck.conditions += 1;
		}
	}
	void OnTriggerExit(Collider other) {
		if(type == ComponentType.secondaryCollider && other.tag == color) {
			_parentCheck.conditions -= 1;
		}
	}

	public enum ComponentType { mainCollider = 1, secondaryCollider = 2, detector = 3 };

}

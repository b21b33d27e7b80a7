using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// An on-screen steering wheel. Held with pointer button 0 (pressed on the wheel), it turns with the
/// pointer's angle around its centre, clamped to maximumSteeringAngle each way; released, it turns back
/// to 0 at wheelReleasedSpeed degrees a second. steeringWheelUILeft and steeringWheelUIRight only name
/// which hand's wheel it reads.
/// </summary>
public class steeringWheelUI : MonoBehaviour {

	public GameObject wheel;
	public float maximumSteeringAngle = 200f;
	public float wheelReleasedSpeed = 350f;

	private float _wheelAngle;
	private float _pointerAngle;
	private bool _held;
	private bool _pressed;

	void Update () {
		Vector2 centre = wheel.transform.position;
		// Measured clockwise from straight up, so that dragging to the right turns right.
		float pointerAngle = Mathf.Atan2(Input.mousePosition.x - centre.x, Input.mousePosition.y - centre.y) * Mathf.Rad2Deg;

		if(Input.GetMouseButton(0)) {
			if(!_pressed) {
				_held = IsPointerOverWheel();
			} else if(_held) {
				_wheelAngle = Mathf.Clamp(_wheelAngle + Mathf.DeltaAngle(_pointerAngle, pointerAngle), -maximumSteeringAngle, maximumSteeringAngle);
			}
			_pressed = true;
		} else {
			_held = false;
			_pressed = false;
			float back = wheelReleasedSpeed * Time.deltaTime;
			_wheelAngle -= Mathf.Clamp(_wheelAngle, -back, back);
		}
		_pointerAngle = pointerAngle;
		wheel.transform.localEulerAngles = new Vector3(0, 0, -_wheelAngle);
	}

	private bool IsPointerOverWheel() {
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		pointer.position = Input.mousePosition;
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointer, results);
		return results.Exists(r => r.gameObject == wheel);
	}

	public float GetClampedValue() {
		return _wheelAngle / maximumSteeringAngle;
	}
}

using UnityEngine;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
	public MonoPInvokeCallbackAttribute(System.Type type)
	{

	}
}

public class SmoothCamFollow : MonoBehaviour
{ 
	public bool translateFollow;
	[Space(10)]
	public Transform target;            //Цель за которой следить камера
	[Space(10)]
	public float offsetX;
	public float offsetY;
	public float offsetZ;
	[Space(10)]
	public Vector2 m_RotationRange;             // Диапазон углов поворота камеры по X и Y.
	public float m_FollowSpeed = 1.0f;          // Скорость, с которой камера поворачивает и следит.

	private Vector3 m_FollowAngles;         // Текущий угол поворота камеры.
	private Quaternion m_OriginalRotation;  // Оригинальный поворот.
	private Vector3 m_FollowVelocity;       // Текущая скорость слежения.

	public Transform Target
	{
		get { return target; }
	}


	private void Start()
	{
		// Set the original rotation before Follow Target start.
		m_OriginalRotation = transform.localRotation;
		transform.position = new Vector3 (target.position.x + offsetX, target.position.y + offsetY, target.position.z + offsetZ);
	}


	private void FixedUpdate()
	{
		FollowTarget(Time.deltaTime);
	}


	public virtual void SetTarget(Transform newTransform)
	{
		target = newTransform;
	}

	void FollowTarget(float deltaTime)
	{
		// Поворот камеры вокруг Y относительно положения игрока.
		transform.localRotation = m_OriginalRotation;

		var localTarget = transform.InverseTransformPoint(target.position);
		var yAngle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;

		// Clamped to half the range each way, e.g. m_RotationRange.y 60 allows -30 to 30 degrees.
		yAngle = Mathf.Clamp(yAngle, -m_RotationRange.y * 0.5f, m_RotationRange.y * 0.5f);
		transform.localRotation = m_OriginalRotation * Quaternion.Euler(0, yAngle, 0);


		// Поворот камеры вокруг X относительно положения игрока.
		localTarget = transform.InverseTransformPoint(target.position);
		var xAngle = Mathf.Atan2(localTarget.y, localTarget.z) * Mathf.Rad2Deg;

		xAngle = Mathf.Clamp(xAngle, -m_RotationRange.x * 0.5f, m_RotationRange.x * 0.5f);
		// Adding DeltaAngle keeps each target within 180 degrees of the current angle, so damping
		// never turns the long way round.
		var targetAngles = new Vector3(m_FollowAngles.x + Mathf.DeltaAngle(m_FollowAngles.x, xAngle), m_FollowAngles.y + Mathf.DeltaAngle(m_FollowAngles.y, yAngle));

		// Smoothly follow the target
		m_FollowAngles = Vector3.SmoothDamp(m_FollowAngles, targetAngles, ref m_FollowVelocity, m_FollowSpeed);
		// X is negated because a target above the camera has positive local y but needs a negative
		// X rotation.
		transform.localRotation = m_OriginalRotation * Quaternion.Euler(-m_FollowAngles.x, m_FollowAngles.y, 0);

		if (translateFollow) {
			
			// m_FollowSpeed is also the SmoothDamp smooth time, so raising it slows turning but
			// speeds moving; at 1 each step closes 5% of the gap.
			transform.position = new Vector3 (Mathf.Lerp (transform.position.x, target.position.x + offsetX, m_FollowSpeed/20), Mathf.Lerp (transform.position.y, target.position.y + offsetY, m_FollowSpeed/20), Mathf.Lerp (transform.position.z, target.position.z + offsetZ, m_FollowSpeed/20));
		
		}
	
	}


}

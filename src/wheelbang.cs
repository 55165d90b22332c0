/*
 * Places a wheel mesh at its WheelCollider's center and orients it by the steer angle plus an
 * accumulated spin.
 */
using UnityEngine;

public class wheelbang : MonoBehaviour {
	private float rotationValue;
	public WheelCollider CorrespondingCollider; 
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler (rotationValue, CorrespondingCollider.steerAngle, 90);
		// rpm × 360 / 60 = rpm × 6 degrees per second; for example, 100 rpm turns 600 degrees a
		// second.
		rotationValue += CorrespondingCollider.rpm * 6 * Time.deltaTime;
	}
}

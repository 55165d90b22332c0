/*
 * Freezes the rigidbody while GameData.isStop is set. The first frame of a pause saves the
 * velocities and makes the body kinematic, and the first frame after it restores them; hasSave
 * makes each step run once.
 */
using UnityEngine;

public class physicStop : MonoBehaviour {
	private Vector3 saveVelocity;
	private Vector3 saveAngleVelocity;
	private bool hasSave;
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		if (GameData.isStop && hasSave == false) {
			hasSave = true;
			saveVelocity = rigidbody.velocity;
			saveAngleVelocity = rigidbody.angularVelocity;
			rigidbody.isKinematic = true;
		}
		
		if (!GameData.isStop && hasSave) {
			rigidbody.isKinematic = false;
			hasSave = false;
			rigidbody.velocity = saveVelocity;
			rigidbody.angularVelocity = saveAngleVelocity;
		}
		
	}
	void FixUpdate() {
		
	}
}

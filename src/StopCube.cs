/*
 * A trigger that measures how long an object named "Tractor" stays inside. Entering records its
 * root object, and staying adds the fixed timestep to time. Leaving resets time, clears the
 * stage's winOver and stops the car button flash.
 */
using UnityEngine;

public class StopCube : MonoBehaviour {
	public float time;
	
	public GameObject hitObject;
	public StopStage stage;
	void Start() {
		
	}
	
	void Update () {
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "Tractor") {
			hitObject = other.transform.root.gameObject;
		}
	}
	
	void OnTriggerStay(Collider other) {
		if (other.gameObject.name == "Tractor") {
			
			time += Time.fixedDeltaTime;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.gameObject.name == "Tractor") {
			time = 0;
			stage.winOver = false;
			GameMain.GetInstance().ChangeCarButtonFlash(false);
		}
	}
}

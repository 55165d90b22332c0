using UnityEngine;

public class SetPosition : MonoBehaviour {
	public float heightPosition;

	// Use this for initialization
	void Start () {
		// Height is set once at start. x and z are kept.
		transform.position = new Vector3(transform.position.x, heightPosition, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

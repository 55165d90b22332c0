using UnityEngine;

public class CameraConfig : MonoBehaviour {
    
    // Use this for initialization
	void Start () 
    {
        // This forces a fixed width-to-height ratio of about 5:3 whatever the screen's shape.
        camera.aspect = 1.6666f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

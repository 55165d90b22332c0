/*
 * Swings the object's local yaw back and forth between 220 and 300 degrees at speed degrees per
 * second.
 */
using UnityEngine;

public class AutoLan : MonoBehaviour {

    public float speed = 20f;

    //==

    private float angle = 220f;
    private int dir = 1;

    //==

    // Use this for initialization
	void Start () 
    {
        // Integer overload, so the start is a whole degree from 220 to 299.
        this.angle = Random.Range(220, 300);
	}
	
	// Update is called once per frame
	void Update ()
    {
        this.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, angle, 0.0f));

        if(angle < 220f)
        {
            dir = 1;
            angle = 220f;
        }

        if (angle > 300f)
        {
            dir = -1;
            angle = 300f;
        }

        angle += dir * speed * Time.deltaTime;
	}
}

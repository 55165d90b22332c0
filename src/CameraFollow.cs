/*
 * Moves this camera toward a goal at a capped speed while looking at target. The goal is godPoint,
 * pulled in front of any obstacle between target and it, unless moveTarget is set, when
 * wantedPosition written by CameraControl is used.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public GameObject target                = null;
    public GameObject godPoint              = null;
    public int minDistance                  = 0;

    //===

    public Vector3 mCameraPoint;
    public bool moveTarget = false;
    public Vector3 wantedPosition;
    public float changeValue = 1.0f;

	// Use this for initialization
	void Start ()
    {
        this.transform.parent = null;
	}

    //-------------------------------------------------------------------------------

	// Update is called once per frame
	void Update () 
    {
        if(!this.moveTarget)
        {
            this.mCameraPoint = this.godPoint.transform.position;

            RaycastHit hit;

            if (Physics.Linecast(this.target.transform.position, this.mCameraPoint, out hit))
            {
                // Hits within minDistance + 1 of the target are ignored; otherwise the goal sits
                // one unit short of the hit, on the target's side.
                if (Vector3.Distance(target.transform.position, hit.point) > this.minDistance + 1)
                {
                    this.mCameraPoint = hit.point - (hit.point - this.target.transform.position).normalized;
                }
            }
        }
        else
        {
            this.mCameraPoint = this.wantedPosition;
        }

        // The step is changeValue * 10 units per second; within one step it snaps to the goal so
        // it never overshoots.
        if (Vector3.Distance(transform.position, this.mCameraPoint) > this.changeValue * Time.deltaTime * 10.0f)
        {
            transform.Translate((this.mCameraPoint - transform.position).normalized * this.changeValue * Time.deltaTime * 10.0f, Space.World);
        }
        else
        {
            transform.position = this.mCameraPoint;
        }

        this.transform.LookAt(this.target.transform);
	}
}

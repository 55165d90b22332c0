/*
 * Steers a detached camera anchor, godPoint, around this object: it holds the anchor within a
 * leash, turns it to face the object level, and casts lines from the object to mirrored pairs of
 * feeler points to find one-sided obstructions. When one side of a pair is blocked, mode 1 slides
 * the anchor sideways, with the sign set by which side is blocked; other modes instead write
 * moveTarget and wantedPosition on godCamera, which CameraFollow.Update reads.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

    /// <summary>
    /// 1 makes obstructions slide godPoint sideways; any other value hands avoidance to godCamera.
    /// Start sets it to 1.
    /// </summary>
    public int moveMode                         = 0;
    public GameObject target                    = null;
    public GameObject godPoint                  = null;
    /// <summary>
    /// Tested in mirrored pairs, index i against Length - 1 - i; with an odd count the middle point
    /// is never tested.
    /// </summary>
    public GameObject[] points                  = null;
    public bool[] hitInfo                       = null;
    public CameraFollow godCamera               = null;
    public int rotationSpeed                    = 0;
    public float targetHeigh                    = 0.0f;
    public int maxDistance                      = 0;
    public float angle1                         = 0.0f;
    public float angle2                         = 0.0f;

    //==

    public bool inHit                           = false;
    public int hitMoveDirection                 = 0;

    //==

	// Use this for initialization
	void Awake ()
    {
        // Captures the anchor's height above this object while it is still a child, before Start
        // detaches it.
        this.targetHeigh = godPoint.transform.localPosition.y;
	}

    //----------------------------------------------------------------------------------------------

    void Start()
    {
        // Detached so the anchor no longer inherits this object's motion and can trail it in world
        // space.
        this.godPoint.transform.parent = null;
        this.moveMode = 1;
        this.hitInfo = new bool[this.points.Length];

        for (int i = 0; i < this.points.Length; i++)
        {
            if (this.points[i].renderer != null)
            {
                this.points[i].renderer.enabled = false;
            }

            this.hitInfo[i] = false;
        }
    }

    //----------------------------------------------------------------------------------------------

	// Update is called once per frame
	void Update ()
    {
        // The limit is the hypotenuse of maxDistance and targetHeigh: with 4 and 3 it is 5, and
        // the anchor is then put back 4 units away horizontally and 3 units up.
        if (Vector3.Distance(this.transform.position, this.godPoint.transform.position) >
            Vector3.Distance(Vector3.up * this.maxDistance, Vector3.right * this.targetHeigh))

        {

            Vector3 tmpPos = this.godPoint.transform.position;

            tmpPos.y = this.transform.position.y;

            tmpPos = this.transform.position + (tmpPos - this.transform.position).normalized * this.maxDistance;

            tmpPos.y = this.transform.position.y + this.targetHeigh;

            this.godPoint.transform.position = tmpPos;
        }

        // Aims at the point on this object's vertical line at the anchor's own height, so the
        // anchor faces it level and its right axis stays horizontal for Rotation.
        this.godPoint.transform.LookAt(this.transform.position + Vector3.up * (this.godPoint.transform.position.y - this.transform.position.y));

        for (int tmp = 0; tmp < this.points.Length / 2; tmp++)
        {
            RaycastHit hit;

            // hitInfo[tmp] is refreshed first so the mirrored test below compares both sides from
            // the same frame.
            if(Physics.Linecast(this.transform.position, this.points[tmp].transform.position, out hit))
            {
                this.hitInfo[tmp] = true;
            }
            else
            {
                this.hitInfo[tmp] = false;
            }

            if (Physics.Linecast(this.transform.position, points[this.points.Length - 1 - tmp].transform.position, out hit))
            {
                this.hitInfo[this.points.Length - 1 - tmp] = true;

                if(!this.hitInfo[tmp])
                {
                    if (this.moveMode == 1)
                    {
                        this.Rotation(-1.0f);
                    }
                    else
                    {
                        // Only pair 0 sets a destination, and only when none is pending, so the
                        // point 2 units from the hit toward godCamera.target is not recomputed
                        // every frame.
                        if(!this.godCamera.moveTarget && tmp == 0)
                        {
                            this.godCamera.moveTarget = true;

                            this.godCamera.wantedPosition = hit.point - (hit.point - godCamera.target.transform.position).normalized * 2f;
                        }
                    }
                }
                else
                {
                    // Both sides blocked, or both clear below, cancel any pending move, so a later
                    // pair can clear one set by pair 0 in the same frame.
                    this.godCamera.moveTarget = false;
                }
            }
            else
            {
                if (this.hitInfo[tmp])
                {
                    if (this.moveMode == 1)
                    {
                        this.Rotation(1.0f);
                    }
                    else
                    {
                        if(!this.godCamera.moveTarget && tmp == 0)
                        {
                            this.godCamera.moveTarget = true;

                            this.godCamera.wantedPosition = hit.point - (hit.point - godCamera.target.transform.position).normalized * 2f;
                        }
                    }
                }
                else
                {
                    this.godCamera.moveTarget = false;
                }

                this.hitInfo[this.points.Length - 1 - tmp] = false;
            }
        }
	}

    //----------------------------------------------------------------------------------------------

    public void Rotation(float direction)
    {
        // Moves along the anchor's own right axis; at rotationSpeed 90 and a 0.02 s frame that is
        // 1.8 units, and the leash check pulls it back if this leaves it too far.
        this.godPoint.transform.Translate(Vector3.right * this.rotationSpeed * direction * Time.deltaTime);
    }

    //----------------------------------------------------------------------------------------------

    public void SetEnable(bool flagValue)
    {
        // Turns the following camera's Camera component on or off; the anchor logic above keeps
        // running.
        this.godCamera.camera.enabled = flagValue;
    }
}

/*
 * A parking zone marked by two StopCube triggers. Awake drops it onto the surface below, registers
 * it as the static get-on or get-off area for transport stages, and records whether it rests on a
 * tractor. Once both cubes have held the tractor for over a second and both hits face along the
 * zone within 20 degrees either way, it sets winOver and flashes the car button. It may then win
 * the game or enable the parking area.
 */
using UnityEngine;

public class StopStage : MonoBehaviour {
	public StopCube cube1;
	public StopCube cube2;
	public bool isGetOnArea = true;
	public bool isTransportCar;
	public static StopStage getOnArea;
    public static StopStage getOffArea;
	public bool isShowCube;
	public bool winOver;
    private string notice;
    public float mangle1;
    public float mangle2;
    public bool instantwin;
    public bool inCarriage;
	// Use this for initialization
	void Awake() {
		if (isTransportCar) {
            if (isGetOnArea)
            {
                getOnArea = this;
            }
            else {
                getOffArea = this;
            }

		}
		RaycastHit hitInfo; 
		// This casts 10 units down and lifts the zone 0.15 above the hit; if nothing is hit, the
		// zone stays where it was placed.
		if (Physics.Linecast(transform.position, transform.position + Vector3.down * 10, out hitInfo)) {
			transform.position = hitInfo.point + Vector3.up * 0.15f;
			if (hitInfo.collider.transform.root.gameObject.tag.Equals("Tractor")) {
				inCarriage = true;
			}
		}
	}
	
	void Start () {
		if (!isShowCube) {
			cube2.renderer.enabled = false;
			cube1.renderer.enabled = false;
		}
        if (inCarriage)
        {
            transform.parent = CarriageControl.GetInstance().transform;
        }
	}
	
	// Update is called once per frame
	void Update () {
		if (winOver == false && !GameData.isGameOver) {
			if (cube1.time > 1 && cube2.time > 1) {
                Debug.Log("win over now");
                mangle1 = Vector3.Angle(transform.forward, cube1.hitObject.transform.forward);
                mangle2 = Vector3.Angle(transform.forward, cube2.hitObject.transform.forward);
                // Vector3.Angle is already 0 to 180, so Repeat only folds 180 to 0. The test
                // accepts facing forward or backward; for example, 165 passes because |165-180| =
                // 15.
                mangle1 = Mathf.Repeat(mangle1, 180);
                mangle2 = Mathf.Repeat(mangle2, 180);
                if ((mangle1 < 20 || Mathf.Abs(mangle1 -180) < 20) && (mangle2 < 20 || Mathf.Abs(mangle2 -180) < 20))
                {
                    Debug.Log("win over sec now");
                    winOver = true;
                    GameMain.GetInstance().ChangeCarButtonFlash(true);
                    if (isTransportCar) {
                        if (instantwin)
                        {
                            GameMain.GetInstance().SetGameWin();
                        }
                        else if (isGetOnArea == false)
                        {
                            GameMain.GetInstance().SetCarParkingAreaActive(true);
                        }
                    }
                 }
            }
        }
	}
}

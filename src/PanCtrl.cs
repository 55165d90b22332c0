/*
 * Turns a UI sprite like a wheel. A touch that begins on its collider grabs it, and while it is
 * held, each frame's change in the touch's angle around the sprite's screen-space center is added
 * to angle, clamped to ±360 degrees. On release the sprite dims to 0.6 alpha and angle drifts back
 * toward zero at backSpeed degrees per second.
 */
using UnityEngine;

public class PanCtrl : MonoBehaviour {
	public float angle;
	private float nowAngle;
	private Vector2 panCenter;
	private Vector2 cPoint;
	private Vector2 sPoint;
	public Camera UIcamera;
	private bool isTouch;
	private int fId;
	public float backSpeed = 50;
	private Touch nowTouch;
	private tk2dSprite sprite;
	
	private int fint = -1;
	void Start () {
		
		// The center is computed once, so moving the object or the camera later leaves panCenter
		// unchanged.
		Vector3 v3p = UIcamera.WorldToScreenPoint(transform.position);
		panCenter.Set(v3p.x,v3p.y);
		
		sprite = GetComponent<tk2dSprite>();
		sprite.color = new Color(1,1,1,0.6f);
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hitInfo;
		bool hit = false;
		// Only a touch in its Began phase that hits the collider starts a grab; the later loops
		// match on its fingerId, not on its index.
		if (!isTouch)
		{
			for (int i = 0; i < Input.touchCount; i ++)
			{
				Touch nTouch = Input.GetTouch(i);
				Ray ray = UIcamera.ScreenPointToRay(nTouch.position);
				hit = collider.Raycast(ray, out hitInfo, 100000000);
				
				if (hit && nTouch.phase == TouchPhase.Began)
				{
					isTouch = true;
					sprite.color = new Color(1,1,1,1);
					fId = nTouch.fingerId;
					nowTouch = nTouch;
					fint = i;
					cPoint.Set(nowTouch.position.x,nowTouch.position.y);
					cPoint -= panCenter;
					sPoint = cPoint;
					break;
				}
			}
		}else
		{
			for (int i = 0; i < Input.touchCount; i ++)
			{
				Touch nTouch = Input.GetTouch(i);
				if (nTouch.phase == TouchPhase.Ended && nTouch.fingerId == fId)
				{
					
					isTouch = false;
					sprite.color = new Color(1,1,1,0.6f);
					break;
				}
			}
		}
		
		if (isTouch)
		{
			foreach (Touch nTouch in Input.touches)
			{
				if (nTouch.fingerId == fId)
				{
					cPoint = nTouch.position;
				}
			}
			
			// sPoint holds the previous frame's offset, so nowAngle is only this frame's
			// increment.
			cPoint -= panCenter;
			int sign;
			// Vector2.Angle has no sign, so the direction comes from the cross product's two
			// terms. From (1,0) to (1,1) gives 1 > 0, so +45.
			float anticlockwise = sPoint.x * cPoint.y;
			float clockwise = sPoint.y * cPoint.x;
			if (anticlockwise > clockwise)
			{
				sign = 1;
			}else
			{
				sign = -1;
			}
			nowAngle = sign * Vector2.Angle(cPoint, sPoint);
			
			
			angle += nowAngle;
			nowAngle = 0;
			
			sPoint = cPoint;
			
			if (angle > 360)angle = 360;
			if (angle < -360)angle = -360;
			
			transform.rotation = Quaternion.Euler(new Vector3(0,0,angle));
		}else
		{
			// Ceil makes the return stop once angle lies in (-1, 0]. For example, at -0.4 Ceil
			// gives 0 and neither branch runs, while at 0.4 it gives 1 and angle is still reduced.
			if (Mathf.Ceil(angle) > 0)
			{
				angle -= backSpeed * Time.deltaTime;
			}
			if (Mathf.Ceil(angle) < 0)
			{
				angle += backSpeed * Time.deltaTime;
			}
			
			transform.rotation = Quaternion.Euler(new Vector3(0,0,angle));
		}
	}
}

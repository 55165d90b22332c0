/*
 * Runs the level-select carousel: level buttons sit on a ring under pagesParent, which turns about
 * y. Dragging rotates the ring directly. On release, a quick flick jumps five levels, and anything
 * else springs to the nearest level with iTween. Each frame the buttons are turned to face the
 * main camera.
 */
using UnityEngine;

public class ChooseLevelControl : MonoBehaviour
{
	public static ChooseLevelControl GetInstance()
	{
		return ChooseLevelControl.instance;
	}

	private void Start()
	{
		this.b_Goback.OnClick += GameData.LoadStartSurface;
		this.b_moregames.OnClick += GameData.MoreGames;
		ChooseLevelControl.instance = this;
		Camera.main.audio.mute = !GameData.isOnBgm;
		Camera.main.audio.volume = GameData.bgmValue;
		if (GameData.isOnBgm)
		{
			Camera.main.audio.Play();
		}
		this.currentPage = 0;
		this.FreshPagesParentRotation();
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Application.LoadLevel("StartSurface");
		}
		for (int i = 0; i < this.levelButtons.Length; i++)
		{
			// Each button's forward is set pointing away from the main camera, which keeps it
			// facing the viewer as the ring turns.
			this.levelButtons[i].transform.forward = -(Camera.main.gameObject.transform.position - this.levelButtons[i].transform.position).normalized;
		}
		if (Input.GetMouseButtonDown(0))
		{
			// The drag start is stored in UI-camera world space, together with the ring's yaw at
			// touch-down.
			this.begin = this.UICamera.ScreenToWorldPoint(Input.mousePosition);
			this.tempPos = Vector3.zero;
			this.tempPos.y = Mathf.Repeat(this.pagesParent.transform.rotation.eulerAngles.y, 360f);
			this.isTouch = true;
			this.deltaTime = 0f;
		}
		this.interval = Mathf.Repeat(this.pagesParent.transform.rotation.eulerAngles.y, 360f);
		if (this.isTouch)
		{
			iTween.Stop(this.pagesParent);
			// Every world unit dragged turns the ring 2 degrees, with a rightward drag lowering
			// the yaw. The iTween is stopped so it does not fight the finger.
			this.pagesParent.transform.eulerAngles = new Vector3(0f, this.tempPos.y - (this.UICamera.ScreenToWorldPoint(Input.mousePosition).x - this.begin.x) * 2f, 0f);
			this.currentPage = this.GetCurrentPage();
			this.deltaTime += Time.deltaTime;
		}
		if (Input.GetMouseButtonUp(0))
		{
			this.isTouch = false;
			Debug.Log(this.deltaTime.ToString() + "  " + (this.UICamera.ScreenToWorldPoint(Input.mousePosition).x - this.begin.x));
			// A release within 0.3 s after moving more than 0.5 units counts as a flick. Right
			// goes back five levels and left goes forward five, and everything else snaps back.
			if (this.deltaTime <= 0.3f)
			{
				float drag = this.UICamera.ScreenToWorldPoint(Input.mousePosition).x - this.begin.x;
				if (drag > 0.5f)
				{
					this.PrePage();
				}
				else if (drag < -0.5f)
				{
					this.NextPage();
				}
				else
				{
					this.FreshPagesParentRotation();
				}
			}
			else
			{
				this.FreshPagesParentRotation();
			}
		}
	}

	private void NextPage()
	{
		Debug.Log(" Next Page");
		this.currentPage += 5;
		// Wraps over maxIndex + 1 levels: with 20 levels, page 17 + 5 = 22 becomes 2. In PrePage,
		// 2 - 5 = -3 becomes 17.
		this.currentPage = (this.currentPage + (this.maxIndex + 1)) % (this.maxIndex + 1);
		this.FreshPagesParentRotation();
	}

	private void FreshPagesParentRotation()
	{
		if (this.pagesParent.GetComponent<iTween>() != null)
		{
			iTween.Stop(this.pagesParent);
		}
		// Page 3 at 18 degrees per page rotates the ring to 54 degrees over 1.2 s.
		iTween.RotateTo(this.pagesParent, new Vector3(0f, this.pageInterval * this.currentPage, 0f), 1.2f);
	}

	private void PrePage()
	{
		Debug.Log(" Pre Page");
		this.currentPage -= 5;
		this.currentPage = (this.currentPage + (this.maxIndex + 1)) % (this.maxIndex + 1);
		this.FreshPagesParentRotation();
	}

	/// <summary>
	/// Rounds the ring's yaw to the nearest page. At 50 degrees, the floor is page 2 (36 degrees)
	/// and 50 &gt; 45, so the result is 3. At 355 degrees the count reaches 20, past maxIndex, so
	/// it wraps to 0.
	/// </summary>
	private int GetCurrentPage()
	{
		float angle = Mathf.Repeat(this.pagesParent.transform.rotation.eulerAngles.y, 360f);
		float pageAngle = this.pageInterval * (int)(angle / this.pageInterval);
		int result = (int)(angle / this.pageInterval);
		if (angle > pageAngle + this.pageInterval / 2f)
		{
			result++;
		}
		if (result > this.maxIndex)
		{
			result = 0;
		}
		return result;
	}

	private void OnGUI()
	{
	}

	public void SetLayout()
	{
		this.pagesParent.transform.position = Vector3.zero;
		this.pagesParent.transform.rotation = Quaternion.Euler(Vector3.zero);
		// Lays out buttons pageInterval degrees apart on a ring of radius, starting two intervals
		// back.
		this.pagesParent.transform.Rotate(new Vector3(0f, this.pageInterval * -2f, 0f));
		for (int i = 0; i < this.levelButtons.Length; i++)
		{
			// Every button is dropped at the same world point in front of the origin, then the
			// parent turns one interval, so the buttons end up spread around the ring.
			this.levelButtons[i].transform.position = -Vector3.forward * this.radius;
			this.levelButtons[i].transform.rotation = Quaternion.Euler(Vector3.zero);
			this.levelButtons[i].transform.parent = this.pagesParent.transform;
			this.pagesParent.transform.Rotate(new Vector3(0f, this.pageInterval, 0f));
		}
		this.pagesParent.transform.rotation = Quaternion.Euler(Vector3.zero);
		for (int i = 0; i < this.levelButtons.Length; i++)
		{
			this.levelButtons[i].transform.forward = -(Camera.main.gameObject.transform.position - this.levelButtons[i].transform.position).normalized;
		}
	}

	public GameObject pagesParent;

	public int currentPage;

	public float pageInterval = 18f;

	public float radius = 5f;

	public float interval;

	private Vector3 begin;

	private Vector3 tempPos;

	private float deltaTime = 0.05f;

	private bool isTouch;

	public int maxIndex = 19;

	public LevelButtonControl[] levelButtons;

	public tk2dUIItem b_Goback;

	public tk2dUIItem b_moregames;

	public Vector3 tempPosition;

	public Camera UICamera;

	private static ChooseLevelControl instance;
}

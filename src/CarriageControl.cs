/*
 * Controls the carriage that carries a loaded car, through a door that swings about its local x
 * axis. OpenDoor or CloseDoor sets a target angle and a direction, and Update turns the door until
 * it is within a step of the target. At that point EndOpenDoor or EndCloseDoor hands control on.
 * Opening powers off the transport car and starts GameMain's carTarget, which reads this
 * carriage's path and walk camera through the singleton.
 */
using UnityEngine;

public class CarriageControl : MonoBehaviour
{
	public static CarriageControl GetInstance()
	{
		return CarriageControl.instance;
	}

	private void Awake()
	{
		CarriageControl.instance = this;
	}

	private void Start()
	{
		this.walkCamera.enabled = false;
		this.centerOfMass = base.rigidbody.centerOfMass;
		this.centerOfMass.y = -1f;
		base.rigidbody.centerOfMass = this.centerOfMass;
		base.transform.parent = null;
		// The door always begins at 180 degrees about x, whatever CloseStateRotation and
		// OpenStateRotation hold.
		this.wantedRotation = new Vector3(180f, 0f, 0f);
		this.currentRotation = this.wantedRotation;
		if (this.path.Length > 1)
		{
			for (int i = 0; i < this.path.Length - 1; i++)
			{
				this.path[i].transform.forward = (this.path[i + 1].transform.position - this.path[i].transform.position).normalized;
				this.path[i].renderer.enabled = false;
			}
			this.path[this.path.Length - 1].renderer.enabled = false;
		}
		this.carriageDoor.transform.localRotation = Quaternion.Euler(this.currentRotation);
	}

	private void Update()
	{
		// Paused, lost or won games silence the door and freeze it where it is.
		if (GameData.isStop || GameData.isGameOver || GameData.isWin)
		{
			this.carriageDoor.audio.Stop();
		}
		else
		{
			if (this.doorAction != 0)
			{
				if (!this.carriageDoor.audio.isPlaying)
				{
					this.PlayDoorEffect();
				}
				// The door snaps when within two frames' travel. At speed 90 and 0.02 s frames,
				// that is 3.6 degrees. A doorAction of -1 raises the x angle and +1 lowers it.
				if (Mathf.Abs(this.currentRotation.x - this.wantedRotation.x) < this.rotationSpeed * Time.deltaTime * 2f)
				{
					this.currentRotation.x = this.wantedRotation.x;
					if (this.doorAction == -1)
					{
						this.EndCloseDoor();
					}
					else
					{
						this.EndOpenDoor();
					}
					this.doorAction = 0;
					this.StopDoorEffect();
				}
				else
				{
					this.currentRotation.x -= this.rotationSpeed * Time.deltaTime * this.doorAction;
				}
				this.carriageDoor.transform.localRotation = Quaternion.Euler(this.currentRotation);
			}
		}
	}

	public void CloseDoor()
	{
		this.doorAction = -1;
		this.wantedRotation = this.CloseStateRotation;
		this.centerOfMass = base.rigidbody.centerOfMass;
		this.centerOfMass.y = -1f;
		base.rigidbody.centerOfMass = this.centerOfMass;
	}

	public void EndCloseDoor()
	{
		this.centerOfMass = base.rigidbody.centerOfMass;
		this.centerOfMass.y = -1f;
		base.rigidbody.centerOfMass = this.centerOfMass;
		GameMain.GetInstance().inLoadingCar = false;
		StopStage.getOnArea.gameObject.SetActive(false);
	}

	public void OpenDoor()
	{
		this.doorAction = 1;
		this.wantedRotation = this.OpenStateRotation;
	}

	/// <summary>
	/// The transport car is powered off before the target car starts, so its menu is hidden before
	/// the next car's walk begins.
	/// </summary>
	public void EndOpenDoor()
	{
		Car.GetInstance().PowerOff();
		GameMain.GetInstance().carTarget.StartUp();
	}

	public void PlayDoorEffect()
	{
		this.carriageDoor.audio.mute = !GameData.isOnSound;
		this.carriageDoor.audio.volume = GameData.soundValue;
		this.carriageDoor.audio.Play();
	}

	public void StopDoorEffect()
	{
		this.carriageDoor.audio.Stop();
	}

	public GameObject carriageDoor;

	public int doorAction;

	public float rotationSpeed;

	public Vector3 wantedRotation;

	public Vector3 currentRotation;

	public Vector3 CloseStateRotation;

	public Vector3 OpenStateRotation;

	public Vector3 centerOfMass;

	public GameObject[] path;

	public Camera walkCamera;

	private static CarriageControl instance = null;
}

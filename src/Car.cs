/*
 * Drives one vehicle through WheelColliders and runs the driver's walk to it before driving
 * starts. Input handlers set motor torque and a brake level, and Update turns these into wheel
 * brakes, engine sound, light sprites and exhaust particles each frame. StartUp walks the driver
 * model along the path waypoints. When the walk ends, a door sound, then a start-up sound, then
 * the car menu follow. PowerOff makes the body kinematic and hides the menu, and a non-transport
 * car inside the carriage is parented to CarriageControl so it rides along. Game-wide flags and
 * sound settings are read from and written to GameData statics.
 */
using System.Collections;
using UnityEngine;

public class Car : MonoBehaviour
{
	/// <summary>
	/// Returns the transport car registered in Awake, or null if no car with isTransportCar has
	/// woken.
	/// </summary>
	public static Car GetInstance()
	{
		return Car.instance;
	}

	private void Awake()
	{
		// Only the transport car registers itself, so CarriageControl.EndOpenDoor powers off this
		// car and not the loaded one.
		if (this.isTransportCar)
		{
			Car.instance = this;
		}
		this.fistCamera.gameObject.SetActive(false);
		// Detaching from any scene parent lets the rigidbody move on its own until PowerOff
		// parents it to the carriage.
		base.transform.parent = null;
	}

	private void Start()
	{
		GameData.totalhitted = 0.0f;
		this.godCamera.godPoint = this.godPoint;
		this.godCamera.changeValue = 5f;
		this.godCamera.enabled = true;
		this.fistCamera.enabled = false;
		this.walkCamera.enabled = false;
		// Each waypoint but the last is aimed at the next one; Update uses the previous waypoint's
		// facing as the driver's heading. The last waypoint has no successor, so it is only
		// hidden.
		if (this.path.Length > 1)
		{
			for (int i = 0; i < this.path.Length - 1; i++)
			{
				this.path[i].transform.forward = (this.path[i + 1].transform.position - this.path[i].transform.position).normalized;
				this.path[i].renderer.enabled = false;
			}
			this.path[this.path.Length - 1].renderer.enabled = false;
		}
		this.driver.SetActive(false);
		// The lowered centre of mass (y = -1) is kept in a field so StartUp can restore it when
		// the car leaves the carriage.
		this.centerOfMass = base.rigidbody.centerOfMass;
		this.centerOfMass.y = -1f;
		base.rigidbody.centerOfMass = this.centerOfMass;
		if (this.isTransportCar)
		{
			this.TierodButton = GameMain.GetInstance().TierodButton;
			this.pan = GameMain.GetInstance().pan;
			this.StartUp();
		}
		else
		{
			this.TierodButton = GameMain.GetInstance().TierodButton2;
			this.pan = GameMain.GetInstance().pan2;
			// A non-transport car that starts above something whose root is tagged "Tractor"
			// (within 10 units below) counts as loaded and is powered off at once.
			RaycastHit raycastHit;
			if (Physics.Linecast(base.transform.position, base.transform.position + Vector3.down * 10f, out raycastHit) && raycastHit.collider.transform.root.gameObject.tag.Equals("Tractor"))
			{
				this.inCarrige = true;
				this.PowerOff();
			}
			this.godCameraControl.SetEnable(false);
		}
		// Driving starts at the normal brake level. Update applies it whenever no motor torque is
		// set, so a released car holds still.
		this.nowCarBreakToque = this.nomalCarToque;
		this.motoSound.volume = 0f;
		base.rigidbody.centerOfMass = new Vector3(base.rigidbody.centerOfMass.x, -1f, base.rigidbody.centerOfMass.z);
		if (this.rightLight != null)
		{
			this.rightLight.renderer.enabled = false;
			this.leftLight.renderer.enabled = false;
		}
	}

	private void Update()
	{
		if (this.inWalking)
		{
			// The driver reaches a waypoint once within minDistance (0.1). It then advances, and
			// after the last waypoint the walk ends.
			if (Vector3.Distance(this.driver.transform.position, this.path[this.currentTargetIndex].transform.position) < this.minDistance)
			{
				if (this.currentTargetIndex == this.path.Length - 1)
				{
					this.inWalking = false;
					this.driver.SetActive(false);
					this.walkCamera.enabled = false;
					// Passing the current state restores whichever view was active before the
					// walk; StartUp only turned off the god camera's rendering.
					this.SetView(this.godCamera.enabled);
					if (GameData.isOnSound)
					{
						this.doorSound.volume = GameData.soundValue;
						this.doorSound.Play();
						// The start-up sound waits half the door clip, and ShowMenu waits half the
						// start-up clip. For a 2 s door clip and a 3 s start clip, the menu
						// appears 2.5 s after the walk ends.
						base.StartCoroutine(this.playStartSound(this.doorSound.clip.length / 2f));
					}
					else
					{
						base.StartCoroutine(this.ShowMenu(0f));
					}
				}
				else
				{
					this.currentTargetIndex++;
				}
			}
			else
			{
				this.driver.transform.position = GameData.MoveTowards(this.driver.transform.position, this.path[this.currentTargetIndex].transform.position, this.walkSpeed * Time.deltaTime);
				// The heading comes from waypoint currentTargetIndex - 1. This is valid because
				// StartUp sets the index to 1, and only the yaw is turned, at up to 60 degrees per
				// second.
				this.driver.transform.rotation = Quaternion.Euler(GameData.MoveTowardsAngle(this.driver.transform.rotation.eulerAngles, this.path[this.currentTargetIndex - 1].transform.rotation.eulerAngles, 60f * Time.deltaTime));
			}
		}
		// The light sprites come on with the brake, since only brakeCarToque (50) exceeds 30 and
		// the normal 15 does not. While motor torque is positive and the front-left wheel steers
		// past 5 degrees either way, only the sprite on the turning side stays on.
		if (this.leftLight != null)
		{
			if (this.nowCarBreakToque > 30f)
			{
				this.leftLight.renderer.enabled = true;
				this.rightLight.renderer.enabled = true;
			}
			else
			{
				this.leftLight.renderer.enabled = false;
				this.rightLight.renderer.enabled = false;
			}
			if (this.wfl.motorTorque > 0f)
			{
				if (this.wfl.steerAngle > 5f)
				{
					this.rightLight.renderer.enabled = true;
					this.leftLight.renderer.enabled = false;
				}
				if (this.wfl.steerAngle < -5f)
				{
					this.rightLight.renderer.enabled = false;
					this.leftLight.renderer.enabled = true;
				}
			}
		}
		// Zero motor torque on the first back-left wheel means the gas is released. All wheels
		// then get the current brake torque, and the engine sound fades by 0.01 per frame, not
		// scaled by time, until it stops. The index needs wbl to hold at least one wheel.
		if (this.wbl[0].motorTorque == 0f)
		{
			this.wfl.brakeTorque = this.nowCarBreakToque;
			this.wfr.brakeTorque = this.nowCarBreakToque;
			for (int i = 0; i < this.wbl.Length; i++)
			{
				this.wbl[i].brakeTorque = this.nowCarBreakToque;
			}
			for (int i = 0; i < this.wbr.Length; i++)
			{
				this.wbr[i].brakeTorque = this.nowCarBreakToque;
			}
			if (this.motoSound.pitch > 0.75f)
			{
				this.motoSound.pitch -= 0.01f;
			}
			if (this.motoSound.volume > 0.01f)
			{
				this.motoSound.volume -= 0.01f;
			}
			else
			{
				this.motoSound.volume = 0f;
				this.isMotoSoundPlaying = false;
				this.motoSound.Stop();
			}
		}
		else
		{
			this.wfl.brakeTorque = 0f;
			this.wfr.brakeTorque = 0f;
			for (int i = 0; i < this.wbl.Length; i++)
			{
				this.wbl[i].brakeTorque = 0f;
			}
			for (int i = 0; i < this.wbr.Length; i++)
			{
				this.wbr[i].brakeTorque = 0f;
			}
			// With gas held, brakes are released, pitch climbs 0.01 per frame to just above 1.25,
			// and volume climbs toward GameData.soundValue.
			if (this.motoSound.pitch <= 1.25f)
			{
				this.motoSound.pitch += 0.01f;
			}
			if (this.motoSound.volume < GameData.soundValue)
			{
				this.motoSound.volume += 0.01f;
			}
		}
		// Dropping below y = -1 ends the game through the shared flag.
		if (base.transform.position.y < -1f)
		{
			GameData.isGameOver = true;
		}
		// Exhaust emission grows with speed: at 10 units/s, maxEmission is 40 + 50 = 90. Smoke
		// rises at 1.5 + 10/5 = 3.5 for the transport car and at 10/10 = 1 for others.
		if (GameData.isStop || !this.inDriving)
		{
			for (int i = 0; i < this.firesSmokes.Length; i++)
			{
				this.firesSmokes[i].emit = false;
			}
		}
		else
		{
			for (int i = 0; i < this.firesSmokes.Length; i++)
			{
				this.firesSmokes[i].emit = true;
				this.firesSmokes[i].maxEmission = 40f + base.rigidbody.velocity.magnitude * 5f;
				if (this.isTransportCar)
				{
					this.firesSmokes[i].localVelocity = Vector3.up * (1.5f + base.rigidbody.velocity.magnitude / 5f);
				}
				else
				{
					this.firesSmokes[i].localVelocity = Vector3.up * (base.rigidbody.velocity.magnitude / 10f);
				}
			}
		}
	}

	public void ChangeView()
	{
		this.SetView(!this.godCamera.enabled);
	}

	/// <summary>
	/// False switches to the first-person camera. True re-enables god-camera rendering, which
	/// StartUp switched off, and moves it to godCameraControl's godPoint.
	/// </summary>
	public void SetView(bool godView)
	{
		if (!godView)
		{
			this.godCamera.enabled = false;
			this.fistCamera.enabled = true;
			this.fistCamera.gameObject.SetActive(true);
			this.godCamera.gameObject.SetActive(false);
		}
		else
		{
			this.godCamera.enabled = true;
			this.godCamera.camera.enabled = true;
			this.godCamera.transform.position = this.godCameraControl.godPoint.transform.position;
			this.fistCamera.enabled = false;
			this.fistCamera.gameObject.SetActive(false);
			this.godCamera.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The integer direction scales maxMoto, so 1 gives +10 torque and -1 gives -10 on every wheel.
	/// Any nonzero torque makes Update release the brakes. The engine sound starts only if Update
	/// has not yet marked it playing.
	/// </summary>
	public void OnGasDown(int direction)
	{
		this.wfl.motorTorque = direction * this.maxMoto;
		this.wfr.motorTorque = direction * this.maxMoto;
		for (int i = 0; i < this.wbl.Length; i++)
		{
			this.wbl[i].motorTorque = direction * this.maxMoto;
		}
		for (int i = 0; i < this.wbr.Length; i++)
		{
			this.wbr[i].motorTorque = direction * this.maxMoto;
		}
		if (!this.isMotoSoundPlaying)
		{
			this.motoSound.Play();
			this.isMotoSoundPlaying = true;
		}
	}

	/// <summary>
	/// Zero torque on every wheel makes the next Update apply nowCarBreakToque and begin fading the
	/// engine sound.
	/// </summary>
	public void OnGasUp()
	{
		this.wfl.motorTorque = 0f;
		this.wfr.motorTorque = 0f;
		for (int i = 0; i < this.wbl.Length; i++)
		{
			this.wbl[i].motorTorque = 0f;
		}
		for (int i = 0; i < this.wbr.Length; i++)
		{
			this.wbr[i].motorTorque = 0f;
		}
	}

	/// <summary>
	/// The raised brake torque only reaches the wheels while no motor torque is set, but it lights
	/// the light sprites at once.
	/// </summary>
	public void OnBreakDown()
	{
		this.nowCarBreakToque = this.breakCarToque;
	}

	public void OnBreakUp()
	{
		this.nowCarBreakToque = this.nomalCarToque;
	}

	/// <summary>
	/// Turning is forwarded to the camera controller only while the god camera is active.
	/// </summary>
	public void Rotation(float direction)
	{
		if (this.godCamera.enabled)
		{
			this.godCameraControl.Rotation(direction);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Only a non-transport car tracks the carriage trigger by its exact object name. A
		// "Danger" trigger ends the game for either car and plays that trigger's own audio.
		if (!this.isTransportCar && other.isTrigger && other.gameObject.name.Equals("CarriageTrigger"))
		{
			this.inCarrige = true;
		}
		if (other.isTrigger && other.tag.Equals("Danger"))
		{
			GameData.isGameOver = true;
			if (GameData.isOnSound)
			{
				other.audio.volume = GameData.soundValue;
				other.audio.Play();
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (!this.isTransportCar && other.isTrigger && other.gameObject.name.Equals("CarriageTrigger"))
		{
			this.inCarrige = false;
		}
	}

	/// <summary>
	/// Reverses PowerOff: a car leaving the carriage is unparented and gets gravity back, and the
	/// saved centre of mass is restored. The driver then appears at waypoint 0 and walks toward
	/// waypoint 1.
	/// </summary>
	public void StartUp()
	{
		this.inDriving = true;
		this.godCameraControl.SetEnable(true);
		if (!this.isTransportCar)
		{
			if (this.inCarrige)
			{
				base.transform.parent = null;
				base.rigidbody.useGravity = true;
			}
			base.rigidbody.centerOfMass = this.centerOfMass;
		}
		base.rigidbody.isKinematic = false;
		base.gameObject.GetComponent<physicStop>().enabled = true;
		this.inWalking = true;
		this.driver.SetActive(true);
		this.currentTargetIndex = 1;
		// A car in the carriage takes the carriage's path and walk camera, and the assignment
		// stays for later StartUp calls.
		if (this.inCarrige)
		{
			this.path = CarriageControl.GetInstance().path;
			this.walkCamera = CarriageControl.GetInstance().walkCamera;
		}
		this.driver.transform.position = this.path[0].transform.position;
		this.driver.transform.rotation = this.path[0].transform.rotation;
		this.walkCamera.enabled = true;
		this.walkCamera.gameObject.SetActive(true);
		// Only the god camera's rendering is turned off here; its component stays enabled, which
		// is what the walk's end passes to SetView.
		this.godCamera.camera.enabled = false;
		this.fistCamera.gameObject.SetActive(false);
	}

	public void PowerOff()
	{
		this.inDriving = false;
		base.rigidbody.isKinematic = true;
		if (this.isTransportCar)
		{
			GameMain.GetInstance().carTransporterMenu.SetActive(false);
		}
		else
		{
			GameMain.GetInstance().carMenu.SetActive(false);
		}
		this.godCameraControl.SetEnable(false);
		this.fistCamera.gameObject.SetActive(false);
		// A loaded car stops using gravity, becomes a child of the carriage and is lifted 0.2
		// units in world space before its physicStop component is disabled.
		if (!this.isTransportCar && this.inCarrige)
		{
			base.rigidbody.useGravity = false;
			base.transform.parent = CarriageControl.GetInstance().transform;
			base.transform.Translate(Vector3.up * 0.2f, Space.World);
		}
		base.gameObject.GetComponent<physicStop>().enabled = false;
	}

	/// <summary>
	/// Coroutine run after the walk's door sound; it chains ShowMenu so the menu opens half-way
	/// through the start-up clip.
	/// </summary>
	public IEnumerator playStartSound(float needTime)
	{
		yield return new WaitForSeconds(needTime);
		this.startUpSound.mute = !GameData.isOnSound;
		this.startUpSound.volume = GameData.soundValue;
		this.startUpSound.Play();
		base.StartCoroutine(this.ShowMenu(this.startUpSound.clip.length / 2f));
	}

	public IEnumerator ShowMenu(float needTime)
	{
		yield return new WaitForSeconds(needTime);
		if (this.isTransportCar)
		{
			GameMain.GetInstance().carTransporterMenu.SetActive(true);
		}
		else
		{
			GameMain.GetInstance().carMenu.SetActive(true);
		}
	}

	/// <summary>
	/// Drops each waypoint onto whatever lies under it. The cast runs from 10 units above to 50
	/// below, and the point is placed 0.15 above the hit. A waypoint with nothing under it keeps
	/// its place, and paths of one waypoint are left alone.
	/// </summary>
	public void SetPathPosition()
	{
		if (this.path.Length > 1)
		{
			for (int i = 0; i < this.path.Length; i++)
			{
				RaycastHit raycastHit;
				if (Physics.Linecast(this.path[i].transform.position + Vector3.up * 10f, this.path[i].transform.position + Vector3.down * 50f, out raycastHit))
				{
					this.path[i].transform.position = raycastHit.point + Vector3.up * 0.15f;
				}
			}
		}
	}

	public float maxSteer = 30f;

	public float maxMoto = 10f;

	public float nomalCarToque = 15f;

	public float breakCarToque = 50f;

	public bool emptyBus = true;

	public PanCtrl pan;

	public tk2dUIToggleButton TierodButton;

	public WheelCollider wfl;

	public WheelCollider wfr;

	public WheelCollider[] wbl;

	public WheelCollider[] wbr;

	public tk2dSprite rightLight;

	public tk2dSprite leftLight;

	/// <summary>
	/// Brake torque applied while no motor torque is set; it holds nomalCarToque or breakCarToque.
	/// </summary>
	public float nowCarBreakToque;

	public AudioSource motoSound;

	/// <summary>
	/// Prevents restarting the engine clip on every OnGasDown; Update clears it once the volume has
	/// faded out.
	/// </summary>
	private bool isMotoSoundPlaying;

	public GameObject godPoint;

	public CameraFollow godCamera;

	public CameraControl godCameraControl;

	public Camera fistCamera;

	public int trafficLightState;

	public bool inGetOffArea;

	public ParticleEmitter[] firesSmokes;

	public bool inDriving;

	public bool isTransportCar;

	/// <summary>
	/// True while a non-transport car sits in the carriage; StartUp and PowerOff branch on it to
	/// unparent or parent the car.
	/// </summary>
	public bool inCarrige;

	public Vector3 centerOfMass;

	public MeshCollider tractor;

	public GameObject[] path;

	/// <summary>
	/// Index of the waypoint the driver is walking toward; it stays at least 1 during a walk.
	/// </summary>
	public int currentTargetIndex;

	public bool inWalking;

	public Camera walkCamera;

	public Animator driverAnimator;

	public GameObject driver;

	public AudioSource startUpSound;

	public AudioSource doorSound;

	private static Car instance;

	private float walkSpeed = 1f;

	private float minDistance = 0.1f;
}

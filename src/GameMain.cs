/*
 * Runs one level. Awake registers the single instance and, in the editor debug build, reads the
 * level number from the scene name. Start collects the tagged cars and parking areas, wires the
 * gas, brake, view and pause buttons, and sets the countdown. Each frame, Update ticks
 * GameData.gameTime down, redraws the clock, checks whether the parking areas that count are all
 * finished, and steers the controlled car. The driven car is held in carTarget; OnChangeNextCar
 * moves it between the transporter from Car.GetInstance and the littleCars array, opening or
 * closing the carriage door. Winning goes through SetGameWin, which sets the GameData flags once
 * and spawns the win menu.
 */
using UnityEngine;

/// <summary>
/// 游戏主流程的管理类
/// </summary>
public class GameMain : MonoBehaviour
{
	/// <summary>
	/// 存储当前被控制的汽车的实例
	/// </summary>
	public Car carTarget;
	/// <summary>
	/// 存储小汽车的实例
	/// </summary>
	public Car[] littleCars;
	/// <summary>
	/// 存储下车地点的数组
	/// </summary>
	public StopStage[] carParkingAreas;
	/// <summary>
	/// Number of parking areas whose inCarriage is false, counted in Start. Update and
	/// SetCarParkingAreaActive use it to tell whether a get-off win can happen at all.
	/// </summary>
	public int getOffCarParkingAreasCount;
	[SerializeField]
	public tk2dUIItem changeCarButton;
	/// <summary>
	/// Indicators that OnChangeNextCar switches by car type: the close one while a transport car is
	/// driven, the open one otherwise. ChangeCarButtonFlash starts or stops both together.
	/// </summary>
	public FlashControl doorOpenState;
	public FlashControl doorCloseState;

	/// <summary>
	/// 时钟
	/// </summary>
	[HideInInspector]
	public float time = 100;
	/// <summary>
	/// 时钟的文字控件
	/// </summary>
	public tk2dTextMesh Timetext;

	public GameObject carTransporterMenu;
	public tk2dButton gasButton;
	public tk2dButton breakeButton;
	public tk2dUIToggleButton TierodButton;
	public PanCtrl pan;
	
	public GameObject carMenu;
	public tk2dButton gasButton2;
	public tk2dButton breakeButton2;
	public tk2dUIToggleButton TierodButton2;
	public PanCtrl pan2;
	
	public tk2dUIToggleButton changeViewButton;
	/// <summary>
	/// Direction OnChangeNextCar walks the cars. True goes forward from littleCars[0]; false goes
	/// backward from the last index.
	/// </summary>
	public bool inLoadingCar = true;
	public tk2dUIToggleButton stopButton;

	public tk2dUIManager uiManager;
	public Camera UICamera;

	public StopMenu stopMenu;

	public AudioSource bgmSound;
	private bool isMotoSoundPlaying;
	
	private static GameMain instance = null;

	/// <summary>
	/// World-space pointer positions from UICamera, used by Update to turn the car by horizontal
	/// drag while moveMode is 0.
	/// </summary>
	public Vector3 prePosition;
	public Vector3 currentPosition;

	public int amounthit;

    /// <summary>
    /// Tutorial object found by name in Start and kept hidden until ChangeCarButtonFlash(true). It
    /// stays null when the scene has none, so every use checks for null.
    /// </summary>
    private GameObject opentutorial;

	/// <summary>
	/// Returns the instance set in the last Awake that ran, and null before any has run.
	/// </summary>
	public static GameMain GetInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		this.amounthit = 0;
		instance = this;

		// Only in the debug build inside the editor, a scene named like "Level12" sets
		// currentLevel to int.Parse("12") = 12, taking the text after the first five characters.
		if(GameData.isDebugVersion&&Application.platform== RuntimePlatform.WindowsEditor){
			if(Application.loadedLevelName.Contains("Level")){
				GameData.currentLevel = int.Parse(Application.loadedLevelName.Substring(5));
			}
		}
		inLoadingCar = true;
	}

	// Use this for initialization
	void  Start ()
	{
        // Finds the tutorial by name and hides it at once, so it only appears later through
        // ChangeCarButtonFlash(true).
        if(GameObject.Find("opentutorial"))
        {
            opentutorial = GameObject.Find("opentutorial");
            NGUITools.SetActive(this.opentutorial, false);
        }

		Analytics.gua.sendEventHit("Levels",GameData.currentLevel.ToString(),"Start",0);
		// The order FindGameObjectsWithTag returns is the order in which OnChangeNextCar cycles
		// through the cars. With no tagged cars, littleCars keeps its Inspector value.
		GameObject[] cars = GameObject.FindGameObjectsWithTag ("Car");
		if (cars.Length > 0) {
			littleCars = new Car[cars.Length];
			for (int i=0; i<littleCars.Length; i++) {
				littleCars [i] = cars [i].GetComponent<Car> ();
			}
		}
		// With no tagged areas, carParkingAreas keeps its Inspector value and the get-off count
		// stays 0.
		GameObject[] pa = GameObject.FindGameObjectsWithTag ("CarParkingArea");
		getOffCarParkingAreasCount = 0;
		if (pa.Length > 0) {
			carParkingAreas = new StopStage[pa.Length];
			for (int i=0; i<carParkingAreas.Length; i++) {
				carParkingAreas [i] = pa [i].GetComponent<StopStage> ();
				if (!carParkingAreas [i].inCarriage) {
					getOffCarParkingAreasCount++;
				}
			}
		}

		// When a get-off area exists, the areas outside the carriage start hidden;
		// SetCarParkingAreaActive(true) shows them later.
		if (StopStage.getOffArea != null) {
			SetCarParkingAreaActive (false);
		}
		// The transporter is driven first. OnChangeNextCar compares carTarget against it to know
		// where it is in the cycle.
		carTarget = Car.GetInstance ();
	
		// Stops the door indicators and disables the change-car button until something calls
		// ChangeCarButtonFlash(true).
		ChangeCarButtonFlash(false);
		// Both button sets feed the same handlers, which act on whatever car carTarget holds when
		// the event fires.
		gasButton.ButtonUpEvent += OnGasUp;
		gasButton.ButtonDownEvent += OnGasDown;
		breakeButton.ButtonUpEvent += OnBreakUp;
		breakeButton.ButtonDownEvent += OnBreakDown;
		
		// Alpha 0.6 is the idle tint; the down handlers raise it to 1 and the up handlers restore
		// 0.6.
		gasButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);
		breakeButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);
		TierodButton.offStateGO.GetComponent<tk2dSprite>().color= new Color(1,1,1,0.6f);
		TierodButton.onStateGO.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);
		
		gasButton2.ButtonUpEvent += OnGasUp;
		gasButton2.ButtonDownEvent += OnGasDown;
		breakeButton2.ButtonUpEvent += OnBreakUp;
		breakeButton2.ButtonDownEvent += OnBreakDown;
		gasButton2.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);
		breakeButton2.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);
		TierodButton2.offStateGO.GetComponent<tk2dSprite>().color= new Color(1,1,1,0.6f);
		TierodButton2.onStateGO.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);
		
		changeViewButton.OnToggle +=ChangeView;
		
		stopButton.OnToggle +=StopGame;

		if (GameData.isOnBgm) {
			bgmSound.volume = GameData.bgmValue;
			bgmSound.loop = true;
			bgmSound.Play ();
		}

		// The countdown is a 240 s base plus 35 s per parking area. For example, 3 areas give 240
		// + 105 = 345 s, shown as 05:45. GameWinMenu compares the time left against the four
		// thresholds below to pick the star count.
		time = 240;
        GameData.gameTime = time + carParkingAreas.Length * 35;

		GameData.winPerfect = 120;
		GameData.winGold = 100;
		GameData.winSilver = 60;
		GameData.winCopper = 20;
		GameData.Reset ();
		// Removes the loading overlay, if one exists, once the level is set up.
		if (LoadingWidgetControl.GetInstance() != null) {
			LoadingWidgetControl.GetInstance().DestroyLoadingGameObject();
		}
	}

	/// <summary>
	/// The pause menu is shown when the toggle reads off and hidden when it reads on.
	/// </summary>
	void StopGame(tk2dUIToggleButton obj)
	{
		if (!stopButton.IsOn) {
			stopMenu.Show();
		} else {
			stopMenu.Hide();
		}
	}

	void ChangeView (tk2dUIToggleButton obj)
	{
		carTarget.ChangeView ();
	}

	/// <summary>
	/// The throttle sign is -1 when the driven car's own TierodButton is on and +1 otherwise. The
	/// sign is passed on to carTarget.OnGasDown.
	/// </summary>
	void OnGasDown (tk2dButton source)
	{
	
		gasButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		int sign=1;
		if (carTarget.TierodButton.IsOn) {
			sign=-1;
		}
		carTarget.OnGasDown(sign);
	}

	void OnGasUp (tk2dButton source)
	{
		gasButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);
		carTarget.OnGasUp ();
	}

	void OnBreakDown (tk2dButton source)
	{
		breakeButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		carTarget.OnBreakDown ();
	}

	void OnBreakUp (tk2dButton source)
	{
		carTarget.OnBreakUp ();
		breakeButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);
	}

	// Update is called once per frame
	void Update ()
	{
		// Music stops on either end state. Stop is called again every frame while the flag stays
		// set.
		if (GameData.isGameOver) {
			bgmSound.Stop();
		}
		if (GameData.isWin) {
			bgmSound.Stop();
		}

		// The clock only runs while not paused. gameTime may drop below zero, but the display
		// clamps at 0 and prints two-digit minutes and seconds; for example, 125.7 s shows 02:05.
		if (!GameData.isStop) {
			GameData.gameTime -= Time.deltaTime;
			int t = (int)GameData.gameTime;
			if (t < 0) {
				t = 0;
			}
			Timetext.text = (t / 60).ToString ("D2") + ":" + (t % 60).ToString ("D2");
			Timetext.Commit ();
		}

		// With a get-off area set, the level is won once no area outside the carriage lacks
		// winOver. The loop breaks at the first unfinished area, so i reaches the length only when
		// all are done. A count of 0 prevents a win in this branch.
		if (StopStage.getOffArea != null) {
			int i = 0;
			for (; i<carParkingAreas.Length; i++) {
				if (!carParkingAreas [i].inCarriage && !carParkingAreas [i].winOver) {
					break;
				}
			}
			if (getOffCarParkingAreasCount != 0 && i == carParkingAreas.Length) {
				Debug.Log (" name : " + StopStage.getOffArea.name);
				Debug.Log ("get off Area is not null " + Time.deltaTime);
				SetGameWin ();
			}
		} else {
			// Without a get-off area, every inCarriage area must be finished instead. With no
			// areas at all, i starts equal to the length and this branch wins at once. Repeat
			// calls stop at the isWin check in SetGameWin.
			int i = 0;
			for (; i<carParkingAreas.Length; i++) {
				if (carParkingAreas [i].inCarriage && !carParkingAreas [i].winOver) {
					break;
				}
			}
			if (i == carParkingAreas.Length) {
				Debug.Log ("get off Area is null " + Time.deltaTime);
				SetGameWin ();
			}
		}

		// Maps the pan angle linearly onto both front wheels: an angle of 90 gives -(90/360) *
		// maxSteer = -0.25 * maxSteer. On PC the Horizontal axis overrides this, with a full axis
		// giving +/- maxSteer.
		carTarget.wfl.steerAngle = -(carTarget.pan.angle / 360) * carTarget.maxSteer;
		carTarget.wfr.steerAngle = -(carTarget.pan.angle / 360) * carTarget.maxSteer;
		if(GameData.IsPC()){
			carTarget.wfl.steerAngle = Input.GetAxis("Horizontal") * carTarget.maxSteer;
			carTarget.wfr.steerAngle = Input.GetAxis("Horizontal") * carTarget.maxSteer;
		}
		// While moveMode is 0, the car turns by 50 times the pointer's leftward world-space
		// movement since the last frame.
		if (carTarget.godCameraControl.moveMode == 0) {
			currentPosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
			carTarget.Rotation ((-currentPosition.x + prePosition.x)*50);
			prePosition =currentPosition;
		}

	}

	/// <summary>
	/// Seeds prePosition so the first drag frame in Update starts from zero movement.
	/// OnRotationRelease sets moveMode to 1, which ends the turning.
	/// </summary>
	public void OnRotationDown(){
		carTarget.godCameraControl.moveMode = 0;
		prePosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
	}
	
	public void OnRotationRelease(){
		carTarget.godCameraControl.moveMode = 1;
	}
	
	public void SetButtonEnable (bool flagValue)
	{
		stopButton.enabled = flagValue;
	}

	public void OnChangeNextCar ()
	{
        if (opentutorial != null)
        {
            NGUITools.SetActive(this.opentutorial, false);
        }
		// With no small cars there is nothing to switch to.
		if (littleCars.Length < 1) {
			return;
		}
		// Forward cycle: transporter, littleCars[0], and so on to the last car, then back to the
		// transporter. The door opens when leaving the transporter and closes on the return. A
		// small car being left is powered off and the next car started; the first step out of the
		// transporter calls neither.
		if (inLoadingCar) {
			if (carTarget == Car.GetInstance ()) {
				carTarget = littleCars [0];
				CarriageControl.GetInstance ().OpenDoor ();
				carTransporterMenu.SetActive(false);
			} else if(carTarget == littleCars[littleCars.Length-1]){
				carTarget.PowerOff();
				carTarget = Car.GetInstance();
				CarriageControl.GetInstance().CloseDoor();
				carMenu.SetActive(false);
				carTarget.StartUp();
			}else {
				carTarget.PowerOff ();
				// Finds the current car's index and steps one forward. The last car is already
				// handled by the branch above.
				for (int i=0; i<littleCars.Length; i++) {
					if (carTarget == littleCars [i]) {
						carTarget = littleCars [i+1];
						break;
					}
				}
				carTarget.StartUp ();
			}
		} else {
			if (carTarget == Car.GetInstance ()) {
				carTarget = littleCars [littleCars.Length - 1];
				CarriageControl.GetInstance ().OpenDoor ();
				carTransporterMenu.SetActive(false);
			} else if(carTarget == littleCars[0]) {
				carTarget.PowerOff ();
				carTarget = Car.GetInstance ();
				CarriageControl.GetInstance ().CloseDoor ();
				carMenu.SetActive(false);
				carTarget.StartUp ();
			}else{
				carTarget.PowerOff ();
				// Starts at 1 because index 0 returns to the transporter in the branch above.
				for (int i=1; i<littleCars.Length; i++) {
					if (carTarget == littleCars [i]) {
						carTarget = littleCars [i-1 ];
						break;
					}
				}
				carTarget.StartUp ();
			}
		}

		// The indicators follow the new car type. Flashing then stops and the change button stays
		// disabled until ChangeCarButtonFlash(true) is called again.
		doorCloseState.gameObject.SetActive (carTarget.isTransportCar);
		doorOpenState.gameObject.SetActive (!carTarget.isTransportCar);
		ChangeCarButtonFlash(false);
	}

	/// <summary>
	/// The isWin check makes repeat calls from Update do nothing. The first call sets isStop, which
	/// also freezes the clock, and loads the WinMenu prefab from Resources under the tk2dUIManager
	/// object at its local origin.
	/// </summary>
	public void SetGameWin ()
	{
		if (GameData.isWin)
			return;
		GameData.isStop = true;
		GameData.isWin = true;
		GameObject gmui = GameObject.Find("tk2dUIManager");
		GameObject winmenu = (GameObject)Object.Instantiate(Resources.Load("Prefab/WinMenu"));
		winmenu.transform.parent = gmui.transform;
		winmenu.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// GameOverMenu.Update polls this flag and shows the lose screen on the next frame.
	/// </summary>
	public void SetGameOver(){
		GameData.isGameOver = true;
	}

	/// <summary>
	/// True starts both door indicators flashing, enables the change-car button and shows the
	/// tutorial if there is one. False stops both indicators and disables the button, leaving the
	/// tutorial as it is.
	/// </summary>
	public void ChangeCarButtonFlash (bool value)
	{
		if (value) {
			doorOpenState.StartFlash();
			doorCloseState.StartFlash();
			changeCarButton.enabled = value;
            if (this.opentutorial != null)
            {
                NGUITools.SetActive(this.opentutorial, true);
            }
		} else {
			doorOpenState.StopFlash();
			doorCloseState.StopFlash();
			changeCarButton.enabled = value;
		}
	}

	/// <summary>
	/// Shows or hides the areas outside the carriage. Showing also hides the inCarriage areas, and
	/// with no outside areas it wins at once since nothing is left to finish. Hiding leaves the
	/// inCarriage areas untouched.
	/// </summary>
	public void SetCarParkingAreaActive (bool value)
	{
		Debug.Log ("win over");
		if (value && getOffCarParkingAreasCount == 0) {
			SetGameWin ();
		}

		for (int i=0; i<carParkingAreas.Length; i++) {
			if (!carParkingAreas [i].inCarriage) {
				carParkingAreas [i].gameObject.SetActive (value);
			}
		}
		if (value) {
			for (int i=0; i<carParkingAreas.Length; i++) {
				if (carParkingAreas [i].inCarriage) {
					carParkingAreas [i].gameObject.SetActive (!value);
				}
			}
		}
	}
}

// The start's builders for the town, the levels added to it, and the menus they create, as the
// editor's scene and prefab files would hold them. Boxes are placed so that the contacts fire: a
// vehicle moved onto an area covers both its cubes, and the load areas stand over the carriage floor.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// All twenty level names share the one Level builder.
	/// </summary>
	static void RegisterTown()
	{
		Engine.RegisterScene("TransporterCity", Town);
		for (int n = 1; n <= 20; n++)
			Engine.RegisterScene("Level" + n, Level);
		Engine.RegisterPrefab("Prefab/WinMenu", WinMenu);
		Engine.RegisterPrefab("housead", HouseAd);
	}

	/// <summary>
	/// The collider is returned so that callers can adjust it, for example its center.
	/// </summary>
	static Collider Box(GameObject g, float x, float y, float z, bool trigger = false)
	{
		var box = g.AddComponent<Collider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Obstacle(string name, float x, float z, float size)
	{
		// Raising the cube by half its size puts its base at y 0, the top of the ground. A size-6
		// building spans y 0 to 6 with its center at 3.
		var g = Obj(name, null, x, size / 2, z);
		Box(g, size, size, size);
		Sound(g);
		return g;
	}

	static void Town()
	{
		// A 400 x 1 x 400 box centered at y -0.5 puts the ground's top face at y 0.
		Box(Obj("Ground"), 400, 1, 400).center = new Vector3(0, -0.5f, 0);
		Obj("LoadingWidgetInstance").AddComponent<LoadingWidgetInstance>();
		var road = Obj("Road", null, -10, 0.01f, 0);
		road.transform.localScale = new Vector3(1, 1, 30);
		road.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
		road.AddComponent<RoadControl>();
		var arrow = Obj("Arrow", null, 0, 0.02f, 15);
		arrow.AddComponent<Renderer>();
		arrow.AddComponent<ArrowControl>().offsetSpeed = 0.01f;
		Obj("Gate", null, 20, 0, 0).AddComponent<AutoLan>();
		Obj("Lamp", null, 10, 0, 10).AddComponent<SetPosition>().heightPosition = 3;
		var building = Obstacle("Building", 30, -30, 6).AddComponent<JingtaiBody>();
		// Obstacle added the AudioSource before the body script, so audio already finds it here.
		building.hitSound = building.audio;
		var dog = Obstacle("Dog", -20, -20, 1).AddComponent<JingtaiBody>();
		dog.type = "Dog";
		dog.hitSound = dog.audio;
		var walker = Obstacle("Walker", -30, -20, 1).AddComponent<JingtaiBody>();
		walker.type = "Human";
		walker.hitSound = walker.audio;
		var cone = Obstacle("Cone", 20, -20, 1).AddComponent<DongtaiBody>();
		cone.hitSound = cone.audio;
		// The danger cube is a tagged trigger with no body script.
		var danger = Obstacle("Danger", -40, 40, 4);
		danger.tag = "Danger";
		danger.collider.isTrigger = true;
	}

	static void Level()
	{
		var main = Obj("GameMain").AddComponent<GameMain>();
		main.bgmSound = Sound(main.gameObject, 60);
		var ui = Obj("tk2dUIManager", null, 0, 1000, 0);
		// uiManager must be set before DriveMenu, which parents each menu under
		// uiManager.gameObject.
		main.uiManager = ui.AddComponent<tk2dUIManager>();
		main.UICamera = Obj("UICamera", ui, 0, 0, -10).AddComponent<Camera>();
		// The out arguments fill GameMain's gas, brake, reverse and wheel fields. The
		// transporter's set has no suffix and the car's set has "2".
		main.carTransporterMenu = DriveMenu("TransporterMenu", "", main, out main.gasButton, out main.breakeButton, out main.TierodButton, out main.pan);
		main.carMenu = DriveMenu("CarMenu", "2", main, out main.gasButton2, out main.breakeButton2, out main.TierodButton2, out main.pan2);
		main.changeViewButton = Toggle("ChangeView", ui, 7, 4, false);
		main.stopButton = Toggle("Stop", ui, 7.5f, 4.5f, true);
		main.changeCarButton = Button("ChangeCar", ui, 7, 1, main.gameObject, "OnChangeNextCar");
		Sprite("ChangeCarIcon", main.changeCarButton.gameObject).gameObject.AddComponent<FlashControlScale>().rotateSpeed = 1;
		main.doorOpenState = Flash("DoorOpen", ui);
		// The open-door flash starts hidden and the closed-door flash starts visible; both sit at
		// (7, 2.5).
		main.doorOpenState.gameObject.SetActive(false);
		main.doorCloseState = Flash("DoorClose", ui);
		main.Timetext = Drawn<tk2dTextMesh>("Time", ui, 0, 4.5f);
		// The rotation area has an empty click name and sends its down and release messages to
		// GameMain.
		var rotation = Button("RotationArea", ui, 0, 1, main.gameObject);
		rotation.SendMessageOnDownMethodName = "OnRotationDown";
		rotation.SendMessageOnReleaseMethodName = "OnRotationRelease";
		Obj("healthbar", ui, -6, 4.5f).AddComponent<UIProgressBar>();
		Sprite("opentutorial", ui, 6, 1);
		var tutorial = Obj("Tutorial", ui).AddComponent<DisplayWidgetsControl>();
		tutorial.widgets = new[] { Sprite("Widget1", tutorial.gameObject).gameObject, Sprite("Widget2", tutorial.gameObject).gameObject };
		// The second tutorial widget starts scaled to zero.
		tutorial.widgets[1].transform.localScale = Vector3.zero;
		var pause = Obj("PauseMenu", ui).AddComponent<StopMenu>();
		pause.continueButton = Button("Continue", pause.gameObject, 0, 1);
		pause.chooseButton = Button("PauseChoose", pause.gameObject, -2, -1);
		pause.retryButton = Button("PauseRetry", pause.gameObject, 0, -1);
		pause.backButton = Button("PauseBack", pause.gameObject, 2, -1);
		pause.textSprite = Sprite("PauseText", pause.gameObject, 0, 2);
		// The pause menu and GameMain hold the same Stop toggle.
		pause.stopButton = main.stopButton;
		main.stopMenu = pause;
		var over = Obj("GameOverMenu", ui).AddComponent<GameOverMenu>();
		over.chooseButton = Button("OverChoose", over.gameObject, -2, -1);
		over.retryButton = Button("OverRetry", over.gameObject, 0, -1);
		over.backButton = Button("OverBack", over.gameObject, 2, -1);
		over.skiplevel = Button("SkipLevel", over.gameObject, 0, -2.5f);
		over.textSprit = Sprite("GameOverText", over.gameObject, 0, 2);
		over.gameoverTip = Drawn<tk2dTextMesh>("GameOverTip", over.gameObject, 0, 1);
		over.gameOverSound = Sound(over.gameObject, 2);

		var transporter = Vehicle("Transporter", "Tractor", true, 0, 0, 6);
		// The carriage is a child of the transporter at local z -8.2, so with the tractor at z 6
		// it sits at world z -2.2. It has its own Rigidbody and physicStop.
		var carriage = Obj("Carriage", transporter.gameObject, 0, 0, -8.2f);
		carriage.AddComponent<Rigidbody>();
		carriage.AddComponent<physicStop>();
		var control = carriage.AddComponent<CarriageControl>();
		Box(Obj("Floor", carriage), 2.6f, 0.5f, 10);
		// The solid floor is 0.5 high. The trigger above it, centered at 1.5 and 2 high, covers
		// local y 0.5 to 2.5 over the same 2.6 x 10 footprint.
		Box(Obj("CarriageTrigger", carriage, 0, 1.5f), 2.6f, 2, 10, true);
		// The door sits at local z -5, the rear edge of the 10-long floor. It turns between 180
		// degrees (closed) and 90 degrees (open) about x, at 90 degrees per unit of
		// rotationSpeed's time base.
		control.carriageDoor = Obj("CarriageDoor", carriage, 0, 0.75f, -5);
		Sound(control.carriageDoor);
		control.rotationSpeed = 90;
		control.CloseStateRotation = new Vector3(180, 0, 0);
		control.OpenStateRotation = new Vector3(90, 0, 0);
		control.path = Path(carriage, -2, -6);
		control.walkCamera = Obj("CarriageWalkCamera", carriage, -4, 3, -6).AddComponent<Camera>();
		var barriers = Obj("Barriers", carriage).AddComponent<BarrierCarControl>();
		barriers.barrier = new[] { Obj("Barrier1", barriers.gameObject, 1.2f, 1, 3), Obj("Barrier2", barriers.gameObject, -1.2f, 1, 0), Obj("Barrier3", barriers.gameObject, 1.2f, 1, -3) };
		barriers.levelData = new string[20];
		// Entry i takes the pattern "", "1", "2,3", "3" by i mod 4, so entries 0, 4, 8 and so on
		// are empty and entry 5 is "1".
		for (int i = 0; i < 20; i++)
			barriers.levelData[i] = new[] { "", "1", "2,3", "3" }[i % 4];
		// The list is cleared before adding, so only this build's transporter and carriage pair
		// stays hitched for the move command.
		Host.hitches.Clear();
		Host.hitches.Add((transporter.gameObject, carriage));
		// Both cars are 4 long and start at x 6, one behind the other at z -6 and -12.
		Vehicle("Car1", "Car", false, 6, -6, 4);
		Vehicle("Car2", "Car", false, 6, -12, 4);

		// The get-on and get-off areas serve the transporter, with cubes 2 either side along z.
		// The load and drop areas are tagged CarParkingArea and use offset 1.2. The load areas
		// stand at y 2 and the others at the default y 1.
		Area("GetOnArea", 0, 30, 2, true, true);
		Area("GetOffArea", 40, 30, 2, true, false);
		Area("LoadArea1", 0, -5.7f, 1.2f, false, true, 2);
		Area("LoadArea2", 0, -10.7f, 1.2f, false, true, 2);
		Area("DropArea1", 46, 24, 1.2f, false, true);
		Area("DropArea2", 46, 36, 1.2f, false, true);
	}

	static GameObject DriveMenu(string name, string suffix, GameMain main, out tk2dButton gas, out tk2dButton brake, out tk2dUIToggleButton reverse, out PanCtrl pan)
	{
		var menu = Obj(name, main.uiManager.gameObject);
		// Gas and brake are tk2dButtons on sprites, and reverse is a toggle that starts off.
		gas = Sprite("Gas" + suffix, menu, 6.5f, -3).gameObject.AddComponent<tk2dButton>();
		brake = Sprite("Brake" + suffix, menu, 4.5f, -3.5f).gameObject.AddComponent<tk2dButton>();
		reverse = Toggle("Reverse" + suffix, menu, 6.5f, -1, false);
		var wheel = Sprite("Wheel" + suffix, menu, -6, -3).gameObject;
		// The steering wheel gets a 3 x 3 x 1 box, and its PanCtrl is given the UI camera.
		Box(wheel, 3, 3, 1);
		pan = wheel.AddComponent<PanCtrl>();
		pan.UIcamera = main.UICamera;
		// Each drive menu is built inactive.
		menu.SetActive(false);
		return menu;
	}

	static tk2dUIToggleButton Toggle(string name, GameObject parent, float x, float y, bool on)
	{
		var toggle = Obj(name, parent, x, y).AddComponent<tk2dUIToggleButton>();
		toggle.onStateGO = Sprite(name + "On", toggle.gameObject).gameObject;
		toggle.offStateGO = Sprite(name + "Off", toggle.gameObject).gameObject;
		// isOn is set after both state sprites exist.
		toggle.isOn = on;
		return toggle;
	}

	static FlashControl Flash(string name, GameObject parent)
	{
		var flash = Sprite(name, parent, 7, 2.5f).gameObject.AddComponent<FlashControl>();
		// Sprite already added a tk2dSprite to this object, so GetComponent finds it.
		flash.sprite = flash.GetComponent<tk2dSprite>();
		flash.FlashSpeed = 0.2f;
		return flash;
	}

	static GameObject[] Path(GameObject owner, float x, float z)
	{
		var path = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Path points are named after the owner and spaced 0.8 apart along x from (x, 0, z).
			// Each has a Renderer.
			path[i] = Obj(owner.name + "Path" + (i + 1), owner, x + i * 0.8f, 0, z);
			path[i].AddComponent<Renderer>();
		}
		return path;
	}

	/// <summary>A drivable vehicle on the ground at x, z facing +z: body box named Tractor, wheels, lights, sounds, cameras, driver.</summary>
	static Car Vehicle(string name, string tag, bool transport, float x, float z, float length)
	{
		// The root stands at y 0.5 and carries the tag, Rigidbody and physicStop. The child body
		// box is always named and tagged "Tractor", even on cars, and is 2.4 wide for the
		// transporter and 2 wide otherwise.
		var root = Obj(name, null, x, 0.5f, z);
		root.tag = tag;
		root.AddComponent<Rigidbody>();
		root.AddComponent<physicStop>();
		var body = Obj("Tractor", root);
		body.tag = "Tractor";
		Box(body, transport ? 2.4f : 2, 1, length);
		var car = root.AddComponent<Car>();
		car.isTransportCar = transport;
		car.wfl = Wheel(root, "WheelFL", -1, 1.5f);
		car.wfr = Wheel(root, "WheelFR", 1, 1.5f);
		// The rear wheels are one-element arrays.
		car.wbl = new[] { Wheel(root, "WheelBL", -1, -1.5f) };
		car.wbr = new[] { Wheel(root, "WheelBR", 1, -1.5f) };
		car.leftLight = Sprite("LeftLight", root, -0.8f, 0.3f);
		car.rightLight = Sprite("RightLight", root, 0.8f, 0.3f);
		car.motoSound = Sound(Obj("EngineSound", root), 2);
		car.startUpSound = Sound(Obj("StartUpSound", root), 1);
		car.doorSound = Sound(Obj("DoorSound", root), 1);
		// The god point and god camera start at the same local spot, 10 up and 6 back. The camera
		// control's two probes sit 1.5 to each side of that point.
		car.godPoint = Obj(name + "GodPoint", root, 0, 10, -6);
		var god = Obj(name + "GodCamera", root, 0, 10, -6);
		god.AddComponent<Camera>();
		god.AddComponent<CameraConfig>();
		car.godCamera = god.AddComponent<CameraFollow>();
		car.godCamera.target = root;
		car.godCamera.godPoint = car.godPoint;
		car.godCamera.minDistance = 2;
		car.godCameraControl = root.AddComponent<CameraControl>();
		car.godCameraControl.target = root;
		car.godCameraControl.godPoint = car.godPoint;
		car.godCameraControl.godCamera = car.godCamera;
		car.godCameraControl.points = new[] { Obj("ProbeLeft", car.godPoint, -1.5f), Obj("ProbeRight", car.godPoint, 1.5f) };
		car.godCameraControl.rotationSpeed = 1;
		car.godCameraControl.maxDistance = 6;
		car.fistCamera = Obj(name + "FirstCamera", root, 0, 1.2f, 0.5f).AddComponent<Camera>();
		car.driver = Obj(name + "Driver", root, -2, 0, 0);
		car.driverAnimator = car.driver.AddComponent<Animator>();
		car.path = Path(root, -2.6f, 0);
		car.walkCamera = Obj(name + "WalkCamera", root, -5, 3, 0).AddComponent<Camera>();
		// The smoke emitter sits at the rear end, at -length / 2, offset 0.5 to the right.
		car.firesSmokes = new[] { Obj("Smoke", root, 0.5f, 0, -length / 2).AddComponent<ParticleEmitter>() };
		return car;
	}

	static WheelCollider Wheel(GameObject root, string name, float x, float z)
	{
		var wheel = Obj(name, root, x, -0.2f, z).AddComponent<WheelCollider>();
		// The wheel mesh is a sibling under the root at the same spot, not a child of the
		// collider, and is linked to it through CorrespondingCollider.
		Obj(name + "Mesh", root, x, -0.2f, z).AddComponent<wheelbang>().CorrespondingCollider = wheel;
		return wheel;
	}

	/// <summary>A stopping area dropped onto what lies below it, with a trigger cube either side along z.</summary>
	static void Area(string name, float x, float z, float cubeOffset, bool transport, bool getOn, float y = 1)
	{
		var g = Obj(name, null, x, y, z);
		// Only non-transport areas are tagged; the transport areas stay Untagged.
		if (!transport)
			g.tag = "CarParkingArea";
		var stage = g.AddComponent<StopStage>();
		stage.isTransportCar = transport;
		stage.isGetOnArea = getOn;
		stage.isShowCube = true;
		// cube1 sits at +cubeOffset and cube2 at -cubeOffset along the area's z, and both show.
		stage.cube1 = Cube(g, "Cube1", cubeOffset, stage);
		stage.cube2 = Cube(g, "Cube2", -cubeOffset, stage);
	}

	static StopCube Cube(GameObject area, string name, float z, StopStage stage)
	{
		var g = Obj(name, area, 0, 0, z);
		g.AddComponent<Renderer>();
		// Each cube is a 1.5 x 1.5 x 0.4 trigger, thin along z, and points back to its stage.
		Box(g, 1.5f, 1.5f, 0.4f, true);
		var cube = g.AddComponent<StopCube>();
		cube.stage = stage;
		return cube;
	}

	static GameObject WinMenu()
	{
		var menu = Obj("WinMenu").AddComponent<GameWinMenu>();
		// The four stars sit from x -1.5 to 1.5 in steps of 1, with the buttons on the row below
		// at y -1.
		menu.s1 = Sprite("Star1", menu.gameObject, -1.5f, 1).gameObject;
		menu.s2 = Sprite("Star2", menu.gameObject, -0.5f, 1).gameObject;
		menu.s3 = Sprite("Star3", menu.gameObject, 0.5f, 1).gameObject;
		menu.s4 = Sprite("Star4", menu.gameObject, 1.5f, 1).gameObject;
		menu.nextButton = Button("Next", menu.gameObject, 3, -1);
		menu.backButton = Button("WinBack", menu.gameObject, -3, -1);
		menu.resetButton = Button("WinRetry", menu.gameObject, -1, -1);
		menu.chooseButton = Button("WinChoose", menu.gameObject, 1, -1);
		menu.starSound = Sound(Obj("StarSound", menu.gameObject), 0.5f);
		menu.winSound = Sound(Obj("WinSound", menu.gameObject), 2);
		return menu.gameObject;
	}

	/// <summary>Four objects deep: the banner names its fourth ancestor.</summary>
	static GameObject HouseAd()
	{
		var root = Obj("housead");
		var banner = Obj("Banner", Obj("Holder", Obj("Panel", Obj("Anchor", root))));
		// The banner's script gets a fresh Material for tempmat.
		banner.AddComponent<houseadnew>().tempmat = new Material();
		return root;
	}
}

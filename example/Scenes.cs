// The start's scene and prefab builders for the menus, as the editor's scene files would hold them:
// objects, the scripts of src/ on them, and the fields the editor sets. Nothing here behaves.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Scene and prefab names map to builder methods, so a load or Resources path must match these
	/// strings exactly, including the lower-case "changeScene" and the "Prefab/Loading" path.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("StartSurface", StartSurface);
		Engine.RegisterScene("ChooseLevel", ChooseLevel);
		Engine.RegisterScene("Help", Help);
		Engine.RegisterScene("changeScene", ChangeScene);
		Engine.RegisterPrefab("Prefab/Loading", Loading);
		RegisterTown();
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are always relative to the parent.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>A tap sends the click method to the target, or to the button itself when none is named.</summary>
	static tk2dUIItem Button(string name, GameObject parent, float x, float y, GameObject target = null, string click = "")
	{
		var item = Obj(name, parent, x, y).AddComponent<tk2dUIItem>();
		// With no target, clicks go to the button's own object, which is where the callers that
		// pass null add the script holding the method.
		item.sendMessageTarget = target ?? item.gameObject;
		item.SendMessageOnClickMethodName = click;
		return item;
	}

	/// <summary>
	/// The Renderer is added before T, so the returned component's object already has a Renderer
	/// when T is attached.
	/// </summary>
	static T Drawn<T>(string name, GameObject parent, float x = 0, float y = 0) where T : Component
	{
		var g = Obj(name, parent, x, y);
		g.AddComponent<Renderer>();
		return g.AddComponent<T>();
	}

	static tk2dSprite Sprite(string name, GameObject parent, float x = 0, float y = 0) => Drawn<tk2dSprite>(name, parent, x, y);

	static AudioSource Sound(GameObject g, float length = 1)
	{
		var source = g.AddComponent<AudioSource>();
		source.clip = new AudioClip { name = g.name + " clip", length = length };
		return source;
	}

	/// <summary>
	/// The camera object is tagged MainCamera and carries a looping 60-second clip.
	/// </summary>
	static Camera MainCamera(float z)
	{
		var g = Obj("Main Camera", null, 0, 0, z);
		g.tag = "MainCamera";
		Sound(g, 60).loop = true;
		return g.AddComponent<Camera>();
	}

	static void StartSurface()
	{
		MainCamera(-10);
		var control = Obj("StartSurface").AddComponent<StartSurfaceControl>();
		// The three menu buttons get no click method, unlike the box below, which sends OpenBox to
		// its own object.
		control.b_StartGame = Button("StartGame", null, 0, -1);
		control.b_Setting = Button("Setting", null, 6, -4);
		control.b_Help = Button("Help", null, -6, -4);
		control.m_time = 0.5f;
		// The setting menu is placed at x 12, the same value as settingPositionLimit.x.
		control.settingPositionLimit = new Vector2(12, 0);
		var menu = Obj("SettingMenu", null, 12, 0);
		control.settingMenu = menu;
		menu.AddComponent<SettingControl>().b_Goback = Button("SettingBack", menu, 3, -3);
		control.musicControl = Switch("Music", menu, 1, true);
		control.soundControl = Switch("Sound", menu, -1, false);
		var box = Button("StartBox", null, 0, 2, null, "OpenBox").gameObject;
		var opener = box.AddComponent<StartSurfaceButtonControl>();
		opener.animator = box.AddComponent<tk2dSpriteAnimator>();
		opener.t_Pic = Sprite("BoxPic", box, 0, 0.5f);
		opener.t_txt = Sprite("BoxText", box, 0, -0.5f);
	}

	/// <summary>
	/// Music sits at y 1 and sound at y -1 inside the setting menu. Each one's knob is a child
	/// sprite with position limits of +0.5 and -0.5.
	/// </summary>
	static SettingItemControl Switch(string name, GameObject menu, float y, bool isMusic)
	{
		var item = Button(name, menu, 0, y, null, "OnClick");
		var control = item.gameObject.AddComponent<SettingItemControl>();
		control.isMusic = isMusic;
		control.picture = Sprite(name + "Knob", item.gameObject).gameObject;
		control.positionLimit = new Vector2(0.5f, -0.5f);
		return control;
	}

	static void ChooseLevel()
	{
		MainCamera(-12);
		var ui = Obj("UICamera", null, 0, 0, -10).AddComponent<Camera>();
		var control = Obj("ChooseLevel").AddComponent<ChooseLevelControl>();
		control.UICamera = ui;
		control.pagesParent = Obj("Pages");
		control.b_Goback = Button("Back", null, -7, 4);
		control.b_moregames = Button("MoreGames", null, 7, 4);
		// Slot n - 1 holds level n's button. All twenty start at the origin, and SetLayout runs
		// only after every slot and field is filled.
		control.levelButtons = new LevelButtonControl[20];
		for (int n = 1; n <= 20; n++)
		{
			var item = Button("button_" + n, null, 0, 0);
			var level = item.gameObject.AddComponent<LevelButtonControl>();
			level.button = item;
			level.levelNum = Drawn<tk2dTextMesh>("Num_" + n, item.gameObject);
			level.lockLevel = Sprite("Lock_" + n, item.gameObject);
			level.star1 = Sprite("Star_" + n + "_1", item.gameObject, -0.3f, -0.5f);
			level.star2 = Sprite("Star_" + n + "_2", item.gameObject, -0.1f, -0.5f);
			level.star3 = Sprite("Star_" + n + "_3", item.gameObject, 0.1f, -0.5f);
			level.star4 = Sprite("Star_" + n + "_4", item.gameObject, 0.3f, -0.5f);
			control.levelButtons[n - 1] = level;
		}
		control.SetLayout();
	}

	static void Help()
	{
		MainCamera(-10);
		var help = Obj("Help").AddComponent<HelpControl>();
		// Three pages, 16 apart to match pageInterval, so maxPageIndex 2 is the last page. The
		// dots sit at x -1, 0 and 1.
		help.maxPageIndex = 2;
		help.pageInterval = 16;
		help.page = Obj("Pages");
		help.dot = new tk2dSprite[3];
		for (int i = 0; i < 3; i++)
		{
			Obj("Page" + (i + 1), help.page, i * 16);
			help.dot[i] = Sprite("Dot" + (i + 1), null, i - 1, -4);
		}
		// Next and MainMenu share the position (6, -4).
		help.nextButton = Button("Next", null, 6, -4, help.gameObject, "OnNext").gameObject;
		Button("Back", null, -6, -4, help.gameObject, "OnBack");
		help.mainMenu = Button("MainMenu", null, 6, -4, help.gameObject, "OnMainMenu").gameObject;
	}

	static void ChangeScene()
	{
		var g = Obj("changeScene");
		g.AddComponent<changeScene>().text = Drawn<tk2dTextMesh>("Progress", g);
	}

	/// <summary>
	/// The prefab's root carries the overlay script, with a tiled road sprite and the car as its
	/// children.
	/// </summary>
	static GameObject Loading()
	{
		var root = Obj("Loading");
		var overlay = root.AddComponent<LoadingWidgetControl>();
		overlay.tileSprite = Drawn<tk2dTiledSprite>("Road", root);
		overlay.loadingCar = Sprite("LoadingCar", root).gameObject;
		return root;
	}
}

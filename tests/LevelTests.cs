/*
 * Follows a level from the loading overlay through driving, steering, the follow camera, loading
 * and unloading cars, area timing, barriers and the win menu with its grades. PlayerPrefs grades
 * set before StartLevel open later levels. The Round steps play one full delivery: three steps
 * load both cars onto the transporter, and three unload them. Waits in Run are seconds of game
 * time, so each assertion marks a point on the level's timeline.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static Car Vehicle(string name) => Get<Car>(name);

	[Fact]
	public void LoadingOverlayRemovesTheBannerOutlastsTheSceneChangeAndGoesWhenTheLevelStarts()
	{
		Run("click StartGame");
		// The banner is made before a level is chosen, so the test can see that choosing one
		// removes it.
		Object.Instantiate(Resources.Load("housead"));
		Run("wait 0.04");
		Assert.NotNull(Find("housead"));
		Run("click button_1", "wait 0.04");
		Assert.Null(Find("housead"));
		var overlay = Find("Loading(Clone)");
		Run("wait 2.1");
		Assert.True(overlay == null);
		string log = Printed;
		// The log order shows the overlay outlasting the scene change: TransporterCity loads, then
		// Level1, and only then is the overlay destroyed.
		Assert.True(log.IndexOf("scene: TransporterCity") < log.IndexOf("scene: Level1"));
		Assert.True(log.IndexOf("scene: Level1") < log.IndexOf("Destroy Loading GameObject"));
	}

	[Fact]
	public void DriverWalksToTheCabThenTheClockAndControlsDrive()
	{
		// At 2.1 s the driver shows and the engine is quiet. At 4.1 s the driver is gone and the
		// door sounds. At 6.1 s the engine starts, the controls appear and the clock holds 370 to
		// 380 s, shown as mm:ss; 375 shows "06:15".
		Run("click StartGame", "click button_1", "wait 2.1");
		Assert.True(Find("TransporterDriver").activeSelf);
		Assert.False(Vehicle("Transporter").motoSound.isPlaying);
		Run("wait 2");
		Assert.Null(Find("TransporterDriver"));
		Assert.True(Vehicle("Transporter").doorSound.isPlaying);
		Run("wait 2");
		Assert.True(Vehicle("Transporter").startUpSound.isPlaying);
		Assert.True(Find("TransporterMenu").activeSelf);
		float time = GameData.gameTime;
		Assert.InRange(time, 370, 380);
		Assert.Equal(((int)time / 60).ToString("D2") + ":" + ((int)time % 60).ToString("D2"), Get<tk2dTextMesh>("Time").text);
		Run("wait 10");
		// The clock counts down one second per second, to within 0.1.
		Assert.Equal(time - 10, GameData.gameTime, 1);

		var car = Vehicle("Transporter");
		// Left steering with gas gives motor torque 10, a front steer angle of -30, the left
		// light, a higher engine pitch and smoke. Reverse turns the torque to -10. Braking sets
		// brake torque 50 with the right light on; releasing leaves 15 and turns the light off.
		Run("axis Horizontal -1", "press Gas", "wait 1");
		Assert.Equal(10, car.wfl.motorTorque);
		Assert.Equal(10, car.wbr[0].motorTorque);
		Assert.Equal(-30, car.wfr.steerAngle);
		Assert.True(car.leftLight.renderer.enabled);
		Assert.False(car.rightLight.renderer.enabled);
		Assert.True(car.motoSound.isPlaying);
		Assert.True(car.motoSound.pitch > 1.2f);
		Assert.True(car.firesSmokes[0].emit);
		Run("release Gas", "click Reverse", "press Gas");
		Assert.Equal(-10, car.wbl[0].motorTorque);
		Run("release Gas", "axis Horizontal 0", "press Brake");
		Assert.Equal(50, car.wfl.brakeTorque);
		Assert.True(car.rightLight.renderer.enabled);
		Run("release Brake");
		Assert.Equal(15, car.wfl.brakeTorque);
		Assert.False(car.rightLight.renderer.enabled);
	}

	[Fact]
	public void WheelSteersByTouchOnAndroid()
	{
		Boot(RuntimePlatform.Android);
		StartLevel();
		// On Android a drag from (172, 96) to (154, 138) turns the wheel 45°. One step later the
		// front wheel steers -3.75, which is -45/12. Letting go lets the wheel ease back.
		Run("touch began 172 96", "touch moved 154 138");
		var car = Vehicle("Transporter");
		Assert.Equal(45, Get<PanCtrl>("Wheel").angle, 1);
		Run("wait 0.02");
		Assert.Equal(-3.75f, car.wfl.steerAngle, 1);
		Run("touch ended 154 138", "wait 1");
		Assert.True(Get<PanCtrl>("Wheel").angle < 45);
	}

	[Fact]
	public void FollowCameraChasesStopsShortOfAnObstacleSwingsByDragAndChangesView()
	{
		StartLevel();
		// With the car at z 20, the camera point sits 6 back and 10 up, and the camera reaches it.
		// A building moved in between pulls the camera down to a height of 3 to 5.
		Run("move Transporter 0 0.5 20 0", "wait 1");
		var camera = Find("TransporterGodCamera").transform;
		Assert.Equal(new Vector3(0, 10.5f, 14).ToString(), Find("TransporterGodPoint").transform.position.ToString());
		Assert.Equal(new Vector3(0, 10.5f, 14).ToString(), camera.position.ToString());
		Run("move Building 0 8 16", "wait 1");
		Assert.InRange(camera.position.y, 3, 5);
		// A 100-pixel drag to the left swings the point to positive x, while it stays 6 units
		// across the ground from the car.
		Run("move Building 30 3 -30", "wait 1", "mouse move 400 240", "press RotationArea", "mouse move 300 240", "release RotationArea", "wait 0.5");
		var swung = Find("TransporterGodPoint").transform.position;
		Assert.True(swung.x > 1, swung.ToString());
		Assert.Equal(6, Vector3.Distance(new Vector3(swung.x, 0.5f, swung.z), new Vector3(0, 0.5f, 20)), 1);
		Run("click ChangeView");
		Assert.True(Find("TransporterFirstCamera").activeSelf);
		Assert.Null(Find("TransporterGodCamera"));
		Run("click ChangeView");
		Assert.Null(Find("TransporterFirstCamera"));
		Assert.NotNull(Find("TransporterGodCamera"));
	}

	[Fact]
	public void CarsAreHandedOverInOrderWhileLoadingAndInReverseWhileUnloading()
	{
		StartLevel();
		var main = GameMain.GetInstance();
		// Round[0] hands control to Car1 and freezes the transporter. Round[1] parents Car1 to the
		// Carriage and hands control to Car2. Round[2] returns control, removes the loading areas
		// and carries Car1 at (0, 1.45, 24.3). Unloading runs in reverse, Car2 then Car1, and the
		// win comes with Round[5].
		Run(Round[0]);
		Assert.Same(Vehicle("Car1"), main.carTarget);
		Assert.True(Vehicle("Transporter").rigidbody.isKinematic);
		Assert.True(Find("CarMenu").activeSelf);
		Run(Round[1]);
		Assert.Same(Vehicle("Car2"), main.carTarget);
		Assert.Equal("Carriage", Find("Car1").transform.parent.name);
		Run(Round[2]);
		Assert.Same(Vehicle("Transporter"), main.carTarget);
		Assert.False(main.inLoadingCar);
		Assert.Null(Find("GetOnArea"));
		Assert.Null(Find("DropArea1"));
		Assert.Equal(new Vector3(0, 1.45f, 24.3f).ToString(), Find("Car1").transform.position.ToString());
		Run(Round[3]);
		Assert.NotNull(Find("DropArea1"));
		Assert.Null(Find("LoadArea1"));
		Assert.Same(Vehicle("Car2"), main.carTarget);
		Assert.Null(Find("Car2").transform.parent);
		Run(Round[4]);
		Assert.Same(Vehicle("Car1"), main.carTarget);
		Assert.False(GameData.isWin);
		Run(Round[5]);
		Assert.True(GameData.isWin);
		Assert.NotNull(Find("WinMenu(Clone)"));
	}

	[Fact]
	public void AreaNeedsOverASecondLinedUpAndLeavingStartsAgain()
	{
		StartLevel();
		// Parked cars alone, or the transporter turned 40°, never complete the area. Leaving and
		// coming back at 180° restarts the count: after 0.9 s the area is not done; at 1.1 s it
		// is, ChangeCar is enabled and the door flashes.
		Run("move Car1 0 0.5 33.5 0", "move Car2 0 0.5 28 90", "wait 1.5");
		Assert.False(Get<StopStage>("GetOnArea").winOver);
		Run("move Car1 6 0.5 -6 0", "move Car2 6 0.5 -12 0");
		Run("move Transporter 0 0.5 30 40", "wait 1.5");
		Assert.False(Get<StopStage>("GetOnArea").winOver);
		Run("move Transporter 0 0.5 60 0", "move Transporter 0 0.5 30 180", "wait 0.9");
		Assert.False(Get<StopStage>("GetOnArea").winOver);
		Assert.False(Get<tk2dUIItem>("ChangeCar").enabled);
		Run("wait 0.2");
		Assert.True(Get<StopStage>("GetOnArea").winOver);
		Assert.True(Get<tk2dUIItem>("ChangeCar").enabled);
		Assert.True(Get<FlashControl>("DoorClose").inflash);
	}

	[Fact]
	public void BarriersFollowTheLevelsEntry()
	{
		// Grade 1 on level 1 lets level 2 start. Level 2 keeps Barrier2, drops Barrier1, and hangs
		// the barriers under the Carriage.
		PlayerPrefs.SetInt("Level1", 1);
		StartLevel(2);
		Assert.Null(Find("Barrier1"));
		Assert.NotNull(Find("Barrier2"));
		Assert.Equal("Carriage", Find("Barriers").transform.parent.name);
	}

	[Fact]
	public void WinMenuShowsAStarPerThresholdSavesTheGradeAndNextLoadsTheFollowingLevel()
	{
		StartLevel();
		foreach (var step in Round)
			Run(step);
		// Five seconds after a full round, the fourth star is at full size, the star sound's pitch
		// is 1.6 and grade 4 is saved. Next loads Level2, and after a fresh boot button 2 is
		// unlocked.
		Run("wait 5");
		var menu = Get<GameWinMenu>("WinMenu(Clone)");
		Assert.Equal(Vector3.one.ToString(), menu.s4.transform.localScale.ToString());
		Assert.Equal(1.6f, menu.starSound.pitch, 3);
		Assert.True(menu.winSound.isPlaying);
		Assert.Equal(4, PlayerPrefs.GetInt("Level1", -1));
		Run("click Next", "wait 1.3");
		Assert.Equal(2, GameData.currentLevel);
		Assert.Contains("scene: Level2", Printed);
		Boot(RuntimePlatform.LinuxPlayer);
		Run("click StartGame", "wait 0.1");
		Assert.Equal(Vector3.zero, Get<LevelButtonControl>("button_2").lockLevel.transform.localScale);
	}

	[Theory]
	[InlineData(120, 4)]
	[InlineData(119, 3)]
	[InlineData(60, 2)]
	[InlineData(20, 1)]
	[InlineData(19, 0)]
	public void GradeFollowsTheRemainingTimeAndOnlyABetterOneIsKept(float remaining, int grade)
	{
		PlayerPrefs.SetInt("Level1", 1);
		StartLevel();
		// 120 s left earns four stars, 119 three, 60 two, 20 one and 19 none. The saved grade
		// starts at 1, so only a better run replaces it.
		GameData.gameTime = remaining;
		GameMain.GetInstance().SetGameWin();
		Run("wait 4");
		var menu = Get<GameWinMenu>("WinMenu(Clone)");
		Assert.Equal(grade, new[] { menu.s1, menu.s2, menu.s3, menu.s4 }.Count(s => s.transform.localScale.x > 0.99f));
		Assert.Equal(System.Math.Max(grade, 1), PlayerPrefs.GetInt("Level1", -1));
	}

	[Fact]
	public void WinMenuRetriesGoesBackOrChoosesALevel()
	{
		StartLevel();
		GameMain.GetInstance().SetGameWin();
		// Retry reloads Level1 and clears the win. The next win comes from the reloaded level.
		Run("wait 4", "click WinRetry", "wait 0.1");
		Assert.Equal(2, Count(Printed, "scene: Level1"));
		Assert.False(GameData.isWin);
		GameMain.GetInstance().SetGameWin();
		Run("wait 4", "click WinBack", "wait 0.1");
		Assert.Equal("StartSurface", Application.loadedLevelName);
		StartLevel();
		GameMain.GetInstance().SetGameWin();
		Run("wait 4", "click WinChoose", "wait 0.1");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
	}

	[Fact]
	public void NextAfterTheLastLevelGoesToTheChooserWithoutLoading()
	{
		// Grade 1 on level 19 lets level 20 start. Next after it goes to the chooser with no
		// overlay.
		PlayerPrefs.SetInt("Level19", 1);
		StartLevel(20);
		GameMain.GetInstance().SetGameWin();
		Run("wait 4", "click Next", "wait 1.5");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
		Assert.Null(Find("Loading(Clone)"));
	}
}

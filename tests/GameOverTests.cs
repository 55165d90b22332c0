/*
 * Plays a level into each way of losing, and through the pause and game-over menus. Each test
 * checks the message shown, health, clock, sounds, the menu's grow-in and the scene each button
 * loads. One test also samples the moving scenery and checks that the tutorial shows on the first
 * start only. Every test begins with StartLevel and moves game time forward with Run commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
	static GameOverMenu Menu => Get<GameOverMenu>("GameOverMenu");

	[Fact]
	public void TimeOutShowsItsMessageOnceAndTheMenuGrowsInWithItsSound()
	{
		StartLevel();
		GameData.gameTime = 1;
		// One second left, so the clock runs out inside this wait and shows 00:00.
		Run("wait 1.02");
		Assert.True(GameData.isGameOver);
		Assert.Equal("Time out.", Menu.gameoverTip.text);
		Assert.Equal("00:00", Get<tk2dTextMesh>("Time").text);
		Run("wait 0.2");
		// 0.2 s into the game over the menu is part-grown, at a scale of 0.3 to 0.6, and its sound
		// has not started. By 0.6 s it has reached 1 and the sound plays.
		Assert.InRange(Menu.transform.localScale.x, 0.3f, 0.6f);
		Assert.False(Menu.gameOverSound.isPlaying);
		Run("wait 0.4");
		Assert.Equal(1, Menu.transform.localScale.x, 3);
		Assert.True(Menu.gameOverSound.isPlaying);
		Run("wait 1");
		// A further second still shows one lose event, so the game-over handling does not repeat.
		Assert.Equal(1, Count(Printed, "Levels 1 Lose"));
		Run("click OverRetry", "wait 1.3");
		// Two loads: the level's first start plus the retry.
		Assert.Equal(2, Count(Printed, "scene: Level1"));
		Assert.False(GameData.isGameOver);
	}

	[Theory]
	[InlineData("Dog", -20, -20, "You just bumped\ninto a dog.")]
	[InlineData("Walker", -30, -20, "You just bumped\ninto a passer-by.")]
	[InlineData("Building", 30, -30, "Bus crash.")]
	public void EachKnockCostsAQuarterOfHealthAndTheFourthEndsWithTheObstaclesMessage(string obstacle, float x, float z, string message)
	{
		StartLevel();
		// Each pass drives onto the obstacle and back to the origin. After knock n, health is 1 -
		// n/4: 0.75, 0.5, 0.25, then 0 with the game over on the fourth.
		for (int knock = 1; knock <= 4; knock++)
		{
			Assert.False(GameData.isGameOver);
			Run("move Transporter " + x + " 0.5 " + z + " 0", "move Transporter 0 0.5 0 0");
			Assert.Equal(1 - knock / 4f, Get<UIProgressBar>("healthbar").value, 3);
		}
		Assert.True(GameData.isGameOver);
		Assert.Equal(message, Menu.gameoverTip.text);
		Assert.Equal(1, Count(Printed, "vibrate"));
		Assert.True(Get<AudioSource>(obstacle).isPlaying);
	}

	[Fact]
	public void OnlyTheFirstKnockOnTheConeCostsThreeSeconds()
	{
		StartLevel();
		float before = GameData.gameTime;
		Run("move Transporter 20 0.5 -20 0", "move Transporter 0 0.5 0 0", "move Transporter 20 0.5 -20 0");
		// The cone is touched twice, yet the clock drops only by 3 s plus the 0.06 s the three
		// moves take, and health stays full.
		Assert.Equal(before - 3 - 0.06f, GameData.gameTime, 2);
		Assert.Equal(1, Get<UIProgressBar>("healthbar").value);
		Assert.False(GameData.isGameOver);
	}

	[Theory]
	[InlineData("move Transporter -40 0.5 40 0")]
	[InlineData("move Transporter 0 -2 0 0")]
	public void DangerOrAFallEndsTheGame(string move)
	{
		StartLevel();
		Run(move, "wait 0.02");
		Assert.True(GameData.isGameOver);
		Assert.True(Menu.transform.localScale.x > 0);
	}

	[Fact]
	public void GameOverMenuGoesBackChoosesOrAsksForAVideo()
	{
		StartLevel();
		GameData.isGameOver = true;
		// The 0.6 s wait lets the menu finish growing before its buttons are tapped.
		Run("wait 0.6", "click SkipLevel");
		Assert.Contains("ads: priority 2", Printed);
		Run("click OverBack", "wait 0.04");
		Assert.Equal("StartSurface", Application.loadedLevelName);
		StartLevel();
		GameData.isGameOver = true;
		Run("wait 0.6", "click OverChoose", "wait 0.04");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
	}

	[Fact]
	public void PauseStopsTheClockFreezesTheBodiesAndContinueGivesTheirVelocityBack()
	{
		StartLevel();
		var body = Get<Rigidbody>("Transporter");
		body.velocity = new Vector3(0, 0, 5);
		Run("click Stop");
		float time = GameData.gameTime;
		Run("wait 1");
		Assert.True(Find("PauseMenu").activeSelf);
		Assert.Equal(time, GameData.gameTime);
		Assert.True(body.isKinematic);
		Assert.False(Vehicle("Transporter").firesSmokes[0].emit);
		// Zeroing the velocity while paused shows that Continue restores the value saved at the
		// pause, z = 5, not the current one.
		body.velocity = Vector3.zero;
		Run("click Continue", "wait 0.1");
		Assert.Null(Find("PauseMenu"));
		Assert.False(body.isKinematic);
		Assert.Equal(5, body.velocity.z);
		Assert.True(GameData.gameTime < time);
	}

	static Car Vehicle(string name) => Get<Car>(name);

	[Theory]
	[InlineData("PauseRetry", "TransporterCity")]
	[InlineData("PauseBack", "StartSurface")]
	[InlineData("PauseChoose", "ChooseLevel")]
	public void PauseMenuRetriesGoesBackOrChooses(string button, string scene)
	{
		StartLevel();
		Run("click Stop", "click " + button, "wait 0.04");
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(2, Count(Printed, "scene: " + scene));
	}

	[Fact]
	public void SceneryMovesAndTheTutorialShowsOnTheFirstLevelStartOnly()
	{
		StartLevel();
		Assert.Equal(30, Get<Renderer>("Road").materials[1].mainTextureScale.x);
		Assert.Equal(3, Find("Lamp").transform.position.y);
		float[] offsets = new float[40], gate = new float[40], icon = new float[40];
		// Forty samples 0.2 s apart cover 8 s. The arrow's offset must stay in 0..1 and drop at
		// least once, so it wraps. The gate swings between about 220° and 300°, and the icon
		// pulses between about 0.9 and 1.1.
		for (int i = 0; i < 40; i++)
		{
			Run("wait 0.2");
			offsets[i] = Get<Renderer>("Arrow").material.mainTextureOffset.y;
			gate[i] = Find("Gate").transform.eulerAngles.y;
			icon[i] = Find("ChangeCarIcon").transform.localScale.x;
		}
		Assert.All(offsets, o => Assert.InRange(o, 0, 1));
		Assert.Contains(offsets.Zip(offsets.Skip(1)), pair => pair.Second < pair.First);
		Assert.InRange(gate.Min(), 219.5f, 222);
		Assert.InRange(gate.Max(), 298, 300.5f);
		Assert.InRange(icon.Min(), 0.88f, 0.92f);
		Assert.InRange(icon.Max(), 1.08f, 1.12f);

		Assert.Equal(Vector3.one, Find("Widget1").transform.localScale);
		// Each tap in the middle of the screen hides the current tutorial widget and shows the
		// next. The second tap removes the tutorial, and a retry does not bring it back.
		Run("mouse down 400 240", "mouse up 400 240");
		Assert.Equal(Vector3.zero, Find("Widget1").transform.localScale);
		Assert.Equal(Vector3.one, Find("Widget2").transform.localScale);
		Run("mouse down 400 240", "mouse up 400 240");
		Assert.Null(Find("Tutorial"));
		Run("click Stop", "click PauseRetry", "wait 0.1");
		Assert.Null(Find("Tutorial"));
	}
}

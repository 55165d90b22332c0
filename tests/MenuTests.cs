/*
 * Walks the start screen, settings, help, level chooser and scene loader. Tests check the music,
 * the tweened panels and pages, and the scene each button opens. Boot restarts on a chosen
 * platform while PlayerPrefs survive, so switches and grades saved before it are read back at the
 * next start. Grades saved as Level<n> decide each chooser button's stars and lock.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Compares within 0.01 in length, which allows for the float error tweens leave.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);

	[Fact]
	public void StartScreenPlaysMusicSlidesSettingsAndOpensTheBox()
	{
		var music = Get<AudioSource>("Main Camera");
		Assert.True(music.isPlaying);
		Assert.Equal(1, music.volume);
		// Each tap slides the settings panel: first to x 0, then back to x 12. A 0.6 s wait covers
		// the slide.
		Run("click Setting", "wait 0.6");
		Assert.Equal(0, Find("SettingMenu").transform.position.x, 3);
		Run("click Setting", "wait 0.6");
		Assert.Equal(12, Find("SettingMenu").transform.position.x, 3);
		// The box plays Open. Its picture is still at scale 0 after 0.4 s and at full size by 1.6
		// s.
		Run("click StartBox", "wait 0.4");
		Assert.Equal("Open", Get<tk2dSpriteAnimator>("StartBox").playing);
		Near(Vector3.zero, Find("BoxPic").transform.localScale);
		Run("wait 1.2");
		Near(Vector3.one, Find("BoxPic").transform.localScale);
		Near(Vector3.one, Find("BoxText").transform.localScale);
	}

	[Fact]
	public void StartScreenButtonsLeadOnAndTheBackKeyQuitsOnlyOnAndroid()
	{
		Run("click StartGame", "wait 0.1");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
		// Each Boot returns to the start screen before the next button. Escape quits only on
		// Android.
		Boot(RuntimePlatform.LinuxPlayer);
		Run("click Help");
		Assert.Equal("Help", Application.loadedLevelName);
		Boot(RuntimePlatform.LinuxPlayer);
		Run("key Escape");
		Assert.False(Engine.quit);
		Boot(RuntimePlatform.Android);
		Run("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SettingsPanelStaysOpenWhenTheScreenIsLoadedAgain()
	{
		// Escape with the panel open reloads the start screen, and the panel comes back already at
		// x 0 with no tween on it.
		Run("click Setting", "wait 0.6", "key Escape", "wait 0.04");
		Assert.Equal(2, Printed.Split("scene: StartSurface").Length - 1);
		Assert.Equal(0, Find("SettingMenu").transform.position.x, 3);
		Assert.Null(Find("SettingMenu").GetComponent<iTween>());
	}

	[Fact]
	public void SwitchesFlipMoveTheirKnobsAndAreReadAtTheNextStart()
	{
		// Music off mutes at once. Both switches flip their knobs to -0.5 and save 0, and after a
		// boot they are read back. Music on moves its knob to 0.5 and restores volume 1.
		// SettingBack loads the start screen a third time.
		Run("click Music");
		Assert.Equal(0, Get<AudioSource>("Main Camera").volume);
		Run("click Sound", "wait 0.6");
		Assert.False(Get<SettingItemControl>("Music").isOn);
		Assert.Equal(-0.5f, Find("MusicKnob").transform.localPosition.x, 3);
		Assert.Equal(0, PlayerPrefs.GetFloat("BgmValue", 1));
		Assert.Equal(0, PlayerPrefs.GetFloat("SoundValue", 1));
		Boot(RuntimePlatform.LinuxPlayer);
		Run("wait 0.6");
		Assert.False(Get<SettingItemControl>("Sound").isOn);
		Assert.Equal(-0.5f, Find("SoundKnob").transform.localPosition.x, 3);
		Assert.Equal(0, Get<AudioSource>("Main Camera").volume);
		Run("click Music", "wait 0.6");
		Assert.Equal(0.5f, Find("MusicKnob").transform.localPosition.x, 3);
		Assert.Equal(1, Get<AudioSource>("Main Camera").volume);
		Run("click SettingBack", "wait 0.04");
		Assert.Equal(3, Printed.Split("scene: StartSurface").Length - 1);
	}

	[Fact]
	public void HelpWalksAllThreePagesWithItsDotsAndStepsBack()
	{
		// Two Next taps reach the third page, index 2. Its dot uses sprite 29 and the rest 27. The
		// pages sit 16 units apart, so x is -32. Next gives way to MainMenu on the last page, and
		// Back reverses both.
		Run("click Help", "click Next", "click Next", "wait 0.6");
		var help = Get<HelpControl>("Help");
		Assert.Equal(2, help.currentPage);
		Assert.Equal(new[] { 27, 27, 29 }, help.dot.Select(d => d.spriteId));
		Assert.Equal(-32, Find("Pages").transform.position.x, 3);
		Assert.Null(Find("Next"));
		Assert.NotNull(Find("MainMenu"));
		Run("click Back");
		Assert.Equal(1, help.currentPage);
		Assert.Equal(new[] { 27, 29, 27 }, help.dot.Select(d => d.spriteId));
		Assert.NotNull(Find("Next"));
		Assert.Null(Find("MainMenu"));
		Run("key Escape", "click Back", "wait 0.04");
		Assert.Equal("StartSurface", Application.loadedLevelName);
	}

	[Fact]
	public void ChooseLevelOpensLevelsByGradeAndLoadsTheTappedOne()
	{
		// Grade 2 on level 1 shows two stars and unlocks level 2 with its number showing. Level 3
		// stays locked with its number hidden, and tapping it starts no loading.
		PlayerPrefs.SetInt("Level1", 2);
		Run("click StartGame", "wait 0.1");
		LevelButtonControl one = Get<LevelButtonControl>("button_1"), two = Get<LevelButtonControl>("button_2"), three = Get<LevelButtonControl>("button_3");
		Assert.True(one.star2.gameObject.activeSelf);
		Assert.False(one.star3.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, two.lockLevel.transform.localScale);
		Assert.True(two.levelNum.renderer.enabled);
		Assert.Equal("2", two.levelNum.text);
		Assert.Equal(Vector3.one, three.lockLevel.transform.localScale);
		Assert.False(three.levelNum.renderer.enabled);
		Run("click button_3", "click MoreGames");
		Assert.Null(Find("Loading(Clone)"));
		Assert.Contains("MoreGame", Printed);
		// At 1.9 s the overlay shows, the pages shrink to 0 and level 2 is set, but
		// TransporterCity loads only 0.1 s later.
		Run("click button_2", "wait 1.9");
		Assert.NotNull(Find("Loading(Clone)"));
		Assert.Equal(Vector3.zero, Find("Pages").transform.localScale);
		Assert.Equal(2, GameData.currentLevel);
		Assert.DoesNotContain("TransporterCity", Printed);
		Run("wait 0.1");
		Assert.Equal("TransporterCity", Application.loadedLevelName);
	}

	[Fact]
	public void LevelAfterAGradeOfZeroStaysLocked()
	{
		// A grade of 0 still leaves level 1 open, but button 2 stays disabled.
		PlayerPrefs.SetInt("Level1", 0);
		Run("click StartGame", "wait 0.1");
		Assert.Equal(Vector3.zero, Get<LevelButtonControl>("button_1").lockLevel.transform.localScale);
		Assert.False(Get<tk2dUIItem>("button_2").enabled);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	public void StarsShownEqualTheSavedGrade(int grade)
	{
		// Every grade from 0 to 4 shows exactly that many of the level's four stars.
		PlayerPrefs.SetInt("Level7", grade);
		Run("click StartGame", "wait 0.1");
		var level = Get<LevelButtonControl>("button_7");
		Assert.Equal(grade, new[] { level.star1, level.star2, level.star3, level.star4 }.Count(s => s.gameObject.activeSelf));
	}

	[Fact]
	public void QuickDragTurnsFivePagesSlowDragSnapsAndBackLeaves()
	{
		// A quick 100-pixel drag to the left turns five pages, 18° each: page 5 sits at 90° and
		// page 4 at 72°. A slow drag to the right, held 0.4 s, turns back one page.
		Run("click StartGame", "wait 0.1", "mouse down 400 240", "mouse up 300 240", "wait 1.3");
		var control = Get<ChooseLevelControl>("ChooseLevel");
		Assert.Equal(5, control.currentPage);
		Assert.Equal(90, control.pagesParent.transform.eulerAngles.y, 1);
		Run("mouse down 400 240", "mouse move 700 240", "wait 0.4", "mouse up 700 240", "wait 1.3");
		Assert.Equal(4, control.currentPage);
		Assert.Equal(72, control.pagesParent.transform.eulerAngles.y, 1);
		Run("key Escape", "wait 0.04");
		Assert.Equal("StartSurface", Application.loadedLevelName);
		Run("click StartGame", "wait 0.1", "click Back", "wait 0.04");
		Assert.Equal("StartSurface", Application.loadedLevelName);
	}

	[Fact]
	public void ChangeSceneLoadsTheNamedSceneAndShowsItsProgress()
	{
		// The scene name is set before changeScene loads. Its progress text reads "0", and Help is
		// loaded within 0.04 s.
		changeScene.changeSceneName = "Help";
		Application.LoadLevel("changeScene");
		Run("wait 0.02");
		var progress = Get<tk2dTextMesh>("Progress");
		Run("wait 0.02");
		Assert.Equal("0", progress.text);
		Assert.Equal("Help", Application.loadedLevelName);
	}
}

/*
 * Title screen controller. Start loads the saved audio settings, starts the camera's music, wires
 * the start, setting and help buttons, and places the settings panel at the side given by
 * GameData.inShowSetting. Setting flips that flag and tweens the panel between the two x limits.
 * StartGame and OnHelp switch scenes, and on Android Escape quits.
 */
using UnityEngine;
using System.Collections;

public class StartSurfaceControl : MonoBehaviour {
	// Use this for initialization
	public tk2dUIItem b_StartGame;
	public tk2dUIItem b_Setting;
	public tk2dUIItem b_Help;
	public GameObject settingMenu;
	public tk2dUIItem b_Goback;

	public float m_time;
	public Vector2 settingPositionLimit;
	public Vector3 settingTargetPosition;
	
	public SettingItemControl musicControl;
	public SettingItemControl soundControl;
	
	void Start () {
		ReadPlayerPrefs();
		Camera.main.audio.Play();
		b_StartGame.OnClick += StartGame;
		b_Setting.OnClick += Setting;
		b_Help.OnClick += OnHelp;
		
		// Only x is replaced, and it is set directly, so the panel appears without animation at
		// the side the flag already names.
		settingTargetPosition = settingMenu.transform.position;
		if (GameData.inShowSetting) {
			settingTargetPosition.x = settingPositionLimit.y;
		}else {
			settingTargetPosition.x = settingPositionLimit.x;
		}
		settingMenu.transform.position = settingTargetPosition;
	}

	void Update () {
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyUp(KeyCode.Escape)) {
				Application.Quit();
			}
		}
	}
	
	void StartGame() {
		StartCoroutine(WaitAndLoadChooseLevel(0));
	}
	
	public IEnumerator WaitAndLoadChooseLevel(float sec) {
		yield return new WaitForSeconds(sec);
		
		Application.LoadLevel("ChooseLevel");
	}
	

	void Setting() {
		Debug.Log("Setting");
		GameData.inShowSetting = !GameData.inShowSetting;
		if (GameData.inShowSetting) {
			settingTargetPosition.x = settingPositionLimit.y;
			// Stopping an active tween first lets a second click reverse the panel while it is
			// still moving.
			if (settingMenu.GetComponent<iTween>() != null) {
				iTween.Stop(settingMenu);
			}
			iTween.MoveTo(settingMenu, iTween.Hash("position", settingTargetPosition,"time",m_time, "easetype", iTween.EaseType.easeOutElastic));
		}else {
			settingTargetPosition.x = settingPositionLimit.x;
			if (settingMenu.GetComponent<iTween>() != null) {
				iTween.Stop(settingMenu);
			}
			iTween.MoveTo(settingMenu, iTween.Hash("position", settingTargetPosition,"time",m_time, "easetype", iTween.EaseType.easeOutBounce));
		}
	}
	
	void OnHelp() {
		Debug.Log("Help");
		Application.LoadLevel("Help");
	}

	void Quit() {
		Application.Quit();
	}

	void ReadPlayerPrefs() {
		if (Application.platform == RuntimePlatform.Android) {
			GameData.isPC = false;
		}

		if (Application.systemLanguage == SystemLanguage.English) {
			GameData.isEnglishVersion = true;
		}else {
			GameData.isEnglishVersion = true;
		}
		
		// Saved values above 0.5 count as on. SetState then rewrites them as exactly 1 or 0 and
		// saves them back, so after Start the stored value is 0 or 1.
		GameData.soundValue = PlayerPrefs.GetFloat("SoundValue", 1);
		GameData.isOnSound = true;
		if (GameData.soundValue > 0.5f) {
			soundControl.SetState(true);
		}else {
			soundControl.SetState(false);
		}
		
		
		GameData.bgmValue = PlayerPrefs.GetFloat("BgmValue", 1);
		GameData.isOnBgm = true;
		if (GameData.bgmValue > 0.5f) {
			musicControl.SetState(true);
		}else {
			musicControl.SetState(false);
		}		
		
		// isOnBgm was just set to true, so mute is cleared here and only bgmValue silences the
		// music.
		Camera.main.audio.mute = !GameData.isOnBgm;
		Camera.main.audio.volume = GameData.bgmValue;
	}
}

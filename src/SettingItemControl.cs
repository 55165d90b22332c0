/*
 * A slide toggle for music or sound. SetState tweens picture to positionLimit.x when on or to
 * positionLimit.y when off, and writes 1 or 0 into the matching GameData volume and PlayerPrefs
 * key. OnClick flips the state.
 */
using UnityEngine;

public class SettingItemControl : MonoBehaviour {
	public float m_time = 0.5f;
	public bool isMusic;
	public bool isOn;
	public GameObject picture;
	private Vector3 targetPosition;
	public Vector2 positionLimit;
	// Use this for initialization
	void Start () {
	
	}
	
	public void SetState(bool value) {
		isOn = value;
		
		// Stopping any running tween first keeps a quick second click from competing with the
		// previous slide.
		if (picture.GetComponent<iTween>() != null) {
			iTween.Stop(picture);
		}
		targetPosition = picture.transform.localPosition;
		targetPosition.x = isOn ? positionLimit.x : positionLimit.y;
		iTween.MoveTo(picture,iTween.Hash("position",targetPosition, "islocal", true ,"time", m_time, "easetype", iTween.EaseType.linear));
		
		if (isMusic) {
			if (isOn) {
				GameData.bgmValue = 1;
			}else {
				GameData.bgmValue = 0;
			}
			Camera.main.audio.volume = GameData.bgmValue;
			PlayerPrefs.SetFloat("BgmValue", GameData.bgmValue);
		}else {
			if (isOn) {
				GameData.soundValue = 1;
			}else {
				GameData.soundValue = 0;
			}
			PlayerPrefs.SetFloat("SoundValue", GameData.soundValue);
		}
	}
	
	public void OnClick() {
		SetState(!isOn);
	}
}

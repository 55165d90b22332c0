using UnityEngine;

public class SettingControl : MonoBehaviour {
	public tk2dUIItem b_Goback;



	/// <summary>
	/// Adding on enable and removing on disable keeps the handler from stacking.
	/// </summary>
	void OnEnable() {
		b_Goback.OnClick += GameData.LoadStartSurface;
	}

	void OnDisable() {
		b_Goback.OnClick -= GameData.LoadStartSurface;
	}


	// Use this for initialization
	void Start () {
		Camera.main.audio.volume = GameData.bgmValue;
		Camera.main.audio.Play();
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is the Android back key. It returns to the start screen.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			GameData.LoadStartSurface();
		}
	}
	
	void OnGUI() {
		
	}
}

/*
 * Pause menu. Start wires its buttons and hides it. Show activates it, sets GameData.isStop and
 * scales it up from zero with a tween named "stopmenu". Hide stops that tween, collapses the menu
 * and clears isStop. Retry resets GameData and reloads the current scene.
 */
using UnityEngine;

public class StopMenu : MonoBehaviour {
	public tk2dUIItem continueButton;
	public tk2dUIItem chooseButton;
	public tk2dUIItem retryButton;
	public tk2dUIItem backButton;
	public tk2dSprite textSprite;
    public tk2dUIToggleButton stopButton;
	// Use this for initialization
	void Start () {
		continueButton.OnClick += ContinueGame;
		retryButton.OnClick += OnReset;
		backButton.OnClick += GameData.LoadStartSurface;
		chooseButton.OnClick += GameData.LoadChooseLevel;

		transform.localScale = new Vector3(0,0,1);
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnReset() {
		GameData.Reset();
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void Show() {
		gameObject.active = true;
		transform.localScale = new Vector3(0,0,1);
		
		GameData.isStop = true;
				iTween.ScaleTo(gameObject, iTween.Hash("name", "stopmenu", 
								 			           "time", 0.3, 
								 			           "x" ,1,
								 			           "y" ,1,
								 			           "EaseType", "easeOutBack"
								 				  ));
	}


	void ContinueGame() {

		// Continue only sets the pause toggle's IsOn; this method does not call Hide itself.
		stopButton.IsOn = true;
	}

	public void Hide() {

		if (gameObject.GetComponent<iTween>() != null) {
			iTween.StopByName("stopmenu");
		}
		transform.localScale = new Vector3(0,0,1);
		GameData.isStop = false;
		gameObject.active = false;
	}
}

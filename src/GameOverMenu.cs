/*
 * Shows the lose screen. Update polls GameData each frame and, on the first frame where isGameOver
 * is set or the clock has reached zero, calls Show and then sets isOn so Show is not called again.
 * Show pauses the game and scales the panel up from zero with iTween. With music on, a 0.5 s
 * MoveTo calls PlayGameOverSound through its oncomplete. The back and choose buttons are bound in
 * OnEnable and unbound in OnDisable.
 */
using UnityEngine;

public class GameOverMenu : MonoBehaviour
{
	public tk2dUIItem chooseButton;
	public tk2dUIItem retryButton;
	public tk2dUIItem backButton;
	public tk2dUIItem skiplevel;
	public tk2dSprite textSprit;
	public AudioSource gameOverSound;
	public bool isOn;
	public tk2dTextMesh gameoverTip;

	private static GameOverMenu instance;

	public static GameOverMenu GetInstance(){
		return instance;
	}

	void Awake(){
		instance = this;
	}
	
	void OnEnable ()
	{
		backButton.OnClick += GameData.LoadStartSurface;
		chooseButton.OnClick += GameData.LoadChooseLevel;
	}

	void OnDisable ()
	{
		backButton.OnClick -= GameData.LoadStartSurface;
		chooseButton.OnClick -= GameData.LoadChooseLevel;

	}
    
	private void showvideo()
	{
		Debug.Log("show video");
		AdsHandler.Instance.change_priority(2);        
		AdsHandler.Instance.LoadAd();        
	}
	// Use this for initialization
	void Start ()
	{
		// Starts collapsed so that only Show makes the panel visible.
		transform.localScale = new Vector3(0,0,1);
		retryButton.OnClick += OnReSet;
		skiplevel.OnClick += showvideo;
	}

	void OnReSet ()
	{
		GameData.InstantiateLoading();
		StartCoroutine(GameData.WaitAndLoadLevel(1.2f));
	}

	// Update is called once per frame
	void  Update ()
	{
		if (GameData.isGameOver && !isOn) {
			Show();
			isOn = true;
			if(GameData.isOnBgm){
				iTween.MoveTo(gameObject, iTween.Hash("name","playGameOverSound","time",0.5, "oncomplete", "PlayGameOverSound"));
			}
		}
		// A timeout picks message index 3 and raises isGameOver itself. Because the first branch
		// has already set isOn, Show does not run twice.
		if (GameData.gameTime <= 0 && !isOn) {
			Show();
			isOn = true;	
			SetGameOverTip(GameData.gameOverMsg[3]);
			GameData.isGameOver = true;
			if(GameData.isOnBgm){
				iTween.MoveTo(gameObject, iTween.Hash("name","playGameOverSound","time",0.5, "oncomplete", "PlayGameOverSound"));
			}
		}
	}

	public void PlayGameOverSound ()
	{
		gameOverSound.volume = GameData.bgmValue;
		gameOverSound.loop = false;
		gameOverSound.Play ();
	}

	public void Show ()
	{
        Object.Instantiate(Resources.Load("housead"));
		Analytics.gua.sendEventHit("Levels",GameData.currentLevel.ToString(),"Lose",0);
		transform.localScale = new Vector3(0,0,1);
		GameData.isStop = true;
		iTween.ScaleTo (gameObject, iTween.Hash ("name", "gameovermenu","time", 0.5, "x", 1, "y", 1, "EaseType", "easeOutBack"));
	}

	/// <summary>
	/// Stops the named show tween first so that a scale-up still running cannot re-expand the panel
	/// after it collapses.
	/// </summary>
	public void Hide ()
	{
		iTween.StopByName ("gameovermenu");
		transform.localScale = new Vector3(0,0,1);
		GameData.isStop = false;
	}

	public void SetGameOverTip (string result)
	{
		this.gameoverTip.text = result;
		this.gameoverTip.Commit();
	}
}

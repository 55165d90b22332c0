/*
 * Plays the win screen. Start grades the time left in GameData.gameTime against the thresholds
 * GameMain set, and pops in one to four star objects 0.8 s apart, each with a rising star sound.
 * Each star pairs a delayed ScaleTo on the star with a zero-length MoveTo on this object whose
 * oncomplete calls Play1 to Play4. A final ScaleTo delayed by showtime calls ShowButton to reveal
 * the buttons. SaveGrade stores the grade per level in PlayerPrefs.
 */
using UnityEngine;

public class GameWinMenu : MonoBehaviour
{
	public GameObject s1;
    public GameObject s2;
    public GameObject s3;
    public GameObject s4;

	public tk2dUIItem nextButton;
	public tk2dUIItem backButton;
	public tk2dUIItem resetButton;
	public tk2dUIItem chooseButton;
	
	public float showtime;
	public AudioSource starSound;
	public AudioSource winSound;

	public GameObject loadingPlayerPrefs;

	void OnEnable(){
		chooseButton.OnClick += GameData.LoadChooseLevel;
		backButton.OnClick += GameData.LoadStartSurface;
	}

	void OnDisable(){
		chooseButton.OnClick -= GameData.LoadChooseLevel;
		backButton.OnClick -= GameData.LoadStartSurface;
	}

	void LoadChooseLevel(){
		Application.LoadLevel ("ChooseLevel");
	}

	void LoadStartSuiface(){
		Application.LoadLevel ("StartSurface");
	}

	/// <summary>
	/// Maps time left to a grade of 0 to 4. With thresholds 120/100/60/20, a win with 105 s left
	/// scores 3 and one with 15 s scores 0. The stored value defaults to -1, so even a 0 is written
	/// the first time; after that only a higher grade replaces it. Debug builds use a separate
	/// DebugLevel key.
	/// </summary>
	void SaveGrade ()
	{
		int result = 0;
		if (GameData.gameTime >= GameData.winPerfect) {
			result = 4;
		} else if (GameData.gameTime >= GameData.winGold) {
			result = 3;
		} else if (GameData.gameTime >= GameData.winSilver) {
			result = 2;
		} else if (GameData.gameTime >= GameData.winCopper) {
			result = 1;
		} else {
			result = 0;
		}
		Debug.Log("Save Grade "+result);
		if (GameData.isDebugVersion){
			if (result > PlayerPrefs.GetInt ("DebugLevel" + GameData.currentLevel, -1)) {
				PlayerPrefs.SetInt ("DebugLevel" + GameData.currentLevel, result);
			}
		}
		else{
			if (result > PlayerPrefs.GetInt ("Level" + GameData.currentLevel, -1)) {
				PlayerPrefs.SetInt ("Level" + GameData.currentLevel, result);
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		Analytics.gua.sendEventHit("Levels",GameData.currentLevel.ToString(),"Win",20);
        Object.Instantiate(Resources.Load("housead"));
        // Unparents this object, leaving it at the scene root.
        this.transform.parent = null;
		resetButton.OnClick += OnReset;
		nextButton.OnClick += OnNextLevel;

        // Stars and buttons start collapsed; only the tweens below and ShowButton scale them to
        // full size.
        s1.transform.localScale = new Vector3(0, 0, 1);
        s2.transform.localScale = new Vector3(0, 0, 1);
        s3.transform.localScale = new Vector3(0, 0, 1);
        s4.transform.localScale = new Vector3(0, 0, 1);

		nextButton.transform.localScale = new Vector3(0,0,1);
		backButton.transform.localScale = new Vector3(0,0,1);
		resetButton.transform.localScale = new Vector3(0,0,1);
		chooseButton.transform.localScale = new Vector3 (0, 0, 1);
		// Each tier adds one star at the next 0.8 s step. Perfect shows four, ending at 3.6 s;
		// gold shows three by 2.4 s; silver two by 1.6 s; copper one at 0.8 s. Below copper there
		// are no stars and showtime is 0.
		if (GameData.gameTime >= GameData.winPerfect) {
			showtime = 3.6f;
            iTween.ScaleTo(s1.gameObject, iTween.Hash("delay", 0.8f, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.ScaleTo(s2.gameObject, iTween.Hash("delay", 1.6f, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.ScaleTo(s3.gameObject, iTween.Hash("delay", 2.4f, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.ScaleTo(s4.gameObject, iTween.Hash("delay", showtime, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            
            iTween.MoveTo(gameObject, iTween.Hash("delay", 0.8f, "time",0, "oncomplete", "Play1"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", 1.6f, "time",0, "oncomplete", "Play2"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", 2.4f, "time",0, "oncomplete", "Play3"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", showtime, "time",0, "oncomplete", "Play4"));
		} else if (GameData.gameTime >= GameData.winGold) {
            showtime = 2.4f;
            iTween.ScaleTo(s1.gameObject, iTween.Hash("delay", 0.8f, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.ScaleTo(s2.gameObject, iTween.Hash("delay", 1.6f, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.ScaleTo(s3.gameObject, iTween.Hash("delay", showtime, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));

            iTween.MoveTo(gameObject, iTween.Hash("delay", 0.8f, "time", 0, "oncomplete", "Play1"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", 1.6f, "time", 0, "oncomplete", "Play2"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", showtime, "time", 0, "oncomplete", "Play3"));
		} else if (GameData.gameTime >= GameData.winSilver) {
            showtime = 1.6f;
            iTween.ScaleTo(s1.gameObject, iTween.Hash("delay", 0.8f, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.ScaleTo(s2.gameObject, iTween.Hash("delay", 1.6f, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", 0.8f, "time",0, "oncomplete", "Play1"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", 1.6f, "time",0, "oncomplete", "Play2"));
		} else if (GameData.gameTime >= GameData.winCopper) {
			showtime = 0.8f;
            iTween.ScaleTo(s1.gameObject, iTween.Hash("delay", 0.8f, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", 0.8f, "time",0, "oncomplete", "Play1"));
		} else {
			showtime = 0;
		}
		// ShowButton is called from this tween's oncomplete, so the buttons appear no earlier than
		// the last star.
		iTween.ScaleTo (gameObject, iTween.Hash ("delay", showtime, "oncomplete", "ShowButton"));
		// The grade is saved right away, without waiting for the animation.
		SaveGrade ();
	}


	public void ShowButton ()
	{
		iTween.ScaleTo (nextButton.gameObject, iTween.Hash ("time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
		iTween.ScaleTo (resetButton.gameObject, iTween.Hash ("time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
		iTween.ScaleTo (backButton.gameObject, iTween.Hash ("time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
		iTween.ScaleTo (chooseButton.gameObject, iTween.Hash ("time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
		if (GameData.isOnSound) {
			winSound.volume = GameData.soundValue;
			winSound.Play();
		}
	}

	/// <summary>
	/// Disabling the button keeps a second click from raising currentLevel again. The increment
	/// happens before the last-level check, so winning level totalLevel gives totalLevel + 1.
	/// </summary>
	public void OnNextLevel ()
	{
		nextButton.enabled = false;
		GameData.currentLevel++;
		// Going past the last level goes back to the choose-level scene instead.
		if (GameData.currentLevel > GameData.totalLevel) {
			GameData.LoadChooseLevel();
			return;
		}
		GameData.InstantiateLoading();
		StartCoroutine(GameData.WaitAndLoadLevel(1.2f));
	}

	/// <summary>
	/// Play1 to Play4 differ only in pitch, from 1.0 to 1.6 in steps of 0.2, so each later star
	/// sounds higher. Stop before Play restarts the clip even if the previous star's sound is still
	/// playing.
	/// </summary>
	public void Play1 ()
	{
		if (GameData.isOnSound) {
			starSound.pitch = 1.0f;
			starSound.volume = GameData.soundValue;
			starSound.Stop ();
			starSound.Play ();
		}
	}

	public void Play2 ()
	{
		if (GameData.isOnSound) {
			starSound.pitch = 1.2f ;
			starSound.volume = GameData.soundValue;
			starSound.Stop ();
			starSound.Play ();
		}
	}

	public void Play3 ()
	{
		if (GameData.isOnSound) {
			starSound.pitch = 1.4f;
			starSound.volume = GameData.soundValue;
			starSound.Stop ();
			starSound.Play ();
		}
	}

	public void Play4 ()
	{
		if (GameData.isOnSound) {
			starSound.pitch = 1.6f;
			starSound.volume = GameData.soundValue;
			starSound.Stop ();
			starSound.Play ();
		}
	}

	/// <summary>
	/// Unlike retry on the lose screen, this reloads the scene at once without the loading overlay.
	/// </summary>
	void OnReset ()
	{
		GameData.Reset ();
		Application.LoadLevel (Application.loadedLevelName);
	}

	void Update ()
	{
	}
}

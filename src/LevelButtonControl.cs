/*
 * Sets up one level-select button each time it becomes active. It reads the level number from the
 * button's GameObject name, looks up that level's saved grade in PlayerPrefs, and shows the
 * matching number of stars and the lock. Clicking the button stores the level in GameData, hides
 * the level pages and starts a load after a 2-second delay. In debug builds every button is shown
 * unlocked.
 */
using UnityEngine;

public class LevelButtonControl : MonoBehaviour {
	public tk2dUIItem button;
	public tk2dTextMesh levelNum;
	public tk2dSprite lockLevel;
	public tk2dSprite star1;
	public tk2dSprite star2;
	public tk2dSprite star3;
	public tk2dSprite star4;
	private int level = -1;
	private int grade = -1;
	
	void OnEnable() {
		// The name must be "button_" followed by an integer, e.g. "button_12" gives 12; any other
		// suffix makes Convert.ToInt32 throw.
		level = System.Convert.ToInt32(button.name.Substring("button_".Length));
		if (GameData.isDebugVersion) {
			grade = PlayerPrefs.GetInt("DebugLevel" + level.ToString(), -1);
		}else {
			grade = PlayerPrefs.GetInt("Level" + level.ToString(), -1);
		}
		
		levelNum.text = level.ToString();
		// Removing before adding keeps a single LoadLevel subscription, because OnEnable runs on
		// every activation.
		button.OnClick -= LoadLevel;
		button.OnClick += LoadLevel;
		
		// Grade -1 means no saved record, and 0 to 4 is the star count, with the lowest stars left
		// on (grade 2 keeps star1 and star2).
		switch (grade) {
		case -1:
			star1.gameObject.SetActive(false);
			star2.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
			star4.gameObject.SetActive(false);
			// The previous level must have a "Level" record above 0, so a zero-star finish does
			// not unlock the next level.
			if (level == 1 || PlayerPrefs.GetInt("Level" + (level - 1).ToString(), -1) > 0) {
				lockLevel.gameObject.transform.localScale = Vector3.zero;
			}
			else {
				levelNum.renderer.enabled = false;
				lockLevel.gameObject.transform.localScale = Vector3.one;
				button.enabled = false;
			}
			break;
		case 0:
			lockLevel.gameObject.transform.localScale = Vector3.zero;
			star1.gameObject.SetActive(false);
			star2.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
			star4.gameObject.SetActive(false);
			break;
		case 1:
			lockLevel.gameObject.transform.localScale = Vector3.zero;
			star2.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
			star4.gameObject.SetActive(false);
			break;
		case 2:
			lockLevel.gameObject.transform.localScale = Vector3.zero;
			star4.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
			break;
		case 3:
			star4.gameObject.SetActive(false);
			lockLevel.gameObject.transform.localScale = Vector3.zero;
			break;
		case 4:
			lockLevel.gameObject.transform.localScale = Vector3.zero;
			break;
		}
		
		// This runs after the switch so that debug builds override any lock applied above.
		if (GameData.isDebugVersion) {
			levelNum.renderer.enabled = true;
			lockLevel.gameObject.transform.localScale = Vector3.zero;
			button.enabled = true;
		}
	}
	
	void LoadLevel() {
		Debug.Log("Instantiate : " + Time.time);
		GameData.currentLevel = level;
		GameData.InstantiateLoading();
		ChooseLevelControl.GetInstance().pagesParent.transform.localScale = Vector3.zero;
		StartCoroutine(GameData.WaitAndLoadLevel(2.0f));
		
	}
}

using UnityEngine;

public class LoadingWidgetInstance : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Adds the scene "Level" plus the number, e.g. "Level3", on top of the current one.
		Application.LoadLevelAdditive("Level" + GameData.currentLevel);
	}
}

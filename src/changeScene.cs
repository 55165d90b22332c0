/*
 * Loads the scene named by the static changeSceneName asynchronously, and each frame shows the
 * load's progress, a 0-to-1 float, in the text mesh.
 */
using UnityEngine;
using System.Collections;

public class changeScene : MonoBehaviour
{
    public static string changeSceneName = "sad";
    AsyncOperation async;
    public tk2dTextMesh text;
    void Start()
    {
        StartCoroutine(loadScene());
    }
    IEnumerator loadScene()
    {
        async = Application.LoadLevelAsync(changeSceneName);
	yield return async;
    }
    void Update()
    {
        text.text = "" + async.progress;
	text.Commit();
    }
}

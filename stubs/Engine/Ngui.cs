// Stand-in for the second UI kit (NGUITools, UI* classes, EventDelegate): what the scripts set and read.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) => go.SetActive(state);
}

public class UIProgressBar : MonoBehaviour
{
	public float value = 1;
}

public class UITexture : MonoBehaviour
{
	public Material material;
	public Shader shader;
}

public class UIButton : MonoBehaviour { }

public class EventDelegate { }

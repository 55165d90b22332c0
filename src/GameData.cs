/*
 * Holds game-wide static state that other scripts read and write: pause, win and game-over flags,
 * sound settings, the level timer, level counters and result thresholds. The file also provides
 * scene-loading helpers and per-axis movement helpers. Reset clears the three end-state flags for
 * a new run.
 */
using System.Collections;
using UnityEngine;

public class GameData : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public static void Reset()
	{
		GameData.isGameOver = false;
		GameData.isStop = false;
		GameData.isWin = false;
	}

	public static void SetSound(bool isOn)
	{
		GameData.isOnSound = isOn;
	}

	/// <summary>
	/// Loads the "TransporterCity" scene asynchronously after waitTime seconds. Any delay only
	/// happens when a MonoBehaviour runs the routine with StartCoroutine.
	/// </summary>
	public static IEnumerator WaitAndLoadLevel(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevelAsync("TransporterCity");
	}

	public static IEnumerator Wait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}

	public static void InstantiateLoading()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Prefab/Loading"));
	}

	public static void MoreGames()
	{
		Debug.Log("MoreGame");
	}

	public static void Rate()
	{
		Debug.Log("Rate");
	}

	public static void LoadChooseLevel()
	{
		Application.LoadLevel("ChooseLevel");
	}

	public static void LoadStartSurface()
	{
		Application.LoadLevel("StartSurface");
	}

	/// <summary>
	/// Every platform other than Android counts as PC.
	/// </summary>
	public static bool IsPC()
	{
		return Application.platform != RuntimePlatform.Android;
	}

	public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta)
	{
		// The step is split per axis in proportion to the direction, so the point moves straight
		// and no axis overshoots. From (0,0,0) toward (3,4,0) with maxDelta 1, the steps are 0.6
		// and 0.8, giving (0.6,0.8,0).
		Vector3 vector = (current - target).normalized * maxDelta;
		current.x = Mathf.MoveTowards(current.x, target.x, Mathf.Abs(vector.x));
		current.y = Mathf.MoveTowards(current.y, target.y, Mathf.Abs(vector.y));
		current.z = Mathf.MoveTowards(current.z, target.z, Mathf.Abs(vector.z));
		return current;
	}

	/// <summary>
	/// Keeps only the yaw, turned by at most maxDelta degrees the short way round, and zeroes pitch
	/// and roll.
	/// </summary>
	public static Vector3 MoveTowardsAngle(Vector3 current, Vector3 target, float maxDelta)
	{
		current.x = 0f;
		current.y = Mathf.MoveTowardsAngle(current.y, target.y, maxDelta);
		current.z = 0f;
		return current;
	}

	public static bool isOnSound = true;

	public static bool isOnBgm = true;

	public static float soundValue = 1f;

	public static float bgmValue = 0f;

	public static bool isPC = true;

	public static bool isStop = false;

	public static float gameTime = 30f;

	public static bool isGameOver = false;

	public static bool isWin = false;

	public static int winPerfect = 120;

	public static int winGold = 20;

	public static int winSilver = 10;

	public static int winCopper = 5;

	public static int currentLevel = 1;

	public static int totalLevel = 20;

	public static float totalhitted = 0f;

	public static bool inShowSetting = false;

	public static bool isDebugVersion = false;

	public static bool isEnglishVersion = false;

	/// <summary>
	/// Four messages, indexed by the caller, for bumping a passer-by, bumping a dog, a crash and
	/// running out of time.
	/// </summary>
	public static string[] gameOverMsg = new string[]
	{
		"You just bumped\ninto a passer-by.",
		"You just bumped\ninto a dog.",
		"Bus crash.",
		"Time out."
	};
}

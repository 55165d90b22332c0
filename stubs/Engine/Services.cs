// Stand-ins for the analytics hook and the ad handler: services that are not rebuilt here. Each
// prints what it was asked.
using UnityEngine;

public class Analytics
{
	public static readonly Analytics gua = new Analytics();

	public void sendEventHit(string category, string action, string label, int value) =>
		Debug.Log("analytics: " + category + " " + action + " " + label + " " + value);
}

public class AdsHandler
{
	public static readonly AdsHandler Instance = new AdsHandler();

	public void change_priority(int priority) => Debug.Log("ads: priority " + priority);

	public void LoadAd() => Debug.Log("ads: load ad");
}

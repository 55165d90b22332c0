/*
 * A persistent loading overlay. Awake publishes the newest instance through GetInstance, and Start
 * destroys the objects named "housead" and "moregames" and keeps itself across scene loads.
 * DestroyLoadingGameObject calls AdsHandler.Instance.LoadAd and then removes the overlay.
 */
using UnityEngine;

public class LoadingWidgetControl : MonoBehaviour {
	private static LoadingWidgetControl instance = null;
	public tk2dTiledSprite tileSprite;

	private Vector2 dimensionsVector;
	public int LimitLength;
	
	public float percent;
	public GameObject loadingCar;
	public Vector2 limitPosition;
	public Vector3 loadingCarPosition;
	
	public static LoadingWidgetControl GetInstance() {
		return instance;
	}
	
	void Awake () {
		instance = this;
	}
	void Start () {
		
		Destroy(GameObject.Find("housead"));
		Destroy (GameObject.Find("moregames"));
		
		DontDestroyOnLoad(gameObject);
	}
	
	public void DestroyLoadingGameObject() {
		Debug.Log("Destroy Loading GameObject");
		AdsHandler.Instance.LoadAd();
		Destroy(this.gameObject);
		
	}
}

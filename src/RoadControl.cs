using UnityEngine;

public class RoadControl : MonoBehaviour {
	// Use this for initialization
	void Start () {
		FreshPosition();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Repeats the texture along x by the z scale, so a z scale of 5 tiles it 5 times.
	/// </summary>
	public void FreshPosition() {
		Vector2 scaler = Vector2.one;
		scaler.x = transform.localScale.z;
		for (int i = 0; i < renderer.materials.Length; i++) {
			renderer.materials[i].mainTextureScale = scaler;
		}
		
	}
}

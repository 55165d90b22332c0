/*
 * Banner ad widget. Start renames its fourth ancestor to "housead" and requests an ad. The reply
 * is split into fields: the second is kept as the click URL and the third is downloaded as the
 * banner image, which is shown on an added UITexture through tempmat. A click asks the click URL
 * for a link and opens it if it is http or https.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI/Interaction/Button")]
public class houseadnew : MonoBehaviour {
    public static UIButton current;
	
	public int bwidth = 200;
	public int bheight = 166;
	private string bannerid = "YOUR_BANNER_ID";
	public float bxp = 0.75f;
	public float byp = 0.4f;
	public int timer = 0;
	
    public System.Collections.Generic.List<EventDelegate> onClick = new System.Collections.Generic.List<EventDelegate>();
	public bool destroyads = false;
	
	private Texture2D bannerimg;
	private string bannerurl;
	private bool loadedinfo = false;
	private float ratioscale;
	private float newObjectWidth;
	private float newObjectHeight;
	
	public Material tempmat;
	
	void Start(){
		// This needs at least four parent levels, and the name lets LoadingWidgetControl find this
		// ad and destroy it.
		gameObject.transform.parent.transform.parent.transform.parent.transform.parent.name="housead";
		StartCoroutine (loadbanner());
	}
	
	void OnClick(){
		print ("click");
		StartCoroutine (makeclick());
	}
	
	IEnumerator loadbanner(){
		print (" loadhttp://ads.example/md.request.php?s="+bannerid+"&o=YOUR_PUBLISHER_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		WWW www = new WWW ("http://ads.example/md.request.php?s="+bannerid+"&o=YOUR_PUBLISHER_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		yield return www;
		
		string[] arr = www.text.Split(new string[] {"-vg-"}, System.StringSplitOptions.None);
		// Fewer than three fields, or a field that is not an absolute http(s) URL, stops loading
		// and nothing is shown.
		if (arr.Length < 3 || !IsWebUrl(arr[1]) || !IsWebUrl(arr[2])) {
			yield break;
		}
		
		bannerurl = arr[1];
		www = new WWW(arr[2]);
		// The 300x250 size is provisional, because LoadImageIntoTexture resizes the texture to the
		// downloaded image.
		bannerimg = new Texture2D(300,250, TextureFormat.RGB24, false);
		
		yield return www;
		if (www.error != null) {
			yield break;
		}
		www.LoadImageIntoTexture(bannerimg);
		print ("start "+Screen.width);
		
		newObjectWidth = bwidth;
		newObjectHeight = bheight;
		
		loadedinfo = true;
				print ("loadbanner");
		
			gameObject.AddComponent( typeof( UITexture ) );
		
			
		tempmat.mainTexture = bannerimg;
		
		gameObject.GetComponent<UITexture>().material = tempmat;
		gameObject.GetComponent<UITexture>().shader = null;
		
	}
	
	IEnumerator  makeclick(){
		if (!IsWebUrl(bannerurl)) {
			yield break;
		}
		WWW www = new WWW (bannerurl+"&givelink=1");
		yield return www;
		if (IsWebUrl(www.text)) {
			Application.OpenURL(www.text);
		}
	}
	
	/// <summary>
	/// The URL is trimmed before parsing, and only absolute http or https URIs pass; null gives
	/// false.
	/// </summary>
	private static bool IsWebUrl(string url){
		System.Uri uri;
		return url != null
			&& System.Uri.TryCreate(url.Trim(), System.UriKind.Absolute, out uri)
			&& (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);
	}
	
	void OnDestroy(){
		print ("bye ads");
	}
	
	
}

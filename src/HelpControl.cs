/*
 * Pages through help screens by sliding one container sideways. currentPage runs from 0 to
 * maxPageIndex; FreshPage tweens the container to that page, marks the matching dot and swaps the
 * next button for the main menu button on the last page. Escape steps back one page, or goes to
 * the start scene from page 0.
 */
using UnityEngine;

public class HelpControl : MonoBehaviour
{

	public GameObject nextButton;
	public GameObject mainMenu;
	public int maxPageIndex = 2;
	public int currentPage;
	public GameObject page;
	public float pageInterval;
	public float m_time = 0.5f;

	public tk2dSprite[] dot;

	private Vector3 targetPosition;


	// Use this for initialization
	void Start ()
	{
		targetPosition = page.transform.position;
		FreshPage ();
		
		Camera.main.audio.mute = !GameData.isOnBgm;
		Camera.main.audio.volume = GameData.bgmValue;
		if (GameData.isOnBgm) {
			Camera.main.audio.Play ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) {
			OnBack ();
		}
	}

	void OnNext ()
	{
		if (currentPage < maxPageIndex) {
			currentPage++;
			FreshPage ();
		}
	}

	void OnPreview ()
	{
		if (currentPage > 0) {
			currentPage--;
			FreshPage ();
		}
	}

	public void OnBack ()
	{
		if (currentPage == 0) {
			OnMainMenu ();
		} else {
			OnPreview ();
		}

	}

	public void OnMainMenu ()
	{
		GameData.LoadStartSurface ();
	}

	void FreshPage ()
	{
		// Page n sits at x = -n * pageInterval; for example, page 2 with an interval of 10 is at
		// -20. A running tween is stopped first so that quick taps do not stack moves.
		targetPosition.x = -currentPage * pageInterval;
		if(page.GetComponent<iTween>() != null)
			iTween.Stop(page);
		iTween.MoveTo(page, iTween.Hash("position", targetPosition, "islocal", true, "time", m_time, "easetype", iTween.EaseType.linear));

		for (int i = 0; i < dot.Length; i++) {
			// The dot at the current page's index gets sprite 29 and every other dot gets 27.
			if (i == currentPage) {
				dot [i].spriteId = 29;
			} else {
				dot [i].spriteId = 27;
			}
		}
		// The last page swaps the next button for the main menu button.
		if (currentPage != maxPageIndex) {
			nextButton.SetActive (true);
			mainMenu.SetActive (false);
		} else {
			nextButton.SetActive (false);
			mainMenu.SetActive (true);
		}
	}
}

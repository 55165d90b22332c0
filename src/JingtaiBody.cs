/*
 * Counts every collision with this object in GameData.totalhitted and shows the health left on the
 * healthbar, whatever hit it. From the fourth hit on, the phone vibrates, and a hit by a Tractor
 * or Car also picks the lose message and ends the game.
 */
using UnityEngine;

public class JingtaiBody : MonoBehaviour
{
	public AudioSource hitSound;

	public string type = "Building";
	
	void OnCollisionEnter (Collision collision)
	{
		GameData.totalhitted++;
		Debug.Log("before now "+GameData.totalhitted);
		// Health is (4 - hits) / 4: one hit leaves 0.75 and four leave 0. After more hits the
		// value goes below zero.
		float hittednow = (4-GameData.totalhitted)/4f;
		Debug.Log("hitted now "+hittednow);
		GameObject.Find("healthbar").GetComponent<UIProgressBar>().value = hittednow;
        // The message index follows type: Human picks 0, Dog picks 1, and anything else picks 2.
        if (GameData.totalhitted > 3)
        {
            Handheld.Vibrate();
            if (collision.gameObject.tag == "Tractor" || collision.gameObject.tag == "Car")
            {
                if (this.type == "Dog")
                {
                    GameOverMenu.GetInstance().SetGameOverTip(GameData.gameOverMsg[1]);
                }
                else if (this.type == "Human")
                {
                    GameOverMenu.GetInstance().SetGameOverTip(GameData.gameOverMsg[0]);
                }
                else
                {
                    GameOverMenu.GetInstance().SetGameOverTip(GameData.gameOverMsg[2]);
                }
                GameData.isGameOver = true;
                if (GameData.isOnSound)
                {
                    hitSound.volume = GameData.soundValue;
                    hitSound.Play();
                }
            }
        }
	}
}

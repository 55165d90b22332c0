/*
 * Takes 3 seconds off GameData.gameTime, and plays a hit sound if sound is on, the first time an
 * object named "Tractor" collides with this body.
 */
using UnityEngine;

public class DongtaiBody : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (!this.hasHit && collision.gameObject.name == "Tractor")
		{
			GameData.gameTime -= 3f;
			if (GameData.isOnSound)
			{
				this.hitSound.volume = GameData.soundValue;
				this.hitSound.Play();
			}
			this.hasHit = true;
		}
	}

	public AudioSource hitSound;

	private bool hasHit;
}

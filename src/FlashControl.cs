/*
 * Blinks a sprite between 60% and full opacity while flashing is on and the game is neither
 * paused, won nor lost. Each state lasts FlashSpeed seconds, and StopFlash leaves the sprite fully
 * opaque.
 */
using UnityEngine;

public class FlashControl : MonoBehaviour
{
	private void Start()
	{
		this.darkColor = new Color(1f, 1f, 1f, 0.6f);
		this.lightColor = new Color(1f, 1f, 1f, 1f);
		this.StopFlash();
	}

	private void Update()
	{
		if (!GameData.isStop && !GameData.isWin && !GameData.isGameOver && this.inflash)
		{
			// The countdown is reset to FlashSpeed after every swap, so a FlashSpeed of 10 keeps
			// each state for 10 s.
			this.lefttme -= Time.deltaTime;
			if (this.lefttme < 0f)
			{
				this.lefttme = this.FlashSpeed;
				if (this.lightState)
				{
					this.sprite.color = this.darkColor;
					this.lightState = false;
				}
				else
				{
					this.sprite.color = this.lightColor;
					this.lightState = true;
				}
			}
		}
	}

	public void StartFlash()
	{
		this.inflash = true;
		this.lefttme = this.FlashSpeed;
	}

	public void StopFlash()
	{
		this.inflash = false;
		this.lightState = true;
		this.sprite.color = this.lightColor;
	}

	public float FlashSpeed = 10f;

	private bool lightState;

	public float lefttme;

	public tk2dSprite sprite;

	public bool inflash;

	public Color darkColor;

	public Color lightColor;
}

/*
 * Pulses an object's uniform scale between about 0.9 and 1.1 while it spins about z. Both change
 * by fixed steps each frame, not scaled by time. Start copies the x scale to all three axes so the
 * pulse begins from a uniform scale.
 */
using UnityEngine;

public class FlashControlScale : MonoBehaviour
{
	private void Start()
	{
		this.currentScale = base.gameObject.transform.localScale.x;
		base.gameObject.transform.localScale = Vector3.one * this.currentScale;
		Debug.Log("FlashControlScale :  " + base.gameObject.name + " Root : " + base.gameObject.transform.root.gameObject.name);
		this.upOrDown = 1;
	}

	private void Update()
	{
		// Direction flips only after a limit is passed, so the scale overshoots by up to one step.
		// With a step of 0.01, it turns around at about 1.11 and 0.89.
		if (this.currentScale > 1.1f && this.upOrDown == 1)
		{
			this.upOrDown = -1;
		}
		if (this.currentScale < 0.9f && this.upOrDown == -1)
		{
			this.upOrDown = 1;
		}
		this.currentScale += this.scaleSpeed * this.upOrDown;
		base.gameObject.transform.localScale = Vector3.one * this.currentScale;
		this.currentRotateAxis -= this.rotateSpeed;
		base.gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, this.currentRotateAxis);
	}

	public Vector3 localScale;

	public float currentScale;

	public float rotateSpeed;

	public float currentRotateAxis;

	public int upOrDown;

	private int i = 5;

	public int flashSpeed = 10;

	public float scaleSpeed = 0.01f;

	public float deltaTime = 0.5f;
}

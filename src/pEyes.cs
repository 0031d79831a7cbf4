/*
 * Blinks on a random countdown of physics steps. About 30% of waits are short (25–35 steps) with
 * faster playback, and the rest are long (90–120 steps) with slower playback. The wait is
 * re-rolled after each blink.
 */
using UnityEngine;

public class pEyes : pObj
{
	public string animName = "aEyesBlink";

	private float fBlink = 0;
	private float fcBlink = 0;

	private float blinkSpeed = 0;

	protected override void Start()
	{
		base.Start();

		rand();
	}

	void rand ()
	{
		if (Random.value < 0.3f) 
		{
			fcBlink = 25 + Random.value * 10;

			blinkSpeed = 1.25f;
		}
		else 
		{
			fcBlink = 90 + Random.value * 30;
		
			blinkSpeed = 0.85f;
		}
	}

	void FixedUpdate ()
	{
		fBlink++;

		if (fBlink >= fcBlink) 
		{
			blink();
		}
	}

	void blink ()
	{
		fBlink = 0;

		playAnim(animName, blinkSpeed);
		
		rand();
	}
}

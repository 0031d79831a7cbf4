/*
 * Glides both pupils together toward a random offset from their rest positions, alternating a
 * glide phase with a hold phase, both counted in physics steps. The fields ending in _0 hold the
 * rest positions, _1 the start of the glide and _2 its target. fMove and fNoMove act as phase
 * counters: the one that is non-negative is counting, and the other is -1.
 */
using UnityEngine;

public class pFace : pObj
{
	public GameObject pupil1;
	public GameObject pupil2;

	public pEyes eyes;

	private Vector3 p1_0;
	private Vector3 p1_1;
	private Vector3 p1_2;

	private Vector3 p2_0;
	private Vector3 p2_1;
	private Vector3 p2_2;

	private float fcMove = 60;
	private float fMove = 0;
	
	private float fcNoMove = 30;
	private float fNoMove = -1;

	public bool isEyesHidden = false;

	protected override void Start ()
	{
		base.Start();

		p1_0 = p1_1 = p1_2 = pupil1.transform.localPosition;
		p2_0 = p2_1 = p2_2 = pupil2.transform.localPosition;

		rand();
	}

	void rand ()
	{
		fcMove = 40 + Random.value * 60;
		fcNoMove = 40 + Random.value * 60;

		// The previous target becomes the new start, so each glide continues from where the last
		// one ended.
		p1_1 = p1_2;
		p2_1 = p2_2;

		// Both pupils get the same offset, x in -0.045..0.045 and y in -0.02..0.035, so they look
		// the same way.
		float fX = (-0.045f + Random.value * 0.09f);
		float fY = (-0.02f + Random.value * 0.055f);

		p1_2 = p1_0 + new Vector3(fX, fY, 0);
		p2_2 = p2_0 + new Vector3(fX, fY, 0);
	}

	void FixedUpdate ()
	{
		stepMove();
	}

	void stepMove ()
	{
		if (fMove >= 0) 
		{
			fMove++;

			if (fMove > fcMove) 
			{
				fMove = -1;
				fNoMove = 0;

				rand();
			}
			else 
			{
				// Linear blend: with fcMove 60 and fMove 30, the pupil sits halfway between start
				// and target.
				pupil1.transform.localPosition = p1_1 + (p1_2 - p1_1) * (fMove / fcMove);
				pupil2.transform.localPosition = p2_1 + (p2_2 - p2_1) * (fMove / fcMove);
			}
		}
		else if (fNoMove >= 0) 
		{
			fNoMove++;

			if (fNoMove > fcNoMove) 
			{
				fNoMove = -1;
				fMove = 0;
			}
		}
	}

	public void fall()
	{
		hideEyes();
	}

	public void hideEyes ()
	{
		// The isEyesHidden flag makes repeated hide or show calls do nothing.
		if (isEyesHidden) 
		{
			return ;
		}	

		isEyesHidden = true;
		
		eyes.gameObject.SetActive(false);

		pupil1.SetActive(false);
		pupil2.SetActive(false);
	}

	public void showEyes ()
	{
		if (!isEyesHidden) 
		{
			return ;
		}	

		isEyesHidden = false;

		gotoAndStop("aFaceSkin", 1);

		eyes.gameObject.SetActive(true);

		pupil1.SetActive(true);
		pupil2.SetActive(true);
	}
}

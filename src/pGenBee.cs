/*
 * Spawns pBee01 bees as its own children at random intervals once genSeries is called, while
 * FixedUpdate keeps it pinned to the viewport point captured in Start. When the requested count is
 * reached, it reports to the parent pGroupBee.
 */
using UnityEngine;

public class pGenBee : pObj 
{
	private pGroupBee groupBee;

	private GameObject bee0;
	private Vector3 pos0;

	private int beeNum;
	private int beeCount;
	private float beePeriod0;
	private float beePeriod;

	protected override void Start () 
	{
		base.Start ();

		groupBee = GetComponentInParent<pGroupBee> ();

		bee0 = Resources.Load<GameObject>("Items/pBee01");

		pos0 = Camera.main.WorldToViewportPoint (transform.position);

		transform.localScale = Vector3.one * 0.1f;
	}


	void FixedUpdate()
	{
		follow ();
	}

	private void follow()
	{
		transform.position = Camera.main.ViewportToWorldPoint (pos0);
	}


	public void genSeries(int beeCount_, float beePeriod0_)
	{
		beeNum = 0;

		beeCount = beeCount_;

		beePeriod0 = beePeriod0_;

		rand ();

		Invoke ("genBee", beePeriod);
	}

	private void rand()
	{
		// The period varies from 0.75 to 1.25 times the base, so a base of 2 gives 1.5 to 2.5
		// seconds.
		beePeriod = beePeriod0*(0.75f + Random.value*0.5f);
	}

	private void genBee()
	{
		beeNum++;

		pBee bee = Instantiate (bee0).GetComponent<pBee>();
		bee.transform.SetParent (transform);
		bee.transform.localPosition = Vector3.zero;

		// A count of 0 or 1 still spawns one bee before the series ends.
		if(beeNum >= beeCount)
		{
			groupBee.seriesEnded (this);
		}
		else
		{
			rand ();
			Invoke ("genBee", beePeriod);
		}
	}

}

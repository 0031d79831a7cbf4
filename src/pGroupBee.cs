using UnityEngine;

/// <summary>
/// Bee mode group: every pGenBee under it sends a series of bees a wave; the next wave, with more
/// bees, starts once every series of the last one has ended.
/// </summary>
public class pGroupBee : pGroup
{
	public static pGroupBee GB;

	public int waveNum = 0;

	public float beePeriod0 = 2;
	public float wavePause = 2;

	private int seriesRunning = 0;

	protected override void Start ()
	{
		base.Start();

		GB = this;

		Invoke("nextWave", wavePause);
	}

	void nextWave ()
	{
		waveNum++;

		pGenBee[] gens = GetComponentsInChildren<pGenBee>();

		seriesRunning = gens.Length;

		foreach (pGenBee gen in gens) 
		{
			gen.genSeries(1 + waveNum, beePeriod0);
		}
	}

	public void seriesEnded (pGenBee gen)
	{
		seriesRunning--;

		if (seriesRunning == 0) 
		{
			Invoke("nextWave", wavePause);
		}
	}
}

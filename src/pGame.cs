using UnityEngine;

/// <summary>
/// Game controller: starts a run or continues the lost one, ends it, switches the mode (1: levels,
/// 2: bees) and closes the level selector.
/// </summary>
public class pGame : MonoBehaviour
{
	public static pGame GAME;

	public GameObject hero0;
	public GameObject levelSelector;

	public int mode = 1;
	public bool godMode = false;

	public bool isContinue = false;
	public float distanceCont = 0;

	void Start ()
	{
		GAME = this;

		pGen.GEN.initFirst();

		startGame();
	}

	public void startGame ()
	{
		isContinue = false;
		distanceCont = 0;

		newRun();
	}

	/// <summary>
	/// The lost run goes on: its group comes back and its distance is carried on.
	/// </summary>
	public void continueGame ()
	{
		isContinue = true;
		distanceCont = pHead.HEAD.distance;

		newRun();
	}

	public void changeMode (int mode_)
	{
		mode = mode_;

		pGen.GEN.changeMode();

		startGame();
	}

	/// <summary>
	/// The run is over: the hero and the camera stop, and the distance stays for a continue.
	/// </summary>
	public void lostGame ()
	{
		gameObject.SetActive(false);
	}

	public void closeSelector ()
	{
		levelSelector.SetActive(false);

		startGame();
	}

	void newRun ()
	{
		gameObject.SetActive(true);

		// The fallen hero goes first: pGen places nothing while the head has no balloons.
		if (pHead.HEAD) 
		{
			GameObject heroOld = pHead.HEAD.transform.parent.gameObject;

			pHead.HEAD.destroy();
			Destroy(heroOld);
		}

		pHero hero = Instantiate(hero0).GetComponent<pHero>();
		hero.transform.SetParent(transform);

		// The camera goes back first, so that the new groups are placed in its view.
		pCamera.CAMERA.startGame();
		pGen.GEN.startGame(isContinue);
		pCircle.CIRCLE.startGame();
		hero.startGame();
		pBg.BG.startGame();
	}
}

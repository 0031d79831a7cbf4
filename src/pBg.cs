/*
 * Publishes itself as BG on Start and passes game start on to the clouds when they exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class pBg : MonoBehaviour
{
    public static pBg BG;


	void Start ()
    {
        BG = this;
	}



    public void startGame ()
    {
        if(pClouds.CLOUDS) pClouds.CLOUDS.startGame();
    }
}

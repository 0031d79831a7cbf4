using UnityEngine;

/// <summary>
/// Cloud layer of the background; each run starts it again from where it stood at first.
/// </summary>
public class pClouds : MonoBehaviour
{
	public static pClouds CLOUDS;

	private Vector3 startPos;

	void Start ()
	{
		CLOUDS = this;

		startPos = transform.localPosition;
	}

	public void startGame ()
	{
		transform.localPosition = startPos;
	}
}

using UnityEngine;

/// <summary>
/// Root of the play location.
/// </summary>
public class pLocation : MonoBehaviour
{
	public static pLocation LOCATION;

	void Start ()
	{
		LOCATION = this;
	}
}

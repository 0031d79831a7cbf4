using UnityEngine;

/// <summary>
/// Dim background behind a popup.
/// </summary>
public class pDim : MonoBehaviour
{
	public static pDim DIM_BG;

	void Start ()
	{
		DIM_BG = this;
	}

	public void hideDimBg (GameObject objShow)
	{
		gameObject.SetActive(false);

		objShow.SetActive(true);
	}
}

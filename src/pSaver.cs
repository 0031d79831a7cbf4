using UnityEngine;

/// <summary>
/// Keeps the game's values under their keys through PlayerPrefs; an unknown key reads 0.
/// </summary>
public class pSaver
{
	private static pSaver SAVER;

	public static pSaver saver ()
	{
		if (SAVER == null) 
		{
			SAVER = new pSaver();
		}

		return SAVER;
	}

	public int loadInt (string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public void saveInt (string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public float loadFloat (string key)
	{
		return PlayerPrefs.GetFloat(key, 0);
	}

	public void saveFloat (string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
}

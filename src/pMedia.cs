using UnityEngine;

/// <summary>
/// Plays the game's sound clips, loaded by name from Resources/Sounds, at an object's place.
/// </summary>
public class pMedia
{
	private static pMedia MEDIA;

	public static pMedia media ()
	{
		if (MEDIA == null) 
		{
			MEDIA = new pMedia();
		}

		return MEDIA;
	}

	public void playSound (GameObject go, string name)
	{
		AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);

		if (clip) 
		{
			AudioSource.PlayClipAtPoint(clip, go.transform.position);
		}
	}
}

using UnityEngine;

/// <summary>
/// Base of the game's object scripts: removal through destroy, and animation by name on the
/// object's Animator, where a skin is a frame held still.
/// </summary>
public class pObj : MonoBehaviour
{
	public bool isDestroyed = false;

	public int lastFrameNum = 1;

	protected virtual void Start ()
	{
	}

	public virtual void destroy ()
	{
		isDestroyed = true;

		Destroy(gameObject);
	}

	public void playAnim (string name, float speed = 1)
	{
		Animator anim = GetComponent<Animator>();

		if (!anim) 
		{
			return ;
		}

		anim.speed = speed;
		anim.Play(name, 0, 0);
	}

	/// <summary>
	/// Shows frame (1-based) of the named animation and holds it there.
	/// </summary>
	public void gotoAndStop (string name, int frame)
	{
		lastFrameNum = frame;

		Animator anim = GetComponent<Animator>();

		if (!anim || !anim.runtimeAnimatorController) 
		{
			return ;
		}

		foreach (AnimationClip clip in anim.runtimeAnimatorController.animationClips) 
		{
			if (clip.name == name) 
			{
				anim.Play(name, 0, (frame - 1) / (clip.length * clip.frameRate));
				anim.speed = 0;
			}
		}
	}

	public void setAnimSpeed (float speed)
	{
		Animator anim = GetComponent<Animator>();

		if (anim) 
		{
			anim.speed = speed;
		}
	}
}

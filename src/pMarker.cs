/*
 * Turns the marker fully transparent once it drops below viewport height yHide, which by default
 * is just above the top edge. It then runs the normal item checks. Markers in debug groups do
 * nothing.
 */
using UnityEngine;

public class pMarker : pItem
{
	public float yHide = 1.05f;

	private bool isHidden = false;

	protected override void FixedUpdate ()
	{
		pGroup pp = GetComponentInParent<pGroup>();

		if (pp && pp.isDebug) 
		{
			return ;
		}

		Vector3 ptP = Camera.main.WorldToViewportPoint(transform.position);

		if (ptP.y < yHide) 
		{
			hide();
		}

		base.FixedUpdate();
	}

	void hide ()
	{
		if (isHidden) 
		{
			return ;
		}

		isHidden = true;

		SpriteRenderer spr = GetComponent<SpriteRenderer>();

		if (spr) 
		{
			Color cc = spr.color;

			cc.a = 0;

			spr.color = cc;
		}
	}
}

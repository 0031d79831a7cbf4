/*
 * Throws boards. It loads a single board prefab and, instead of a random angle, copies the
 * emitter's rotation and adds a random torque.
 */
using UnityEngine;

public class pThrowBoard : pThrow
{
	protected override void init ()
	{
		lItems.Add(Resources.Load("Items/pBoard01") as GameObject);

		GetComponent<SpriteRenderer>().color = Color.clear;
	}

	protected override void randAngle (pItem item)
	{
		// first: own angle
		item.transform.Rotate(transform.localEulerAngles);
	
		// The torque is between -400 and 400.
		float fRA = -400 + Random.value * 800;

		item.GetComponent<Rigidbody2D>().AddTorque(fRA);
	}
}

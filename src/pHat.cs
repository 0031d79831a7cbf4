using UnityEngine;

/// <summary>
/// Head part with no behaviour beyond its base class.
/// </summary>
public class pHat : pHeroPart
{

		// Use this for initialization
		protected override void Start ()
		{
				base.Start ();
		}

}

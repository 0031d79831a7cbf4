/*
 * Level selector icon that shows a group label and, when opened, puts its two indices into the
 * generator's debug fields and closes the selector.
 */
using UnityEngine;
using UnityEngine.UI;

public class pLevelIcon : MonoBehaviour {
	public Text tLabel;
	public int ii;
	public int jj;
	// Use this for initialization
	public void init (int ii_, int jj_) {
		ii = ii_;
		jj = jj_;
		// The indices are zero-based but shown one-based with two digits; for example, ii 0 and jj
		// 4 give "g01_05".
		string nextGroupLabel = "g"+(ii+1).ToString("D2")+"_"+(jj+1).ToString("D2");
		tLabel.text = nextGroupLabel;
		
	}

	
	public void openLevel() {
		if (!pGame.GAME) { return;}
		
		pGen.GEN.rDebug = ii;
		pGen.GEN.rrDebug = jj;
		pGame.GAME.closeSelector();

	}
}

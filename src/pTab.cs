/*
 * A tab button that asks the shop to open this tab; setState swaps between its two sprites and
 * disables the button while the tab is active, skipping repeated states.
 */
using UnityEngine;
using UnityEngine.UI;

public class pTab : MonoBehaviour
{
    public Sprite sprite0;
    public Sprite sprite1;
    bool state = false;


	void Start ()
    {
		
	}
	


    public void click ()
    {
        pShop.SHOP.openTab(this);
        pMedia.media().playSound(gameObject,"mClick01");
    }
    public void setState (bool state_)
    {
        if(state == state_) return;

        state = state_;

        if(state)
            GetComponent<Image>().sprite = sprite1;
        else
            GetComponent<Image>().sprite = sprite0;

        GetComponent<Button>().interactable = !state;
    }
}

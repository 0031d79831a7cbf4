/*
 * One shop entry for a skin option: locked entries show the rewarded-ad button and unlocked ones
 * show the select button. A finished rewarded video unlocks the entry, the unlock is stored
 * through pSaver, and selection goes to pShop, which then calls setSelected to swap the frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class pCell : MonoBehaviour
{
    int cellType=1;// {"clothes",hats","balloons"}
    public int cellNum=1;

    public Text tTitle;
    public pHero hero;
    public Button adsShopButton;
    public Button selectButton;

    public GameObject frame;
    public Sprite frame0;
    public Sprite frame1;

    bool isOpen = false;
    bool isSelected = false;


    /////// init /////
    public void setCell (string title, int cellType_, int cellNum_)
    {
        cellType = cellType_;
        cellNum = cellNum_;
        tTitle.text = title;

        // Cell number 1 is always open and is never read from storage.
        if( cellNum == 1 ) isOpen = true;
        else load();

        changeOpen();
    }


    /////////// save /////////
    void load ()
    {
        // pShop passes the tab index as cellType, so the third balloon skin uses the key
        // isCellOpen_2_3; any stored value other than 1 leaves the cell locked.
        string sKey = "isCellOpen_"+ cellType +"_"+ cellNum;
        int isOpen_ = pSaver.saver().loadInt(sKey);

        if(isOpen_ == 1)
            isOpen = true;
    }
    void save ()
    {
        string sKey = "isCellOpen_"+ cellType +"_"+ cellNum;
        pSaver.saver().saveInt( sKey, 1 );
    }
    void changeOpen ()
    {
        if(isOpen)
        {
            adsShopButton.gameObject.SetActive(false);
            selectButton.gameObject.SetActive(true);
        }
        else
        {
            adsShopButton.gameObject.SetActive(true);
            selectButton.gameObject.SetActive(false);
        }
    }

    public void setSkins (int heroSkin, int hatSkin, int balloonSkin)
    {
        hero.setHeroSkin(heroSkin);
        hero.setHatSkin(hatSkin);
        hero.setBalloonSkin(balloonSkin);
    }

    public void bAdsShop ()
    {
        if(pAds.ADS) pAds.ADS.showRewarded(this);
        pMedia.media().playSound(gameObject,"mClick01");
    }
    public void rewardedFinished ()
    {
        openCell();
        pShop.SHOP.selectCell(cellType,cellNum);
    }
    void openCell ()
    {
        // A repeated reward for an open cell neither saves again nor changes the buttons.
        if(isOpen) return;

        isOpen = true;
        changeOpen();
        save();
    }
    public void bSelect ()
    {
        pShop.SHOP.selectCell(cellType,cellNum);
        pMedia.media().playSound(gameObject,"mClick02");
    }
    public void setSelected (bool isSelected_)
    {
        // Locked cells ignore selection, and a repeated state returns early.
        if(!isOpen) return;
        if(isSelected==isSelected_) return;

        isSelected = isSelected_;

        if(isSelected)
            frame.GetComponent<SpriteRenderer>().sprite = frame1;
        else
            frame.GetComponent<SpriteRenderer>().sprite = frame0;

        // The selected cell hides its select button because it is already chosen.
        selectButton.gameObject.SetActive( !isSelected );
    }

}

/*
 * A skin shop with three tabs for clothes, hats and balloons; each tab is a pScroll of pCell
 * copies of cell0, built once on first open. lSkinsSelected holds the chosen 1-based cell number
 * per tab, and each cell previews its option with the current picks of the other two tabs. Closing
 * plays an animation and hides the dimmed background; shopClosed then deactivates the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class pShop : pObj
{
    public static pShop SHOP;

    public pCell cell0;
    public List<pScroll> lScrolls;
    public List<pTab> lTabs;
    
    bool isInitScrolls = false;
    int tabNum = 0;
    int tabCount = 3;

    string[] lTitlesClothes = new string[]{"Regular","Rocker","Soldier","Sport","Ninja","Pirate","Knight","Sheikh","Peace","Adventurer"};
    string[] lTitlesHats = new string[]{"Regular","Bunny","Baseball","Pompon","Ear-flaps","Pirate","Crown","Keffiyeh"};
    string[] lTitlesBalloons = new string[]{"Regular","Smile 1","Smile 2","Smile 3","Peace","Flower","Heart","Lips","Bomb","Iyn Yan","Radiation"};
    List<List<string>> llTitles = new List<List<string>>();

    public int[] lSkinsSelected = new int[]{1,1,1};



    /////////// init ///////
    protected override void Start ()
    {
        base.Start();

        SHOP = this;


        gameObject.SetActive(false);
        // The order of these lists sets the tab index used for cellType, the save keys and
        // lSkinsSelected.
        llTitles.Add(new List<string>(lTitlesClothes));
        llTitles.Add(new List<string>(lTitlesHats));
        llTitles.Add(new List<string>(lTitlesBalloons));
    }

    ////////////// open ///////
    public void openShop ()
    {
        gameObject.SetActive(true);
        initScrolls();
        openTab( lTabs[0] );
        playAnim("aShopOpen");
    }


    
    ////////////// back /////////////
    public void bBack()
    {
        closeShop();
        pMedia.media().playSound(gameObject,"mClick01");
    }


    /////////////// close ///////////
    void closeShop ()
    {
        playAnim("aShopClose");

        pDim.DIM_BG.hideDimBg( pLocation.LOCATION.gameObject );
    }
    public void shopClosed ()
    {
        gameObject.SetActive(false);
    }



    ///////////// tab ////////
    public void openTab (pTab tab)
    {
        // A tab not found in lTabs leaves tabNum at 0 with every tab and scroll hidden.
        tabNum = 0;

        for(int i=0;i<tabCount;i++)
        {
            if( lTabs[i] == tab)
            {
                tabNum = i;
                lTabs[i].setState(true);
                lScrolls[i].show();
            }
            else
            {
                lTabs[i].setState(false);
                lScrolls[i].hide();
            }
        }

        // Previews are refreshed only for the opened tab, so picks made on other tabs show up when
        // those tabs are opened.
        updateScrollSkins(tabNum);
    }





    void Update ()
    {
        if( tabNum == 2)
        {
            // pScroll.Start deactivates its object when it first runs, which can happen after
            // show(); while the balloon tab is current, this shows that scroll again and refreshes
            // it.
            if( !lScrolls[tabNum].gameObject.activeSelf )
            {
                lScrolls[tabNum].show();
                updateScrollSkins(tabNum);
            }  
        }
    }
    


    ////////// init cells /////
    void initScrolls ()
    {
        if(isInitScrolls) return;
        isInitScrolls = true;

        for(int i=0;i<tabCount;i++)
        {
            initScroll( i, llTitles[i]);
            // Cell 1 is selected for each tab once its cells exist, so the first option starts
            // framed.
            selectCell(i,1);
        }
    }
    void initScroll (int tabNum, List<string> lTitles)
    {
        pScroll scroll = lScrolls[tabNum];
        int cellNum = 1;
        float x=0;


        foreach(string title in lTitles)
        {
            pCell cell = Object.Instantiate(cell0);
            cell.transform.SetParent(scroll.transform);

            cell.setCell(title,tabNum,cellNum++);

            Vector3 pos = cell.transform.localPosition;
            // Cells sit 400 units apart, so the third title lands at x 800 with cellNum 3.
            pos.x = x;  x=x+400;
            pos.z = 0;
            cell.transform.localPosition = pos;

            cell.transform.localScale = new Vector3(1,1,1);
        }
    }
    void updateScrollSkins (int tabNum)
    {
        pScroll scroll = lScrolls[tabNum];

        for(int i=0;i<scroll.transform.childCount;i++)
        {
            pCell cell = scroll.transform.GetChild(i).GetComponent<pCell>();

            // Child index i shows skin i+1, which matches cellNum because cells are added in title
            // order; for example, hats child 2 previews hat 3 with the chosen clothes and balloon.
            if(tabNum == 0)
                cell.setSkins( i+1, lSkinsSelected[1], lSkinsSelected[2] );
            else if(tabNum == 1)
                cell.setSkins( lSkinsSelected[0], i+1, lSkinsSelected[2] );
            else if(tabNum == 2)
                cell.setSkins( lSkinsSelected[0], lSkinsSelected[1], i+1 );
        }
    }


    
    public void selectCell (int tabNum, int cellNum)
    {
        lSkinsSelected[tabNum] = cellNum;

        pScroll scroll = lScrolls[tabNum];

        for(int i=0;i<scroll.transform.childCount;i++)
        {
            pCell cell = scroll.transform.GetChild(i).GetComponent<pCell>();

            if(cell.cellNum == cellNum) cell.setSelected(true);
            else cell.setSelected(false);
        }
    }
}

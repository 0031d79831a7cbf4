using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 10 and 11: the shop and the video button.
/// </summary>
public class ShopTests
{
	/// <summary>
	/// Child i of the given tab's scroll, so the index follows hierarchy order.
	/// </summary>
	static pCell cell (int tab, int i)
	{
		return pShop.SHOP.lScrolls[tab].transform.GetChild(i).GetComponent<pCell>();
	}

	static string frame (pCell c)
	{
		Sprite s = c.frame.GetComponent<SpriteRenderer>().sprite;
		// Returns null when the frame has no sprite.
		return s ? s.name : null;
	}

	[Fact]
	public void theShopShowsTabsOfCellsAndDressesTheNextHero ()
	{
		Play.start();
		// Cell 3 of the clothes was unlocked in an earlier run.
		PlayerPrefs.SetInt("isCellOpen_0_3", 1);
		pShop shop = pShop.SHOP;

		shop.openShop();
		PlayerLoop.Step();

		// Expected cell counts for the three tabs are 10, 8 and 11; only the first tab's scroll is
		// shown when the shop opens.
		Assert.Equal(new[] { 10, 8, 11 }, new[] { shop.lScrolls[0].transform.childCount, shop.lScrolls[1].transform.childCount, shop.lScrolls[2].transform.childCount });
		Assert.Equal("Bunny", cell(1, 1).tTitle.text);
		Assert.Equal("frame1", frame(cell(2, 0)));
		Assert.True(shop.lScrolls[0].gameObject.activeSelf);
		Assert.False(shop.lScrolls[1].gameObject.activeSelf);

		// Clicking a tab shows its scroll, hides the previous one, and leaves the clicked tab's
		// button disabled with the tab1 sprite.
		shop.lTabs[1].click();
		Assert.True(shop.lScrolls[1].gameObject.activeSelf);
		Assert.False(shop.lScrolls[0].gameObject.activeSelf);
		Assert.False(shop.lTabs[1].GetComponent<Button>().interactable);
		Assert.Equal("tab1", shop.lTabs[1].GetComponent<Image>().sprite.name);

		// Selecting cell index 2 of the clothes selects skin 3, moves frame1 onto it, resets cell
		// 0 to frame0 and hides the cell's select button.
		cell(0, 2).bSelect();
		Assert.Equal(3, shop.lSkinsSelected[0]);
		Assert.Equal("frame1", frame(cell(0, 2)));
		Assert.Equal("frame0", frame(cell(0, 0)));
		Assert.False(cell(0, 2).selectButton.gameObject.activeSelf);

		pGame.GAME.startGame();
		PlayerLoop.Step();
		foreach (pHeroPart part in pHead.HEAD.transform.parent.GetComponentsInChildren<pHeroPart>()) 
		{
			// The next hero is expected to wear the selection: body frame 3 and left hand frame 5.
			if (part.name == "pBody") Assert.Equal(3, part.lastFrameNum);
			if (part.name == "pHandL") Assert.Equal(5, part.lastFrameNum);
		}
	}

	[Fact]
	public void aRewardedVideoUnlocksACellForGoodAndBackClosesTheShopAndTheDim ()
	{
		Play.start();
		pShop shop = pShop.SHOP;
		shop.openShop();
		PlayerLoop.Step();
		pCell baseball = cell(1, 2);

		Assert.True(baseball.adsShopButton.gameObject.activeSelf);
		Assert.False(baseball.selectButton.gameObject.activeSelf);
		// With no video ready, the ad button changes nothing: the button stays, the selection
		// stays at 1 and nothing is saved.
		baseball.bAdsShop();
		Assert.True(baseball.adsShopButton.gameObject.activeSelf);
		Assert.Equal(1, shop.lSkinsSelected[1]);
		Assert.NotEqual("frame1", frame(baseball));
		Assert.Equal(0, PlayerPrefs.GetInt("isCellOpen_1_3"));

		pAds.ADS.setRewardedReadyForTest(true);
		baseball.bAdsShop();
		Assert.False(baseball.adsShopButton.gameObject.activeSelf);
		Assert.Equal(3, shop.lSkinsSelected[1]);
		Assert.Equal("frame1", frame(baseball));
		// The reward selects skin 3, saves it under isCellOpen_1_3 and uses up the ready video.
		Assert.Equal(1, PlayerPrefs.GetInt("isCellOpen_1_3"));
		Assert.False(pAds.ADS.hasRewarded());

		pLocation.LOCATION.gameObject.SetActive(false);
		shop.bBack();
		// Back closes the shop after a short delay: it is still open at 0.2 s and closed by 0.4 s,
		// with the dim hidden and the location shown again.
		Play.run(0.2f);
		Assert.True(shop.gameObject.activeSelf);
		Play.run(0.2f);
		Assert.False(shop.gameObject.activeSelf);
		Assert.False(pDim.DIM_BG.gameObject.activeSelf);
		Assert.True(pLocation.LOCATION.gameObject.activeSelf);

		// A new scene, with what was saved kept.
		Scene.build();
		PlayerLoop.Step();
		pShop.SHOP.openShop();
		PlayerLoop.Step();
		Assert.True(cell(1, 2).selectButton.gameObject.activeSelf);
		Assert.False(cell(1, 2).adsShopButton.gameObject.activeSelf);
		Assert.False(cell(1, 3).selectButton.gameObject.activeSelf);
		Assert.True(cell(1, 3).adsShopButton.gameObject.activeSelf);
	}

	[Fact]
	public void cellsScrollByADragWithMomentumWithinTheirEnds ()
	{
		Play.start();
		pShop.SHOP.openShop();
		PlayerLoop.Step();
		Transform scroll = pShop.SHOP.lScrolls[0].transform;

		// The mouse is held at one point and then moved 100 pixels left; the scroll follows one to
		// one.
		Input.SetMouse(new Vector3(540, 960), true);
		PlayerLoop.Step();
		Input.SetMouse(new Vector3(440, 960), true);
		PlayerLoop.Step();
		Assert.Equal(-100, scroll.localPosition.x);
		Input.SetMouse(new Vector3(440, 960), false);
		// After release, momentum carries the scroll past -500 within two seconds and then stops,
		// so one more step leaves it unchanged.
		Play.run(2);
		float x = scroll.localPosition.x;
		Assert.True(x < -500);
		PlayerLoop.Step();
		Assert.Equal(x, scroll.localPosition.x);

		Input.SetMouse(new Vector3(440, 960), true);
		PlayerLoop.Step();
		// A drag of 10000 pixels is expected to stop at the scroll's end, -3600.
		Input.SetMouse(new Vector3(-9560, 960), true);
		PlayerLoop.Step();
		Assert.Equal(-3600, scroll.localPosition.x);
	}

	[Fact]
	public void theVideoButtonWorksOnlyWhileAVideoIsReady ()
	{
		Play.start();
		Button button = Play.find<Button>("bVideo");

		Assert.False(button.interactable);
		// The button becomes interactable within one step after a video becomes ready.
		pAds.ADS.setRewardedReadyForTest(true);
		PlayerLoop.Step();
		Assert.True(button.interactable);
	}
}

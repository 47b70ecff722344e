/*
 * Drives the menu through the host's commands, then checks the save file, on-screen texts, button
 * states and which objects are active. The base class's constructor gives each test a new empty
 * data folder, reset menu statics and one host start, so each test begins from a fresh default
 * save with 1000 coins and bike 0 shown. Output captures what the commands print, which lets the
 * ads, shop and link tests see effects that leave no object to inspect.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void FirstStartWritesTheDefaultSaveAndShowsBikeZeroOwned()
	{
		// Only bike 0 starts unlocked, and each saved speed equals the menu's preset for that
		// bike.
		Assert.Equal(new[] { false, true, true, true }, Save.bikes.Select(b => b.locked));
		Assert.Equal(Menu.Instance.speedPresets, Save.bikes.Select(b => b.speed));
		Assert.Equal(1, Save.onMenu);
		Assert.Equal("Owned", Text("priceText"));
		// Bike 0's starting speed fills the bar to 0.4, and its first upgrade costs 200.
		Assert.Equal(0.4f, Get<Image>("specBar").fillAmount, 3);
		Assert.Equal("200", Text("upgradePrice"));
		Assert.True(Active("unlockAll"));
	}

	[Fact]
	public void LaterStartsKeepTheSaveAndTheFifthShowsTheRatePanel()
	{
		SetBalance(77);
		// The constructor made start 1, so this loop makes starts 2 to 4 and the next call is the
		// fifth; the balance set beforehand must survive every restart.
		for (int start = 2; start <= 4; start++) Host.Start();
		Assert.False(Active("rateUsPanel"));
		Host.Start();
		Assert.True(Active("rateUsPanel"));
		Assert.Equal(0, Save.onMenu);
		Assert.Equal(77, Save.balance);
	}

	[Fact]
	public void BrowsingWrapsBothWaysAndALockedBikeShowsItsPrice()
	{
		// From bike 0 the left button wraps to the last bike, index 3, priced 4000; two right
		// presses then go 3 to 0 to 1, priced 800.
		Run("click LeftPlayer");
		Assert.Equal("4000", Text("priceText"));
		Run("click RightPlayer", "click RightPlayer");
		Assert.Equal("800", Text("priceText"));
		Assert.True(Active("playerLockImage"));
		Assert.True(Active("buyAndPlayBtn0"));
		Assert.False(Get<Button>("buyAndPlayBtn1").interactable);
		Assert.False(Get<Button>("UpgradeButton").interactable);
		Assert.True(Active("players1"));
	}

	[Fact]
	public void BuyingABikeTakesItsPriceAndSaves()
	{
		Run("click RightPlayer", "click EnableBuyPanel");
		Assert.True(Active("buyPanel"));
		// Bike 1 costs 800, so the starting 1000 coins leave 200.
		Run("click Yes");
		Assert.Equal("Owned", Text("priceText"));
		Assert.False(Active("buyPanel"));
		Assert.Equal(200, Save.balance);
		Assert.False(Save.bikes[1].locked);
	}

	[Fact]
	public void APurchaseIsRefusedForWantOfCoins()
	{
		Run("click RightPlayer", "click RightPlayer", "click EnableBuyPanel");
		Assert.True(Active("InsufficientPanel"));
		Assert.False(Active("buyPanel"));
		Run("click Yes");
		Assert.True(Save.bikes[2].locked);
		Assert.Equal(1000, Save.balance);
	}

	[Fact]
	public void UpgradingTakesThePriceAddsSpeedAndShowsTheNextPrice()
	{
		// The first upgrade costs 200 (1000 to 800) and adds 10 speed, 40 to 50, so the bar reads
		// 0.5 and the next price is 400.
		Run("click UpgradeBike");
		Assert.Equal(800, Save.balance);
		Assert.Equal(50, Save.bikes[0].speed);
		Assert.Equal(0.5f, Get<Image>("specBar").fillAmount, 3);
		Assert.Equal("400", Text("upgradePrice"));
		Assert.Equal("800", Text("balanceText"));
	}

	[Fact]
	public void UpgradesStopAtFiveAndWantCoins()
	{
		SetBalance(700);
		// 700 pays for upgrades of 200 and 400, leaving 100, so the third, at 600, is refused with
		// the count at 2.
		Run("click UpgradeBike", "click UpgradeBike", "click UpgradeBike");
		Assert.True(Active("InsufficientPanel"));
		Assert.Equal(2, Save.bikes[0].upgradeCount);
		SetBalance(10000);
		Run("click No");
		Assert.False(Active("InsufficientPanel"));
		// Upgrades 3 to 5 cost 600, 800 and 1000 and reach speed 90; the fourth click finds the
		// bike maxed and changes nothing.
		for (int i = 0; i < 4; i++) Run("click UpgradeBike");
		Assert.Equal(5, Save.bikes[0].upgradeCount);
		Assert.Equal(90, Save.bikes[0].speed);
		Assert.Equal(10000 - 600 - 800 - 1000, Save.balance);
		Assert.Equal("Max", Text("upgradeLabel"));
		Assert.Equal("Maxed", Text("upgradePrice"));
		Assert.False(Get<Button>("UpgradeButton").interactable);
		// Forcing the count back to 4 allows one more upgrade at the fifth price, 1000, taking
		// 7600 to 6600 and the count to 5 again.
		Menu.Instance.data.bikes[0].upgradeCount = 4;
		Menu.Instance.data.bikes[0].upgradePrices = new[] { 200, 400, 600, 800, 1000 };
		Run("click UpgradeBike");
		Assert.Equal(5, Save.bikes[0].upgradeCount);
		Assert.Equal("6600", Text("balanceText"));
	}

	[Fact]
	public void PanelsSwitchAndTheLevelPageSlides()
	{
		Run("click ToPlayerSelection");
		Assert.True(Active("playerSelection"));
		Assert.False(Active("mainMenu"));
		Assert.Equal("1000", Text("balanceText"));
		Run("click ToModeSelection");
		Assert.True(Active("ModeSelection"));
		Assert.False(Active("playerSelection"));
		Run("click ToLevelsrSelection");
		Assert.True(Active("levelSelection"));
		Assert.True(Get<Button>("level0").interactable);
		Assert.False(Active("lock0"));
		Assert.False(Get<Button>("level1").interactable);
		// Next slides the level page left by 2208 within the half second waited, and Previous
		// slides it back to 0.
		Run("click btnNext", "wait 0.5");
		Assert.Equal(-2208, Find("LevelBackground_Image").transform.localPosition.x, 1);
		Assert.False(Active("NextButton"));
		Assert.True(Active("PrevButton"));
		Run("click btnPrivious", "wait 0.5");
		Assert.Equal(0, Find("LevelBackground_Image").transform.localPosition.x, 1);
		Assert.False(Active("PrevButton"));
		Run("click ToMenu");
		Assert.True(Active("mainMenu"));
		Assert.False(Active("levelSelection"));
	}

	[Fact]
	public void UnlockingAllSavesAndHidesTheOffers()
	{
		Run("click UnlockAllLevels", "click UnlockAllPlayers", "click checkUnlockEverything");
		Assert.Equal(10, Save.levelsUnlocked);
		Assert.All(Save.bikes, b => Assert.False(b.locked));
		Assert.True(Get<Button>("level9").interactable);
		Assert.False(Active("buyAndPlayBtn3"));
		Assert.False(Active("buyAndPlayBtn2"));
		Assert.False(Active("unlockAll"));
	}

	[Fact]
	public void TheShopAnswersUnpaidAndGrantsNothing()
	{
		Run("click BuyCoins");
		Assert.True(Active("iapPanel"));
		Assert.Contains("not paid", Output("click PurchseCoins 1"));
		Assert.Equal(1000, Save.balance);
	}

	[Fact]
	public void CancelTogglesTheExitPanelAndExitEnds()
	{
		Run("key Cancel");
		Assert.True(Active("exitPanel"));
		// Cancel closes the exit panel the first press opened and also the shop panel opened in
		// between.
		Run("click BuyCoins", "key Cancel");
		Assert.False(Active("exitPanel"));
		Assert.False(Active("iapPanel"));
		Run("click Exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void RateAndMoreGamesOpenTheirAddresses()
	{
		// The feedback mail escapes spaces as %20 and bars as %7C, while the developer page keeps
		// + for its space.
		string output = Output("click RateUseEmail", "click RateUseLink", "click MoreGames");
		Assert.Contains("mailto:feedback@studio.example?subject=Feedback%20%7CWater%20Bike%20Racing%7C1.0%7CLinuxPlayer&body=", output);
		Assert.Contains("details?id=com.example.waterbikeracing", output);
		Assert.Contains("developer?id=Example+Studio", output);
	}

	[Fact]
	public void AdsShowOnlyWhileTheyAreNotRemoved()
	{
		string output = Output("click ToPlayerSelection");
		Assert.Contains("Ad: big banner shown", output);
		Assert.Contains("Ad: interstitial shown", output);
		// With the RemoveAds key at 1, the same move prints no ad message.
		PlayerPrefs.SetInt("RemoveAds", 1);
		Assert.DoesNotContain("shown", Output("click ToPlayerSelection"));
	}

	[Fact]
	public void SelectingALevelLoadsTheRaceWithTheChosenBike()
	{
		Run("click RightPlayer", "click EnableBuyPanel", "click Yes");
		// Bike 1, bought first, must become the race's Player, with bike 0's object inactive.
		Menu.Instance.SelectLevel(3);
		Assert.True(Active("loading"));
		Run(LoadingHold);
		Assert.Equal(3, Menu.Instance.selectedLevel.currentLev);
		Assert.True(Active("wayPointContainers3"));
		Assert.Same(GameManager.Instance.playerBikes[1], Find("Player"));
		Assert.False(Active("playerBikes0"));
	}

	[Fact]
	public void BonusModeLoadsTheRaceInBonusMode()
	{
		Run("click ToModeSelection");
		Menu.Instance.BonusMode();
		Assert.True(Active("loading"));
		Run(LoadingHold);
		Assert.True(Menu.Instance.isBonusMode);
		Assert.True(Active("CoinsBar"));
		Assert.False(Active("startPoint"));
	}
}

/*
 * Drives the Menu scene: level buttons with stars and locks, the play button, upgrades bought from
 * saved scores, the rider and horse shop, the sound toggle and how often ads are requested.
 * Preferences are set in Load's callback so the menu reads them on start, and results are checked
 * both in PlayerPrefs and in the shown texts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void LevelButtonsShowStarsOrLockAndLoadTheirLevel()
    {
        // Level 1 has three stars; level 2 is open without stars, while level 3 shows no number
        // and the LevelLocked sprite.
        Load("Menu", () => PlayerPrefs.SetInt("levelStars1", 3));
        Assert.True(Obj("btnLevel1").transform.Find("StarOpened3").gameObject.activeSelf);
        Assert.Equal("2", Obj("btnLevel2").transform.Find("Number").GetComponent<Text>().text);
        Assert.False(Obj("btnLevel2").transform.Find("StarOpened1").gameObject.activeSelf);
        Assert.Equal("", Obj("btnLevel3").transform.Find("Number").GetComponent<Text>().text);
        Assert.Equal("LevelLocked", Get<Image>("btnLevel3").sprite.name);

        Click("btnPlay");
        Assert.True(Obj("popupLevels").activeSelf);
        // The locked button refuses a press; level 2's press sets currentLevel to 2.
        Assert.False(GameObject.Find("btnLevel3").GetComponent<Button>().Press());
        Click("btnLevel2");
        Assert.Equal(2, Object.FindObjectOfType<GameController>().currentLevel);
        NoErrors();
    }

    [Fact]
    public void PlayWithOneLevelLoadsTheGameAtOnce()
    {
        Load("Menu");
        // Set after the menu has loaded; with one level, Play goes straight to the game at level 1
        // and logs an analytics event.
        PlayerPrefs.SetInt("levelMax", 1);
        Click("btnPlay");
        Assert.NotNull(Object.FindObjectOfType<GameController>());
        Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
        Assert.Contains("Analytics event: Tap Play Game", Debug.lines);
    }

    [Fact]
    public void UpgradesSpendCoinsOrAreRefused()
    {
        Load("Menu", () => PlayerPrefs.SetInt("scores", 250));
        Click("btnUpgrades");
        // From 250 the first time upgrade costs 100, leaving 150; the level reads 4s, the next
        // price 200 and the bar a third full. The second press is refused since 150 < 200, so Time
        // stays 1.
        Click("btnBuyTime");
        Assert.Equal(150, PlayerPrefs.GetInt("scores"));
        Assert.Equal("150", Text("scores"));
        Assert.Equal("4s", Text("levelTime"));
        Assert.Equal("200", Text("priceTime"));
        Assert.Equal(1f / 3f, Get<Image>("progressTime").fillAmount, 3);

        Click("btnBuyTime");
        Assert.Equal(150, PlayerPrefs.GetInt("scores"));
        Assert.Equal(1, PlayerPrefs.GetInt("Time"));
    }

    [Fact]
    public void UnlimitedModeIsBoughtOnceThenPlayable()
    {
        Load("Menu", () => PlayerPrefs.SetInt("scores", 3100));
        Click("btnUpgrades");
        // Unlimited costs 3000: 3100 leaves 100, the buy button hides, and playing sets
        // unlimitedMode to 1.
        Click("btnBuyUnlimited");
        Assert.Equal(100, PlayerPrefs.GetInt("scores"));
        Assert.False(Obj("btnBuyUnlimited").activeSelf);
        Click("btnPlayUnlimited");
        Assert.Equal(1, PlayerPrefs.GetInt("unlimitedMode"));
    }

    [Fact]
    public void BuyRefusesWhenShortAndRewardAddsCoins()
    {
        Load("Menu", () => PlayerPrefs.SetInt("scores", 50));
        MenuManager menu = MenuManager.Instance;
        // Buy spends nothing and returns false when the price exceeds the scores; Reward takes 50
        // to 250 and updates the text.
        Assert.False(menu.Buy(100));
        Assert.Equal(50, PlayerPrefs.GetInt("scores"));
        menu.Reward(200);
        Assert.Equal(250, PlayerPrefs.GetInt("scores"));
        Assert.Equal("250", Text("scores"));
    }

    [Fact]
    public void WonLevelOpensTheNextOnly()
    {
        // Stars on level 1 turn level 2's -1 into 0 but leave level 3 at -1; two stars show
        // StarOpened2 only.
        Load("Menu", () => { PlayerPrefs.SetInt("levelStars1", 2); PlayerPrefs.SetInt("levelStars2", -1); PlayerPrefs.SetInt("levelStars3", -1); });
        Assert.Equal(0, PlayerPrefs.GetInt("levelStars2"));
        Assert.Equal(-1, PlayerPrefs.GetInt("levelStars3"));
        Assert.True(Obj("btnLevel1").transform.Find("StarOpened2").gameObject.activeSelf);
        Assert.False(Obj("btnLevel1").transform.Find("StarOpened3").gameObject.activeSelf);
    }

    [Fact]
    public void TopUpgradeLevelHidesThePrice()
    {
        Load("Menu", () => { PlayerPrefs.SetInt("scores", 1000); PlayerPrefs.SetInt("Crashes", 1); });
        Click("btnUpgrades");
        // From Crashes level 1 one 300-coin purchase fills the bar and hides the price box.
        Click("btnBuyCrashes");
        Assert.Equal(700, PlayerPrefs.GetInt("scores"));
        Assert.False(Obj("priceBoxCrashes").activeSelf);
        Assert.Equal(1f, Get<Image>("progressCrashes").fillAmount);
    }

    [Fact]
    public void EveryThirdUpgradePressAsksForAnAd()
    {
        Load("Menu");
        Click("btnUpgrades");
        int ads = Ads;
        // Presses count across upgrade buttons: two request no ad, the third one.
        Click("btnBuyTime");
        Click("btnBuyUnlimited");
        Assert.Equal(ads, Ads);
        Click("btnBuyTime");
        Assert.Equal(ads + 1, Ads);
    }

    [Fact]
    public void SoundButtonTogglesSound()
    {
        Load("Menu");
        // Each press flips the saved flag, the camera's AudioListener and the button sprite
        // together.
        Click("btnSound");
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.False(Get<AudioListener>("Main Camera").enabled);
        Assert.Equal("SoundOff", Get<Image>("btnSound").sprite.name);
        Click("btnSound");
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.True(Get<AudioListener>("Main Camera").enabled);
        Assert.Equal("SoundOn", Get<Image>("btnSound").sprite.name);
    }

    [Fact]
    public void ShopBrowsesBuysAndSavesTheChoice()
    {
        Load("Menu", () => PlayerPrefs.SetInt("scores", 600));
        Click("btnShop");
        // Sheriff shows no price; Ranger costs 500 with speed 0.6 and offers no play button until
        // bought.
        Assert.Equal("Sheriff", Text("shopName"));
        Assert.False(Obj("shopPriceBox").activeSelf);
        Click("btnNextRider");
        Assert.Equal("Ranger", Text("shopName"));
        Assert.Equal("500", Text("shopPrice"));
        Assert.Equal(0.6f, Get<Image>("statSpeed").fillAmount, 3);
        Assert.False(Obj("btnShopPlay").activeSelf);

        int ads = Ads;
        // Buying from 600 leaves 100 and saves humanBought1; 10.1 seconds later one ad request has
        // been counted.
        Click("btnShopBuy");
        Assert.Equal(100, PlayerPrefs.GetInt("scores"));
        Assert.Equal(1, PlayerPrefs.GetInt("humanBought1"));
        Assert.True(Obj("btnShopPlay").activeSelf);
        Wait(10.1f);
        Assert.Equal(ads + 1, Ads);

        // Play saves rider 1 and horse 0, then opens the level popup.
        Click("btnHorses");
        Assert.Equal("Bay", Text("shopName"));
        Click("btnShopPlay");
        Assert.Equal(1, PlayerPrefs.GetInt("activeHuman"));
        Assert.Equal(0, PlayerPrefs.GetInt("activeHorse"));
        Assert.True(Obj("popupLevels").activeSelf);
    }

    [Fact]
    public void ShopOpensOnTheSavedChoice()
    {
        // Bought and saved choices make the shop open on Ranger and Arabian, and Play keeps them.
        Load("Menu", () =>
        {
            PlayerPrefs.SetInt("humanBought1", 1); PlayerPrefs.SetInt("activeHuman", 1);
            PlayerPrefs.SetInt("horseBought2", 1); PlayerPrefs.SetInt("activeHorse", 2);
        });
        Click("btnShop");
        Assert.Equal("Ranger", Text("shopName"));
        Click("btnHorses");
        Assert.Equal("Arabian", Text("shopName"));
        Click("btnShopPlay");
        Assert.Equal(1, PlayerPrefs.GetInt("activeHuman"));
        Assert.Equal(2, PlayerPrefs.GetInt("activeHorse"));
    }

    [Fact]
    public void ShopCameraMovesToTheBrowsedItem()
    {
        Load("Menu");
        Click("btnShop");
        Click("btnNextRider");
        // Two seconds after browsing, the menu camera sits exactly at Ranger's CamPos child.
        Wait(2);
        Assert.Equal(Obj("Ranger").transform.Find("CamPos").position, Obj("Main Camera").transform.position);
    }

    [Fact]
    public void EverySixthShopOpeningAsksForAnAd()
    {
        Load("Menu");
        int ads = Ads;
        // Five open-and-back rounds request no ad; the sixth opening requests one.
        for (int i = 0; i < 5; i++) { Click("btnShop"); Click("btnShopBack"); }
        Assert.Equal(ads, Ads);
        Click("btnShop");
        Assert.Equal(ads + 1, Ads);
    }
}

/*
 * Assembles the Menu scene: a camera, a canvas whose main popup starts active while the levels,
 * upgrades and shop panels start inactive, and a MenuManager wired to all of them. Each navigation
 * button carries two persistent calls: one SetActive that shows the target panel and one that
 * hides the current panel. The upgrade rows are filled from three parallel arrays indexed
 * together. The shop's riders and horses come from Items as Purchase objects placed in the 3D
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Menu scene: level select, upgrades and unlimited mode, sound, and the rider and horse shop.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        GameObject camera = Obj("Main Camera", null, new Vector3(0, 2, -8), "MainCamera");
        Add<Camera>(camera);
        AudioListener listener = Add<AudioListener>(camera);
        Add<LANRIDORFlurry>(Obj("LANRIDORFlurry"));

        GameObject managerObject = Obj("MenuManager");
        GameObject canvas = Obj("Canvas");
        GameObject main = Obj("popupMainMenu", canvas);
        GameObject levels = Inactive(Obj("popupLevels", canvas));
        GameObject upgradesPopup = Inactive(Obj("popupOptions", canvas));
        GameObject shopPanel = Inactive(Obj("panelShop", canvas));
        Add<ShopAds>(shopPanel);

        // Level select: the first button is the template that MenuManager copies.
        GameObject panelLevels = Obj("panelLevels", levels);
        GameObject levelButton = Obj("btnLevel1", panelLevels);
        // This is a separate Sprite from spriteButtonOpened below; the two share only the name
        // LevelOpened.
        Add<Image>(levelButton, i => i.sprite = new Sprite { name = "LevelOpened" });
        Button levelButtonButton = Add<Button>(levelButton);
        LevelButton lb = Add<LevelButton>(levelButton);
        lb.levelNumber = 1;
        lb.textLevelNumber = Label("Number", levelButton, "1");
        lb.spriteButtonOpened = new Sprite { name = "LevelOpened" };
        lb.spriteButtonLocked = new Sprite { name = "LevelLocked" };
        lb.starsOpened = new GameObject[3];
        lb.starsLocked = new GameObject[3];
        // Three stars of each kind: the opened ones start inactive and the locked ones active.
        for (int i = 0; i < 3; i++)
        {
            lb.starsOpened[i] = Inactive(Obj("StarOpened" + (i + 1), levelButton));
            lb.starsLocked[i] = Obj("StarLocked" + (i + 1), levelButton);
        }
        // Clicking the template calls LoadLevel on its own LevelButton, whose levelNumber is 1.
        levelButtonButton.onClick.AddPersistentCall(lb, "LoadLevel");

        MenuManager menu = Add<MenuManager>(managerObject);
        menu.popupMainMenu = main;
        menu.popupLevels = levels;
        menu.panelShop = shopPanel;
        menu.popupOptions = upgradesPopup;
        menu.textLoading = Inactive(Obj("textLoading", canvas));
        menu.textLoadingLevel = Inactive(Obj("textLoadingLevel", canvas));
        menu.soundEnabled = new Sprite { name = "SoundOn" };
        menu.soundDisabled = new Sprite { name = "SoundOff" };
        menu.panelLevels = panelLevels;
        menu.levelButton = levelButton;
        menu.cameraMain = camera.GetComponent<Camera>();
        menu.cameraAudioListener = listener;
        menu.soundEffects = Add<AudioSource>(Obj("Sounds"));
        menu.music = Add<AudioSource>(Obj("Music"));
        menu.LevelMax = 3;
        menu.unlimitedModePrice = 3000;
        menu.scoresText = Label("scores", main, "0");

        Btn("btnPlay", main, menu, "btnStart");
        // Btn's own call shows shopPanel, then the added call hides main; upgrades use the same
        // pairing, and each back button uses it in reverse.
        Btn("btnShop", main, shopPanel, "SetActive", true).onClick.AddPersistentCall(main, "SetActive", false);
        Btn("btnUpgrades", main, upgradesPopup, "SetActive", true).onClick.AddPersistentCall(main, "SetActive", false);
        // GetComponent<Image> finds the Image that Btn adds to every button; the icon starts on
        // the SoundOn sprite.
        menu.imageSoundButton = Btn("btnSound", main, menu, "btnSoundOnOff").GetComponent<Image>();
        menu.imageSoundButton.sprite = menu.soundEnabled;
        Btn("btnQuit", main, menu, "btnQuit");
        Btn("btnLevelsBack", levels, levels, "SetActive", false).onClick.AddPersistentCall(main, "SetActive", true);

        // Upgrades bought with coins, and unlimited mode.
        string[] names = { "Time", "Crashes", "Unsigned" };
        UpgradeType[] types = { UpgradeType.Time, UpgradeType.Crashes, UpgradeType.Unsigned };
        // The rows hold 3, 2 and 4 prices; each price label shows its row's first price, 100, 150
        // or 200.
        int[][] prices = { new[] { 100, 200, 300 }, new[] { 150, 300 }, new[] { 200, 400, 600, 800 } };
        menu.upgrades = new Upgrade[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject row = Obj("upgrade" + names[i], upgradesPopup);
            GameObject priceBox = Obj("priceBox" + names[i], row);
            // levelText comes from GetLevel(0) on a throwaway Upgrade that holds only the type,
            // because the real Upgrade does not exist yet.
            menu.upgrades[i] = new Upgrade
            {
                name = names[i],
                type = types[i],
                prices = prices[i],
                levelText = Label("level" + names[i], row, new Upgrade { type = types[i] }.GetLevel(0)),
                priceText = Label("price" + names[i], priceBox, prices[i][0].ToString()),
                progressImage = Picture("progress" + names[i], row, 0f)
            };
            // BuyUpgrade receives the row's name string, the same value as Upgrade.name.
            Btn("btnBuy" + names[i], row, menu, "BuyUpgrade", names[i]);
        }
        // Buying is offered first; the button that plays unlimited mode starts inactive.
        menu.buyUnlimitedModeButton = Btn("btnBuyUnlimited", upgradesPopup, menu, "BuyUnlimitedMode").gameObject;
        menu.playUnlimitedModeButton = Inactive(Btn("btnPlayUnlimited", upgradesPopup, menu, "PlayUnlimited").gameObject);
        Btn("btnUpgradesBack", upgradesPopup, upgradesPopup, "SetActive", false).onClick.AddPersistentCall(main, "SetActive", true);

        // Rider and horse shop: the items stand in the menu's 3D scene, the controls in panelShop.
        ShopController shop = Add<ShopController>(Obj("Shop"));
        // Riders stand on the line z = 0 and horses on z = 10, three units apart on x; the first
        // of each costs 0.
        shop.humans = Items(shop.gameObject, new[] { "Sheriff", "Ranger", "Marshal" }, new[] { 0, 500, 1200 }, 0f);
        shop.horses = Items(shop.gameObject, new[] { "Bay", "Pinto", "Arabian" }, new[] { 0, 400, 900 }, 10f);
        shop.statsImages = new[] { Picture("statSpeed", shopPanel), Picture("statPower", shopPanel), Picture("statStamina", shopPanel) };
        shop.priceText = Label("shopPrice", Obj("shopPriceBox", shopPanel), "");
        shop.nameText = Label("shopName", shopPanel, "");
        shop.playButton = Btn("btnShopPlay", shopPanel, shop, "Play").gameObject;
        // The shop's Play button first calls shop.Play, then menu.btnStart, the same method that
        // btnPlay calls.
        shop.playButton.GetComponent<Button>().onClick.AddPersistentCall(menu, "btnStart");
        // priceText's parent is shopPriceBox, so the buy button sits beside the price label.
        Btn("btnShopBuy", shop.priceText.transform.parent.gameObject, shop, "Buy");
        // SetTab gets false for riders and true for horses.
        Btn("btnRiders", shopPanel, shop, "SetTab", false);
        Btn("btnHorses", shopPanel, shop, "SetTab", true);
        // humansTexts and horseTexts hold the next and previous button objects, in that order.
        shop.humansTexts = new[] { Btn("btnNextRider", shopPanel, shop, "NextHuman").gameObject, Btn("btnPrevRider", shopPanel, shop, "PrevHuman").gameObject };
        shop.horseTexts = new[] { Btn("btnNextHorse", shopPanel, shop, "NextHorse").gameObject, Btn("btnPrevHorse", shopPanel, shop, "PrevHorse").gameObject };
        Btn("btnShopBack", shopPanel, shopPanel, "SetActive", false).onClick.AddPersistentCall(main, "SetActive", true);
    }

    static Purchase[] Items(GameObject parent, string[] names, int[] prices, float z)
    {
        Purchase[] items = new Purchase[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // x = i * 3 spreads the items to 0, 3 and 6; CamPos sits 1.5 up and 4 back from each
            // item.
            GameObject item = Obj(names[i], parent, new Vector3(i * 3f, 0, z));
            Obj("CamPos", item, new Vector3(0, 1.5f, -4));
            Add<Animator>(Obj("Model", item));
            items[i] = Add<Purchase>(item);
            items[i].price = prices[i];
            // Stats grow with the index: i = 2 gives 0.8, 0.7 and 0.9.
            items[i].stats = new[] { 0.4f + 0.2f * i, 0.5f + 0.1f * i, 0.6f + 0.15f * i };
        }
        return items;
    }
}

// Builds the scene "GameScene" in code, as Unity would load it: camera, ground, edge, the player
// with every field its code reads, the UI, the managers and the prefabs. Art is blank
// placeholders: sprites, materials, textures and clips are named empty assets.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameScene
{
    public const float Full = 1080f, FullHeight = 1920f;

    public static void Build()
    {
        var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.AddComponent<Camera>();
        cameraObject.transform.position = new Vector3(0, 0, -10);

        var quad = new GameObject("Quad");
        quad.AddComponent<Renderer>();
        quad.AddComponent<Collider2D>();
        quad.AddComponent<QuadController>();
        quad.transform.position = new Vector3(0, -2.9f, 1);
        quad.transform.localScale = new Vector3(10, 10, 1);

        var edge = new GameObject("Edge");
        edge.AddComponent<Collider2D>();
        edge.AddComponent<EdgeController>();
        edge.transform.position = new Vector3(0, 7, 0);

        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject canvasObject = Ui("Canvas", null, Full / 2, FullHeight / 2, Full, FullHeight);
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        canvasObject.AddComponent<GraphicRaycaster>();
        Transform ui = canvasObject.transform;

        var playerObject = new GameObject("Player");
        playerObject.AddComponent<Collider2D>();
        PlayerController p = playerObject.AddComponent<PlayerController>();
        playerObject.transform.position = new Vector3(0, -2.2f, 0);
        playerObject.transform.localScale = new Vector3(0.6f, 0.6f, 1);
        p.playerBody = Sprite2D("playerBody", playerObject.transform, new Vector3(0, -2.1f, 0));
        p.leftWheel = Sprite2D("leftWheel", playerObject.transform, new Vector3(-0.2f, -2.4f, 0));
        p.rightWheel = Sprite2D("rightWheel", playerObject.transform, new Vector3(0.2f, -2.4f, 0));
        p.playerMoveDuration = 0.1f;
        p.fireSpeed = 20f;
        p.quad = quad;
        p.PlayCanvas = canvas;

        var sounds = new GameObject("AudioManager");
        sounds.AddComponent<AudioSource>();
        AudioManager audio = sounds.AddComponent<AudioManager>();
        foreach (var f in typeof(AudioManager).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, new AudioClip { name = f.Name });

        // The game's art: seven ball looks a skin, and the sprites the menus swap.
        p.sprites = Assets<Sprite>("sprites", 7); p.sprites1 = Assets<Sprite>("sprites1", 7);
        p.sprites2 = Assets<Sprite>("sprites2", 7); p.sprites3 = Assets<Sprite>("sprites3", 7);
        p.sprites4 = Assets<Sprite>("sprites4", 7); p.sprites5 = Assets<Sprite>("sprites5", 7);
        p.sprites6 = Assets<Sprite>("sprites6", 7);
        p.skinSprites = Assets<Sprite>("skinSprite", 16); p.skinMaterials = Assets<Material>("skinMaterial", 16);
        p.playerSprites = Assets<Sprite>("playerSprite", 9); p.playerBodySprites = Assets<Sprite>("playerBodySprite", 9);
        p.playerWheelSprites = Assets<Sprite>("playerWheelSprite", 9);
        p.TitleSprites = Assets<Sprite>("TitleSprite", 2); p.cloudsSprites = Assets<Sprite>("cloudsSprite", 48);
        p.audioOn = new Sprite { name = "audioOn" }; p.audioOff = new Sprite { name = "audioOff" };
        p.vibrateOn = new Sprite { name = "vibrateOn" }; p.vibrateOff = new Sprite { name = "vibrateOff" };
        p.lockedSprite = new Sprite { name = "lockedSprite" };
        p.watchVideo = new Texture { name = "watchVideo" }; p.coinImage = new Texture { name = "coinImage" };

        ParticleManager pm = new GameObject("ParticleManager").AddComponent<ParticleManager>();

        // Prefabs: assets outside the scene, copied by Instantiate.
        Engine.BuildingAssets = true;
        p.balls = Balls("balls"); p.balls1 = Balls("balls1"); p.balls2 = Balls("balls2"); p.balls3 = Balls("balls3");
        p.balls4 = Balls("balls4"); p.balls5 = Balls("balls5"); p.balls6 = Balls("balls6");
        p.fires = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            GameObject fire = Body("fire" + i, "fire", new Vector3(0.1f, 0.3f, 1));
            fire.AddComponent<BoundryController>();
            p.fires[i] = fire;
        }
        p.coinsObjs = new[] { Body("coin", "Coin_y", new Vector3(0.3f, 0.3f, 1)) };
        p.Clouds = new GameObject[48];
        for (int i = 0; i < 48; i++)
        {
            p.Clouds[i] = new GameObject("cloud" + i) { tag = "Cloud" };
            p.Clouds[i].AddComponent<SpriteRenderer>();
            p.Clouds[i].transform.position = new Vector3(0, 0, 2);
        }
        p.coinValue = new GameObject("coinValue");
        Child("value", p.coinValue.transform).AddComponent<TextMesh>();
        pm.hitParticle = new GameObject("hitParticle");
        pm.recordParticle = new GameObject("recordParticle");
        pm.coinEarningParticle = new GameObject("coinEarningParticle");
        pm.auraParticle = new GameObject("auraParticle");
        pm.breakParticles = Effects("breakParticle", 7);
        pm.popParticles = Effects("popParticle", 4);
        pm.levelUpParticles = Effects("levelUpParticle", 4);
        Engine.BuildingAssets = false;
        pm.achievementParticle = new GameObject("achievementParticle");
        pm.achievementParticle.SetActive(false);
        pm.sakuraParticle = new GameObject("sakuraParticle");
        pm.sakuraParticle.SetActive(false);

        var skinObject = new GameObject("SkinAnimation");
        SkinAnimation skin = skinObject.AddComponent<SkinAnimation>();
        skin.playerEye = Sprite2D("playerEye", p.playerBody.transform, new Vector3(0, -2f, 0));
        skin.shine = Sprite2D("shine", quad.transform, new Vector3(0, -2.7f, 0));
        skin.shine.SetActive(false);
        skin.darkScreen = Sprite2D("darkScreen", null, Vector3.zero);
        skin.darkScreen.transform.localScale = new Vector3(10, 0, 1);
        skin.darkScreen.SetActive(false);
        new GameObject("IAPManager").AddComponent<IAPManager>();

        // The UI, in screen pixels. Panels are no raycast targets; buttons have their own rects.
        p.coinText = Label("coinText", ui);

        p.MenuPannel = Panel("MenuPannel", ui, true);
        p.menuTopPannel = Ui("menuTopPannel", p.MenuPannel.transform, Full / 2, FullHeight, Full, 240);
        Transform top = p.menuTopPannel.transform;
        p.topMenuLogo = Ui("topMenuLogo", top, Full / 2, 1700, 400, 120);
        p.topMenuLogo.AddComponent<Image>().raycastTarget = false;
        p.menuBest1 = Ui("menuBest1", top, Full / 2, 1600, 300, 60);
        Label("menuBest1Text", p.menuBest1.transform);
        p.menuLevel1 = Label("menuLevel1", top, false);
        p.settingButton = Btn("settingButton", top, 100, 1820, () => p.settingClick());
        p.audioButton = Btn("audioButton", top, 100, 1820, () => p.audioSetting());
        p.vibrateButton = Btn("vibrateButton", top, 100, 1820, () => p.vibrateSetting());
        p.settingBGButton = Btn("settingBGButton", top, 100, 1820, () => p.settingClick());
        p.noadsButton = Btn("noadsButton", top, 300, 1820, () => p.BuyNoAds());
        p.HalloweenGift = Btn("HalloweenGift", top, 500, 1820, () => p.showGiftPannel(), false);
        p.bestScoreOrange = Label("bestScoreOrange", top); p.besScorePurple = Label("besScorePurple", top);
        p.bestScoreBlue = Label("bestScoreBlue", top); p.bestScoreYellow = Label("bestScoreYellow", top);
        p.skinInfo = Picture("skinInfo", top, false); p.playerSkinInfo = Picture("playerSkinInfo", top, false);
        p.SkinProgressSlider = Bar("SkinProgressSlider", top, 15); p.PlayerSkinProgressSlider = Bar("PlayerSkinProgressSlider", top, 9);

        p.menuBottonPannel = Ui("menuBottonPannel", p.MenuPannel.transform, Full / 2, 200, Full, 300);
        Transform bottom = p.menuBottonPannel.transform;
        p.fireSpeedButton = Upgrade("fireSpeedButton", bottom, 135, () => p.upgradeFireSpeed());
        p.firePowerButton = Upgrade("firePowerButton", bottom, 405, () => p.upgradeFirePower());
        p.coinsRateButton = Upgrade("coinsRateButton", bottom, 675, () => p.upgradeCoinsRate());
        p.offlineEaringButton = Upgrade("offlineEaringButton", bottom, 945, () => p.upgradeOfflineEaring());
        p.fireSpeedValue = Label("fireSpeedValue", bottom); p.firePowerValue = Label("firePowerValue", bottom);
        p.coinsRateValue = Label("coinsRateValue", bottom); p.offlineEaringValue = Label("offlineEaringValue", bottom);
        p.fireSpeedPrice = Label("fireSpeedPrice", bottom); p.firePowerPrice = Label("firePowerPrice", bottom);
        p.coinsRatePrice = Label("coinsRatePrice", bottom); p.offlineEaringPrice = Label("offlineEaringPrice", bottom);

        p.menuTutorialPannel = Ui("menuTutorialPannel", p.MenuPannel.transform, Full / 2, 600, Full, 200);
        Transform hint = p.menuTutorialPannel.transform;
        p.finger = Picture("finger", hint, true); p.tutorial = Label("tutorial", hint);
        p.swipTutorialText = Label("swipTutorialText", hint);

        p.levelSuccess = Ui("levelSuccess", ui, Full / 2, FullHeight / 2, Full, FullHeight, false);
        p.levelSuccess.AddComponent<Image>();
        p.levelSuccessText = Label("levelSuccessText", p.levelSuccess.transform);

        p.PlayPannel = Panel("PlayPannel", ui, false);
        p.PlayingScore = Label("PlayingScore", p.PlayPannel.transform);
        p.levelSlider = Bar("levelSlider", p.PlayPannel.transform, 1, false);
        p.minLevel = Label("minLevel", p.levelSlider.transform); p.maxLevel = Label("maxLevel", p.levelSlider.transform);

        p.continuButton = Btn("continuButton", ui, Full / 2, 700, () => p.continueButtonClick(), false);
        p.counter = Label("counter", p.continuButton.transform);
        p.tapToSkip = Label("tapToSkip", ui, false);

        p.GameOverPannel = Panel("GameOverPannel", ui, false);
        Transform over = p.GameOverPannel.transform;
        p.GameOverScore = Label("GameOverScore", over); p.GameOverBestScore = Label("GameOverBestScore", over);
        p.gameOverLevelSlider = Bar("gameOverLevelSlider", over, 1, false);
        p.gameOverLevelText = Label("gameOverLevelText", over);
        p.replayText = Label("replayText", over);
        p.bonusPanel = Picture("bonusPanel", over, false);
        p.bonusCoinsText = Label("bonusCoinsText", p.bonusPanel.transform);

        p.TutorialPannel = Panel("TutorialPannel", ui, false);
        Transform tut = p.TutorialPannel.transform;
        p.tutorialMask1 = Mask("tutorialMask1", tut); p.tutorialMask2 = Mask("tutorialMask2", tut);
        p.tutorialMask3 = Mask("tutorialMask3", tut); p.tutorialMask4 = Mask("tutorialMask4", tut);
        p.fingerTutorialText = Label("fingerTutorialText", tut, false); p.fingerTutorialImage = Picture("fingerTutorialImage", tut, false);
        p.upgradeTutorialText = Label("upgradeTutorialText", tut, false); p.upgradeTutorialImage = Picture("upgradeTutorialImage", tut, false);
        p.fireTutorial = Picture("fireTutorial", tut, true);
        p.tapTutorialText = Label("tapTutorialText", tut, false);

        p.quitPannel = Panel("quitPannel", ui, false);
        p.achivementPannel = Panel("achivementPannel", ui, false);
        Picture("achivementImage", p.achivementPannel.transform, true);
        p.skinImage = Ui("skinImage", p.achivementPannel.transform, Full / 2, 1000, 200, 200).AddComponent<Image>();
        p.skinImage.raycastTarget = false;
        p.achivementDescribe = Label("achivementDescribe", p.achivementPannel.transform);

        p.giftPannel = Panel("giftPannel", ui, false);
        p.watchButton = Btn("watchButton", p.giftPannel.transform, Full / 2, 800, () => p.watchButtonClick());
        p.notificationPannel = Panel("notificationPannel", ui, false);
        p.notificationCoin = Label("notificationCoin", p.notificationPannel.transform);
        p.offlinePannel = Panel("offlinePannel", ui, false);
        p.offlinePannel.tag = "offlinePannel";
        p.offlineCoin = Label("offlineCoin", p.offlinePannel.transform);
        p.offlineDoubleButton = Btn("offlineDoubleButton", p.offlinePannel.transform, Full / 2, 600, () => p.doubleCollectButtonClick());
        p.waitIAPPannel = Panel("waitIAPPannel", ui, false);
        p.devPannel = Panel("devPannel", ui, false);

        p.playerSkinPannel = Panel("playerSkinPannel", ui, false);
        Transform shop = p.playerSkinPannel.transform;
        p.randomPlayerSkinToggle = Ui("randomPlayerSkinToggle", shop, 900, 1500, 100, 100).AddComponent<Toggle>();
        p.unLockedPlayerSkinNum = Label("unLockedPlayerSkinNum", shop);
        p.playerPrice = Label("playerPrice", shop);
        p.selectPlayerEdge = Picture("selectPlayerEdge", shop, true);
        p.unLockPlayerButton = Btn("unLockPlayerButton", shop, Full / 2, 300, () => p.unLockPlayerButtonClick());
        p.playerSkins = new Button[9];
        for (int i = 0; i < 9; i++)
        {
            int n = i;
            p.playerSkins[i] = Btn("playerSkins" + i, shop, 240 + 300 * (i % 3), 500 + 180 * (i / 3), () => p.PlayerSkinSelect(n));
        }

        p.skinPannel = Panel("skinPannel", ui, false);
        Transform bg = p.skinPannel.transform;
        p.randomToggle = Ui("randomToggle", bg, 900, 1500, 100, 100).AddComponent<Toggle>();
        p.unLockedNum = Label("unLockedNum", bg);
        p.selectEdge = Picture("selectEdge", bg, true);
        p.skins = new Button[16];
        for (int i = 0; i < 16; i++)
        {
            int n = i;
            p.skins[i] = Btn("skins" + i, bg, 180 + 240 * (i % 4), 300 + 160 * (i / 4), () => p.skinSelect(n));
        }

        p.progressPannel = Panel("progressPannel", ui, false);
        Transform goal = p.progressPannel.transform;
        p.progressImage = Ui("progressImage", goal, Full / 2, 1200, 200, 200).AddComponent<Image>();
        p.progressImage.raycastTarget = false;
        p.progressText = Label("progressText", goal); p.progressTitle = Label("progressTitle", goal);
        p.progressSlider = Bar("progressSlider", goal, 1);
        p.gotButton = Btn("gotButton", goal, Full / 2, 500, () => p.showGiftPannel());
        p.okButton = Btn("okButton", goal, Full / 2, 500, () => p.okProgressPannel());
    }

    static T[] Assets<T>(string prefix, int count) where T : Object, new()
    {
        var assets = new T[count];
        for (int i = 0; i < count; i++) assets[i] = new T { name = prefix + "_" + i };
        return assets;
    }

    static readonly string[] Sizes = { "Ball_s", "Ball_m", "Ball_l", "Ball_xl" };
    static readonly float[] Scales = { 1f, 1.25f, 1.45f, 1.7f };

    /// <summary>The four ball sizes: number in a Text, a TextMeshPro and a TextMesh, and a shadow.</summary>
    static GameObject[] Balls(string set)
    {
        var balls = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject ball = Body(set + "_" + i, Sizes[i], new Vector3(Scales[i], Scales[i], 1));
            ball.AddComponent<Text>().text = "1";
            ball.AddComponent<Shadow>();
            Child("number", ball.transform).AddComponent<TextMeshPro>().text = "1";
            Child("numberMesh", ball.transform).AddComponent<TextMesh>().text = "1";
            Child("shadowObj", ball.transform).AddComponent<SpriteRenderer>();
            balls[i] = ball;
        }
        return balls;
    }

    static GameObject Body(string name, string tag, Vector3 scale)
    {
        var go = new GameObject(name) { tag = tag };
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>();
        go.transform.localScale = scale;
        return go;
    }

    static GameObject[] Effects(string prefix, int count)
    {
        var effects = new GameObject[count];
        for (int i = 0; i < count; i++) effects[i] = new GameObject(prefix + i);
        return effects;
    }

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static GameObject Sprite2D(string name, Transform parent, Vector3 position)
    {
        var go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    static GameObject Ui(string name, Transform parent, float x, float y, float w, float h, bool active = true)
    {
        var go = new GameObject(name);
        var rt = go.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(w, h);
        rt.parent = parent;
        rt.position = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static GameObject Panel(string name, Transform parent, bool active) => Ui(name, parent, Full / 2, FullHeight / 2, Full, FullHeight, active);

    static GameObject Mask(string name, Transform parent)
    {
        GameObject mask = Ui(name, parent, Full / 2, FullHeight / 2, Full, FullHeight, false);
        mask.AddComponent<Image>();
        return mask;
    }

    static Text Label(string name, Transform parent, bool active = true)
    {
        Text text = Ui(name, parent, Full / 2, FullHeight / 2, 300, 60, active).AddComponent<Text>();
        text.raycastTarget = false;
        return text;
    }

    static RawImage Picture(string name, Transform parent, bool active)
    {
        RawImage image = Ui(name, parent, Full / 2, FullHeight / 2, 100, 100, active).AddComponent<RawImage>();
        image.raycastTarget = false;
        return image;
    }

    static Slider Bar(string name, Transform parent, float max, bool active = true)
    {
        Slider slider = Ui(name, parent, Full / 2, 1500, 600, 40, active).AddComponent<Slider>();
        slider.maxValue = max;
        return slider;
    }

    static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick, bool active = true)
    {
        GameObject go = Ui(name, parent, x, y, 160, 160, active);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Button Upgrade(string name, Transform parent, float x, UnityAction onClick)
    {
        Button button = Btn(name, parent, x, 200, onClick);
        Picture(name + "Icon", button.transform, true);
        return button;
    }
}

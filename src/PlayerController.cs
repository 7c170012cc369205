/*
 * Drives the player side of the game scene as a Unity component, holding the inspector-assigned
 * panels, texts, buttons, sprites and tween sequences that the rest of this partial class uses.
 * Awake picks a language string from the device language and stores it in the GameData singleton.
 * Start then runs initParams before the achievement, price and status-panel refreshes, so those
 * calls run after the reset. Each frame, Update handles touch input and ball gravity, resumes play
 * while the status is Continue, and raises the per-drop coin cap as play time grows. Pausing the
 * app saves a Unix timestamp through SaveData, and three small handlers show, confirm or cancel
 * the quit panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class PlayerController : MonoBehaviour
{

    private Vector3 lastTouchPosition;

    public float playerMoveDuration;
    /// <summary>
    /// World x of the screen's right edge, read once in initParams; it equals half the visible
    /// width only when the camera sits at x = 0.
    /// </summary>
    private float ScreenHalfWidth;
    /// <summary>
    /// World y of the screen's top edge, also read once in initParams, so neither value follows a
    /// later resolution or camera change.
    /// </summary>
    private float screenTopY;

    public float fireSpeed;
    /// <summary>
    /// balls and balls1 to balls6 form seven parallel prefab arrays, just as sprites to sprites6
    /// below form seven sprite arrays.
    /// </summary>
    public GameObject[] balls;
    public GameObject[] balls1;
    public GameObject[] balls2;
    public GameObject[] balls3;
    public GameObject[] balls4;
    public GameObject[] balls5;
    public GameObject[] balls6;
    private GameObject currentBall;
    private int ThrowDirection;

    public GameObject MenuPannel;
    public GameObject GameOverPannel;
    public GameObject PlayPannel;
    public GameObject TutorialPannel;

    private float totalScore = 0f;
    public Text PlayingScore;
    public Text GameOverScore;
    public Text GameOverBestScore;
    public Text coinText;


    public Sprite[] sprites;
    public Sprite[] sprites1;
    public Sprite[] sprites2;
    public Sprite[] sprites3;
    public Sprite[] sprites4;
    public Sprite[] sprites5;
    public Sprite[] sprites6;
    public GameObject quad;
    /// <summary>
    /// Captured from playerBody in initParams, so it holds the body's height as the scene starts,
    /// before any movement.
    /// </summary>
    private float playerStartY;
    private int runCoins;

    /// <summary>
    /// Update recomputes this cap from playTime on every frame, so any value assigned elsewhere
    /// lasts until the next frame at most.
    /// </summary>
    private int MaxCoinsPerDrop = 0;
    /// <summary>
    /// Seconds accumulated in Update from the first frame on; it only ever grows here.
    /// </summary>
    private float playTime = 0f;

    private AndroidJavaClass playerActivityClass;
    private AndroidJavaObject javaActivity;
    private string javaCallbackName = "CallFromJava";
    private string pendingMessage;
    private string saveKey;

    private bool awaitingMenuTap;

    //game status
    public GameStatus status;
    /// <summary>
    /// Starts as an empty list.
    /// </summary>
    public List<int> sortingOrder = new List<int>() { };

    public GameObject quitPannel;

    public GameObject achivementPannel;
    public Image skinImage;
    public Text achivementDescribe;

    public Canvas PlayCanvas;
    public Button continuButton;
    public Text counter;
    private Coroutine counterCoroutine;

    public Text tapToSkip;
    public RawImage bonusPanel;
    public Text bonusCoinsText;

    public Slider levelSlider;
    public Slider gameOverLevelSlider;
    public Text gameOverLevelText;

    private Coroutine autoReturnCoroutine;

    public Text fingerTutorialText;
    public Text upgradeTutorialText;
    public Text tapTutorialText;

    private int tapCount;
    public GameObject tutorialMask1;
    public GameObject tutorialMask2;
    public GameObject tutorialMask3;
    public GameObject tutorialMask4;
    public RawImage fingerTutorialImage;
    public RawImage upgradeTutorialImage;
    public RawImage fireTutorial;

    public Button HalloweenGift;
    public GameObject giftPannel;
    public Button watchButton;
    public Text notificationCoin;
    public GameObject notificationPannel;
    private int offlineCoinAmount = 0;

    public Text offlineCoin;
    public GameObject offlinePannel;
    public Button offlineDoubleButton;
    private int earnedCoins = 0;

    public Text minLevel;
    public Text maxLevel;

    private float fireTimer = 0;
    private Sequence moveSequence;
    private GameObject RightBall;
    private GameObject LeftBall;
    private GameObject SpawnedCoin;
    public GameObject[] coinsObjs;

    public GameObject[] fires;
    public Text fireSpeedValue;
    public Text firePowerValue;
    public Text coinsRateValue;
    public Text offlineEaringValue;

    public Text fireSpeedPrice;
    public Text firePowerPrice;
    public Text coinsRatePrice;
    public Text offlineEaringPrice;

    public Button fireSpeedButton;
    public Button firePowerButton;
    public Button coinsRateButton;
    public Button offlineEaringButton;
    public Button audioButton;
    public Button noadsButton;

    public Sprite audioOn;
    public Sprite audioOff;
    public Sprite vibrateOn;
    public Sprite vibrateOff;
    private string notificationText;
    public Button vibrateButton;
    public Button settingButton;
    public Button settingBGButton;

    public Slider SkinProgressSlider;
    public Slider PlayerSkinProgressSlider;
    public RawImage skinInfo;
    public RawImage playerSkinInfo;

    private bool isBlinking = false;
    private float blinkTime = 0f;

    private int blinkCount;

    //All in one UI
    public Text bestScoreOrange;
    public Text besScorePurple;
    public Text bestScoreBlue;
    public Text bestScoreYellow;

    public Texture watchVideo;
    public Texture coinImage;
    public RawImage finger;
    public Text tutorial;

    public GameObject playerBody;
    public GameObject leftWheel;
    public GameObject rightWheel;
    private Sequence playerSequence;
    private Sequence skinSequence;
    private Sequence wheelSequence;
    private Sequence bodySequence;
    private Sequence fireBodySequence;
    public GameObject coinValue;
    private Sequence coinSequence;
    public GameObject[] Clouds;
    public Sprite[] cloudsSprites;
    private GameObject cloudOne;
    private GameObject cloudTwo;
    private GameObject cloudThree;
    public GameObject waitIAPPannel;
    public GameObject playerSkinPannel;
    public Toggle randomPlayerSkinToggle;
    public Text unLockedPlayerSkinNum;
    public Button[] playerSkins;
    public Sprite[] playerSprites;
    public Sprite[] playerBodySprites;
    public Sprite[] playerWheelSprites;
    public Button unLockPlayerButton;
    public int playerSelectTag;
    public Text playerPrice;
    public RawImage selectPlayerEdge;
    private string cheatInput;
    public Button[] skins;
    public RawImage selectEdge;
    public Sprite[] skinSprites;
    public Sprite lockedSprite;
    public GameObject skinPannel;
    public Material[] skinMaterials;
    public Text unLockedNum;
    public Toggle randomToggle;
    public Text swipTutorialText;
    public Text replayText;
    public GameObject progressPannel;
    public Image progressImage;
    public Text progressText;
    public Text progressTitle;
    public Slider progressSlider;
    public Button gotButton;
    public Button okButton;
    public GameObject menuTopPannel;
    public GameObject menuBottonPannel;
    public GameObject menuTutorialPannel;
    public GameObject levelSuccess;
    public GameObject topMenuLogo;
    public GameObject menuBest1;
    public Text menuLevel1;
    public Sprite[] TitleSprites;
    public Text levelSuccessText;
    private Coroutine levelSwapRoutine;
    public GameObject devPannel;


    private void Awake()
    {
        // The activity class and its current activity are looked up once at startup. The game runs
        // on Android only: AndroidJavaClass needs the Android Java runtime, and the ad and analytics
        // calls use javaActivity unchecked.
        playerActivityClass = new AndroidJavaClass("net.sellania.game.ballbattle.ui.UnityPlayerActivity");
        javaActivity = playerActivityClass.GetStatic<AndroidJavaObject>("currentActivity");

        // Generic, Simplified and Traditional Chinese all map to the single value "Chinese"; each
        // later branch tests one more enum value in turn.
        if(Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            GameData.GetInstance().language = "Chinese";
        }
        else if(Application.systemLanguage == SystemLanguage.French)
        {
            GameData.GetInstance().language = "French";
        }
        else if(Application.systemLanguage == SystemLanguage.Portuguese)
        {
            GameData.GetInstance().language = "Portuguese";
        }
        else if(Application.systemLanguage == SystemLanguage.Indonesian)
        {
            GameData.GetInstance().language = "Indonesian";
        }
        else if(Application.systemLanguage == SystemLanguage.Korean)
        {
            GameData.GetInstance().language = "Korean";
        }
        else if(Application.systemLanguage == SystemLanguage.Arabic)
        {
            GameData.GetInstance().language = "Arabic";
        }
        else if(Application.systemLanguage == SystemLanguage.Thai)
        {
            GameData.GetInstance().language = "Thai";
        }
        else if(Application.systemLanguage == SystemLanguage.German)
        {
            GameData.GetInstance().language = "German";
        }
        else if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            GameData.GetInstance().language = "Japanese";
        }
        else if(Application.systemLanguage == SystemLanguage.Spanish)
        {
            GameData.GetInstance().language = "Spanish";
        }
        else if(Application.systemLanguage == SystemLanguage.Russian)
        {
            GameData.GetInstance().language = "Russian";
        }

        else
        {
            // Any system language not matched above, including unknown ones, falls back to
            // English.
            GameData.GetInstance().language = "English";  
        }

    }
    
    private void Start() 
    {
      // initParams runs first, so the three refreshes below see the new status, skin visuals and
      // zeroed counters.
      initParams();

      checkAchivement();
      upgradePrice();
      RefreshStatusPanels();
    }

    // Update is called once per frame
    void Update()
    {
        TouchController();
        UpdateBallGravity();

        
        // While status stays Continue, continuePlay is called again on every frame, not just once
        // on entry.
        if(status == GameStatus.Continue)
        {
            continuePlay();
        }

        // Grows by one coin roughly every 15 seconds: playTime 0 gives floor(1) = 1, 15 gives
        // floor(2.0005) = 2, 30 gives 3, and 45 gives floor(4.0015) = 4. The cap below holds it at
        // 4 after about 45 seconds.
        MaxCoinsPerDrop = (int) System.Math.Floor(0.0667 * playTime + 1);
        if(MaxCoinsPerDrop >= 4)
        {
            MaxCoinsPerDrop = 4;
        }

        // playTime advances after the cap is computed, so each frame's cap uses the time as of the
        // end of the previous frame.
        playTime += Time.deltaTime;

    }

    private void OnApplicationFocus(bool hasFocus)
    {
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus is true when the app goes to the background; only that moment is stored, and
        // resuming writes nothing.
        if(pauseStatus)
        {
            string currentTime = SaveData.GetInstance().GetUnixTimeNow();
            SaveData.GetInstance().SetTimeStamp(currentTime);
        }
       
    }


    private void initParams()
    {
        // Maps the pixel width to world space with a depth of 0; it is read once, before any play
        // begins.
        ScreenHalfWidth = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        screenTopY = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y;
        // Both run flags are cleared here, so a fresh scene always starts with no game in progress
        // and the player not running.
        GameData.GetInstance().hasGameStarted = false;
        GameData.GetInstance().isPlayerRunning = 0;

        updateSkinBackground();

        updatePlayerSkin();

        // A finished tutorial starts the scene in Retry; otherwise the game opens in the Tutorial
        // state.
        if(SaveData.GetInstance().IsTutorialComplete())
            status = GameStatus.Retry;
        else
            status = GameStatus.Tutorial;

        // Score, coin cap, elapsed time, level coins and run coins are all zeroed, so a scene
        // reload never carries totals over from an earlier run.
        totalScore = 0f;
        MaxCoinsPerDrop = 0;
        GameData.GetInstance().elapsedTime = 0f;
        
        // Must be read before anything moves playerBody, since this is its only capture.
        playerStartY = playerBody.transform.position.y;

        GameData.GetInstance().levelCoinNow = 0;

        runCoins = 0;

        // The coroutine is passed the currently saved skin at the time of init.
        StartCoroutine(CloudAnimation(SaveData.GetInstance().GetSkin()));

    }

    public void showQuitPanel()
    {
        // Only shows the panel; the player confirms with quitOkClick or closes it with
        // quitCancelClick.
        quitPannel.SetActive(true);
    }

    public void quitOkClick()
    {
        // Application.Quit is ignored in the Unity editor, so this closes only a built player.
        Application.Quit();
    }
    
    public void quitCancelClick()
    {
        quitPannel.SetActive(false);
    }
}

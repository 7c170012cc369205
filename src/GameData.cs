using UnityEngine;

/// <summary>
/// Run and session state shared by the game's scripts. A plain singleton like SaveData, not a
/// MonoBehaviour, so it lasts across scene reloads; nothing here is saved to disk.
/// </summary>
public class GameData
{
	public static GameData GetInstance()
	{
		if (Instance == null)
		{
			Instance = new GameData();
		}
		return Instance;
	}
	public static GameData Instance = null;

	public enum RewardType { Continue, Upgrade, Offline, Bonus, Gift }

	/// <summary>What the reward ad being shown pays for.</summary>
	public RewardType rewardType;

	/// <summary>The upgrades are offered free for an ad.</summary>
	public bool isFreeUpgrade;

	/// <summary>The settings menu is open.</summary>
	public bool isSettingOpen;

	/// <summary>The shared sorting counter that each new ball is drawn below.</summary>
	public int BallSortingOrder;

	/// <summary>Small balls popped toward the level.</summary>
	public int levelProgress;

	/// <summary>The level mode, with its level bar.</summary>
	public bool levelUIEnabled = true;

	/// <summary>Chance in percent that the upgrades are offered free for an ad.</summary>
	public int freeUpgradePercent = 30;
	/// <summary>Offline earnings and check-in are looked at once a launch.</summary>
	public bool offlineDataState = true;
	public string language = "English";

	public bool IsUnlimitedBalls;
	public bool IsEvent;
	public int LevelIndex;
	public bool thealthProdect;
	public bool isMenu;
	public bool hasContinued;
	public bool hasGameStarted;
	public int isPlayerRunning;
	public float elapsedTime;
	public int levelCoinNow;
	public int todayPlayedGames;
	public int destroycount;
	public float sessionRecord;
	public bool gameAds;
	public bool androidBridge;
	public bool isOpenAds;
	public bool holded;
	public Vector3 lastPopPosition;
	public Vector3 lastSplitPosition;
}

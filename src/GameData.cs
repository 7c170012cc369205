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
	public enum AdsType { Continue, Upgrade }
	public enum Status { OFFLINE, BONUS, HALLOWEEN }

	/// <summary>
	/// What the reward ad being shown pays for; typeAds and status are views of this one value.
	/// </summary>
	public RewardType rewardType;

	public AdsType typeAds
	{
		get { return rewardType == RewardType.Upgrade ? AdsType.Upgrade : AdsType.Continue; }
		set { rewardType = value == AdsType.Upgrade ? RewardType.Upgrade : RewardType.Continue; }
	}

	public Status status
	{
		get { return rewardType == RewardType.Offline ? Status.OFFLINE : rewardType == RewardType.Bonus ? Status.BONUS : Status.HALLOWEEN; }
		set { rewardType = value == Status.OFFLINE ? RewardType.Offline : value == Status.BONUS ? RewardType.Bonus : RewardType.Gift; }
	}

	/// <summary>The upgrades are offered free for an ad; ifFromUpgradeAd is the same flag.</summary>
	public bool isFreeUpgrade;
	public bool ifFromUpgradeAd { get { return isFreeUpgrade; } set { isFreeUpgrade = value; } }

	/// <summary>The settings menu is open; isOpenSetttingPannel is the same flag.</summary>
	public bool bool_setting;
	public bool isOpenSetttingPannel { get { return bool_setting; } set { bool_setting = value; } }

	/// <summary>The shared sorting counter that each new ball is drawn below.</summary>
	public int BallSortingOrder;
	public int CurrentSortingOrder { get { return BallSortingOrder; } set { BallSortingOrder = value; } }

	/// <summary>Small balls popped toward the level; destroycountQ is the same count.</summary>
	public int levelProgress;
	public int destroycountQ { get { return levelProgress; } set { levelProgress = value; } }

	/// <summary>The level mode, with its level bar; Q is the same switch.</summary>
	public bool levelUIEnabled = true;
	public bool Q { get { return levelUIEnabled; } set { levelUIEnabled = value; } }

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
	public Vector3 posion;
	public Vector3 splitPosion;
}

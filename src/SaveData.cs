/*
 * Keeps the game's persisted player state as typed reads and writes over the PlayerPrefs key-value
 * store, reached through one lazily created shared instance. It holds no fields of its own, so
 * every value lives only in PlayerPrefs under string keys, and two instances would see the same
 * data. Most yes/no flags count as set as soon as their key exists, while the settings and skin
 * flags compare the stored text. Counters are read, added to and written back. Several getters
 * write their default on the first read, so reading can also create keys.
 */
using UnityEngine;

public class SaveData
{
	/// <summary>
	/// Creates the shared instance on the first call and returns that same object on every later
	/// call, unless other code has replaced the public field in between.
	/// </summary>
	public static SaveData GetInstance()
    {
        if (Instance == null)
        {
            Instance = new SaveData();
        }
        return Instance;
    }
	/// <summary>
	/// This field is public, so code can read it directly, but it stays null until GetInstance has
	/// run once.
	/// </summary>
	public static SaveData Instance = null;


	/// <summary>
	/// Returns true only while no "newUser" key exists. MarkNotNewUser, SetNewUser and the first
	/// GetNewUser call all create that key, whatever its value.
	/// </summary>
	public bool IsNewUser()
    {
        if (PlayerPrefs.HasKey("newUser"))
        {
            return false;
        }
        return true;
    }

    public void MarkNotNewUser()
    {
        PlayerPrefs.SetString("newUser", "no");
    }

    public void SetTutorialComplete()
    {
        PlayerPrefs.SetString("TutorialComplete", "yes");
    }

    /// <summary>
    /// Checks only that the key exists, not what it holds. No method here deletes these keys, so
    /// once SetTutorialComplete has run this keeps returning true. The other tutorial, milestone
    /// and day flags below follow the same rule.
    /// </summary>
    public bool IsTutorialComplete()
    {
        if (PlayerPrefs.HasKey("TutorialComplete"))
        {
            return true;
        }
        return false;
    }

    public void SetFireSpeedTutorialComplete()
    {
        PlayerPrefs.SetString("FireSpeedTutorialComplete", "yes");
    }

    public bool IsFireSpeedTutorialComplete()
    {
        if (PlayerPrefs.HasKey("FireSpeedTutorialComplete"))
        {
            return true;
        }
        return false;
    }
    
    public void SetFirePowerTutorialComplete()
    {
        PlayerPrefs.SetString("FirePowerTutorialComplete", "yes");
    }

    public bool IsFirePowerTutorialComplete()
    {
        if (PlayerPrefs.HasKey("FirePowerTutorialComplete"))
        {
            return true;
        }
        return false;
    }

    public void SetCoinRateTutorialComplete()
    {
        PlayerPrefs.SetString("CoinRateTutorialComplete", "yes");
    }

    public bool IsCoinRateTutorialComplete()
    {
        if (PlayerPrefs.HasKey("CoinRateTutorialComplete"))
        {
            return true;
        }
        return false;
    }

    public void SetOfflineTutorialComplete()
    {
        PlayerPrefs.SetString("OfflineTutorialComplete", "yes");
    }

    public bool getOfflineTutorialComplete()
    {
        if (PlayerPrefs.HasKey("OfflineTutorialComplete"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The score milestones are stored only as separate keys. This class never compares a score to
    /// 1000, 25000 or 50000, so callers decide when to set each one.
    /// </summary>
    public void SetThousandScoreReached()
    {
        PlayerPrefs.SetString("1000score", "yes");
    }

    public bool IsThousandScoreReached()
    {
        if (PlayerPrefs.HasKey("1000score"))
        {
            return true;
        }
        return false;
    }
    public void SetTwentyFiveThousandScoreReached()
    {
        PlayerPrefs.SetString("25000score", "yes");
    }

    public bool IsTwentyFiveThousandScoreReached()
    {
        if (PlayerPrefs.HasKey("25000score"))
        {
            return true;
        }
        return false;
    }

    public void SetFiftyThousandScoreReached()
    {
        PlayerPrefs.SetString("50000score", "yes");
    }

    public bool IsFiftyThousandScoreReached()
    {
        if (PlayerPrefs.HasKey("50000score"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The games-played milestones are flags set by callers. They are separate from the running
    /// count kept by AddGamesNum and GetGamesNum.
    /// </summary>
    public void SetFiveGamesPlayed()
    {
        PlayerPrefs.SetString("5games", "yes");
    }

    public bool IsFiveGamesPlayed()
    {
        if (PlayerPrefs.HasKey("5games"))
        {
            return true;
        }
        return false;
    }

    public void SetTwentyFiveGamesPlayed()
    {
        PlayerPrefs.SetString("25games", "yes");
    }

    public bool IsTwentyFiveGamesPlayed()
    {
        if (PlayerPrefs.HasKey("25games"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads the current total (0 when the key is missing), adds the amount and writes the sum
    /// back. For example, adding 3 on a fresh install stores 3. A negative amount lowers the total.
    /// </summary>
    public void AddCheckedNum(int amount)
    {
        int total = GetCheckedNum();
        total += amount;
        PlayerPrefs.SetInt("checkedNum", total);
    }

    public int GetCheckedNum()
    {
        if (PlayerPrefs.HasKey("checkedNum"))
        {
            return PlayerPrefs.GetInt("checkedNum");
        }
        return 0;
    }

    /// <summary>
    /// Works like AddCheckedNum but on "gamesNum". For example, a stored 4 plus 1 gives 5.
    /// </summary>
    public void AddGamesNum(int amount)
    {
        int total = GetGamesNum();
        total += amount;
        PlayerPrefs.SetInt("gamesNum", total);
    }

    public int GetGamesNum()
    {
        if (PlayerPrefs.HasKey("gamesNum"))
        {
            return PlayerPrefs.GetInt("gamesNum");
        }
        return 0;
    }

    public void SetHundredGamesPlayed()
    {
        PlayerPrefs.SetString("100games", "yes");
    }

    public bool IsHundredGamesPlayed()
    {
        if (PlayerPrefs.HasKey("100games"))
        {
            return true;
        }
        return false;
    }

    public void SetFiftyBpsReached()
    {
        PlayerPrefs.SetString("50bps", "yes");
    }

    public bool IsFiftyBpsReached()
    {
        if (PlayerPrefs.HasKey("50bps"))
        {
            return true;
        }
        return false;
    }

    public void SetPower300Reached()
    {
        PlayerPrefs.SetString("300power", "yes");
    }

    public bool IsPower300Reached()
    {
        if (PlayerPrefs.HasKey("300power"))
        {
            return true;
        }
        return false;
    }

    public void SetCoins500Reached()
    {
        PlayerPrefs.SetString("500coins", "yes");
    }

    public bool IsCoins500Reached()
    {
        if (PlayerPrefs.HasKey("500coins"))
        {
            return true;
        }
        return false;
    }

    public void SetBallsBlast1000()
    {
        PlayerPrefs.SetString("1000ballsblast", "yes");
    }

    public bool IsBallsBlast1000()
    {
        if (PlayerPrefs.HasKey("1000ballsblast"))
        {
            return true;
        }
        return false;
    }

    public void SetBallsBlast10000()
    {
        PlayerPrefs.SetString("10000ballsblast", "yes");
    }

    public bool IsBallBlast10000()
    {
        if (PlayerPrefs.HasKey("10000ballsblast"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The day-count flags only record that a caller marked them. Nothing here measures elapsed
    /// time for them.
    /// </summary>
    public void SetOneDayPassed()
    {
        PlayerPrefs.SetString("1day", "yes");
    }

    public bool IsOneDayPassed()
    {
        if (PlayerPrefs.HasKey("1day"))
        {
            return true;
        }
        return false;
    }

    public void SetThreeDaysPassed()
    {
        PlayerPrefs.SetString("3days", "yes");
    }

    public bool IsThreeDaysPassed()
    {
        if (PlayerPrefs.HasKey("3days"))
        {
            return true;
        }
        return false;
    }

    public void SetSevenDaysPassed()
    {
        PlayerPrefs.SetString("7days", "yes");
    }

    public bool IsSevenDaysPassed()
    {
        if (PlayerPrefs.HasKey("7days"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the stored float total, or 0 without writing anything when the key is absent. The
    /// total is kept as a float, so very large counts lose whole-number precision.
    /// </summary>
    public float GetBlastBallNum()
    {
        if (PlayerPrefs.HasKey("blastballnum"))
        {
            return PlayerPrefs.GetFloat("blastballnum");
        }
        return 0;
    }
    public void AddBlastBallNum(float amount)
    {
        float total = GetBlastBallNum();
        total += amount;
        PlayerPrefs.SetFloat("blastballnum", total);
    }

    /// <summary>
    /// Returns 0 when no check-in has been stored, and does not write the key, so the value stays
    /// absent until SetLastCheckin runs.
    /// </summary>
    public int GetLastCheckin()
    {
        if (PlayerPrefs.HasKey("lastCheckin"))
        {
            return PlayerPrefs.GetInt("lastCheckin");
        }
        return 0;
    }

    public void SetLastCheckin(int day)
    {
        PlayerPrefs.SetInt("lastCheckin", day);
    }

    public void SetHalloween()
    {
        PlayerPrefs.SetString("Halloween", "yes");
    }

    public bool IsHalloween()
    {
        if (PlayerPrefs.HasKey("Halloween"))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Stores the record as free text. Nothing here parses or compares it against the earlier
    /// value.
    /// </summary>
    public void SetDailyRecord(string record)
    {
        PlayerPrefs.SetString("dailyRecord", record);
    }

    /// <summary>
    /// The missing-key default is the text "0", not a number, so callers that parse it get zero on
    /// a fresh install.
    /// </summary>
    public string GetDailyRecord()
    {
        if (PlayerPrefs.HasKey("dailyRecord"))
        {
            return PlayerPrefs.GetString("dailyRecord");
        }
        return "0";
    }

    /// <summary>
    /// When the key is missing this returns the four-letter text "null", not a null reference, so
    /// callers must compare against that string.
    /// </summary>
    public string GetDailyRecordDay()
    {
        if (PlayerPrefs.HasKey("dailyRecordDay"))
        {
            return PlayerPrefs.GetString("dailyRecordDay");
        }
        return "null";
    }

    public void SetDailyRecordDay(string day)
    {
        PlayerPrefs.SetString("dailyRecordDay", day);
    }

    /// <summary>
    /// Writes "yes" or "no" instead of deleting the key, so the reader can tell false from true by
    /// value.
    /// </summary>
    public void SetRandomPlayerSkin(bool isRandom)
    {
        if (isRandom == true)
        {
            PlayerPrefs.SetString("randomPlayerSkin", "yes");
        }
        else
        {
            PlayerPrefs.SetString("randomPlayerSkin", "no");
        }
    }

    /// <summary>
    /// Returns true only for the exact text "yes". A missing key and any other value both give
    /// false.
    /// </summary>
    public bool IsRandomPlayerSkin()
    {
        if (PlayerPrefs.HasKey("randomPlayerSkin"))
        {
            if (PlayerPrefs.GetString("randomPlayerSkin") == "yes")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    public void SetRandomSkin(bool isRandom)
    {
        if (isRandom == true)
        {
            PlayerPrefs.SetString("randomSkin", "yes");
        }
        else
        {
            PlayerPrefs.SetString("randomSkin", "no");
        }
    }

    public bool IsRandomSkin()
    {
        if (PlayerPrefs.HasKey("randomSkin"))
        {
            if (PlayerPrefs.GetString("randomSkin") == "yes")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// On the first read, with no key present, this unlocks player skin 0 and selects it, then
    /// returns 0. That means a fresh install always has index 0 both owned and active.
    /// </summary>
    public int GetPlayerSkin()
    {
        if (PlayerPrefs.HasKey("PlayerSkin"))
        {
            return PlayerPrefs.GetInt("PlayerSkin");
        }
        UnlockPlayerSkin(0);
        SetPlayerSkin(0);
        return 0;
    }
    public void SetPlayerSkin(int skin)
    {
        PlayerPrefs.SetInt("PlayerSkin", skin);
    }

    /// <summary>
    /// Adds the amount to the count from GetLockedPlayerSkinNum, which starts at 1 when absent. For
    /// example, adding 2 on a fresh install stores 3.
    /// </summary>
    public void AddLockedPlayerSkinNum(int amount)
    {
        int total = GetLockedPlayerSkinNum();
        total += amount;
        PlayerPrefs.SetInt("lockedPlayerSkinNum", total);
    }

    /// <summary>
    /// Builds the key from the prefix and the index, so skin 3 checks "playerskin3". Any stored
    /// value counts as unlocked.
    /// </summary>
    public bool IsPlayerSkinUnlocked(int skin)
    {
        string key = "playerskin" + skin.ToString();
        if (PlayerPrefs.HasKey(key))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the stored count, or writes 1 and returns 1 when the key is missing.
    /// </summary>
    public int GetLockedPlayerSkinNum()
    {
        if (PlayerPrefs.HasKey("lockedPlayerSkinNum"))
        {
            return PlayerPrefs.GetInt("lockedPlayerSkinNum");
        }
        PlayerPrefs.SetInt("lockedPlayerSkinNum", 1);
        return 1;
    }

    public void UnlockPlayerSkin(int skin)
    {
        string key = "playerskin" + skin.ToString();
        PlayerPrefs.SetString(key, "yes");
    }
    public void SetPlayerPrice(float price)
    {
        PlayerPrefs.SetFloat("PlayerPrice", price);
    }
    /// <summary>
    /// The first read stores and returns 50 as the starting price. Later reads return whatever
    /// SetPlayerPrice last wrote.
    /// </summary>
    public float GetPlayerPrice()
    {
        if (PlayerPrefs.HasKey("PlayerPrice"))
        {
            return PlayerPrefs.GetFloat("PlayerPrice");
        }
        SetPlayerPrice(50);
        return 50;
    }

    /// <summary>
    /// Mirrors GetPlayerSkin for the second skin family. A missing "Skin" key selects index 0 and
    /// unlocks it, so skin 0 is owned from the start.
    /// </summary>
    public int GetSkin()
	{
        if (PlayerPrefs.HasKey("Skin"))
        {
            return PlayerPrefs.GetInt("Skin");
        }
        SetSkin(0);
        UnlockSkin(0);
        return 0;
    }
    public void AddLockedSkinNum(int amount)
    {
        int total = GetLockedSkinNum();
        total += amount;
        PlayerPrefs.SetInt("lockedSkinNum", total);
    }

    /// <summary>
    /// Defaults to 1 and writes that default, as GetLockedPlayerSkinNum does for player skins.
    /// </summary>
    public int GetLockedSkinNum()
    {
        if (PlayerPrefs.HasKey("lockedSkinNum"))
        {
            return PlayerPrefs.GetInt("lockedSkinNum");
        }
        PlayerPrefs.SetInt("lockedSkinNum", 1);
        return 1;
    }

    public void SetSkin(int skin)
    {
        PlayerPrefs.SetInt("Skin", skin);
    }

    /// <summary>
    /// Uses the "skin" prefix, for example "skin2". That key set is separate from the "playerskin"
    /// and "newskin" keys, even for the same index.
    /// </summary>
    public void UnlockSkin(int skin)
    {
        string key = "skin" + skin.ToString();
        PlayerPrefs.SetString(key, "yes");
    }

    public bool IsSkinUnlocked(int skin)
    {
        string key = "skin" + skin.ToString();
        if (PlayerPrefs.HasKey(key))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores the value as given. Only the key's presence matters to HasNoAds.
    /// </summary>
    public void SetNoAds(string value)
    {
        PlayerPrefs.SetString("noads", value);
    }

    /// <summary>
    /// Returns true for any stored value once SetNoAds has run, whatever text it was given.
    /// </summary>
    public bool HasNoAds()
    {
        if (PlayerPrefs.HasKey("noads"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the text "null" when no stamp has been stored yet, the same missing-key marker
    /// GetDailyRecordDay uses.
    /// </summary>
    public string GetTimeStamp()
    {
        if (PlayerPrefs.HasKey("timeStamp"))
        {
            return PlayerPrefs.GetString("timeStamp");
        }
        return "null";
    }

    /// <summary>
    /// Computes whole seconds since 1970-01-01 UTC and returns them as decimal text, the same form
    /// SetTimeStamp stores.
    /// </summary>
    public string GetUnixTimeNow()
    {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Convert.ToInt64 rounds the fractional seconds to the nearest whole number, with halves
        // going to even, rather than cutting them off.
        string timestamp = System.Convert.ToInt64((System.DateTime.UtcNow - epochStart).TotalSeconds).ToString();
        return timestamp;
    }

    public void SetTimeStamp(string timeStamp)
    {
        PlayerPrefs.SetString("timeStamp", timeStamp);
    }

    public void SetVibrate(bool isOn)
    {
        if (isOn == true)
        {
            PlayerPrefs.SetString("vibrate", "on");
        }
        else
        {
            PlayerPrefs.SetString("vibrate", "off");
        }
    }

    /// <summary>
    /// Defaults to true when nothing is stored, so vibration counts as on until SetVibrate(false)
    /// writes "off".
    /// </summary>
    public bool IsVibrateOn()
    {
        if (PlayerPrefs.HasKey("vibrate"))
        {
            if (PlayerPrefs.GetString("vibrate") == "on")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    public void SetAudio(bool isOn)
    {
        if (isOn == true)
        {
            PlayerPrefs.SetString("audio", "on");
        }
        else
        {
            PlayerPrefs.SetString("audio", "off");
        }
    }

    /// <summary>
    /// Like IsVibrateOn, audio counts as on by default. Only a stored value other than "on" turns
    /// it off.
    /// </summary>
    public bool IsAudioOn()
    {
        if (PlayerPrefs.HasKey("audio"))
        {
            if (PlayerPrefs.GetString("audio") == "on")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The first read writes 1 as the starting fire speed. The other upgrade getters below follow
    /// the same store-default-on-first-read pattern, each with its own default.
    /// </summary>
    public float GetFireSpeed()
    {
        if (PlayerPrefs.HasKey("fireSpeed"))
        {
            return PlayerPrefs.GetFloat("fireSpeed");
        }
        SetFireSpeed(1);
        return 1;
    }
    public void SetFireSpeed(float speed)
    {
        PlayerPrefs.SetFloat("fireSpeed", speed);
    }

    /// <summary>
    /// The starting fire power is 10, and it is written on the first read.
    /// </summary>
    public float GetFirePower()
    {
        if (PlayerPrefs.HasKey("firePower"))
        {
            return PlayerPrefs.GetFloat("firePower");
        }
        SetFirePower(10);
        return 10;
    }
    public void SetFirePower(float power)
    {
        PlayerPrefs.SetFloat("firePower", power);
    }

    public void SetCoinsRate(float rate)
    {
        PlayerPrefs.SetFloat("coinsRate", rate);
    }
    public float GetCoinsRate()
    {
        if (PlayerPrefs.HasKey("coinsRate"))
        {
            return PlayerPrefs.GetFloat("coinsRate");
        }
        SetCoinsRate(10);
        return 10;
    }

    public void SetOfflineEaring(float earning)
    {
        PlayerPrefs.SetFloat("offlineEaring", earning);
    }
    /// <summary>
    /// The starting offline earning is 10, and it is written on the first read if absent.
    /// </summary>
    public float GetOfflineEaring()
    {
        if (PlayerPrefs.HasKey("offlineEaring"))
        {
            return PlayerPrefs.GetFloat("offlineEaring");
        }
        SetOfflineEaring(10);
        return 10;
    }

    /// <summary>
    /// Unlike the audio and vibrate settings, shake defaults to false when unset, and it needs the
    /// exact text "yes" written by SetShake(true).
    /// </summary>
    public bool IsShake()
    {
        if (PlayerPrefs.HasKey("isShake"))
        {
            if (PlayerPrefs.GetString("isShake") == "yes")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }
    public void SetBestScore(float score)
    {
        PlayerPrefs.SetFloat("bestScore", score);
    }
    /// <summary>
    /// There is no HasKey check here. A missing key makes PlayerPrefs.GetFloat return its default
    /// of 0, and nothing is written.
    /// </summary>
    public float GetBestScore()
    {
        return PlayerPrefs.GetFloat("bestScore");
    }
    public void SetCurrentCoins(float coins)
    {
        PlayerPrefs.SetFloat("currentCoins", coins);
    }
    /// <summary>
    /// Returns 0 on a fresh install through the GetFloat default. The balance is a float, so large
    /// sums can round.
    /// </summary>
    public float GetCurrentCoins()
    {
        return PlayerPrefs.GetFloat("currentCoins");
    }

	public void SetFireSpeedPrice(float price)
    {
        PlayerPrefs.SetFloat("FireSpeedPrice", price);
    }
    /// <summary>
    /// Each upgrade price starts at 1 and is written on the first read. The next three price
    /// getters do the same under their own keys.
    /// </summary>
    public float GetFireSpeedPrice()
    {
        if (PlayerPrefs.HasKey("FireSpeedPrice"))
        {
            return PlayerPrefs.GetFloat("FireSpeedPrice");
        }
        SetFireSpeedPrice(1);
        return 1;
    }

    public void SetFirePowerPrice(float price)
    {
        PlayerPrefs.SetFloat("FirePowerPrice", price);
    }
    public float GetFirePowerPrice()
    {
        if (PlayerPrefs.HasKey("FirePowerPrice"))
        {
            return PlayerPrefs.GetFloat("FirePowerPrice");
        }
        SetFirePowerPrice(1);
        return 1;
    }

    public void SetCoinsRatePrice(float price)
    {
        PlayerPrefs.SetFloat("CoinsRatePrice", price);
    }
    public float GetCoinsRatePrice()
    {
        if (PlayerPrefs.HasKey("CoinsRatePrice"))
        {
            return PlayerPrefs.GetFloat("CoinsRatePrice");
        }
        SetCoinsRatePrice(1);
        return 1;
    }

    public void SetOfflineEaringPrice(float price)
    {
        PlayerPrefs.SetFloat("OfflineEaringPrice", price);
    }
    public float GetOfflineEaringPrice()
    {
        if (PlayerPrefs.HasKey("OfflineEaringPrice"))
        {
            return PlayerPrefs.GetFloat("OfflineEaringPrice");
        }
        SetOfflineEaringPrice(1);
        return 1;
    }

    public void SetShake(bool isShake)
    {
        if (isShake == true)
        {
            PlayerPrefs.SetString("isShake", "yes");
        }
        else
        {
            PlayerPrefs.SetString("isShake", "no");
        }
    }

    /// <summary>
    /// Uses "yes"/"no" values, so SetHasNewSkin(false) clears the flag while keeping the key.
    /// </summary>
    public bool hasNewSkin()
    {
        if (PlayerPrefs.HasKey("hasNewSkin"))
        {
            if (PlayerPrefs.GetString("hasNewSkin") == "yes")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    public void SetHasNewSkin(bool hasNew)
    {
        if (hasNew == true)
        {
            PlayerPrefs.SetString("hasNewSkin", "yes");
        }
        else
        {
            PlayerPrefs.SetString("hasNewSkin", "no");
        }
    }

    /// <summary>
    /// Marks one skin index as new under "newskin" plus the index. This is separate from the single
    /// hasNewSkin flag, which callers must update on their own.
    /// </summary>
    public void MarkNewSkin(int skin)
    {
        string key = "newskin" + skin.ToString();
        PlayerPrefs.SetString(key, "yes");
    }

    /// <summary>
    /// Returns true only for the exact text "yes". ClearNewSkin writes "no", so a cleared skin
    /// reads false even though its key remains.
    /// </summary>
    public bool IsNewSkin(int skin)
    {
        string key = "newskin" + skin.ToString();
        if (PlayerPrefs.HasKey(key))
        {
            if (PlayerPrefs.GetString(key) == "yes")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Overwrites with "no" instead of deleting the key, which is enough to make IsNewSkin return
    /// false.
    /// </summary>
    public void ClearNewSkin(int skin)
    {
        string key = "newskin" + skin.ToString();
        PlayerPrefs.SetString(key, "no");
    }

    /// <summary>
    /// Returns 0 without writing when no level is stored. The level is kept as a float, and
    /// IncrementCurrentLevel raises it in steps of 1.
    /// </summary>
    public float GetCurrentLevel()
    {
        if (PlayerPrefs.HasKey("currentLevel"))
        {
            return PlayerPrefs.GetFloat("currentLevel");
        }
        return 0;
    }

    /// <summary>
    /// Reads, adds one and writes back. For example, the first call on a fresh install stores 1.
    /// </summary>
    public void IncrementCurrentLevel()
    {
        float level = GetCurrentLevel();
        level += 1;
        PlayerPrefs.SetFloat("currentLevel", level);
    }

    /// <summary>
    /// Derives the reward from the level after the current one, rounded up to a whole number. The
    /// reward grows by about 1.47 per level.
    /// </summary>
    public int GetLevelReward()
    {
        float level = GetCurrentLevel();
        // For example, level 0 gives 1 * 1.4729 + 19.245 = 20.7179, and level 9 gives 10 * 1.4729
        // + 19.245 = 33.974.
        double num = (level + 1) * 1.4729 + 19.245;
        // Ceil rounds up before the cast, so 20.7179 becomes 21 and 33.974 becomes 34.
        return (int)Mathf.Ceil((float)num);
    }

    /// <summary>
    /// Reads "newUser" as an int. When the key is missing, it writes 3 through SetNewUser and
    /// returns 3. After that first call the key exists, so IsNewUser returns false
    /// from then on.
    /// </summary>
    public int GetNewUser()
    {
        if (PlayerPrefs.HasKey("newUser"))
        {
            return PlayerPrefs.GetInt("newUser");
        }
        else
        {
            SetNewUser(3);
            return 3;
        }
    }

    /// <summary>
    /// Writes the "newUser" key. IsNewUser only tests whether that key exists, so any call here
    /// makes the player count as not new.
    /// </summary>
    public void SetNewUser(int value)
    {
        PlayerPrefs.SetInt("newUser", value);
    }
}

// Stand-in for the Android side of the game (its activity's analytics and ad services), reached
// through AndroidJavaClass and AndroidJavaObject. It prints each call, answers whether an ad is
// ready, and sends the activity's callbacks to the "Player" object on the next frame, as Unity
// delivers them. Whether ads are ready and whether a shown ad rewards are settings.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Whether ads are ready to show.</summary>
        public static bool AdsReady = true;
        /// <summary>Whether a shown reward ad rewards (else it fails).</summary>
        public static bool AdsRewarded = true;

        protected readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            string list = string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)));
            Engine.Print($"[android] {methodName}({list})");
            object answer = null;
            switch (methodName)
            {
                case "isRewardReady":
                    string callback = (string)args[0] switch
                    {
                        "continue" => "rewardContinueCalledBack",
                        "bonus" => "rewardBonusCalledBack",
                        "upgrade" => "rewardUpgradeCalledBack",
                        "offline" => "rewardOfflineCalledBack",
                        "halloween" => "rewardSkinGiftCalledBack",
                        _ => null
                    };
                    if (callback != null) Engine.SendNextFrame("Player", callback, AdsReady ? "true" : "false");
                    answer = AdsReady;
                    break;
                case "showReward":
                    Engine.SendNextFrame("Player", "hideContinueButton");
                    Engine.SendNextFrame("Player", AdsReady && AdsRewarded ? "rewardSuccess" : "rewardFail");
                    break;
                case "isInterstitialReady":
                    Engine.SendNextFrame("Player", "InterstitialCalledBack", AdsReady ? "true" : "false");
                    answer = AdsReady;
                    break;
                case "showInterstitial":
                    Engine.SendNextFrame("Player", "InterstitialCloseCalledBack");
                    break;
                case "isShowRewardDialog":
                    answer = false;
                    break;
            }
            return answer is T t ? t : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>"currentActivity" is the game's activity.</summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
            => (T)new AndroidJavaObject(className + "." + fieldName);
    }
}

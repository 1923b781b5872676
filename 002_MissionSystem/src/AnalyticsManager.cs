/*
 * Turns game events into Google Analytics calls through Bridge: screen views, main menu and score
 * events, and reward events from safes and from daily and weekly missions. onAwake hooks the
 * handlers to static events on the GUI and reward pop-up controllers. Every currency gain or loss
 * goes through GenerateOneCurrencyBalance or the positive and negative balance methods. These
 * build a six-column action string of Coin, Buck, CommonPiece, RarePiece, EpicPiece and Token
 * amounts and send it with the player's current totals. The static currencyBalanceDictionary is
 * scratch space that each balance call fills and reads within one generateAction call.
 */
using AlleTro;
using Purchases;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsManager : Singleton<AnalyticsManager>
{
    /// <summary>
    /// Scratch map from currency to amount, cleared and refilled on every generateAction call; it
    /// keeps no state between calls.
    /// </summary>
    private static Dictionary<CurrencyType, int> currencyBalanceDictionary;


    static AnalyticsManager()
    {
        currencyBalanceDictionary = new Dictionary<CurrencyType, int>();
    }

    protected override void onAwake()
    {
        GUIManager.OnPanelActivation += onPanelActivation;
        MainMenuPanelController.OnPanelActivation += onMainMenuPanelActivation;
        ScorePanelCotnroller.OnPanelActivation += onScorePanelActivation;
        BoxRewardPopUpController.OnPlayerOpenedSafe += sendBoxAnalytics;
        DailyMissionRewardPopUpController.OnRewardPopUpDeactivation += sendDailyAnalytics;
        WeeklyMissionRewardPopUpController.OnRewardPopUpDeactivation += sendWeeklyAnalytics;
    }

    private void onPanelActivation(string panelId)
    {
        Bridge.logScreenGoogleAnalytics(panelId);
    }

    private void onMainMenuPanelActivation()
    {
        Bridge.logEventGoogleAnalytics("MainMenu", "Start", "Start");
        // Besides logging the event, main menu activation is where GameData turns off
        // first-time-use behaviour.
        GameData.DisableFirstTimeUseBehaviourIfNecessary();
    }

    private void onScorePanelActivation()
    {
        // The label is BossManager's last reached level, and the value is the score as text.
        Bridge.logEventGoogleAnalytics("Score", BossManager.Instance.LevelReachedLastGame, GameAttribute.Instance.score.ToString());
    } 

    private void sendBoxAnalytics(ShopCharacter.BoxItemInfo boxItem, bool hasPlayerDoubledTheReward)
    {
        // The panel id defaults to Ingame. Buy Box is tested before Main Menu, so when both are
        // active the event says Buy.
        string panelId = "Ingame";
        if (Singleton<GUIManager>.Instance.IsPanelActive("Buy Box"))
        {            
            panelId = "Buy";
        }
        else if (Singleton<GUIManager>.Instance.IsPanelActive("Main Menu"))
        {
            panelId = "Video";
        }
        // When the reward was doubled, the stored amount already includes the doubling, so it is
        // halved and tagged: 200 becomes "100_x2". Integer division drops the remainder, so 201
        // also gives "100_x2".
        string reward = hasPlayerDoubledTheReward ? (boxItem.amount / 2) + "_x2" : boxItem.amount.ToString();
        // Only coin and bill items also report a balance change, and it uses the full doubled
        // amount. Other listed items log only the Safe event, and item types without a case log
        // nothing.
        switch (boxItem.item)
        {
            case ShopCharacter.BoxItem.Impulse:
                Bridge.logEventGoogleAnalytics("Safe", panelId, "ItemSpeedBoost_" + reward);
                break;
            case ShopCharacter.BoxItem.Shield:
                Bridge.logEventGoogleAnalytics("Safe", panelId, "ItemShield_" + reward);
                break;
            case ShopCharacter.BoxItem.FullMultiply:
                Bridge.logEventGoogleAnalytics("Safe", panelId, "ItemMultiplier_" + reward);
                break;
            case ShopCharacter.BoxItem.Coin:
            case ShopCharacter.BoxItem.Superpack_Coins:
                Bridge.logEventGoogleAnalytics("Safe", panelId, "Coins_" + reward);
                GenerateOneCurrencyBalance("Safe", boxItem.amount, CurrencyType.Coin);
                break;
            case ShopCharacter.BoxItem.Bill:
            case ShopCharacter.BoxItem.Superpack_Bills:
                Bridge.logEventGoogleAnalytics("Safe", panelId, "Bucks_" + reward);
                GenerateOneCurrencyBalance("Safe", boxItem.amount, CurrencyType.Buck);
                break;
        }
    }

    private void sendWeeklyAnalytics(WeeklyChallenge.Reward weeklyReward, bool hasPlayerDoubledTheReward)
    {
        // Reward types other than coin and buck keep their enum name as the label and report no
        // balance change.
        string type = weeklyReward.item.ToString();
        if (weeklyReward.item == WeeklyChallenge.RewardType.Coin)
        {
            GenerateOneCurrencyBalance("Collect_Reward", weeklyReward.amount, CurrencyType.Coin);
            type = "Coins";
        }
        else if (weeklyReward.item == WeeklyChallenge.RewardType.Buck)
        {
            GenerateOneCurrencyBalance("Collect_Reward", weeklyReward.amount, CurrencyType.Buck);
            type = "Bucks";
        }                

        // Example: a doubled 300-coin weekly reward logs "Coins_150_x2" and an earned balance of
        // 300 coins under Collect_Reward.
        type += "_" + (hasPlayerDoubledTheReward ? (weeklyReward.amount / 2) + "_x2" : weeklyReward.amount.ToString()) ;
        Bridge.logEventGoogleAnalytics("MissionCompleted", "Weekly", type);
    }

    private void sendDailyAnalytics(DailyMission.Reward dailyReward, bool hasPlayerDoubledTheReward)
    {
        // Same scheme as the weekly reward, but with the concept Daily_Reward and the Bill reward
        // type mapped to Buck.
        string type = dailyReward.item.ToString();
        if (dailyReward.item == DailyMission.RewardType.Coin)
        {
            GenerateOneCurrencyBalance("Daily_Reward", dailyReward.amount, CurrencyType.Coin);
            type = "Coins";
        }
        else if (dailyReward.item == DailyMission.RewardType.Bill)
        {
            GenerateOneCurrencyBalance("Daily_Reward", dailyReward.amount, CurrencyType.Buck);
            type = "Bucks";
        }

        type += "_" + (hasPlayerDoubledTheReward ? (dailyReward.amount / 2) + "_x2" : dailyReward.amount.ToString());
        Bridge.logEventGoogleAnalytics("MissionCompleted", "Daily", type);
    }

    /// <summary>
    /// The sign of amount picks Spent or Earned, and the unit always carries the absolute value.
    /// Example: ("Safe", -50, Coin) yields unit (50, Coin) and a BalanceChange_Spent event with
    /// action "Safe_50_0_0_0_0_0".
    /// </summary>
    public static void GenerateOneCurrencyBalance(string concept, int amount, CurrencyType currencyType)
    {
        GameCurrencyPurchase.PurchaseUnit purchaseUnit = new GameCurrencyPurchase.PurchaseUnit(Mathf.Abs(amount), currencyType);
        if (amount < 0)
        {
            GenerateNegativeCurrencyBalance(concept, purchaseUnit);
        }
        else
        {
            GeneratePositiveCurrencyBalance(concept, purchaseUnit);
        }
    }

    public static void GenerateLevelUpRewardBalance(List<KeyValuePair<LevelUpRewardController.RewardType, int>> levelUpReward)
    {
        List<GameCurrencyPurchase.PurchaseUnit> purchasesUnit = new List<GameCurrencyPurchase.PurchaseUnit>();
        // Only the five listed reward types become units and other types are skipped; if none
        // remain, no event is sent.
        for (int i = 0; i < levelUpReward.Count; i++)
        {
            LevelUpRewardController.RewardType rewardType = levelUpReward[i].Key;
            switch(rewardType)
            {
                case LevelUpRewardController.RewardType.Coin:
                    purchasesUnit.Add(new GameCurrencyPurchase.PurchaseUnit(levelUpReward[i].Value, CurrencyType.Coin));
                    break;
                case LevelUpRewardController.RewardType.Buck:
                    purchasesUnit.Add(new GameCurrencyPurchase.PurchaseUnit(levelUpReward[i].Value, CurrencyType.Buck));
                    break;
                case LevelUpRewardController.RewardType.CommonPiece:
                    purchasesUnit.Add(new GameCurrencyPurchase.PurchaseUnit(levelUpReward[i].Value, CurrencyType.CommonPiece));
                    break;
                case LevelUpRewardController.RewardType.RarePiece:
                    purchasesUnit.Add(new GameCurrencyPurchase.PurchaseUnit(levelUpReward[i].Value, CurrencyType.RarePiece));
                    break;
                case LevelUpRewardController.RewardType.EpicPiece:
                    purchasesUnit.Add(new GameCurrencyPurchase.PurchaseUnit(levelUpReward[i].Value, CurrencyType.EpicPiece));
                    break;
            }
        }

        if (purchasesUnit.Count > 0)
        {
            GeneratePositiveCurrencyBalance("LevelUpReward", purchasesUnit.ToArray());
        }
    }

    public static void GeneratePositiveCurrencyBalance(string concept, params GameCurrencyPurchase.PurchaseUnit[] purchasesUnit)
    {
        string actionString = concept + "_" + generateAction(purchasesUnit);
        sendPositiveCurrencyBalanceChange(actionString);
    }

    public static void GenerateNegativeCurrencyBalance(string concept, params GameCurrencyPurchase.PurchaseUnit[] purchasesUnit)
    {
        string actionString = concept + "_" + generateAction(purchasesUnit);
        sendNegativeCurrencyBalanceChange(actionString);
    }

    /// <summary>
    /// Each currency may appear only once per call, because a second unit of the same currency
    /// makes Dictionary.Add throw. Currencies absent from the units print as 0, so all six columns
    /// always appear in the fixed order of the format.
    /// </summary>
    private static string generateAction(GameCurrencyPurchase.PurchaseUnit[] purchasesUnit)
    {
        currencyBalanceDictionary.Clear();
        for (int i = 0; i < purchasesUnit.Length; i++)
        {
            currencyBalanceDictionary.Add(purchasesUnit[i].Currency, purchasesUnit[i].Amount);
        }

        string action = string.Format(getBalanceAction(), getValue(CurrencyType.Coin), getValue(CurrencyType.Buck),
            getValue(CurrencyType.CommonPiece), getValue(CurrencyType.RarePiece), getValue(CurrencyType.EpicPiece), getValue(CurrencyType.Token));
        return action;
    }

    private static string getValue(CurrencyType currencyType)
    {
        return currencyBalanceDictionary.ContainsKey(currencyType) ? currencyBalanceDictionary[currencyType].ToString() : "0";
    }

    private static string getBalanceAction()
    {
        return "{0}_{1}_{2}_{3}_{4}_{5}";
    }

    private static void sendPositiveCurrencyBalanceChange(string action)
    {
        Bridge.logEventGoogleAnalytics("BalanceChange_Earned", action, getTotalBalanceLabel());
    }

    private static void sendNegativeCurrencyBalanceChange(string action)
    {
        Bridge.logEventGoogleAnalytics("BalanceChange_Spent", action, getTotalBalanceLabel());
    }

    /// <summary>
    /// Label of current holdings, read at the moment of sending: coins, bucks, the pieces label
    /// from PiecesManager and tokens, joined by underscores.
    /// </summary>
    private static string getTotalBalanceLabel()
    {
        return GameData.LoadCoinsAmount() + "_" + GameData.LoadBucksAmount() + "_" + PiecesManager.Instance.GetAllPiecesTotalLabel() + "_" + GameData.LoadTokens();
    }
}

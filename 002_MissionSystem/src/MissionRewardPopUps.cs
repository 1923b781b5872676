using System;

/// <summary>
/// A daily mission's reward.
/// </summary>
public class DailyMission
{
    public enum RewardType
    {
        Coin,
        Bill
    }

    public class Reward
    {
        public RewardType item;
        public int amount;
    }
}

/// <summary>
/// A weekly challenge's reward.
/// </summary>
public class WeeklyChallenge
{
    public enum RewardType
    {
        Coin,
        Buck
    }

    public class Reward
    {
        public RewardType item;
        public int amount;
    }
}

/// <summary>
/// What a level up can reward.
/// </summary>
public class LevelUpRewardController
{
    public enum RewardType
    {
        Coin,
        Buck,
        CommonPiece,
        RarePiece,
        EpicPiece
    }
}

/// <summary>
/// The pop-up that hands out a daily mission's reward; closing it raises the reward and whether it was doubled.
/// </summary>
public class DailyMissionRewardPopUpController : PopUpController
{
    public static Action<DailyMission.Reward, bool> OnRewardPopUpDeactivation = (reward, doubled) => { };

    /// <summary>
    /// The reward shown, set before the pop-up opens.
    /// </summary>
    public DailyMission.Reward Reward;

    protected override void closePopUp()
    {
        OnRewardPopUpDeactivation(Reward, false);
    }
}

/// <summary>
/// The pop-up that hands out a weekly challenge's reward; closing it raises the reward and whether it was doubled.
/// </summary>
public class WeeklyMissionRewardPopUpController : PopUpController
{
    public static Action<WeeklyChallenge.Reward, bool> OnRewardPopUpDeactivation = (reward, doubled) => { };

    /// <summary>
    /// The reward shown, set before the pop-up opens.
    /// </summary>
    public WeeklyChallenge.Reward Reward;

    protected override void closePopUp()
    {
        OnRewardPopUpDeactivation(Reward, false);
    }
}

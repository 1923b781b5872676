using System;
using UnityEngine;

/// <summary>
/// The "Box Reward" pop-up: opening it opens a safe, which gives one of its possible rewards.
/// </summary>
public class BoxRewardPopUpController : PopUpController
{
    [SerializeField] private ShopCharacter.BoxItemInfo[] possibleRewards;
    [SerializeField] private UILabel amountLabel;

    /// <summary>
    /// Raised with the reward and whether the player doubled it.
    /// </summary>
    public static Action<ShopCharacter.BoxItemInfo, bool> OnPlayerOpenedSafe = (boxItem, doubled) => { };

    protected override void openPopUp()
    {
        ShopCharacter.BoxItemInfo reward = possibleRewards[UnityEngine.Random.Range(0, possibleRewards.Length)];
        ShopCharacter.Instance.GiveBoxReward(reward);
        amountLabel.text = "x" + reward.amount;
        OnPlayerOpenedSafe(reward, false);
        ShopCharacter.OnPlayerOpenedBox();
    }
}

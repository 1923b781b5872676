using System;
using UnityEngine;

/// <summary>
/// The starter pack is offered for a limited time from the first launch.
/// </summary>
public class TimerOfferController : Singleton<TimerOfferController>
{
    [SerializeField] private int offerDurationInHours = 48;

    protected override void onAwake()
    {
        if (PlayerPrefs.GetString("TimerOfferStart", string.Empty) == string.Empty)
        {
            PlayerPrefs.SetString("TimerOfferStart", DateTime.UtcNow.Ticks.ToString());
            PlayerPrefs.Save();
        }
    }

    public bool OfferHasExpired()
    {
        DateTime start = new DateTime(long.Parse(PlayerPrefs.GetString("TimerOfferStart", DateTime.UtcNow.Ticks.ToString())));
        return DateTime.UtcNow > start.AddHours(offerDurationInHours);
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// When each kind of booster was last shown in the race, and how long it waits before showing again;
/// each race starts with none shown.
/// </summary>
public class BoosterManager : Singleton<BoosterManager>
{
    public class BoosterTimes
    {
        public float TimeSinceLastUsed;
        public float Cooldown;
    }

    [Serializable]
    public class BoosterCooldown
    {
        public Item.TypeItem itemType;
        public float cooldown;
    }

    [SerializeField] private BoosterCooldown[] cooldowns = new BoosterCooldown[0];

    public Dictionary<Item.TypeItem, BoosterTimes> BoosterTimeTracker { get; private set; }

    protected override void onAwake()
    {
        forgetTimes();
        GameController.OnPlay += forgetTimes;
    }

    private void OnDestroy()
    {
        GameController.OnPlay -= forgetTimes;
    }

    private void forgetTimes()
    {
        BoosterTimeTracker = new Dictionary<Item.TypeItem, BoosterTimes>();
        foreach (BoosterCooldown booster in cooldowns)
        {
            BoosterTimeTracker[booster.itemType] = new BoosterTimes { Cooldown = booster.cooldown };
        }
    }
}

// The host's part: builds a scene in code, steps frames on the engine stand-in and prints what the scripts did.
using System;
using System.Linq;
using MissionSystem;
using UnityEngine;

var coin = new GameObject("Coin");
coin.AddComponent<ObjectRotation>();
var target = new GameObject("Target");
target.transform.position = new Vector3(4, 4, 0);

new GSMissionRewardsLoader().Load(rewardsByLevel =>
{
    foreach (var level in rewardsByLevel)
        Console.WriteLine($"Sheet MissionRewards, player level {level.Key}: " +
            string.Join(", ", level.Value.Select(slot => $"slot {slot.Key}: {slot.Value.Key}% for {slot.Value.Value}")));
});

Host.Step(30);
Console.WriteLine($"After {Time.time:F2} s, ObjectRotation has turned the coin to {coin.transform.eulerAngles.z:F0} degrees around Z");
Console.WriteLine($"CalculateAngle from the coin to the target: {CalculateAngle.GetAngle(coin.transform.position, target.transform.position):F0} degrees");

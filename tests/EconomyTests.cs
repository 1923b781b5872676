/*
 * Checks the currencies kept by the piece, token and shop singletons, the prices and targets the
 * sheet loaders set, and the weighted boss rewards. Relaunch checks that counts survive a restart,
 * and Bridge.Calls checks the balance changes logged along the way.
 */
using System.Collections.Generic;
using System.Linq;
using AlleTro;
using Purchases;
using UnityEngine;
using Xunit;

public class EconomyTests : SceneTest
{
    private static void LoadGarageSheet() => new GameObject("Garage").AddComponent<GarageSettingsSpreadsheetLoader>();

    [Fact]
    public void PiecesAreAddedOnlyWhileNeededAndKeptAcrossARestart()
    {
        LoadGarageSheet();

        PiecesManager.Instance.AddPiecesOfType(CurrencyType.CommonPiece, 25, "Roulette");
        PiecesManager.Instance.AddPiecesOfType(CurrencyType.CommonPiece, 10);
        PiecesManager.Instance.AddPiecesOfType(CurrencyType.CommonPiece, 1);
        PiecesManager.Instance.RemovePiecesOfType(CurrencyType.CommonPiece, 5, "Shop");

        // 25 + 10 + 1 − 5 would be 31. The result of 30 means the additions stopped at 35 pieces
        // before the 5 were removed. Only two entries are logged, the sourced addition and the
        // removal, and the logged balance after the removal is 30.
        Assert.Equal(30, PiecesManager.Instance.GetPiecesAmountOfType(CurrencyType.CommonPiece));
        Assert.Equal(new[]
        {
            "logEventGoogleAnalytics|BalanceChange_Earned|Roulette_0_0_25_0_0_0|0_0_25_0_0_0",
            "logEventGoogleAnalytics|BalanceChange_Spent|Shop_0_0_5_0_0_0|0_0_30_0_0_0"
        }, Bridge.Calls);
        Relaunch();
        Assert.Equal(30, PiecesManager.Instance.GetPiecesAmountOfType(CurrencyType.CommonPiece));
        Assert.True(PiecesManager.Instance.NeedMorePiecesOfType(CurrencyType.CommonPiece));
        Assert.False(PiecesManager.Instance.NeedMorePiecesOfType(CurrencyType.Coin));
    }

    [Fact]
    public void TokensAreEarnedSpentAndKeptAcrossARestart()
    {
        int earned = 0;
        TokensManager.OnTokensEarned += () => earned++;

        TokensManager.Instance.AddTokens(3, "MailSystem");
        TokensManager.Instance.RemoveOneToken();

        // Three tokens added in one call raise the earned event once. The spend logs one token
        // under Roulette and the remaining two in the last slot.
        Assert.Equal(1, earned);
        Assert.Equal("logEventGoogleAnalytics|BalanceChange_Spent|Roulette_0_0_0_0_0_1|0_0_0_0_0_2", Bridge.Calls[1]);
        Relaunch();
        Assert.Equal(2, TokensManager.Instance.GetTokensAmount());
        TokensManager.Instance.RemoveAllTokens();
        // RemoveAllTokens also clears the saved count, not only the one in memory.
        Assert.Equal(0, GameData.LoadTokens());
    }

    [Fact]
    public void SheetsSetPricesPacksUpgradesAndPieceTargets()
    {
        new GameObject("Settings").AddComponent<GoogleSheetGameSettings>();
        LoadGarageSheet();
        PurchasesManager catalogue = PurchasesManager.Instance;

        Assert.Equal(2600, catalogue.CoinPacks[2].CoinAmount);
        Assert.Equal(5000, catalogue.GetPackWithId("StarterPack").CoinAmount);
        Assert.Equal(50, catalogue.GetPackWithId("StarterPackShop").BuckAmount);
        Assert.Equal(CurrencyType.Buck, catalogue.Characters[2].Currency);
        Assert.Equal(new[] { 3, 8 }, new[] { catalogue.Vehicles[2].NitroMinLevel, catalogue.Vehicles[2].NitroMaxLevel });
        Assert.Equal(new[] { "4000 Coin", "15 CommonPiece", "5 RarePiece" },
            catalogue.Vehicles[1].GameCurrencyPurchase.Price.Select(unit => unit.Amount + " " + unit.Currency));
        Assert.Equal(1500, ShopCharacter.Instance.nitroLevels[9].price);
        Assert.Equal(6, PiecesManager.Instance.TotalPiecesNeeded[CurrencyType.EpicPiece]);
    }

    [Fact]
    public void BossRewardsAreDrawnByWeightWithLevelsAboveTheTopUsingTheTopLevel()
    {
        new GameObject("Bosses").AddComponent<BossDataLoader>();
        var reward = new BossReward();
        var drawn = new Dictionary<CurrencyType, int>();

        for (int i = 0; i < 3000; i++)
        {
            reward.EvaluateRewardForBoss(7);
            drawn[reward.Currency] = drawn.GetValueOrDefault(reward.Currency) + 1;
            // Each draw at level 7 gives 300 coins, 5 bucks or 1 epic piece, and only these three
            // currencies appear.
            Assert.Equal(reward.Currency == CurrencyType.Coin ? 300 : reward.Currency == CurrencyType.Buck ? 5 : 1, reward.Amount);
        }

        Assert.Equal(new[] { CurrencyType.Coin, CurrencyType.Buck, CurrencyType.EpicPiece }.OrderBy(c => c), drawn.Keys.OrderBy(c => c));
        // Between 1000 and 1450 of the 3000 draws must be coins, a share from about a third to
        // just under half, which leaves room for random variation.
        Assert.InRange(drawn[CurrencyType.Coin], 1000, 1450);
        reward.EvaluateRewardForBoss(0);
        // Level 0 draws from coins, bucks and common pieces instead.
        Assert.Contains(reward.Currency, new[] { CurrencyType.Coin, CurrencyType.Buck, CurrencyType.CommonPiece });
    }
}

/*
 * Checks what happens when a purchase lacks currency or pieces: the currency-offer pop-up picks a
 * pack, save-me charges the run's bucks before the saved ones, and the pieces pop-up completes a
 * purchase once the pieces exist. For every test, the constructor builds a GUIManager with a
 * Garage section, the Currency Offer pop-up and the pieces pop-up, steps two frames, and keeps
 * both pop-ups for the asserts. Store requests are checked through Bridge.Calls.
 */
using AlleTro;
using Purchases;
using UnityEngine;
using Xunit;

public class PurchaseTests : SceneTest
{
    private readonly GUIManager gui;
    private readonly CurrencyOfferPopUp offer;
    private readonly PurchaseWithPiecesPopUpController withPieces;

    public PurchaseTests()
    {
        new GameObject("Garage").AddComponent<GarageSettingsSpreadsheetLoader>();
        var offerPrefab = Gui.Prefab<CurrencyOfferPopUp>("Currency Offer");
        var hud = new CurrencyOfferPopUp.OfferHudInfo[6];
        // Six display entries, with sprites coins0 to coins5, feed both the coin and buck offers.
        // The first test expects coin_pack_3 to show coins2.
        for (int i = 0; i < hud.Length; i++) hud[i] = new CurrencyOfferPopUp.OfferHudInfo { NameLocalizationId = "TEXTOS/COIN_PACK", SpriteName = "coins" + i };
        Host.Set(offerPrefab, "coinOffersHudInfo", hud);
        Host.Set(offerPrefab, "buckOffersHudInfo", hud);
        Host.Set(offerPrefab, "notEnoughCoinsLocalizationId", "TEXTOS/NOT_ENOUGH_COINS");
        gui = Gui.Build(new[] { Gui.Section("Garage", "Skins") }, new PanelController[] { Gui.Prefab<MainMenuPanelController>("Skins") },
            new PopUpController[] { offerPrefab, Gui.Prefab<PurchaseWithPiecesPopUpController>("PurchaseWithPieces") });
        Host.Step(2);
        offer = gui.GetComponentInChildren<CurrencyOfferPopUp>();
        withPieces = gui.GetComponentInChildren<PurchaseWithPiecesPopUpController>();
    }

    [Fact]
    public void MissingCoinsOpenTheSmallestCoveringPackWhoseStorePurchaseStaysUnpaid()
    {
        // Buying skin 1 with no coins opens the offer on coin_pack_3, showing x2600 under the
        // not-enough-coins title.
        ShopCharacter.Instance.BuySkin(1);

        Assert.True(gui.IsPopUpActive("Currency Offer"));
        Assert.Equal("coin_pack_3", GameData.LoadPackageToBuy());
        Assert.Equal("x2600", Gui.Field<UILabel>(offer, "offerAmount").text);
        Assert.Equal("Not enough coins", Gui.Field<UILabel>(offer, "title").text);
        Assert.Equal("coins2", Gui.Field<UISprite>(offer, "offerRender").spriteName);

        // Confirming sends buyProduct for that pack through the bridge and closes the pop-up. With
        // no store answer, the coins stay at 0 and the skin stays locked.
        offer.OnPlayerConfirmed();

        Assert.False(gui.IsPopUpActive("Currency Offer"));
        Assert.Contains("buyProduct|coin_pack_3", Bridge.Calls);
        Assert.Equal(0, GameData.LoadCoinsAmount());
        Assert.False(PurchasesManager.Instance.Characters[1].IsUnlocked);
    }

    [Fact]
    public void MissingBucksAskForABuckPack()
    {
        // Without enough bucks for car 2, the offer is buck_pack_4.
        ShopCharacter.Instance.BuyCar(2);

        Assert.True(gui.IsPopUpActive("Currency Offer"));
        Assert.Equal("buck_pack_4", GameData.LoadPackageToBuy());
    }

    [Fact]
    public void TheFirstSaveMeIsFreeTheNextIsPaidFromTheRunsBucksFirstAndWithTooFewTheBuckPackOpensAndTheRunStaysLost()
    {
        var player = new GameObject("Player").AddComponent<Controller>();
        Collider body = Gui.Child(player.gameObject, "Body").AddComponent<Collider>();
        GameController.Instance.player = player.gameObject;
        GameController.Instance.StartPlaying();
        // Three bucks are saved before the run starts.
        ShopCharacter.Instance.AddBucks(3, null);
        var ramp = new GameObject("Ramp").AddComponent<ObstacleType>();
        Host.Set(ramp, "isRamp", true);
        var wall = new GameObject("Wall").AddComponent<ObstacleType>();

        // The ramp trigger leaves the single life in place. The wall then stops the car, and after
        // one second the speed is 0.
        ramp.gameObject.SendMessage("OnTriggerEnter", body);
        Assert.Equal(1, GameAttribute.Instance.life);
        wall.gameObject.SendMessage("OnTriggerEnter", body);
        Host.Run(1f);
        Assert.Equal(0f, GameAttribute.Instance.CurrentRaceSpeed);
        // The first save is free: saved bucks stay at 3, life is back to 1, the save count is 1
        // and the speed returns to 10.
        GameController.Instance.SaveMe();
        Assert.Equal(new[] { 3, 1, 1 }, new[] { GameData.LoadBucksAmount(), GameAttribute.Instance.life, GameAttribute.Instance.saveMeCount });
        Assert.Equal(10f, GameAttribute.Instance.CurrentRaceSpeed);
        // The second save, with 4 bucks earned in the run, spends those 4 first and then 1 saved
        // buck, leaving 0 and 2 (5 in all).
        GameAttribute.Instance.GameplayBucksAmount = 4;
        wall.gameObject.SendMessage("OnTriggerEnter", body);
        GameController.Instance.SaveMe();
        Assert.Equal(new[] { 2, 0, 2 }, new[] { GameData.LoadBucksAmount(), GameAttribute.Instance.GameplayBucksAmount, GameAttribute.Instance.saveMeCount });

        // On the third save the 2 saved bucks cannot pay, so buck_pack_1 is offered while life
        // stays 0 and the bucks are kept. After 5.1 seconds the run ends with the score equal to
        // the whole distance and the speed at 0.
        wall.gameObject.SendMessage("OnTriggerEnter", body);
        GameController.Instance.SaveMe();
        Assert.True(gui.IsPopUpActive("Currency Offer"));
        Assert.Equal("buck_pack_1", GameData.LoadPackageToBuy());
        Assert.Equal(new[] { 0, 2 }, new[] { GameAttribute.Instance.life, GameData.LoadBucksAmount() });
        Host.Run(5.1f);
        Assert.Equal((int)GameAttribute.Instance.distance, GameAttribute.Instance.score);
        Assert.Equal(0f, GameAttribute.Instance.CurrentRaceSpeed);
    }

    [Fact]
    public void MissingPiecesOpenThePiecesPopUpWhichBuysOnceTheyAreThere()
    {
        CharacterData robber = PurchasesManager.Instance.Characters[1];
        // 2000 coins cover the coin part of the price, but no pieces are owned.
        ShopCharacter.Instance.AddCoins(2000, null);
        ShopCharacter.Instance.CurrentPurchaseWithPieces = robber;

        ShopCharacter.Instance.BuySkin(1);

        Assert.True(gui.IsPopUpActive("PurchaseWithPieces"));
        // The pop-up shows 1500 coins and 10 common pieces: the affordable coins in white, the
        // missing pieces in red, and the not-enough label enabled.
        Assert.Equal(new[] { "1500", "10" }, new[] { Gui.Field<UILabel>(withPieces, "currency1Label").text, Gui.Field<UILabel>(withPieces, "currency2Label").text });
        Assert.Equal(Color.white, Gui.Field<UILabel>(withPieces, "currency1Label").color);
        Assert.Equal(Color.red, Gui.Field<UILabel>(withPieces, "currency2Label").color);
        Assert.True(Gui.Field<UILabel>(withPieces, "notEnoughLabel").enabled);
        Assert.Equal("icon_commonpiece", Gui.Field<UISprite>(withPieces, "currency2Sprite").spriteName);
        withPieces.Close();

        // With 10 pieces added and the pending purchase set again, reopening shows the confirm
        // buttons. Confirming unlocks the character, leaves 2000 - 1500 = 500 coins, spends all 10
        // pieces, clears the pending purchase and closes the pop-up.
        PiecesManager.Instance.AddPiecesOfType(CurrencyType.CommonPiece, 10);
        ShopCharacter.Instance.CurrentPurchaseWithPieces = robber;
        gui.OpenPopUpWithIdWithoutClosePanel("PurchaseWithPieces");
        Assert.True(Gui.Field<GameObject>(withPieces, "confirmButtonsContainer").activeSelf);
        withPieces.OnConfirmedPurchase();

        Assert.True(robber.IsUnlocked);
        Assert.Equal(500, GameData.LoadCoinsAmount());
        Assert.Equal(0, PiecesManager.Instance.GetPiecesAmountOfType(CurrencyType.CommonPiece));
        Assert.Null(ShopCharacter.Instance.CurrentPurchaseWithPieces);
        Assert.False(gui.IsPopUpActive("PurchaseWithPieces"));
    }
}

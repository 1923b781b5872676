/*
 * Pop-up that offers a coin or buck pack. Start builds, for each currency, a translated title and
 * a list that pairs each pack from PurchasesManager with the HUD name and sprite at the same
 * index. Callers choose the offer beforehand with the static SetOfferInfo, and openPopUp reads
 * that choice to fill the labels and the store price. The confirm and decline buttons close the
 * pop-up, start or cancel the purchase, and raise static accept or decline actions.
 */
using AlleTro;
using Purchases;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CurrencyOfferPopUp : PopUpController
{
    #region Inspector fields

    [SerializeField]
    private UILabel title;

    [SerializeField]
    private UILabel priceLabel;

    [SerializeField]
    private UILabel offerTitleLabel;

    [SerializeField]
    private UISprite offerRender;

    [SerializeField]
    private UILabel offerAmount;

    [SerializeField]
    private OfferHudInfo[] coinOffersHudInfo;

    [SerializeField]
    private OfferHudInfo[] buckOffersHudInfo;

    [SerializeField]
    private string notEnoughCoinsLocalizationId;

    [SerializeField]
    private string notEnoughBucksLocalizationId;

    #endregion

    #region Private fields

    private Dictionary<CurrencyType, CurrencyOffers> offersByCurrency;
    /// <summary>
    /// These fields are static, so SetOfferInfo can set them before any instance opens. The last
    /// values set apply to every later open.
    /// </summary>
    private static CurrencyType offerCurrencyType;
    private static int offerPackIndex;

    #endregion

    #region Private classes

    [Serializable]
    public class OfferHudInfo
    {
        public string NameLocalizationId;

        [Sprite]
        public string SpriteName;
    }

    private class CurrencyOfferInfo
    {
        public Pack Pack;
        public string Name;
        public string SpriteName;
    }

    private class CurrencyOffers
    {
        public string Title;
        public List<CurrencyOfferInfo> Offers;
    }

    #endregion

    #region Public API

    public static void SetOfferInfo(CurrencyType currencyType, int packIndex)
    {
        offerCurrencyType = currencyType;
        offerPackIndex = packIndex;
    }

    // Button calls
    public void OnPlayerConfirmed()
    {
        Close();
        ShopCharacter.Instance.buying = true;
        // The product bought comes from GameData.LoadPackageToBuy, not from offerPackIndex.
        Bridge.buyProduct(GameData.LoadPackageToBuy());
        OnPlayerAcceptedOffer();
    }

    // Button calls
    public void OnPlayerDeclines()
    {
        Close();
        // Only a declined coin offer notifies ShopCharacter; declining a buck offer skips this
        // call.
        if(offerCurrencyType == CurrencyType.Coin)
        {
            ShopCharacter.Instance.BuyMoreCoinsCancelled();
        }
        OnPlayerDeclinedOffer();
    }

    #endregion

    #region PopUpController implementation

    protected override void openPopUp()
    {
        // Requires Start to have run and offerPackIndex to be within the offer list for
        // offerCurrencyType; otherwise these lookups throw.
        title.text = offersByCurrency[offerCurrencyType].Title;

        CurrencyOfferInfo offer = offersByCurrency[offerCurrencyType].Offers[offerPackIndex];
        offerTitleLabel.text = offer.Name;
        offerRender.spriteName = offer.SpriteName;
        // Shows the amount in the offered currency. For example, a pack with BuckAmount 50 shown
        // as a buck offer reads x50.
        offerAmount.text = "x" + (offerCurrencyType == CurrencyType.Buck ? offer.Pack.BuckAmount : offer.Pack.CoinAmount);
        // The price string comes from the store product behind the pack's ProductId, already
        // localized.
        priceLabel.text = Bridge.GetProductById(offer.Pack.ProductId).LocalizedPrice;
    }

    #endregion

    private void Start()
    {
        offersByCurrency = new Dictionary<CurrencyType, CurrencyOffers>();
        initOffersOfType(CurrencyType.Buck, notEnoughBucksLocalizationId, PurchasesManager.Instance.BuckPacks, buckOffersHudInfo);
        initOffersOfType(CurrencyType.Coin, notEnoughCoinsLocalizationId, PurchasesManager.Instance.CoinPacks, coinOffersHudInfo);
    }

    /// <summary>
    /// Index n in packs and index n in offersHudInfo must describe the same offer, so offersHudInfo
    /// needs at least as many entries as packs. Adding the same currency twice would make
    /// Dictionary.Add throw.
    /// </summary>
    private void initOffersOfType(CurrencyType currencyType, string titleLocalizationId, Pack[] packs, OfferHudInfo[] offersHudInfo)
    {
        offersByCurrency.Add(currencyType, new CurrencyOffers());
        offersByCurrency[currencyType].Title = TranslationsManager.Instance.GetTranslationWithFullId(titleLocalizationId);
        offersByCurrency[currencyType].Offers = new List<CurrencyOfferInfo>();

        for(int n = 0; n < packs.Length; n++)
        {
            offersByCurrency[currencyType].Offers.Add(new CurrencyOfferInfo());
            offersByCurrency[currencyType].Offers[n].Name = TranslationsManager.Instance.GetTranslationWithFullId(offersHudInfo[n].NameLocalizationId);
            offersByCurrency[currencyType].Offers[n].SpriteName = offersHudInfo[n].SpriteName;
            offersByCurrency[currencyType].Offers[n].Pack = packs[n];
        }
    }

    #region Events

    /// <summary>
    /// These actions are static and start as empty lambdas, so invoking them needs no null check.
    /// Subscribers stay attached across pop-up instances.
    /// </summary>
    public static Action OnPlayerDeclinedOffer = () => {};
    public static Action OnPlayerAcceptedOffer = () => {};

    #endregion
}

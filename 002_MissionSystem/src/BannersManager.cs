/*
 * Schedules upsell pop-ups from GUI navigation events. Its timing comes from the OffersFlow
 * subtable of the Data sheet: visits between pop-ups and delay seconds, for the main menu and the
 * garage. Until that data loads, the intervals stay 0 and nothing is scheduled. Every Nth counted
 * visit starts a delayed timer owned by this object; the main menu shows the next rotation pack's
 * banner, and the garage shows the unlock-all-vehicles banner. Any section change removes this
 * object's timers, which cancels a pending banner from either path.
 */
using AlleTro;
using AlleTro.Timer;
using Purchases;
using UnityEngine;

public class BannersManager : MonoBehaviour
{
    #region Inspector fields

    [SerializeField]
    [PackId]
    private string[] packsOfferedRotationOnMainMenu;

    #endregion

    #region Private fields

    private int garageVisitsCount;
    private int mainMenuVisitsCount;
    /// <summary>
    /// Index in packsOfferedRotationOnMainMenu of the next pack to try. It only moves forward
    /// through selectNextMainMenuPackOffered.
    /// </summary>
    private int nextBannerIndexOnMainMenuRotation;
    /// <summary>
    /// Counts the stars banners picked from the rotation; the count decides when the try-option
    /// variant is shown instead.
    /// </summary>
    private int starsBannerAppearencesCount;
    private int visitsToGarageBetweenOfferPopUps;
    private float secondsUntillOfferPopUpsOnGarage;
    private int visitsToMainMenuBetweenOfferPopUps;
    private float secondsUntillOfferPopUpsOnMainMenu;

    #endregion

    #region MonoBehaviour implementation

    private void Start()
    {
        garageVisitsCount = 0;
        mainMenuVisitsCount = 0;
        nextBannerIndexOnMainMenuRotation = 0;
        starsBannerAppearencesCount = 0;
        // GetSheet may call onDataLoaded immediately if the sheets are already loaded, or later
        // once every spreadsheet has arrived.
        SpreadsheetsManager.Instance.GetSheet("Data", onDataLoaded);
        GUIManager.OnClosingPopUp += onClosingPopUp;
        GUIManager.OnPanelActivation += onPanelActivation;
        GUIManager.OnSectionChanged += onSectionChanged;
    }

    private void OnDestroy()
    {
        GUIManager.OnClosingPopUp -= onClosingPopUp;
        GUIManager.OnPanelActivation -= onPanelActivation;
        GUIManager.OnSectionChanged -= onSectionChanged;
    }

    private void onDataLoaded(GoogleSheet sheet)
    {
        GSSNiceJson.JsonArray rows = sheet.Rows;
        int rowIndex = sheet.GetStartingRowForSubtable(GoogleSheet.SubtableId.OffersFlow);
        // The settings row sits two rows below the subtable's title row.
        rowIndex += 2;

        visitsToMainMenuBetweenOfferPopUps = (int)rows[rowIndex]["0"];
        secondsUntillOfferPopUpsOnMainMenu = (float)rows[rowIndex]["1"];
        visitsToGarageBetweenOfferPopUps = (int)rows[rowIndex]["2"];
        secondsUntillOfferPopUpsOnGarage = (float)rows[rowIndex]["3"];
    }

    private void onClosingPopUp(string popUpId)
    {
        // The stars banner follows the News pop-up only while StarsPack is still locked.
        if(popUpId == "News" && !PurchasesManager.Instance.GetPackWithId("StarsPack").IsPackUnlocked())
        {
            GUIManager.Instance.OpenPopUpWithId("BannerStars");
        }    
    }

    #endregion

    public void onPanelActivation(string panelId)
    {
        if (panelId == "Main Menu" && areBannersLocked)
        {
            // The visit count rises only while some rotation pack is still offered. The interval
            // comes from the sheet; before data loads, or while it is 0, no banner is scheduled.
            if((mainMenuVisitsCount += 1) > 0 && visitsToMainMenuBetweenOfferPopUps > 0 && mainMenuVisitsCount % visitsToMainMenuBetweenOfferPopUps == 0)
            {
                // The timer is registered with this object as owner so that onSectionChanged can
                // remove it. For example, with an interval of 3 a banner is scheduled on the 3rd,
                // 6th and 9th counted visit.
                TimerManager.Instance.AddGlobalTimer(secondsUntillOfferPopUpsOnMainMenu, showNextMainMenuBanner, this, false);
            }
        }
    }

    private void onSectionChanged(string sectionId)
    {
        // This runs for every section change, not only Garage, so leaving any section drops
        // pending banners.
        TimerManager.Instance.RemoveAllGlobalTimersFrom(this);
        if (sectionId == "Garage" && !PurchasesManager.Instance.GetPackWithId("UnlockAllVehiclesShop").IsPackUnlocked())
        {
            // Counts the same way as the main menu, but only while the UnlockAllVehiclesShop pack
            // is locked. For example, an interval of 2 schedules a banner on the 2nd and 4th
            // visit.
            if((garageVisitsCount += 1) > 0 && visitsToGarageBetweenOfferPopUps > 0 && garageVisitsCount % visitsToGarageBetweenOfferPopUps == 0)
            {
                TimerManager.Instance.AddGlobalTimer(secondsUntillOfferPopUpsOnGarage, showUnlockAllBanner, this, false);
            }
        }
    }

    private void showNextMainMenuBanner()
    {
        // The banner is skipped, not rescheduled, while the reward box is shown or once no rotation
        // pack is offerable any more, as when the last one was bought during the delay.
        if(GUIManager.Instance.IsPopUpActive("Box Reward") || !areBannersLocked)
        {
            return;
        }

        Pack packOffered = PurchasesManager.Instance.GetPackWithId(packsOfferedRotationOnMainMenu[nextBannerIndexOnMainMenuRotation]);
        // Skips bought packs and an expired starter pack; the areBannersLocked check above leaves
        // at least one offerable.
        while ((packsOfferedRotationOnMainMenu[nextBannerIndexOnMainMenuRotation] == "StarterPack" && TimerOfferController.Instance.OfferHasExpired()) || packOffered.IsPackUnlocked())
        {
            selectNextMainMenuPackOffered();
            packOffered = PurchasesManager.Instance.GetPackWithId(packsOfferedRotationOnMainMenu[nextBannerIndexOnMainMenuRotation]);
        }

        // The counter rises only when the pick is the stars banner. Its 3rd, 6th and later
        // multiples of three open BannerStarsTryOption instead.
        if(packOffered.RelatedBanner == "BannerStars" && (starsBannerAppearencesCount += 1) % 3 == 0)
        {
            GUIManager.Instance.OpenPopUpWithId("BannerStarsTryOption");
        }
        else
        {
            GUIManager.Instance.OpenPopUpWithId(packOffered.RelatedBanner);
        }
        // Steps past the pack just shown, so the next banner starts its search at the following
        // pack.
        selectNextMainMenuPackOffered();
    }

    private void selectNextMainMenuPackOffered()
    {
        // Wraps to the start; for example, with 4 packs index 3 becomes 0.
        nextBannerIndexOnMainMenuRotation = (nextBannerIndexOnMainMenuRotation + 1) % packsOfferedRotationOnMainMenu.Length;
        
    }

    private void showUnlockAllBanner()
    {
        GUIManager.Instance.OpenPopUpWithId("BannerUnlockAllVehicles");
    }

    #region Private utils accesors

    /// <summary>
    /// True when at least one rotation pack is still locked and is not a StarterPack whose timed
    /// offer has expired. An empty rotation list gives false.
    /// </summary>
    private bool areBannersLocked
    {
        get
        {
            foreach (string packId in packsOfferedRotationOnMainMenu)
            {
                if (!PurchasesManager.Instance.GetPackWithId(packId).IsPackUnlocked())
                {
                    if(packId != "StarterPack" || !TimerOfferController.Instance.OfferHasExpired())
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    #endregion
}

/*
 * Keeps alert markers on the bottom bar in step with what the player can act on: tokens for the
 * wheel of fortune, free safes, and vehicles or characters that can be unlocked with pieces. Awake
 * hooks handlers to GUIManager section and panel events, to unlock events from PurchasesManager
 * and to token earnings. Most handlers clear every alert with DisableAlerts, then recompute the
 * alerts for the active section or panel. The numbers passed are bottom bar slot indexes.
 */
using Purchases;
using UnityEngine;

public class CallToActionController : MonoBehaviour
{
    private void Awake()
    {
        GUIManager.OnSectionChanged += onSectionChanged;
        GUIManager.OnPanelActivation += onPanelActivation;
        PurchasesManager.Instance.OnVehicleUnlocked += onItemUnlocked;
        PurchasesManager.Instance.OnCharacterUnlocked += onItemUnlocked;
        TokensManager.OnTokensEarned += onTokensEarned;
    }

    private void onSectionChanged(string sectionId)
    {
        Singleton<GUIManager>.Instance.BottomBar.DisableAlerts();        

        // Entering Gacha checks the wheel alert on slot 0 and raises OnGachaSectionActivation,
        // which FreeBoxController uses to refresh its free safe state.
        if (sectionId == "Gacha")
        {
            checkWheelOfFortune(0);
            FreeBoxController.OnGachaSectionActivation();
        }
    }

    private void onPanelActivation(string panelId)
    {
        // On the main menu the wheel uses slot 2, and both unlock checks share slot 1, so either
        // one can light it.
        if (panelId == "Main Menu")
        {
            checkWheelOfFortune(2);
            checkUnlockableVehicle(1);
            checkUnlockableCharacter(1);
            FreeBoxController.Instance.CheckFreeSafeAvailability();
        }
        else
        {
            updateGarageAlerts(panelId);
        }
    }    

    private void updateGarageAlerts(string panelId)
    {
        // Inside the garage, the panel being shown decides which slot is hidden and which unlock
        // check runs.
        if (panelId == "Skins")
        {
            Singleton<GUIManager>.Instance.BottomBar.HideFreeSafeAlert(1);
            checkUnlockableVehicle(2);
        }
        else if (panelId == "Cars")
        {
            Singleton<GUIManager>.Instance.BottomBar.HideFreeSafeAlert(2);
            checkUnlockableCharacter(1);
        }
    }

    private void onTokensEarned()
    {
        // Token changes update alerts only while Gacha is the active section; elsewhere the next
        // section or panel change picks them up.
        if (Singleton<GUIManager>.Instance.IsSectionActive("Gacha"))
        {
            Singleton<GUIManager>.Instance.BottomBar.DisableAlerts();
            checkWheelOfFortune(0);
            FreeBoxController.OnGachaSectionActivation();
        }        
    }

    private void onItemUnlocked(int index)
    {
        Singleton<GUIManager>.Instance.BottomBar.DisableAlerts();
        if (Singleton<GUIManager>.Instance.IsSectionActive("Garage"))
        {
            updateGarageAlerts(Singleton<GUIManager>.Instance.ActivePanelId);
        }        
    }

    private static void checkWheelOfFortune(int bottomIndex)
    {
        if (TokensManager.Instance.GetTokensAmount() > 0)
        {
            Singleton<GUIManager>.Instance.BottomBar.ShowFreeSafeAlert(bottomIndex);
        }
        else
        {
            Singleton<GUIManager>.Instance.BottomBar.HideFreeSafeAlert(bottomIndex);
        }
    }

    /// <summary>
    /// Shows the alert for the first vehicle that needs pieces, is still locked and is purchasable,
    /// then stops. It never hides the alert, so callers clear it beforehand when needed.
    /// </summary>
    private static void checkUnlockableVehicle(int bottomIndex)
    {
        for (int i = 0; i < PurchasesManager.Instance.Vehicles.Length; i++)
        {
            if (PurchasesManager.Instance.Vehicles[i].GameCurrencyPurchase.NeedPiecesToBuy() && !PurchasesManager.Instance.Vehicles[i].IsUnlocked && PurchasesManager.Instance.Vehicles[i].GameCurrencyPurchase.IsPurchasable)
            {
                Singleton<GUIManager>.Instance.BottomBar.ShowFreeSafeAlert(bottomIndex);
                return;
            }
        }                
    }

    /// <summary>
    /// Same test as checkUnlockableVehicle, applied to the characters.
    /// </summary>
    private static void checkUnlockableCharacter(int bottomIndex)
    {
        for (int i = 0; i < PurchasesManager.Instance.Characters.Length; i++)
        {
            if (PurchasesManager.Instance.Characters[i].GameCurrencyPurchase.NeedPiecesToBuy() && !PurchasesManager.Instance.Characters[i].IsUnlocked && PurchasesManager.Instance.Characters[i].GameCurrencyPurchase.IsPurchasable)
            {
                Singleton<GUIManager>.Instance.BottomBar.ShowFreeSafeAlert(bottomIndex);
                return;
            }
        }        
    }
}

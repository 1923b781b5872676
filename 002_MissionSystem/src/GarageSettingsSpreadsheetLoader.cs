/*
 * Requests the garage settings spreadsheet when the component wakes and, once its rows arrive,
 * writes shop order, prices, upgrade level limits, upgrade prices and piece totals into the
 * purchase, shop and pieces singletons, then starts billing. Rows are read by fixed index and
 * columns by string keys counting up from "1" or "2", so the sheet layout must match these
 * positions. Billing is initialized only after every price has been set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NiceJson;
using Purchases;
using Reports;

public class GarageSettingsSpreadsheetLoader : MonoBehaviour {
  /// <summary>
  /// Order matches the five currency rows after a block's shop-index row: the first maps to Coin,
  /// the fifth to EpicPiece.
  /// </summary>
  private static readonly CurrencyType[] Currencies = new CurrencyType[] { CurrencyType.Coin, CurrencyType.Buck, CurrencyType.CommonPiece, CurrencyType.RarePiece, CurrencyType.EpicPiece };

	private void Awake() {
		GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>("RobberDataGoogleSheet"), "GarageSettings", "Garage", onGarageSettingsReceived);
	}

	private void onGarageSettingsReceived(JsonArray rows) {
		// The characters block spans rows 2-9: row 2 is checked for column keys, row 3 holds the
		// shop index, rows 4-8 the currency amounts and row 9 the in-app flag. The vehicles block
		// uses the same layout in rows 12-19.
		loadGameCurrencyPricesOn(PurchasesManager.Instance.Characters, rows, 2);
		loadGameCurrencyPricesOn(PurchasesManager.Instance.Vehicles, rows, 12);
		loadVehicleUpgradesInfo(rows);
		loadTotalPiecesNeeded(rows);
    BreadCrumbsReport.Log("PURCHASES - Initialization start");
		AppEventHandler.Instance.InitBilling();
    BreadCrumbsReport.Log("PURCHASES - Initialization finish");
	}

	/// <summary>
	/// Walks columns "1", "2", ... while the starting row has that key, so column n fills
	/// purchases[n-1]. Extra columns beyond purchases.Length only advance the counter.
	/// </summary>
	private void loadGameCurrencyPricesOn(PurchaseInfo[] purchases, JsonArray rows, int startingRow) {
		int counter = 0;
		string key = "1";
		while (rows[startingRow].ContainsKey(key)) {
			List<GameCurrencyPurchase.PurchaseUnit> purchaseUnits = new List<GameCurrencyPurchase.PurchaseUnit>();
			if (counter < purchases.Length) {
				purchases[counter].ShopInfo.IndexInShop = (int)rows[startingRow + 1][key];
				for (int j = startingRow + 2; j < startingRow + 2 + Currencies.Length; j++) {
					try {
						// Any exception reading a cell is swallowed and that currency is left out.
						// Only positive amounts become units, so a column of zeros yields an empty
						// GameCurrencyPurchase.
						int amount = (int)rows[j][key];
						if (amount > 0) {
							purchaseUnits.Add(new GameCurrencyPurchase.PurchaseUnit(amount, Currencies[j - (startingRow + 2)]));
						}
					} catch (Exception) {
					}
				}
				purchases[counter].GameCurrencyPurchase = new GameCurrencyPurchase(purchaseUnits.ToArray());
				try {
					// bool.Parse accepts "true" or "True". Any other text or an unreadable cell
					// leaves the item without an in-app purchase.
					purchases[counter].HaveInAppPurchase = bool.Parse((string)rows[startingRow + 2 + Currencies.Length][key]);
				} catch (Exception) {
					purchases[counter].HaveInAppPurchase = false;
				}
			}
			counter++;
			key = (counter + 1).ToString();
		}
	}

	/// <summary>
	/// Vehicle columns start at key "2", so column "2" fills Vehicles[0]. Rows 24-26 hold the
	/// minimum levels for nitro, shield and score multiplier, and rows 27-29 the maximum levels in
	/// the same order.
	/// </summary>
	private void loadVehicleUpgradesInfo(JsonArray rows) {
		PurchasesManager purchasesManager = PurchasesManager.Instance;

		int i = 0;
		string key = "2";
		while (rows[24].ContainsKey(key)) {
			purchasesManager.Vehicles[i].NitroMinLevel = (int)rows[24][key];
			purchasesManager.Vehicles[i].NitroMaxLevel = (int)rows[27][key];
			purchasesManager.Vehicles[i].ShieldMinLevel = (int)rows[25][key];
			purchasesManager.Vehicles[i].ShieldMaxLevel = (int)rows[28][key];
			purchasesManager.Vehicles[i].ScoreMultiplierMinLevel = (int)rows[26][key];
			purchasesManager.Vehicles[i].ScoreMultiplierMaxLevel = (int)rows[29][key];
			i++;
			key = (i + 2).ToString();
		}
    
    // Each upgrade has ten price levels, read from columns "2" through "11". Every upgrade uses a
    // price row followed by a currency-name row: nitro 32/33, shield 34/35, score multiplier
    // 36/37.
    int nitroLevelsCount = 10;
    ShopCharacter.ItemData[] nitroLevels = new ShopCharacter.ItemData[nitroLevelsCount];
    ShopCharacter.ItemData[] shieldLeves = new ShopCharacter.ItemData[nitroLevelsCount];
    ShopCharacter.ItemData[] multScoreLevels = new ShopCharacter.ItemData[nitroLevelsCount];
    for (int j = 0; j < nitroLevelsCount; j++) {
      key = (j + 2).ToString();
      nitroLevels[j] = new ShopCharacter.ItemData();
      nitroLevels[j].price = (int)rows[32][key];
      nitroLevels[j].priceType = PurchaseInfo.ToCurrency((string)rows[33][key]);

      shieldLeves[j] = new ShopCharacter.ItemData();
      shieldLeves[j].price = (int)rows[34][key];
      shieldLeves[j].priceType = PurchaseInfo.ToCurrency((string)rows[35][key]);

      multScoreLevels[j] = new ShopCharacter.ItemData();
      multScoreLevels[j].price = (int)rows[36][key];
      multScoreLevels[j].priceType = PurchaseInfo.ToCurrency((string)rows[37][key]);
    }
    ShopCharacter.Instance.nitroLevels = nitroLevels;
    ShopCharacter.Instance.shieldLevels = shieldLeves;
    ShopCharacter.Instance.multScoreLevels = multScoreLevels;

    // Nothing catches this parse. An unreadable cell throws out of onGarageSettingsReceived, so
    // loadTotalPiecesNeeded and InitBilling do not run.
    purchasesManager.HideGameCurrencyPurchasesModel = bool.Parse((string)rows[38]["1"]);
	}

	private void loadTotalPiecesNeeded(JsonArray rows){
		try{
			Dictionary<CurrencyType,int> totalPiecesNeeded = PiecesManager.Instance.TotalPiecesNeeded;
			// Dictionary.Add throws on an existing key. If CommonPiece is already present, nothing
			// is added, and the catch logs the error in debug builds only.
			totalPiecesNeeded.Add(CurrencyType.CommonPiece, (int)rows[39]["1"]);
			totalPiecesNeeded.Add(CurrencyType.RarePiece, (int)rows[40]["1"]);
			totalPiecesNeeded.Add(CurrencyType.EpicPiece, (int)rows[41]["1"]);
		}
		catch(Exception e){
			if (Debug.isDebugBuild) {
				Debug.LogError(e.Message);
			}
		}
	}
}

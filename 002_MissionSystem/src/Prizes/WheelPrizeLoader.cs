/*
 * Loads wheel prize definitions from a worksheet into a list that Prizes exposes. onAwake requests
 * the sheet and onDataReceived builds the list, which stays null until then.
 */
using Prizes;
using UnityEngine;
using System.Collections.Generic;
using NiceJson;

namespace Prizes
{
	public class WheelPrizeLoader : Singleton<WheelPrizeLoader>
	{
	    private const string Worksheet = "Car_Pieces_LIVE";

	    List<WheelPrizeController.WheelPrize> prizes;

		protected override void onAwake()
		{
			GoogleSpreadSheetsInfo mIBGoogleSpreadSheetsInfo = Resources.Load<GoogleSpreadSheetsInfo>("RobberDataGoogleSheet");

            GSLoader.LoadSpreadsheet(mIBGoogleSpreadSheetsInfo, "RobberDataSpreadsheet", Worksheet, onDataReceived);
		}

        private void onDataReceived(JsonArray rows)
        {
            this.prizes = new List<WheelPrizeController.WheelPrize>();

            int j = 0;
            string prize = "Prize" + j;

            // Columns are named Prize0, Prize1 and so on, and reading stops at the first number
            // missing from row 0. Rows 0 to 4 give the type, amount, probability, alternative item
            // and alternative amount.
            while (rows[0].ContainsKey(prize))
            {
                WheelPrizeController.WheelPrize newPrize = new WheelPrizeController.WheelPrize();
                newPrize.prizeType = Purchases.PurchaseInfo.ToCurrency((string)rows[0][prize]);
                newPrize.prizeAmount = (int)rows[1][prize];
                newPrize.probability = (int)rows[2][prize];
                // Needs ShopCharacter.Instance to exist by the time the rows arrive.
                newPrize.alternativeItem = ShopCharacter.Instance.ToBoxItem((string)rows[3][prize]);
                newPrize.alternativeAmount = (int)rows[4][prize];
                this.prizes.Add(newPrize);

                j++;
                prize = "Prize" + j;
            }
        }

		public int GetNumberOfPossiblePrizes()
		{
			return prizes.Count;
		}

		public List<WheelPrizeController.WheelPrize> Prizes
		{
			get
			{
				return prizes;
			}
		}
	}
}

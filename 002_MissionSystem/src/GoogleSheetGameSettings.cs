/// <summary>
/// Reads shop and upgrade settings from a spreadsheet worksheet and pushes them into the purchases
/// manager. Awake registers this object as the static instance, subscribes UpdateSettings to the
/// static OnDataUpdated event, and asks the loader to fetch the sheet with onDataReceived as the
/// callback. onDataReceived parses cells at fixed row and column positions into private fields, and
/// raises OnDataUpdated only if every read succeeds. UpdateSettings then copies pack amounts, skin
/// and vehicle prices, upgrade level ranges and starter pack contents onto the manager's objects,
/// so it depends on those fields having been filled first.
/// </summary>
public class GoogleSheetGameSettings : UnityEngine.MonoBehaviour
{
	private const string Worksheet = "Data_LIVE";

	private static GoogleSheetGameSettings instance;

	private int[] coinAmountIAP;

	private int[] buckAmountIAP;

	private int nitrosInAStarterPack;

	private int shieldsInAStarterPack;

	private int multipliersInAStarterPack;

	private int bucksInAStarterPack;

	private int coinsInAStarterPack;

	private System.Collections.Generic.List<ShopCharacter.ItemData> skinConfigs;

	private System.Collections.Generic.List<ShopCharacter.ItemData> vehicleConfigs;

	private System.Collections.Generic.List<GoogleSheetGameSettings.VehicleUpgrade> upgrades;

	private ShopCharacter.ItemData[] nitroUpgradePrices;

	private ShopCharacter.ItemData[] shieldUpgradePrices;

	private ShopCharacter.ItemData[] multiplierUpgradePrices;

	private NiceJson.JsonArray data;

	/// <summary>
	/// Starts with an empty handler, so raising it never hits a null delegate, even when nothing
	/// has subscribed.
	/// </summary>
	public static System.Action OnDataUpdated = delegate
	{
	};

	public static GoogleSheetGameSettings Instance
	{
		get
		{
			return GoogleSheetGameSettings.instance;
		}
	}

	public NiceJson.JsonArray Data
	{
		get
		{
			return this.data;
		}
	}

	private void Awake()
	{
		GoogleSheetGameSettings.instance = this;
		GoogleSheetGameSettings.OnDataUpdated += new System.Action(this.UpdateSettings);
		// onDataReceived is passed in as the callback, and the parsed fields stay unset until it
		// runs.
		GSLoader.LoadSpreadsheet(UnityEngine.Resources.Load<GoogleSpreadSheetsInfo>("RobberDataGoogleSheet"), "RobberDataSpreadsheet", "Data_LIVE", new AlleTro.GoogleSpreadsheet.CallBack(this.onDataReceived));
		// Data holds whatever the spreadsheet instance returns for the worksheet at this point. It
		// does not depend on the parsing done in the callback.
		this.data = AlleTro.GoogleSpreadsheet.GetInstance("RobberDataSpreadsheet").GetResourcesData("Data_LIVE");
	}

	private void OnDestroy()
	{
		// A new delegate for the same instance method compares equal, so this removes the handler
		// added in Awake and the static event stops calling this object.
		GoogleSheetGameSettings.OnDataUpdated -= new System.Action(this.UpdateSettings);
	}

	/// <summary>
	/// Rows are indexed by position, and cells are looked up by column number as a string key. A
	/// missing key or failed cast throws into the catch below. Fields assigned before the failure
	/// keep their new values, and OnDataUpdated is not raised.
	/// </summary>
	private void onDataReceived(NiceJson.JsonArray rows)
	{
		try
		{
			this.coinAmountIAP = new int[6];
			this.buckAmountIAP = new int[6];
			for (int i = 0; i < 6; i++)
			{
				// Pack rows start at index 3: i = 0 reads row 3 and i = 5 reads row 8, with column
				// "0" for coins and "1" for bucks.
				int num = i + 3;
				this.coinAmountIAP[i] = (int)rows[num]["0"];
				this.buckAmountIAP[i] = (int)rows[num]["1"];
			}
			// Starter pack counts share row 3 with the first pack, in columns "10" to "14".
			this.nitrosInAStarterPack = (int)rows[3]["10"];
			this.shieldsInAStarterPack = (int)rows[3]["11"];
			this.multipliersInAStarterPack = (int)rows[3]["12"];
			this.bucksInAStarterPack = (int)rows[3]["13"];
			this.coinsInAStarterPack = (int)rows[3]["14"];
			int num2 = 0;
			string text = "1";
			this.skinConfigs = new System.Collections.Generic.List<ShopCharacter.ItemData>();
			// Reads consecutive columns "1", "2" and so on until one is missing. The price comes
			// from row 12 and the currency from row 13 in the same column. If columns 1 to 4 are
			// present, four skins are read and the loop stops at "5".
			while (rows[12].ContainsKey(text))
			{
				ShopCharacter.ItemData itemData = new ShopCharacter.ItemData();
				itemData.price = (int)rows[12][text];
				itemData.priceType = Purchases.PurchaseInfo.ToCurrency((string)rows[13][text]);
				this.skinConfigs.Add(itemData);
				num2++;
				text = (num2 + 1).ToString();
			}
			num2 = 0;
			text = "1";
			this.vehicleConfigs = new System.Collections.Generic.List<ShopCharacter.ItemData>();
			while (rows[17].ContainsKey(text))
			{
				ShopCharacter.ItemData itemData2 = new ShopCharacter.ItemData();
				itemData2.price = (int)rows[17][text];
				itemData2.priceType = Purchases.PurchaseInfo.ToCurrency((string)rows[18][text]);
				this.vehicleConfigs.Add(itemData2);
				num2++;
				text = (num2 + 1).ToString();
			}
			num2 = 0;
			text = "2";
			this.upgrades = new System.Collections.Generic.List<GoogleSheetGameSettings.VehicleUpgrade>();
			// Upgrade columns start at "2", so the next key is num2 + 2 and the first vehicle
			// reads column "2". Rows 23 to 25 hold minimum levels and rows 26 to 28 hold maximum
			// levels for nitro, shield and multiplier.
			while (rows[23].ContainsKey(text))
			{
				GoogleSheetGameSettings.VehicleUpgrade item;
				item.nitro_min = (int)rows[23][text];
				item.nitro_max = (int)rows[26][text];
				item.shield_min = (int)rows[24][text];
				item.shield_max = (int)rows[27][text];
				item.multiplier_min = (int)rows[25][text];
				item.multiplier_max = (int)rows[28][text];
				this.upgrades.Add(item);
				num2++;
				text = (num2 + 2).ToString();
			}
			// Ten price steps are read from columns "2" to "11". Each price row is followed by its
			// currency row.
			int num3 = 10;
			this.nitroUpgradePrices = new ShopCharacter.ItemData[num3];
			this.shieldUpgradePrices = new ShopCharacter.ItemData[num3];
			this.multiplierUpgradePrices = new ShopCharacter.ItemData[num3];
			for (int j = 0; j < num3; j++)
			{
				text = (j + 2).ToString();
				this.nitroUpgradePrices[j] = new ShopCharacter.ItemData();
				this.nitroUpgradePrices[j].price = (int)rows[31][text];
				this.nitroUpgradePrices[j].priceType = Purchases.PurchaseInfo.ToCurrency((string)rows[32][text]);
				this.shieldUpgradePrices[j] = new ShopCharacter.ItemData();
				this.shieldUpgradePrices[j].price = (int)rows[33][text];
				this.shieldUpgradePrices[j].priceType = Purchases.PurchaseInfo.ToCurrency((string)rows[34][text]);
				this.multiplierUpgradePrices[j] = new ShopCharacter.ItemData();
				this.multiplierUpgradePrices[j].price = (int)rows[35][text];
				this.multiplierUpgradePrices[j].priceType = Purchases.PurchaseInfo.ToCurrency((string)rows[36][text]);
			}
			// Reached only when every read above succeeded.
			GoogleSheetGameSettings.OnDataUpdated();
		}
		catch (System.Exception ex)
		{
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.LogError(ex.Message);
			}
		}
	}

	/// <summary>
	/// Runs through OnDataUpdated and reads the parsed fields without null checks, so it must not
	/// run before a successful parse. Six pack entries are expected both on the manager and in the
	/// parsed arrays.
	/// </summary>
	private void UpdateSettings()
	{
		Purchases.PurchasesManager instance = Purchases.PurchasesManager.Instance;
		for (int i = 0; i < 6; i++)
		{
			instance.CoinPacks[i].CoinAmount = this.coinAmountIAP[i];
			instance.BuckPacks[i].BuckAmount = this.buckAmountIAP[i];
		}
		int num = instance.Characters.Length;
		// Spreadsheet entries beyond the manager's count are ignored. If there are too few, every
		// character price stays unchanged rather than only some being applied.
		if (this.skinConfigs.Count >= num)
		{
			for (int j = 0; j < num; j++)
			{
				instance.Characters[j].Price = this.skinConfigs[j].price;
				instance.Characters[j].Currency = this.skinConfigs[j].priceType;
			}
		}
		else if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.LogError("Unable to configure skins. The number of skins in the Spreadsheet doc is lower than that of the PurchasesManager.");
		}
		int num2 = instance.Vehicles.Length;
		// Each vehicle takes values from both lists, so both must cover every vehicle.
		if (this.vehicleConfigs.Count >= num2 && this.upgrades.Count >= num2)
		{
			for (int k = 0; k < num2; k++)
			{
				instance.Vehicles[k].Price = this.vehicleConfigs[k].price;
				instance.Vehicles[k].Currency = this.vehicleConfigs[k].priceType;
				instance.Vehicles[k].NitroMinLevel = this.upgrades[k].nitro_min;
				instance.Vehicles[k].NitroMaxLevel = this.upgrades[k].nitro_max;
				instance.Vehicles[k].ShieldMinLevel = this.upgrades[k].shield_min;
				instance.Vehicles[k].ShieldMaxLevel = this.upgrades[k].shield_max;
				instance.Vehicles[k].ScoreMultiplierMinLevel = this.upgrades[k].multiplier_min;
				instance.Vehicles[k].ScoreMultiplierMaxLevel = this.upgrades[k].multiplier_max;
			}
		}
		else if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.LogError("Unable to configure vehicles. The number of vehicles in the Spreadsheet doc is lower than that of the PurchasesManager.");
		}
		// Both starter packs receive identical contents from the same five parsed values.
		Purchases.Pack packWithId = instance.GetPackWithId("StarterPackShop");
		Purchases.Pack packWithId2 = instance.GetPackWithId("StarterPack");
		int nitroAmount = this.nitrosInAStarterPack;
		packWithId2.NitroAmount = nitroAmount;
		packWithId.NitroAmount = nitroAmount;
		int shieldAmount = this.shieldsInAStarterPack;
		packWithId2.ShieldAmount = shieldAmount;
		packWithId.ShieldAmount = shieldAmount;
		int multiplierAmount = this.multipliersInAStarterPack;
		packWithId2.MultiplierAmount = multiplierAmount;
		packWithId.MultiplierAmount = multiplierAmount;
		int buckAmount = this.bucksInAStarterPack;
		packWithId2.BuckAmount = buckAmount;
		packWithId.BuckAmount = buckAmount;
		int coinAmount = this.coinsInAStarterPack;
		packWithId2.CoinAmount = coinAmount;
		packWithId.CoinAmount = coinAmount;
	}

	/// <summary>
	/// One vehicle's allowed level range for each upgrade, read from the same column in rows 23 to
	/// 28.
	/// </summary>
	private struct VehicleUpgrade
	{
		public int nitro_min;

		public int nitro_max;

		public int shield_min;

		public int shield_max;

		public int multiplier_min;

		public int multiplier_max;
	}
}

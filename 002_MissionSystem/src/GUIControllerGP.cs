/*
 * Drives the menus and in-game HUD: main menu, shop, coin-and-nut store, options, play HUD, pause,
 * save-me and score panels. Start fills the labels from saved data and switches every panel on.
 * WaitLoading then hides them all and opens the main menu once PatternSystem reports loading
 * complete. A run goes through Play (intro camera and car animation, then
 * GameController.StartPlaying), per-frame Update of HUD labels and power-up bars, optional
 * Pause/Resume with a countdown, SaveMeOn/SaveMeUpdate/SaveMeOff, and End's score count-up. The
 * three power-ups share three bar slots: each takes the next free slot, and the slots are
 * compacted when one expires.
 */
using System;
using System.Collections;

using UnityEngine;

/// <summary>
/// Most public fields are scene references and must all be assigned before Start runs; many methods
/// dereference them without null checks.
/// </summary>
public class GUIControllerGP : MonoBehaviour
{
	
	//camera para la animacion inicio coche elegido
	private Vector3 posCamAnimMid = new Vector3(0F, 5F, -2F);
	/// <summary>
	/// Target Euler rotation the camera is slerped toward in Play's last phase.
	/// </summary>
	private Vector3 rotCamAnimMid = new Vector3(30F, 360F, 0F);
	//velocidad de la camara durante la animacion.
	private float speedCamAnimMid;
	
	/// <summary>
	/// Camera shown with the score panel; Start hides it, OpenCoinsAndBills hides it when leaving
	/// the score panel, and CloseCoinsAndBills shows it again on return.
	/// </summary>
	public GameObject cameraScore = null;
	
	/// <summary>
	/// Filled by WaitLoading from PatternSystem's loading percentage, mapped to 0..1.
	/// </summary>
	public UISlider loadingBar = null;
	
	public GameObject soundBttMM = null;
	
	/// <summary>
	/// Default caption of every purchase price label until a store price replaces it (Android only,
	/// in ShopScreen and OpenCoinsAndBills).
	/// </summary>
	public const string textBuy = "BUY";
	/// <summary>
	/// Caption of the double-coins buttons once the saved purchase flag is set, shown greyed out.
	/// </summary>
	public const string textPurchased = "DONE!";
	
	//MM totales de monedas y billetes
	public UILabel[] totalCoins;
	/// <summary>
	/// Every label in totalCoins and totalBills gets the same number, through SetTotalCoins and
	/// SetTotalBills.
	/// </summary>
	public UILabel[] totalBills;
	
	//MM titulos del coche
	public UILabel titleIni;
	public UILabel titleShop;
	//MM nitro
	public GameObject nitroIni;
	public GameObject nitroShop;
	public GameObject magnetIni;
	public GameObject magnetShop;
	public GameObject multScoreIni;
	public GameObject multScoreShop;
	//MM precio del nitro
	public UILabel nitroPrice;
	public UISprite nitroCoinPrice;
	public UISprite nitroBillPrice;
	//MM precio del magnet
	public UILabel magnetPrice;
	public UISprite magnetCoinPrice;
	public UISprite magnetBillPrice;
	//MM precio del score multiplier
	public UILabel multScorePrice;
	public UISprite multScoreCoinPrice;
	public UISprite multScoreBillPrice;
	//MM boton +25 coins
	public UIButton freeCoinsBtt;
	public UILabel freeCoins;
	//MM label highscore
	public UILabel highScoreIni;
	//MM label precio del coche
	public UISprite buyCar;
	public UILabel carPrice;
	public UISprite carCoinPrice;
	public UISprite carBillPrice;
	//MM removing adds
	public UIButton noAdsBtt;
	//MM paneles
	public GameObject panelLoad = null;
	public GameObject panelInicio = null;
	public GameObject panelTienda = null;
	public GameObject panelPlay = null;
	public GameObject panelSaveMe = null;
	public GameObject soundBttGP = null;
	public GameObject panelPause = null;
	public GameObject panelScore = null;
	public GameObject panelCoinsAndBills = null;
	public GameObject panelOptions = null;
	
	//GP
	public UIButton pauseBtt;
	public UILabel x2score;
	public UILabel score;
	public UILabel coins;
	public UILabel bills;
	//
	public UISlider itemBar1;
	public UISprite itemForeground1;
	public UISprite itemBackground1;
	public UISprite itemIcon1;
	//
	public UISlider itemBar2;
	public UISprite itemForeground2;
	public UISprite itemBackground2;
	public UISprite itemIcon2;
	//
	public UISlider itemBar3;
	public UISprite itemForeground3;
	public UISprite itemBackground3;
	public UISprite itemIcon3;
	//
	public string nitroIconName;
	public string magnetIconName;
	public string multScoreIconName;
	//
	public Color32 nitroColorFore;
	public Color32 nitroColorBack;
	public Color32 magnetColorFore;
	public Color32 magnetColorBack;
	public Color32 multScoreColorFore;
	public Color32 multScoreColorBack;
	public Color32 newHighScoreColor;
	private Color32 defHighScoreColor;
	//
	public UILabel finalScore;
	public UILabel highScore;
	public UILabel finalCoins;
	public UILabel finalBills;
	//
	public UIButton coinsx2BttShop;
	public UIButton coinsx2BttBuyCoins;
	public UILabel coinsx2Shop;
	public UILabel coinsx2BuyCoins;
	public UILabel[] buyCoinsPrice;
	public UILabel[] buyCoinsAmount;
	public UILabel[] buyBillsPrice;
	public UILabel[] buyBillsAmount;
	//
	public GameObject[] buyCoinsButtons;
	public GameObject[] buyBillsButtons;
	//
	public UILabel scoreAdd;
	//Save Me!
	public UISprite saveMeCountDown;
	public UILabel saveMeCountDownText;
	public UILabel saveMeTotalBills;
	public UILabel saveMeCostBills;
	//CountDown
	public GameObject countDownAnim;
	public GameObject goAnim;
	//
	public GameObject badgeSprite;
	public GameObject badgeLabel;
	//
	private GameObject previousPanel;
	//
	private bool nitroEnable = false;
	/// <summary>
	/// Sprint time captured when nitro starts, used as the denominator so the bar shows
	/// remaining/initial (e.g. 6s of 8s left gives 0.75).
	/// </summary>
	private float nitroTime = 0.0F;
	//
	private bool magnetEnable = false;
	private float magnetTime = 0.0F;
	//
	private bool multScoreEnable = false;
	private float multScoreTime = 0.0F;
	//
	private UISlider nitroBar;
	private UISlider magnetBar;
	private UISlider multScoreBar;
	//
	private UISprite nitroForeground;
	private UISprite magnetForeground;
	private UISprite multScoreForeground;
	//
	private UISprite nitroBackground;
	private UISprite magnetBackground;
	private UISprite multScoreBackground;
	//
	private UISprite nitroIcon;
	private UISprite magnetIcon;
	private UISprite multScoreIcon;
	//
	private string resumeText;
	/// <summary>
	/// Time.time when Resume was called; WaitForResume measures the countdown from it.
	/// </summary>
	private float resumeTime = 0.0F;
	/// <summary>
	/// While true, WaitForResume checks each frame whether the countdown has elapsed; Pause clears
	/// it so a pending resume cannot unpause the game.
	/// </summary>
	private bool resuming = false;
	/// <summary>
	/// Seconds of countdown requested by Resume; the game resumes after countDown + 0.7 seconds.
	/// </summary>
	private int countDown = 0;
	//
	private float scoreAddTime = 0.0F;
	/// <summary>
	/// True while the floating score popup is rising and fading; WaitForScoreAdd does nothing while
	/// it is false.
	/// </summary>
	private bool scoreAdding = false;
	/// <summary>
	/// Anchor y offset and gradient alphas cached in Start, so each new popup starts from the same
	/// position and opacity.
	/// </summary>
	private float scoreAddIniY;
	private float scoreAddAlphaTop;
	private float scoreAddAlphaBottom;
	/// <summary>
	/// Lifetime of the current popup in seconds, measured from scoreAddTime; fading starts at
	/// scCountDown / 2.5.
	/// </summary>
	private float scCountDown = 0.0F;
	/// <summary>
	/// Alpha subtracted from both gradient colours each frame once fading has begun.
	/// </summary>
	private float incAlpha = 0.0F;
	/// <summary>
	/// At most one queued popup text; a later ScoreAdd during an active popup overwrites it.
	/// </summary>
	private string scoreAddNextText = string.Empty;
	//
	private float x2ColorTime;
	//
	private bool isiOSorAndroid;
	//
	public static GUIControllerGP instance;
	
	/// <summary>
	/// Order matters here: totals and the default high-score colour are read before any panel
	/// change, scoreAdd's initial offset and alphas are cached before any ScoreAdd can reset to
	/// them, and all panels are switched on before WaitLoading later hides them.
	/// </summary>
	void Start()
	{
		// Static reference used by other scripts; a second instance would overwrite it.
		instance = this;
		isiOSorAndroid = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
		cameraScore.SetActive(false);
		//
		SetTotalCoins(GameData.LoadCoinsAmount());
		SetTotalBills(GameData.LoadBucksAmount());
		SetHighScore(GameData.LoadHighScore());
		defHighScoreColor = highScore.color;
		//
		freeCoins.text = string.Empty + ShopCharacter.Instance.freeCoins;
		// buyCoinsAmount and buyBillsAmount are indexed in step with ShopCharacter's amount
		// arrays, so those must be at least as long as the label arrays.
		for (int i=0; i<buyCoinsAmount.Length; i++)
		{
			buyCoinsAmount[i].text = string.Empty + ShopCharacter.Instance.buyCoinsAmount[i];
		}
		for (int i=0; i<buyBillsAmount.Length; i++)
		{
			buyBillsAmount[i].text = string.Empty + ShopCharacter.Instance.buyBillsAmount[i];
		}
		// A saved double-coins purchase greys out both double-coins labels; otherwise they show
		// "BUY" until a store price arrives.
		if (GameData.LoadCoinsx2() == true)
		{
			coinsx2BuyCoins.text = coinsx2Shop.text = textPurchased;
			coinsx2BuyCoins.color = coinsx2Shop.color = Color.gray;
		}
		else
		{
			coinsx2BuyCoins.text = coinsx2Shop.text = textBuy;
		}
		// Price labels start as "BUY"; on Android OpenCoinsAndBills overwrites entries 0 to 2 with
		// store prices.
		for (int i=0; i<buyCoinsPrice.Length; i++)
		{
			buyCoinsPrice[i].text = textBuy;
		}
		for (int i=0; i<buyBillsPrice.Length; i++)
		{
			buyBillsPrice[i].text = textBuy;
		}
		//
		InitBars();
		//
		scoreAddIniY = scoreAdd.GetComponent<UIAnchor>().relativeOffset.y;
		// Captured once so ScoreAdd can restore full opacity after a previous popup faded to zero.
		scoreAddAlphaTop = scoreAdd.gradientTop.a;
		scoreAddAlphaBottom = scoreAdd.gradientBottom.a;
		//
		panelLoad.SetActive(true);
		// Every panel is active at this point; WaitLoading's HideGui turns them off once loading
		// ends.
		panelInicio.SetActive(true);
		panelTienda.SetActive(true);
		panelOptions.SetActive(true);
		panelCoinsAndBills.SetActive(true);
		panelSaveMe.SetActive(true);
		panelPause.SetActive(true);
		panelScore.SetActive(true);
		panelPlay.SetActive(true);
		//
		countDownAnim.SetActive(false);
		// Both count-down animations start hidden and are only shown by EnableCountDown and
		// EnableGo.
		goAnim.SetActive(false);
		//
		StartCoroutine(WaitLoading());
	}
	
	/// <summary>
	/// Called by Play before the intro animation: hides every other panel, empties the three item
	/// bar slots and zeroes the HUD labels. The pause button stays disabled until Play re-enables
	/// it at the end of the intro.
	/// </summary>
	public void StartPlaying()
	{
		panelPlay.SetActive(true);				//para que empiece todo el gameplay
		DisablePauseBtt();						//disable el pause button al seleccionar el coche (para que no te puedan pausar durante la animacion o la cuenta atras)
		x2score.gameObject.SetActive(false);
		GameController.Instance.TutorialHide();
		scoreAdd.gameObject.SetActive(false);
		//se apaga las bars del gameplay para volver a pedirlas luego
		HideItemBar(itemBar1.transform, itemIcon1);
		HideItemBar(itemBar2.transform, itemIcon2);
		HideItemBar(itemBar3.transform, itemIcon3);
		//
		panelLoad.SetActive(false);
		panelInicio.SetActive(false);
		panelTienda.SetActive(false);
		panelSaveMe.SetActive(false);
		panelPause.SetActive(false);
		panelScore.SetActive(false);
		panelCoinsAndBills.SetActive(false);
		panelOptions.SetActive(false);
		//
		score.text = string.Empty + 0;
		coins.text = string.Empty + 0;
		bills.text = string.Empty + 0;
		//
	}
	
	/// <summary>
	/// Enables the pause button and recolours all its sprites to the button's default colour so it
	/// looks active.
	/// </summary>
	public void EnablePauseBtt()
	{
		pauseBtt.isEnabled = true;
		foreach (UISprite sprite in pauseBtt.GetComponentsInChildren<UISprite>())
		{
			sprite.color = pauseBtt.defaultColor;
		}
	}
	
	/// <summary>
	/// Greys out all of the pause button's sprites along with disabling it, because setting
	/// isEnabled alone leaves the child sprites' colours unchanged.
	/// </summary>
	public void DisablePauseBtt()
	{
		pauseBtt.isEnabled = false;
		foreach (UISprite sprite in pauseBtt.GetComponentsInChildren<UISprite>())
		{
			sprite.color = pauseBtt.disabledColor;
		}
	}
	
	/// <summary>
	/// Ends a run from the GUI side: cancels any running resume countdown, stops the score count-up
	/// sound and reinitialises the character shop.
	/// </summary>
	public void StopPlaying()
	{
		if (IsCountDownEnabled() == true)
		{
			AbortCountDown();
		}
		//
		SoundManager.Instance.Stop("Score");
		//
		ShopCharacter.Instance.Init();
	}
	
	/// <summary>
	/// HUD labels and power-up bars are refreshed only while GameController reports play; distance,
	/// coins and bucks are truncated to int for display.
	/// </summary>
	void Update()
	{
		if ( GameController.Instance.IsPlaying() )
		{
			score.text = string.Empty + (int) (GameAttribute.Instance).distance;
			coins.text = string.Empty + (int) (GameAttribute.Instance).coin;
			bills.text = string.Empty + (int) GameAttribute.Instance.GameplayBucksAmount;
			//
			UpdateNitro();
			UpdateMagnet();
			UpdateMultScore();
			UpdateScoreX2();
			//
			WaitForResume();
			WaitForScoreAdd();
		}
	}
	
	/// <summary>
	/// Polls PatternSystem once per frame and mirrors its 0-100 percentage on the loading bar (45
	/// gives 0.45). Once loading completes it reloads the high score, hides every panel and opens
	/// the main menu.
	/// </summary>
	IEnumerator WaitLoading()
	{
		if (PatternSystem.instance == null)
		{
			yield return 0;
		}
		//
		while (PatternSystem.instance.loadingComplete == false)
		{
			loadingBar.value = PatternSystem.instance.loadingPercent / 100f;
			yield return 0;
		}
		//
		SetHighScore(GameData.LoadHighScore());
		HideGui();
		ShowGuiMM();
	}

	/// <summary>
	/// Switches off the menu panels and then the gameplay panels; the loading panel is left as it
	/// is.
	/// </summary>
	public void HideGui()
	{
		HideGuiMM();
		HideGuiGP();
	}
	
	/// <summary>
	/// Turns off the main menu, shop, coins-and-bills and options panels.
	/// </summary>
	public void HideGuiMM()
	{
		//Main Menu GUI
		panelInicio.SetActive(false);
		panelTienda.SetActive(false);
		panelCoinsAndBills.SetActive(false);
		panelOptions.SetActive(false);
	}
	
	/// <summary>
	/// Turns off the play, save-me, pause and score panels.
	/// </summary>
	public void HideGuiGP()
	{
		//GamePlay GUI
		panelPlay.SetActive(false);
		panelSaveMe.SetActive(false);
		panelPause.SetActive(false);
		panelScore.SetActive(false);
	}
	
	/// <summary>
	/// Opens the main menu (which also hides the loading panel) and then the gameplay panels.
	/// </summary>
	public void ShowGui()
	{
		ShowGuiMM();
		ShowGuiGP();
	}
	
	/// <summary>
	/// Hides the loading panel and opens the main menu through InitialScreen.
	/// </summary>
	public void ShowGuiMM()
	{
		//Main Menu GUI
		panelLoad.SetActive(false);
		InitialScreen();
	}
	
	/// <summary>
	/// Shows the play, pause and score panels and hides save-me.
	/// </summary>
	public void ShowGuiGP()
	{
		//GamePlay GUI
		panelPlay.SetActive(true);
		panelSaveMe.SetActive(false);
		panelPause.SetActive(true);
		panelScore.SetActive(true);
	}
	
	/// <summary>
	/// Toggles only the free-coins button's enabled state.
	/// </summary>
	public void EnableFreeCoinsBtt()
	{
		freeCoinsBtt.isEnabled = true;
	}
	
	public void DisableFreeCoinsBtt()
	{
		freeCoinsBtt.isEnabled = false;
	}
	
	/// <summary>
	/// Opens the shop: shows its panel, starts ShopCharacter's item-cost coroutine, greys the
	/// double-coins button if already bought, and on Android either asks the purchase manager to
	/// load the store or shows the store price. The price is used only when the manager is
	/// connected, the inventory is loaded and the product is found.
	/// </summary>
	public void ShopScreen()
	{
		panelInicio.SetActive(false);
		panelTienda.SetActive(true);
		panelCoinsAndBills.SetActive(false);
		panelOptions.SetActive(false);
		ShopCharacter.Instance.StartCoroutine(ShopCharacter.Instance.SetItemsCost());
		if (GameData.LoadNoAds() == true)
		{
		}
		if (GameController.Instance.coinsx2 == true)
		{
			coinsx2BttShop.isEnabled = false;
			coinsx2Shop.color = Color.gray;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			GoogleProductTemplate product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("com.alletro.robberraceescape.doublecoins");
			if ((!AndroidInAppPurchaseManager.instance.IsConnectd) || (!AndroidInAppPurchaseManager.instance.IsInventoryLoaded) || (product == null))
			{
				AndroidInAppPurchaseManager.instance.loadStore();
			}
			else
			{
				if (GameController.Instance.coinsx2 == false)
				{
					coinsx2Shop.text = product.price;
				}
			}
		}
		if (isiOSorAndroid == true)
		{
			AndroidGoogleAnalytics.instance.SendView("Shop Menu");
		}
	}
	
	/// <summary>
	/// Opens the main menu and refreshes the high score and the badge; on iOS and Android it also
	/// reports the analytics screen view.
	/// </summary>
	public void InitialScreen()
	{
		panelInicio.SetActive(true);
		panelTienda.SetActive(false);
		panelCoinsAndBills.SetActive(false);
		panelOptions.SetActive(false);
		SetHighScore(GameData.LoadHighScore());
		SetBadge();
		if (isiOSorAndroid == true)
		{
			AndroidGoogleAnalytics.instance.SendView("Main Menu");
		}
	}
	
	/// <summary>
	/// True when the main menu panel itself is active, regardless of its parents.
	/// </summary>
	public bool IsInitialScreen()
	{
		return panelInicio.activeSelf;
	}
	
	/// <summary>
	/// True when the shop panel itself is active.
	/// </summary>
	public bool IsShopScreen()
	{
		return panelTienda.activeSelf;
	}
	
	/// <summary>
	/// Has an empty body, so calls have no effect.
	/// </summary>
	public void SetCarTitle(string title)
	{
	}
	
	/// <summary>
	/// A saved nitro level equal to the length of nitroLevels counts as fully upgraded: the parent
	/// button is disabled, the price is cleared and both currency icons are hidden (with 5 levels,
	/// level 5 is the maximum). Otherwise the amount is shown with the coin icon if isCoinPrice is
	/// set, else the bill icon if isBillPrice is set; with neither flag the icons keep their
	/// previous state.
	/// </summary>
	public void SetNitroCost(int amount, bool isCoinPrice, bool isBillPrice)
	{
		// The price label's parent must carry a UIButton, because it is looked up and dereferenced
		// in both branches.
		if (GameData.LoadNitroLevel(ShopCharacter.Instance.GetIndexSelect()) == ShopCharacter.Instance.nitroLevels.Length)
		{
			nitroPrice.transform.parent.GetComponent<UIButton>().isEnabled = false;
			nitroPrice.text = string.Empty;
			nitroCoinPrice.gameObject.SetActive(false);
			nitroBillPrice.gameObject.SetActive(false);
		}
		else
		{
			nitroPrice.transform.parent.GetComponent<UIButton>().isEnabled = true;
			nitroPrice.text = string.Empty + amount;
			if (isCoinPrice == true)
			{
				nitroCoinPrice.gameObject.SetActive(true);
				nitroBillPrice.gameObject.SetActive(false);
			}
			else if (isBillPrice == true)
			{
				nitroCoinPrice.gameObject.SetActive(false);
				nitroBillPrice.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Same rules as SetNitroCost, applied to the magnet level, magnetLevels and the magnet price
	/// widgets.
	/// </summary>
	public void SetMagnetCost(int amount, bool isCoinPrice, bool isBillPrice)
	{
		if (GameData.LoadMagnetLevel(ShopCharacter.Instance.GetIndexSelect()) == ShopCharacter.Instance.magnetLevels.Length)
		{
			magnetPrice.transform.parent.GetComponent<UIButton>().isEnabled = false;
			magnetPrice.text = string.Empty;
			magnetCoinPrice.gameObject.SetActive(false);
			magnetBillPrice.gameObject.SetActive(false);
		}
		else
		{
			magnetPrice.transform.parent.GetComponent<UIButton>().isEnabled = true;
			magnetPrice.text = string.Empty + amount;
			if (isCoinPrice == true)
			{
				magnetCoinPrice.gameObject.SetActive(true);
				magnetBillPrice.gameObject.SetActive(false);
			}
			else if (isBillPrice == true)
			{
				magnetCoinPrice.gameObject.SetActive(false);
				magnetBillPrice.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Same rules as SetNitroCost, applied to the score-multiplier level, multScoreLevels and its
	/// price widgets.
	/// </summary>
	public void SetMultScoreCost(int amount, bool isCoinPrice, bool isBillPrice)
	{
		if (GameData.LoadMultScoreLevel(ShopCharacter.Instance.GetIndexSelect()) == ShopCharacter.Instance.multScoreLevels.Length)
		{
			multScorePrice.transform.parent.GetComponent<UIButton>().isEnabled = false;
			multScorePrice.text = string.Empty;
			multScoreCoinPrice.gameObject.SetActive(false);
			multScoreBillPrice.gameObject.SetActive(false);
		}
		else
		{
			multScorePrice.transform.parent.GetComponent<UIButton>().isEnabled = true;
			multScorePrice.text = string.Empty + amount;
			if (isCoinPrice == true)
			{
				multScoreCoinPrice.gameObject.SetActive(true);
				multScoreBillPrice.gameObject.SetActive(false);
			}
			else if (isBillPrice == true)
			{
				multScoreCoinPrice.gameObject.SetActive(false);
				multScoreBillPrice.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Shows the car price with the matching currency icon; there is no fully-upgraded case, and
	/// with neither flag the icons keep their previous state.
	/// </summary>
	public void SetCarCost(int amount, bool isCoinPrice, bool isBillPrice)
	{
		carPrice.text = string.Empty + amount;
		if (isCoinPrice == true)
		{
			carCoinPrice.gameObject.SetActive(true);
			carBillPrice.gameObject.SetActive(false);
		}
		else if (isBillPrice == true)
		{
			carCoinPrice.gameObject.SetActive(false);
			carBillPrice.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Shows or hides the whole buy-car widget, price and icons together.
	/// </summary>
	public void ShowCarCost(bool show)
	{
		buyCar.gameObject.SetActive(show);
	}
	
	/// <summary>
	/// Makes every level indicator under the "Bars" child of all six upgrade displays active;
	/// UpdateUpgradeBars then narrows each one to a single level.
	/// </summary>
	public void InitBars()
	{
		foreach (Transform child in nitroIni.transform.Find("Bars"))
		{
			child.gameObject.SetActive(true);
		}
		foreach (Transform child in nitroShop.transform.Find("Bars"))
		{
			child.gameObject.SetActive(true);
		}
		
		foreach (Transform child in magnetIni.transform.Find("Bars"))
		{
			child.gameObject.SetActive(true);
		}
		foreach (Transform child in magnetShop.transform.Find("Bars"))
		{
			child.gameObject.SetActive(true);
		}
		
		foreach (Transform child in multScoreIni.transform.Find("Bars"))
		{
			child.gameObject.SetActive(true);
		}
		foreach (Transform child in multScoreShop.transform.Find("Bars"))
		{
			child.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Refreshes the level indicators of all three power-ups for the currently selected character.
	/// </summary>
	public void UpdateUpgradeBars() {
		UpdateUpgradeBars("Nitro");
		UpdateUpgradeBars("Magnet");
		UpdateUpgradeBars("MultScore");
	}
	
	/// <summary>
	/// powerUp must be "Nitro", "Magnet" or "MultScore"; it selects the saved level and the menu
	/// and shop displays to update. Each child of "Bars" must be named with an integer, because
	/// int.Parse throws on other names. Only the child whose number equals the saved level stays
	/// active: at level 2, child "2" is shown and the others are hidden.
	/// </summary>
	public void UpdateUpgradeBars(string powerUp)
	{
		GameObject ini = null, shop = null;
		int nLevel = 0;
		//
		if (powerUp == "Nitro")
		{
			nLevel = GameData.LoadNitroLevel(ShopCharacter.Instance.GetIndexSelect());
			ini = nitroIni;
			shop = nitroShop;
		}
		else if (powerUp == "Magnet")
		{
			nLevel = GameData.LoadMagnetLevel(ShopCharacter.Instance.GetIndexSelect());
			ini = magnetIni;
			shop = magnetShop;
		}
		else if (powerUp == "MultScore")
		{
			nLevel = GameData.LoadMultScoreLevel(ShopCharacter.Instance.GetIndexSelect());
			ini = multScoreIni;
			shop = multScoreShop;
		}

		foreach (Transform child in ini.transform.Find("Bars"))
		{
			int level = int.Parse(child.name);
			if (level == nLevel)
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
		
		foreach (Transform child in shop.transform.Find("Bars"))
		{
			int level = int.Parse(child.name);
			if (level == nLevel)
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Intro coroutine that runs over several frames. Phase one moves the other cars apart and
	/// drifts the camera. Phase two brings the chasing enemy to within 8 units of the player. Phase
	/// three drives the player away while the camera settles on posCamAnimMid. Only then is the
	/// pause button re-enabled and GameController.StartPlaying called.
	/// </summary>
	public IEnumerator Play()
	{
		StartPlaying();
		//start animation
		ShopCharacter.Instance.StartAnimation();
		//
		ShopCharacter.CharacterData[] players = ShopCharacter.Instance.players;
		//animation del pj elegido
		
		float totalDist = 0;
		// dist is taken from the first frame's deltaTime and kept fixed, so cars move the same
		// distance every frame; at 60 fps it is about 0.17 per frame, so the loop runs roughly 60
		// frames until totalDist reaches 10.
		float dist = Time.deltaTime * 10;
		// Camera forward speed and yaw rate share this value; it is reduced in each phase, and
		// Play does not clamp it at zero.
		float camSpIni = 3.5F;
		while (totalDist<10)
		{
			yield return 0;
			totalDist+=dist;
			for (int i=0; i<players.Length; i++)
			{
				GameObject car = players[i].player;
				// Cars with a lower index than the selected one move forward in z and cars with a
				// higher index move back, leaving the selected car alone in its lane.
				if (i<ShopCharacter.Instance.GetSelectedPlayer())
				{
					car.transform.position+=new Vector3(0,0,dist);
				}
				else if (i>ShopCharacter.Instance.GetSelectedPlayer())
				{
					car.transform.position-=new Vector3(0,0,dist);
				}
			}
			// The camera moves along its own forward axis and yaws by the same amount each frame.
			CameraFollow.Instance.transform.position += CameraFollow.Instance.transform.forward * Time.deltaTime * camSpIni;
			CameraFollow.Instance.transform.eulerAngles = new Vector3(CameraFollow.Instance.transform.eulerAngles.x,
				CameraFollow.Instance.transform.eulerAngles.y + (Time.deltaTime * camSpIni), CameraFollow.Instance.transform.eulerAngles.z);
			//
			if (totalDist>5)
			{
				// After the halfway point (totalDist > 5) the camera slows by 5 units per second.
				camSpIni -= Time.deltaTime * 5;
			}
		}
		//finaliza animacion para apagar los otros bots
		for (int i=0; i<players.Length; i++)
		{
			// Every car except the selected one is deactivated once it has moved out of the way.
			GameObject car = players[i].player;
			if (i!=ShopCharacter.Instance.GetSelectedPlayer())
			{
				car.SetActive(false);
			}
		}
		//secuencia del pj en animacion carrera
		ShopCharacter.Instance.StartEnemyAnimation();
		//
		GameObject pl = ShopCharacter.Instance.players[ShopCharacter.Instance.GetSelectedPlayer()].player;
		GameObject en = ShopCharacter.Instance.enemyFollow;
		// dist is recomputed from this frame's deltaTime times the game's starter speed and kept
		// for the rest of Play.
		dist = Time.deltaTime * GameAttribute.Instance.starterSpeed;
		// Gap in z that ends phase two; in phase three it also splits the behaviour at half the
		// gap (4 units).
		float diffPos = 8.0F;
		//
		while (Mathf.Abs(pl.transform.position.z - en.transform.position.z) > diffPos)
		{
			// The enemy moves forward while the player stands still, until the z gap between them
			// is 8 or less.
			yield return 0;
			en.transform.position+=new Vector3(0,0,dist);
			CameraFollow.Instance.transform.position += CameraFollow.Instance.transform.forward * Time.deltaTime * camSpIni;
			CameraFollow.Instance.transform.eulerAngles = new Vector3(CameraFollow.Instance.transform.eulerAngles.x,
				CameraFollow.Instance.transform.eulerAngles.y + (Time.deltaTime * camSpIni), CameraFollow.Instance.transform.eulerAngles.z);
			camSpIni -= Time.deltaTime * 2;
		}
		
		// t drives both lerps of the final camera move and grows by deltaTime * speedCamAnimMid
		// each frame.
		totalDist = 0;
		float t = 0.0F;
		ShopCharacter.Instance.AnimatorRace(ShopCharacter.Instance.GetSelectedPlayer(), 1);
		// The camera target's z shifts by the number of cars after the selected one times
		// diffPosZ; for example 3 cars, selection 0 and diffPosZ 2 give 4, so the target is (0, 5,
		// 2).
		Vector3 selecMov = new Vector3(0F,0F, (ShopCharacter.Instance.players.Length-1 - ShopCharacter.Instance.GetSelectedPlayer())*ShopCharacter.Instance.diffPosZ);
		// Phase three ends when the camera is within 0.5 units of this point.
		Vector3 midAnim = posCamAnimMid + selecMov;
		// Starting lerp speed; it is lowered every frame while above 0.001.
		speedCamAnimMid = 0.1F;
		//
		SoundManager.Instance.Play("InicioDerrape");
		SoundManager.Instance.Play("InicioDerrapeBang");
		pl.GetComponent<ParticlesSystem>().EnableDerrapeInicial();
		//
		while ((CameraFollow.Instance.transform.position - midAnim).magnitude > 0.5)
		{
			// Each frame the enemy advances by dist; the player's step depends on how close the
			// enemy is.
			yield return 0;
			totalDist += dist;
			// While the gap is over 4, the player speeds up as the enemy closes in: td = (8 - gap)
			// / 8, so a gap of 6 gives td 0.25 and the player moves a quarter of dist.
			if (Mathf.Abs(pl.transform.position.z - en.transform.position.z) > diffPos/2)
			{
				float td = (diffPos - Mathf.Abs(pl.transform.position.z - en.transform.position.z))/diffPos;
				pl.transform.position+=new Vector3(0,0,Mathf.Lerp(0,dist,td));
				CameraFollow.Instance.transform.position += CameraFollow.Instance.transform.forward * Time.deltaTime * camSpIni;
				CameraFollow.Instance.transform.eulerAngles = new Vector3(CameraFollow.Instance.transform.eulerAngles.x,
					CameraFollow.Instance.transform.eulerAngles.y + (Time.deltaTime * camSpIni), CameraFollow.Instance.transform.eulerAngles.z);
				camSpIni -= Time.deltaTime * 1;
			}
			else
			{
				// Once the gap is 4 or less, the player and the enemy move by the same dist, so
				// the gap stays constant while the camera lerps toward its target.
				pl.transform.position+=new Vector3(0,0,dist);
				// The lerp is applied to the current position each frame with a growing t, so the
				// camera approaches the target faster as t rises; the rotation uses twice t.
				CameraFollow.Instance.transform.position =  Vector3.Lerp(CameraFollow.Instance.transform.position,midAnim,t);
				CameraFollow.Instance.transform.rotation = Quaternion.Lerp(CameraFollow.Instance.transform.rotation,Quaternion.Euler(rotCamAnimMid),t*2);
				t += Time.deltaTime * speedCamAnimMid;
				// speedCamAnimMid drops by a tenth of deltaTime per frame and stops changing once
				// it reaches 0.001 or less, so t keeps growing and the camera reaches the target.
				if (speedCamAnimMid>0.001)
				{
					speedCamAnimMid -= Time.deltaTime / 10.0F;
				}
			}
			en.transform.position+=new Vector3(0,0,dist);
		}
		
		//
		EnablePauseBtt();
		// Enemy and character animations are ended before gameplay starts, so GameController takes
		// over with the shop animations stopped.
		ShopCharacter.Instance.EndEnemyAnimation();
		ShopCharacter.Instance.EndAnimation();
		GameController.Instance.StartPlaying();
	}
	
	/// <summary>
	/// Hides the gameplay panels, ends the current run, waits one frame so the end of the run is
	/// processed, and then starts the intro again. On iOS and Android it reports a multiplayer or
	/// single-player view, depending on the saved mode and whether a tournament is running.
	/// </summary>
	public IEnumerator Replay()
	{
		HideGuiGP();
		//
		GameController.Instance.EndPlaying();
		yield return 0;
		StartCoroutine(Play());
		//
		if (GameData.LoadMultiplayerMode() == true && Nextpeer.IsCurrentlyInTournament() == true)
		{
			if (isiOSorAndroid == true)
			{
				AndroidGoogleAnalytics.instance.SendView("Gameplay - Multiplayer");
			}
		}
		else
		{
			if (isiOSorAndroid == true)
			{
				AndroidGoogleAnalytics.instance.SendView("Gameplay - Single player");
			}
		}
	}
	
	/// <summary>
	/// A pending resume countdown is cancelled first, so WaitForResume cannot unpause the game
	/// while the pause menu is open. The sound buttons are refreshed before the game itself is
	/// paused.
	/// </summary>
	public void Pause()
	{
		if (resuming == true)
		{
			ResetResume();
		}
		//
		panelPlay.SetActive(false);
		panelPause.SetActive(true);
		panelScore.SetActive(false);
		panelCoinsAndBills.SetActive(false);
		//
		UpdateSoundBtt();
		//
		GameAttribute.Instance.Pause();
		if (isiOSorAndroid == true)
		{
			AndroidGoogleAnalytics.instance.SendView("Pause Menu");
		}
	}
	
	/// <summary>
	/// Returns to the play panel and starts the countdown animation; the game is actually resumed
	/// later by WaitForResume, once count + 0.7 seconds have passed (count 3 gives 3.7s).
	/// </summary>
	public void Resume(int count)
	{
		panelPlay.SetActive(true);
		panelPause.SetActive(false);
		panelScore.SetActive(false);
		panelCoinsAndBills.SetActive(false);
		//
		resuming = true;
		resumeTime = Time.time;
		countDown = count;
		//
		EnableCountDown();
		//
		if (GameData.LoadMultiplayerMode() == true && Nextpeer.IsCurrentlyInTournament() == true)
		{
			if (isiOSorAndroid == true)
			{
				AndroidGoogleAnalytics.instance.SendView("Gameplay - Multiplayer");
			}
		}
		else
		{
			if (isiOSorAndroid == true)
			{
				AndroidGoogleAnalytics.instance.SendView("Gameplay - Single player");
			}
		}
	}
	
	/// <summary>
	/// True from Resume until the countdown ends or is cancelled.
	/// </summary>
	public bool IsResuming()
	{
		return resuming;
	}
	
	/// <summary>
	/// Called from Update while playing; uses Time.time, so the countdown keeps running even if the
	/// game's time scale is changed elsewhere.
	/// </summary>
	void WaitForResume()
	{
		if (resuming)
		{
			if ((Time.time - resumeTime) >= (countDown + 0.7f))
			{
				GameAttribute.Instance.Resume();
				ResetResume();
			}
		}
	}
	
	/// <summary>
	/// Clears the resume state and stops the countdown animation and sound; used both after a
	/// completed resume and when a pause cancels one.
	/// </summary>
	void ResetResume()
	{
		resumeTime = 0.0F;
		countDown = 0;
		resuming = false;
		AbortCountDown();
	}
	
	/// <summary>
	/// Shows a rising, fading popup. A new popup gets a 2s lifetime, starts fading after 0.8s and
	/// loses 0.03 alpha per frame. If a popup is still visible, the new text is queued and the
	/// current one is shortened to end 0.2s from now with a faster 0.1 fade.
	/// </summary>
	public void ScoreAdd(string text)
	{
		//si esta activada ya la anterior envía este texto pero como next para que se siga mostrando cuando finalice la anterior, y se vuelve actializar la cuenta atras sumando un delay para el fade alpha, y se le aumenta la velocidad
		if (scoreAdd.gameObject.activeInHierarchy == true)
		{
			// Only one text is queued, so a third call before the current popup ends replaces the
			// second text.
			scoreAddNextText = text;
			float delay = 0.2f;
			// Makes elapsed time exceed the lifetime 0.2s from now; for example, 1.0s into a popup
			// this gives scCountDown 1.2, and fading (after 0.48s) is already under way.
			scCountDown = Time.time - scoreAddTime + delay;
			incAlpha = 0.1F;
		}
		else
		{
			//se lo envía como tal
			scoreAdding = true;
			// Timing restarts from now for a fresh popup.
			scoreAddTime = Time.time;
			scCountDown = 2F;
			incAlpha = 0.03F;
			scoreAdd.gameObject.SetActive(true);
			scoreAdd.text = text;
			// Restoring the cached alphas matters because a previous popup may have left both
			// gradients at zero.
			scoreAdd.gradientTop = new Color(scoreAdd.gradientTop.r, scoreAdd.gradientTop.g, scoreAdd.gradientTop.b, scoreAddAlphaTop);
			scoreAdd.gradientBottom = new Color(scoreAdd.gradientBottom.r, scoreAdd.gradientBottom.g, scoreAdd.gradientBottom.b, scoreAddAlphaBottom);
			// The popup restarts at its cached anchor height; WaitForScoreAdd raises it from
			// there.
			scoreAdd.GetComponent<UIAnchor>().relativeOffset.y = scoreAddIniY;
			// BroadcastMessage calls Update on every component under the play panel, without error
			// if none has one, so the widgets reflect the changes made here right away.
			panelPlay.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void WaitForScoreAdd()
	{
		if (scoreAdding)
		{
			// The popup rises by 0.002 of anchor offset every frame, so its speed depends on frame
			// rate.
			scoreAdd.GetComponent<UIAnchor>().relativeOffset.y += 0.002F;
			//
			if ((Time.time - scoreAddTime) > (scCountDown / 2.5f))
			{
				// Each gradient alpha is clamped at 0 instead of going negative.
				if (scoreAdd.gradientTop.a-incAlpha > 0.0F)
				{
					scoreAdd.gradientTop = new Color(scoreAdd.gradientTop.r, scoreAdd.gradientTop.g, scoreAdd.gradientTop.b, scoreAdd.gradientTop.a-incAlpha);
				}
				else
				{
					scoreAdd.gradientTop = new Color(scoreAdd.gradientTop.r, scoreAdd.gradientTop.g, scoreAdd.gradientTop.b, 0.0F);
				}
				if (scoreAdd.gradientBottom.a-incAlpha > 0.0F)
				{
					scoreAdd.gradientBottom = new Color(scoreAdd.gradientBottom.r, scoreAdd.gradientBottom.g, scoreAdd.gradientBottom.b, scoreAdd.gradientBottom.a-incAlpha);
				}
				else
				{
					scoreAdd.gradientBottom = new Color(scoreAdd.gradientBottom.r, scoreAdd.gradientBottom.g, scoreAdd.gradientBottom.b, 0.0F);
				}
			}
			// Pushes the new anchor offset and colours to the play panel's widgets this frame.
			panelPlay.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
			//
			if ((Time.time - scoreAddTime) > scCountDown)
			{
				// Started once, because ResetScoreAdd clears scoreAdding right away and later
				// frames then skip this method.
				StartCoroutine(ResetScoreAdd());
			}
		}
	}
	
	/// <summary>
	/// Resets the popup to its start height with empty text, waits one frame before hiding it, and
	/// waits another frame before showing any queued text.
	/// </summary>
	IEnumerator ResetScoreAdd()
	{
		scoreAdd.text = string.Empty;
		scoreAddTime = 0.0F;
		scCountDown = 0.0F;
		scoreAdding = false;
		scoreAdd.GetComponent<UIAnchor>().relativeOffset.y = scoreAddIniY;
		panelPlay.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		//
		yield return 0;
		// From this point the label is inactive, so the queued ScoreAdd call starts a fresh popup
		// instead of queueing again.
		scoreAdd.gameObject.SetActive(false);
		//
		if (scoreAddNextText != string.Empty)
		{
			yield return 0;
			// The queue is cleared only after ScoreAdd returns, and ScoreAdd takes the new-popup
			// branch here, so it does not overwrite scoreAddNextText.
			ScoreAdd(scoreAddNextText);
			scoreAddNextText = string.Empty;	//reseteo next
		}
	}
	
	/// <summary>
	/// Opens the save-me panel. It shows saved bucks plus those collected this run, and the cost is
	/// "FREE" until GameController marks save-me as used. The time argument is not read.
	/// </summary>
	public void SaveMeOn(float time)
	{
		//
		saveMeTotalBills.text = string.Empty + (GameData.LoadBucksAmount() + GameAttribute.Instance.GameplayBucksAmount);
		if (GameController.Instance.saveMeUsed == true)
		{
			saveMeCostBills.text = string.Empty + GameController.Instance.GetSaveMeCost();
		}
		else
		{
			saveMeCostBills.text = "FREE";
		}
		//
		panelPlay.SetActive(false);
		panelSaveMe.SetActive(true);
		GameController.Instance.TutorialHide();
		//
		SoundManager.Instance.Play("SaveMe");
	}
	
	/// <summary>
	/// Mathf.Ceil means 2.3 seconds left shows "3"; the ring's fill is the remaining share of
	/// saveMeTime (2.3 of 5 gives 0.46).
	/// </summary>
	public void SaveMeUpdate(float time)
	{
		int roundTime = (int)Mathf.Ceil(time);		//redondea hacia arriba
		saveMeCountDownText.text = string.Empty + roundTime;
		saveMeCountDown.fillAmount = (time/GameController.Instance.saveMeTime);
	}
	
	/// <summary>
	/// Returns to the play panel and stops the save-me sound started by SaveMeOn.
	/// </summary>
	public void SaveMeOff()
	{
		panelPlay.SetActive(true);
		panelSaveMe.SetActive(false);
		SoundManager.Instance.Stop("SaveMe");
	}
	
	/// <summary>
	/// Has ShopCharacter show the car on the score screen.
	/// </summary>
	private void ShowGUICar()
	{
		ShopCharacter.Instance.ShowCarOnScore();
	}
	
	/// <summary>
	/// Score screen coroutine: it highlights a run that equals the saved high score, animates the
	/// run's score, coins and nuts counting up in single-player, then sets the final values once.
	/// It keeps yielding until GameController stops reporting play.
	/// </summary>
	public IEnumerator End()
	{
		ShowGUICar();
		//
		panelPlay.SetActive(false);
		panelSaveMe.SetActive(false);
		panelPause.SetActive(false);
		panelScore.SetActive(true);
		panelCoinsAndBills.SetActive(false);
		//
		int score = (int)(GameAttribute.Instance).distance;
		if (score == GameData.LoadHighScore())
		{
			highScore.color = newHighScoreColor;
		}
		else
		{
			highScore.color = defHighScoreColor;
		}
		//
		SetHighScore(GameData.LoadHighScore());
		//
		bool labelsUpdated = false;
		//
		if (isiOSorAndroid == true)
		{
			AndroidGoogleAnalytics.instance.SendView("Score Menu");
		}
		//
		while (GameController.Instance.IsPlaying())
		{
			// labelsUpdated makes the count-up and the final label write happen once, even though
			// the outer loop keeps running every frame.
			if (labelsUpdated == false)
			{
				// In multiplayer mode the count-up is skipped and the final values are written
				// straight away.
				if (GameData.LoadMultiplayerMode() == false)
				{
					  
					int ncoin = 0;
					int nbill = 0;
					int nscore = 0;
					// The saved totals already include this run, so the run's amounts are
					// subtracted to start the total labels from their previous values.
					int prevTotalCoins = GameData.LoadCoinsAmount() - (int) GameAttribute.Instance.coin;
					int prevTotalBills = GameData.LoadBucksAmount() - (int) GameAttribute.Instance.GameplayBucksAmount;
					// Each counter steps by a hundredth of its target, rounded up, so the count-up
					// takes about 100 frames; a distance of 1234 steps by 13.
					int incScore = (int)Mathf.Ceil(GameAttribute.Instance.distance/100f);
					int incCoin = (int)Mathf.Ceil(GameAttribute.Instance.coin/100f);
					int incBill = (int)Mathf.Ceil(GameAttribute.Instance.GameplayBucksAmount/100f);
					//
					SoundManager.Instance.Play("Score");
					//
					while ((ncoin < GameAttribute.Instance.coin ||
						    nbill < GameAttribute.Instance.GameplayBucksAmount ||
						    nscore < GameAttribute.Instance.distance) && GameController.Instance.IsPlaying())
					{
						// Labels show the value from before this frame's step, so the first frame
						// shows 0.
						finalScore.text = string.Empty + nscore;
						finalCoins.text = string.Empty + ncoin;
						finalBills.text = string.Empty + nbill;
						SetTotalCoins(prevTotalCoins + ncoin);
						SetTotalBills(prevTotalBills + nbill);
						//
						if (nscore < GameAttribute.Instance.distance)
						{
							// The last step can pass the target (13 × 95 = 1235 for 1234); the
							// next frame shows that value, and only then does the else branch snap
							// the counter back to the exact target.
							nscore += incScore;
						}
						else
						{
							// Counters that have reached their target are held there while the
							// others finish.
							nscore = (int) GameAttribute.Instance.distance;
						}
						//
						if (ncoin < GameAttribute.Instance.coin)
						{
							ncoin += incCoin;
						}
						else
						{
							ncoin = (int) GameAttribute.Instance.coin;
						}
						//
						if (nbill < GameAttribute.Instance.GameplayBucksAmount)
						{
							nbill += incBill;
						}
						else
						{
							nbill = (int) GameAttribute.Instance.GameplayBucksAmount;
						}
						//
						yield return 0;
					}
					//
					SoundManager.Instance.Stop("Score");
				}
				// Exact final values overwrite whatever the count-up last showed, and the totals
				// are reloaded from saved data.
				finalScore.text = string.Empty + (int) GameAttribute.Instance.distance;
				finalCoins.text = string.Empty + (int) GameAttribute.Instance.coin;
				finalBills.text = string.Empty + (int) GameAttribute.Instance.GameplayBucksAmount;
				SetTotalCoins(GameData.LoadCoinsAmount());
				SetTotalBills(GameData.LoadBucksAmount());
				labelsUpdated = true;
			}
			// The coroutine keeps running until play stops, so it ends when the run is fully
			// ended.
			yield return 0;
		}
	}
	
	/// <summary>
	/// Writes the same amount to every label in totalCoins.
	/// </summary>
	public void SetTotalCoins(int amount)
	{
		foreach (UILabel child in totalCoins)
		{
			child.text = string.Empty + amount;
		}
	}
	
	/// <summary>
	/// Writes the same amount to every label in totalBills.
	/// </summary>
	public void SetTotalBills(int amount)
	{
		foreach (UILabel child in totalBills)
		{
			child.text = string.Empty + amount;
		}
	}
	
	/// <summary>
	/// Keeps the main-menu and score-screen high-score labels in step.
	/// </summary>
	public void SetHighScore(int amount)
	{
		highScoreIni.text = string.Empty + amount;
		highScore.text = string.Empty + amount;
	}
	
	/// <summary>
	/// Opens the store panel over whichever of the main menu, shop or score panel is active, and
	/// remembers that panel for CloseCoinsAndBills. On Android, store prices replace the "BUY"
	/// captions when the purchase manager is connected and the inventory is loaded; otherwise the
	/// store is asked to load. buyCoinsPrice and buyBillsPrice need at least three entries for
	/// this.
	/// </summary>
	public void OpenCoinsAndBills()
	{
		panelCoinsAndBills.SetActive(true);
		if (GameController.Instance.coinsx2 == true)
		{
			coinsx2BttBuyCoins.isEnabled = false;
			coinsx2BuyCoins.color = Color.gray;
		}
		//
		if (Application.platform == RuntimePlatform.Android)
		{
			// Each product is looked up separately and its label is left unchanged if that product
			// is not found.
			if ((AndroidInAppPurchaseManager.instance.IsConnectd) && (AndroidInAppPurchaseManager.instance.IsInventoryLoaded))
			{
				if (GameController.Instance.coinsx2 == false)
				{
					GoogleProductTemplate product1 = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("com.alletro.robberraceescape.doublecoins");
					if (product1 != null)
					{
						coinsx2BuyCoins.text = product1.price;
					}
				}
				//
				GoogleProductTemplate product;
				product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("com.alletro.robberraceescape.stackofcoins");
				if (product != null)
				{
					buyCoinsPrice[0].text = product.price;
				}
				product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("com.alletro.robberraceescape.pileofcoins");
				if (product != null)
				{
					buyCoinsPrice[1].text = product.price;
				}
				product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("com.alletro.robberraceescape.vaultofcoins");
				if (product != null)
				{
					buyCoinsPrice[2].text = product.price;
				}
				//
				product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("com.alletro.robberraceescape.bunchofnuts");
				if (product != null)
				{
					buyBillsPrice[0].text = product.price;
				}
				product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("com.alletro.robberraceescape.heapofnuts");
				if (product != null)
				{
					buyBillsPrice[1].text = product.price;
				}
				product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("com.alletro.robberraceescape.crateofnuts");
				if (product != null)
				{
					buyBillsPrice[2].text = product.price;
				}
			}
			else
			{
				// Requesting a store load here does not refresh the labels; prices show the next
				// time the panel is opened with the inventory ready.
				AndroidInAppPurchaseManager.instance.loadStore();
			}
		}
		//
		//
		if (panelInicio.activeSelf == true)
		{
			// Panels are checked in a fixed order, and the first active one is remembered; if none
			// of the three is active, previousPanel keeps its earlier value.
			previousPanel = panelInicio;
		}
		else if (panelTienda.activeSelf == true)
		{
			previousPanel = panelTienda;
		}
		else if (panelScore.activeSelf == true)
		{
			previousPanel = panelScore;
			cameraScore.SetActive(false);
		}
		// The remembered panel is hidden so that only the store panel is visible.
		previousPanel.SetActive(false);
		if (isiOSorAndroid == true)
		{
			AndroidGoogleAnalytics.instance.SendView("Coins and Nuts Menu");
		}
	}
	
	/// <summary>
	/// Hides the store panel and reactivates the panel saved by OpenCoinsAndBills; returning to the
	/// score panel also re-enables the score camera. On iOS and Android it reports the matching
	/// analytics view.
	/// </summary>
	public void CloseCoinsAndBills()
	{
		panelCoinsAndBills.SetActive(false);
		previousPanel.SetActive(true);
		if (previousPanel == panelScore)
		{
			cameraScore.SetActive(true);
			if (isiOSorAndroid == true)
			{
				AndroidGoogleAnalytics.instance.SendView("Score Menu");
			}
		}
		else if (previousPanel == panelInicio)
		{
			if (isiOSorAndroid == true)
			{
				AndroidGoogleAnalytics.instance.SendView("Main Menu");
			}
		}
		else if (previousPanel == panelTienda)
		{
			if (isiOSorAndroid == true)
			{
				AndroidGoogleAnalytics.instance.SendView("Shop Menu");
			}
		}
	}
	
	/// <summary>
	/// Opens options over the main menu, refreshing the sound buttons first so they match the saved
	/// setting.
	/// </summary>
	public void OpenOptions()
	{
		panelOptions.SetActive(true);
		UpdateSoundBtt();
		panelInicio.SetActive(false);
		if (isiOSorAndroid == true)
		{
			AndroidGoogleAnalytics.instance.SendView("Options Menu");
		}
	}
	
	/// <summary>
	/// Hides options and returns to the main menu.
	/// </summary>
	public void CloseOptions()
	{
		panelOptions.SetActive(false);
		panelInicio.SetActive(true);
		if (isiOSorAndroid == true)
		{
			AndroidGoogleAnalytics.instance.SendView("Main Menu");
		}
	}
	
	/// <summary>
	/// Per-frame nitro bar driver. On the first active frame it claims slot 3, 2 or 1, depending on
	/// how many other power-ups are already shown. While active the bar shows remaining/initial
	/// sprint time. When sprint ends, bars above it move down and the freed top slot is hidden.
	/// </summary>
	private void UpdateNitro()
	{
		// GetPlayerController may return null; in that case the power-up counts as inactive.
		if (GameController.Instance.GetPlayerController() != null && GameController.Instance.GetPlayerController().IsSprintActive() == true)
		{
			if (nitroEnable == false)
			{
				// Records the sprint time at activation; later frames divide by it, so the bar
				// starts at 1.0 and falls toward 0.
				nitroTime = GameController.Instance.GetPlayerController().timeSprint;
				nitroEnable = true;
				//
				if (magnetEnable == true && multScoreEnable == true)
				{
					// With both other power-ups active, nitro takes the third slot.
					nitroIcon = itemIcon3;
					nitroBar = itemBar3;
					nitroBackground = itemBackground3;
					nitroForeground = itemForeground3;
				}
				else if (magnetEnable == true || multScoreEnable == true)
				{
					nitroIcon = itemIcon2;
					nitroBar = itemBar2;
					nitroBackground = itemBackground2;
					nitroForeground = itemForeground2;
				}
				else
				{
					nitroIcon = itemIcon1;
					nitroBar = itemBar1;
					nitroBackground = itemBackground1;
					nitroForeground = itemForeground1;
				}
				//
				nitroIcon.spriteName = nitroIconName;
				nitroBar.value = 1.0F;
				nitroBackground.color = nitroColorBack;
				nitroForeground.color = nitroColorFore;
				ShowItemBar(nitroBar.transform, nitroIcon);
			}
			else
			{
				// remaining / initial sprint time, e.g. 2s of 8s gives 0.25.
				nitroBar.value = GameController.Instance.GetPlayerController().timeSprint / nitroTime;
			}
			panelPlay.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		}
		else if (nitroEnable == true)
		{
			// On the first frame after sprint ends the bar is zeroed and the slot is released;
			// this runs once because nitroEnable is then false.
			nitroTime = 0.0F;
			nitroBar.value = 0.0F;
			//reallocate el orden de las barras ya que cuando se apagan dejan espacios o no se muestran correctamente debajo de otras que si se muestran
			nitroEnable = false;
			// Only active bars with a larger anchor y offset than nitro's bar are moved to close
			// the gap.
			bool m = magnetEnable && (magnetBar.GetComponent<UIAnchor>().relativeOffset.y > nitroBar.GetComponent<UIAnchor>().relativeOffset.y);
			bool ms = multScoreEnable && (multScoreBar.GetComponent<UIAnchor>().relativeOffset.y > nitroBar.GetComponent<UIAnchor>().relativeOffset.y);
			// When two bars need to move, the one with the smaller offset moves first. For
			// example, with nitro in slot 1, magnet in 2 and multiplier in 3, magnet takes slot 1
			// and nitro's references move to 2, then the multiplier takes 2 and nitro's move to 3,
			// which is hidden.
			if (m && ms)
			{
				if (magnetBar.GetComponent<UIAnchor>().relativeOffset.y < multScoreBar.GetComponent<UIAnchor>().relativeOffset.y)
				{
					RellocateBar(ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon, ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon);
					RellocateBar(ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon, ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon);
					HideItemBar(nitroBar.transform, nitroIcon);
				}
				else
				{
					RellocateBar(ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon, ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon);
					RellocateBar(ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon, ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon);
					HideItemBar(nitroBar.transform, nitroIcon);
				}
			}
			else if (m)
			{
				RellocateBar(ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon, ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon);
				HideItemBar(nitroBar.transform, nitroIcon);
			}
			else if (ms)
			{
				RellocateBar(ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon, ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon);
				HideItemBar(nitroBar.transform, nitroIcon);
			}
			else
			{
				// No active bar sits above nitro, so its own slot is simply hidden.
				HideItemBar(nitroBar.transform, nitroIcon);
			}
			
			// Pushes the slot changes to the play panel's widgets this frame.
			panelPlay.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Same slot logic as UpdateNitro, driven by the player's remaining magnet time being above
	/// zero.
	/// </summary>
	private void UpdateMagnet()
	{
		// A timeMagnet of exactly 0 counts as inactive.
		if (GameController.Instance.GetPlayerController() != null && GameController.Instance.GetPlayerController().timeMagnet > 0.0F)
		{
			if (magnetEnable == false)
			{
				magnetTime = GameController.Instance.GetPlayerController().timeMagnet;
				magnetEnable = true;
				//
				if (nitroEnable == true && multScoreEnable == true)
				{
					magnetIcon = itemIcon3;
					magnetBar = itemBar3;
					magnetBackground = itemBackground3;
					magnetForeground = itemForeground3;
				}
				else if (nitroEnable == true || multScoreEnable == true)
				{
					magnetIcon = itemIcon2;
					magnetBar = itemBar2;
					magnetBackground = itemBackground2;
					magnetForeground = itemForeground2;
				}
				else
				{
					magnetIcon = itemIcon1;
					magnetBar = itemBar1;
					magnetBackground = itemBackground1;
					magnetForeground = itemForeground1;
				}
				//
				magnetIcon.spriteName = magnetIconName;
				magnetBar.value = 1.0F;
				magnetBackground.color = magnetColorBack;
				magnetForeground.color = magnetColorFore;
				ShowItemBar(magnetBar.transform, magnetIcon);
			}
			else
			{
				// Remaining magnet time over the time captured at activation.
				magnetBar.value = GameController.Instance.GetPlayerController().timeMagnet / magnetTime;
			}
			panelPlay.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		}
		else if (magnetEnable == true)
		{
			magnetTime = 0.0F;
			magnetBar.value = 0.0F;
			//reallocate el orden de las barras ya que cuando se apagan dejan espacios o no se muestran correctamente debajo de otras que si se muestran
			magnetEnable = false;
			// Only active bars with a larger anchor y offset than the magnet bar's are moved down.
			bool n = nitroEnable && (nitroBar.GetComponent<UIAnchor>().relativeOffset.y > magnetBar.GetComponent<UIAnchor>().relativeOffset.y);
			bool ms = multScoreEnable && (multScoreBar.GetComponent<UIAnchor>().relativeOffset.y > magnetBar.GetComponent<UIAnchor>().relativeOffset.y);
			if (n && ms)
			{
				if (nitroBar.GetComponent<UIAnchor>().relativeOffset.y < multScoreBar.GetComponent<UIAnchor>().relativeOffset.y)
				{
					RellocateBar(ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon, ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon);
					RellocateBar(ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon, ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon);
					HideItemBar(magnetBar.transform, magnetIcon);
				}
				else
				{
					RellocateBar(ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon, ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon);
					RellocateBar(ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon, ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon);
					HideItemBar(magnetBar.transform, magnetIcon);
				}
			}
			else if (n)
			{
				RellocateBar(ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon, ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon);
				HideItemBar(magnetBar.transform, magnetIcon);
			}
			else if (ms)
			{
				RellocateBar(ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon, ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon);
				HideItemBar(magnetBar.transform, magnetIcon);
			}
			else
			{
				HideItemBar(magnetBar.transform, magnetIcon);
			}
			panelPlay.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Same slot logic as UpdateNitro, driven by the player's isMultiply flag and timeMultiply.
	/// </summary>
	private void UpdateMultScore()
	{
		if (GameController.Instance.GetPlayerController() != null && GameController.Instance.GetPlayerController().isMultiply == true)
		{
			if (multScoreEnable == false)
			{
				multScoreTime = GameController.Instance.GetPlayerController().timeMultiply;
				multScoreEnable = true;
				//
				if (nitroEnable == true && magnetEnable == true)
				{
					multScoreIcon = itemIcon3;
					multScoreBar = itemBar3;
					multScoreBackground = itemBackground3;
					multScoreForeground = itemForeground3;
				}
				else if (nitroEnable == true || magnetEnable == true)
				{
					multScoreIcon = itemIcon2;
					multScoreBar = itemBar2;
					multScoreBackground = itemBackground2;
					multScoreForeground = itemForeground2;
				}
				else
				{
					multScoreIcon = itemIcon1;
					multScoreBar = itemBar1;
					multScoreBackground = itemBackground1;
					multScoreForeground = itemForeground1;
				}
				//
				multScoreIcon.spriteName = multScoreIconName;
				multScoreBar.value = 1.0F;
				multScoreBackground.color = multScoreColorBack;
				multScoreForeground.color = multScoreColorFore;
				ShowItemBar(multScoreBar.transform, multScoreIcon);
			}
			else
			{
				// Remaining multiplier time over the time captured at activation.
				multScoreBar.value = GameController.Instance.GetPlayerController().timeMultiply / multScoreTime;
			}
			panelPlay.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		}
		else if (multScoreEnable == true)
		{
			multScoreTime = 0.0F;
			multScoreBar.value = 0.0F;
			//reallocate el orden de las barras ya que cuando se apagan dejan espacios o no se muestran correctamente debajo de otras que si se muestran
			multScoreEnable = false;
			// Only active bars with a larger anchor y offset than the multiplier bar's are moved
			// down.
			bool n = nitroEnable && (nitroBar.GetComponent<UIAnchor>().relativeOffset.y > multScoreBar.GetComponent<UIAnchor>().relativeOffset.y);
			bool m = magnetEnable && (magnetBar.GetComponent<UIAnchor>().relativeOffset.y > multScoreBar.GetComponent<UIAnchor>().relativeOffset.y);
			if (n && m)
			{
				if (nitroBar.GetComponent<UIAnchor>().relativeOffset.y < magnetBar.GetComponent<UIAnchor>().relativeOffset.y)
				{
					RellocateBar(ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon, ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon);
					RellocateBar(ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon, ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon);
					HideItemBar(multScoreBar.transform, multScoreIcon);
				}
				else
				{
					RellocateBar(ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon, ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon);
					RellocateBar(ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon, ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon);
					HideItemBar(multScoreBar.transform, multScoreIcon);
				}
			}
			else if (n)
			{
				RellocateBar(ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon, ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon);
				HideItemBar(multScoreBar.transform, multScoreIcon);
			}
			else if (m)
			{
				RellocateBar(ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon, ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon);
				HideItemBar(multScoreBar.transform, multScoreIcon);
			}
			else
			{
				HideItemBar(multScoreBar.transform, multScoreIcon);
			}
			
			panelPlay.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Moves a power-up's display into the ending power-up's slot. The bar value, colours and icon
	/// are copied into the ending slot's widgets, then all four references are swapped. The staying
	/// power-up then points at the ending slot, and the ending power-up points at the slot just
	/// vacated.
	/// </summary>
	private void RellocateBar(ref UISlider barStaying, ref UISprite backStaying, ref UISprite foreStaying, ref UISprite iconStaying, ref UISlider barEnding, ref UISprite backEnding, ref UISprite foreEnding, ref UISprite iconEnding)
	{
		// The copy must happen before the swap; after the swap these names point at the other
		// slot.
		barEnding.value = barStaying.value;
		backEnding.color = backStaying.color;
		foreEnding.color = foreStaying.color;
		iconEnding.spriteName = iconStaying.spriteName;
		//
		var bar = barStaying;
		// Temporaries hold the staying references while both sets are exchanged.
		var back = backStaying;
		var fore = foreStaying;
		var icon = iconStaying;
		barStaying = barEnding;
		backStaying = backEnding;
		foreStaying = foreEnding;
		iconStaying = iconEnding;
		barEnding = bar;
		backEnding = back;
		foreEnding = fore;
		iconEnding = icon;
	}
	
	/// <summary>
	/// Does nothing if the icon is already enabled, which makes repeated calls cheap; otherwise it
	/// enables the sprite on every direct child of the bar and then the icon.
	/// </summary>
	private void ShowItemBar(Transform item, UISprite itemIcon)
	{
		if (itemIcon.enabled == false)
		{
			//show the 'item bar' background and foreground
			foreach (Transform child in item.transform)
			{
				// Each direct child of an item bar must carry a UISprite, because the component is
				// dereferenced without a check.
				child.gameObject.GetComponent<UISprite>().enabled = true;
			}
			itemIcon.enabled = true;
		}
	}
	
	/// <summary>
	/// Mirror of ShowItemBar: it disables the sprites and the icon only if the icon is currently
	/// enabled.
	/// </summary>
	private void HideItemBar(Transform item, UISprite itemIcon)
	{
		if (itemIcon.enabled == true)
		{
			//hide the 'item bar' background and foreground
			foreach (Transform child in item.transform)
			{
				child.gameObject.GetComponent<UISprite>().enabled = false;
			}
			itemIcon.enabled = false;
		}
	}
	
	/// <summary>
	/// Both sound buttons must have children named "ON" and "OFF", because Transform.Find results
	/// are dereferenced directly. The saved sound flag shows one child and hides the other on both
	/// buttons.
	/// </summary>
	public void UpdateSoundBtt()
	{
		GameObject soundBttMMOn = soundBttMM.transform.Find("ON").gameObject;
		GameObject soundBttMMOff = soundBttMM.transform.Find("OFF").gameObject;
		if (GameData.LoadSound() == true)
		{
			soundBttMMOn.SetActive(true);
			soundBttMMOff.SetActive(false);
		}
		else
		{
			soundBttMMOn.SetActive(false);
			soundBttMMOff.SetActive(true);
		}
		GameObject soundBttGPOn = soundBttGP.transform.Find("ON").gameObject;
		GameObject soundBttGPOff = soundBttGP.transform.Find("OFF").gameObject;
		if (GameData.LoadSound() == true)
		{
			soundBttGPOn.SetActive(true);
			soundBttGPOff.SetActive(false);
		}
		else
		{
			soundBttGPOn.SetActive(false);
			soundBttGPOff.SetActive(true);
		}
	}
	
	/// <summary>
	/// Flips the saved sound flag, writes it to disk at once, and then refreshes both buttons.
	/// </summary>
	public void SwitchSound()
	{
		GameData.SaveSound(!GameData.LoadSound());
		GameData.SaveToDisk();
		UpdateSoundBtt();
	}
	
	/// <summary>
	/// A countdown already showing is aborted first, so its sound and hide timer do not overlap the
	/// new one.
	/// </summary>
	public void EnableCountDown()
	{
		if (IsCountDownEnabled())
		{
			AbortCountDown();
		}
		SoundManager.Instance.Play("CountDown");
		countDownAnim.SetActive(true);
		// Started by name so AbortCountDown can stop it with StopCoroutine(string), which only
		// stops coroutines started with a string.
		StartCoroutine("DisableCountDown");
	}
	
	/// <summary>
	/// Hides the countdown animation 4 seconds after it starts, unless it is aborted earlier.
	/// </summary>
	public IEnumerator DisableCountDown()
	{
		yield return new WaitForSeconds(4);
		countDownAnim.SetActive(false);
	}
	
	/// <summary>
	/// Stops the countdown sound, its hide timer and its animation together.
	/// </summary>
	public void AbortCountDown()
	{
		SoundManager.Instance.Stop("CountDown");
		StopCoroutine("DisableCountDown");
		countDownAnim.SetActive(false);
	}
	
	/// <summary>
	/// The countdown counts as running while its animation object is active in the hierarchy.
	/// </summary>
	public bool IsCountDownEnabled()
	{
		return countDownAnim.activeInHierarchy;
	}
	
	/// <summary>
	/// Plays the "Go" sound and shows its animation for 2 seconds; unlike the countdown it is not
	/// started by name, so it cannot be aborted the same way.
	/// </summary>
	public void EnableGo()
	{
		SoundManager.Instance.Play("Go");
		goAnim.SetActive(true);
		StartCoroutine(DisableGo());
	}
	
	/// <summary>
	/// Hides the "Go" animation after 2 seconds.
	/// </summary>
	public IEnumerator DisableGo()
	{
		yield return new WaitForSeconds(2);
		goAnim.SetActive(false);
	}
	
	/// <summary>
	/// Shows the x2 label in white and starts the blink timer that UpdateScoreX2 checks.
	/// </summary>
	public void ShowScoreX2()
	{
		x2score.gameObject.SetActive(true);
		x2score.color = Color.white;
		x2ColorTime = Time.time;
	}
	
	/// <summary>
	/// While the label is active it alternates between white and yellow every frame in which more
	/// than 0.2 seconds have passed, so it blinks roughly five times a second.
	/// </summary>
	public void UpdateScoreX2()
	{
		if (x2score.gameObject.activeSelf && (Time.time - x2ColorTime) > 0.2F)
		{
			if (x2score.color == Color.white)
			{
				x2score.color = Color.yellow;
			}
			else
			{
				x2score.color = Color.white;
			}
			x2ColorTime = Time.time;
		}
	}
	
	/// <summary>
	/// Hides the x2 label; UpdateScoreX2 then stops blinking it.
	/// </summary>
	public void HideScoreX2()
	{
		x2score.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A saved badge number above 0 shows the badge and its count; 0 or less hides both.
	/// </summary>
	public void SetBadge()
	{
		if (GameData.LoadBadgeNumber() > 0)
		{
			badgeSprite.SetActive(true);
			badgeLabel.SetActive(true);
			badgeLabel.GetComponent<UILabel>().text = GameData.LoadBadgeNumber().ToString();
		}
		else
		{
			badgeSprite.SetActive(false);
			badgeLabel.SetActive(false);
		}
	}
}

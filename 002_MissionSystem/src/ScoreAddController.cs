/*
 * Shows floating score text and currency pickup popups during gameplay, one at a time. The texts
 * of textAddLabel and currencyAmount act as busy flags: non-empty means that popup is showing or
 * waiting. The tweener-finished callbacks chain the popups. When text finishes, a waiting currency
 * popup starts first, otherwise the queued text does. When currency finishes, the queued text
 * starts. Subscriptions made in Start are removed in OnDestroy, and activating the "Gameplay"
 * panel clears all state.
 */
using UnityEngine;
using Purchases;
using System.Collections.Generic;
using System;
using CustomExtensions;

public class ScoreAddController : MonoBehaviour {
  [SerializeField] private UILabel textAddLabel;
  [SerializeField] private Color32 scoreAddColor;
  [SerializeField] private Color32 coinsAddColor;

  [Space(10), SerializeField] private GameObject currencyAdd;
  [SerializeField] private UISprite currencySprite;
  [SerializeField] private UILabel currencyAmount;

  [Space(10), SerializeField] private CurrencySprite[] currencySprites;

  [SerializeField] private GameplayPanelAnimationController animationController;
  /// <summary>
  /// Built in Start from currencySprites. A repeated itemType makes Dictionary.Add throw.
  /// </summary>
  private Dictionary<CurrencyType, string> currencySpriteDictionary;

  private string nextTextAdd = string.Empty;

  private void Start() {
    currencySpriteDictionary = new Dictionary<CurrencyType, string>();
    for (int i = 0; i < currencySprites.Length; i++) {
      currencySpriteDictionary.Add(currencySprites[i].itemType, currencySprites[i].iconName);
    }

    currencyAdd.SetActive(false);
    animationController.AddOnScoreAddTweenerFinishedEvent(new EventDelegate(onTextAddTweenerFinished));

    BossRewardItem.OnBossRewardPicked += showBossReward;
    GUIManager.OnPanelActivation += onPanelActivation;
    Controller.OnPlayerGotCoinsFromCop += onPlayerGotCoinsFromCop;
    GameAttribute.OnPlayerScores += onPlayerScores;
    Controller.OnPlayerGotItem += onPlayerGotCoins;
  }

  private void OnDestroy() {
    BossRewardItem.OnBossRewardPicked -= showBossReward;
    GUIManager.OnPanelActivation -= onPanelActivation;
    Controller.OnPlayerGotCoinsFromCop -= onPlayerGotCoinsFromCop;
    GameAttribute.OnPlayerScores -= onPlayerScores;
    Controller.OnPlayerGotItem -= onPlayerGotCoins;
  }

  private void onPanelActivation(string panelId) {
    // Clearing both texts and the queue here means a new gameplay session starts with no popup
    // counted as busy.
    if (panelId == "Gameplay") {
      textAddLabel.gameObject.SetActive(false);
      textAddLabel.text = string.Empty;
      currencyAmount.text = string.Empty;
      nextTextAdd = string.Empty;
      currencySprite.spriteName = string.Empty;
    }
  }

  private void showBossReward(BossReward reward) {
    // Throws if reward.Currency has no entry in currencySprites. If text is playing, the reward
    // waits for onTextAddTweenerFinished, as coins do.
    currencySprite.spriteName = currencySpriteDictionary[reward.Currency];
    currencyAmount.text = "x" + reward.Amount.FormatNumberWithDots();
    if (string.IsNullOrEmpty(textAddLabel.text)) {
      currencyAdd.SetActive(true);
      animationController.EnableCurrencyAddAnimations();
    }
  }

  /// <summary>
  /// Only hides the popup. currencyAmount.text stays non-empty, so textAdd keeps queuing until it
  /// is cleared elsewhere.
  /// </summary>
  public void OnBossRewardTweenerFinished() {
    currencyAdd.SetActive(false);
  }

  private void onPlayerGotMysterySafe(Item item = null) {
    textAdd("MYSTERY SAFE");
  }

  private void onPlayerScores(string scoreSource, float score) {
    // The cast truncates toward zero, so a score of 12.9 shows as 12 after the source prefix.
    textAdd(scoreSource + ((int)score).FormatNumberWithDots());
  }

  private void onPlayerGotCoinsFromCop(int coinAmount) {
    coinsAdd(coinAmount);
  }

  private void onPlayerGotCoins(Item item = null) {
    // Only vertical coin items count. A coin of value 5 with a multiplier of 2 shows "x10".
    if (item != null && item.itemType == Item.TypeItem.Vertical_Coins) {
      VerticalCoins coin = item as VerticalCoins;
      coinsAdd(GameController.Instance.CurrenCoinMultiplier * coin.Value);
    }
  }

  /// <summary>
  /// Clearing the text frees the busy flag. A waiting currency popup takes priority over queued
  /// text, which then waits for onCurrencyAddTweenerFinished. Outside the Gameplay panel nothing
  /// starts, but the queued data stays.
  /// </summary>
  private void onTextAddTweenerFinished() {
    textAddLabel.gameObject.gameObject.SetActive(false);
    textAddLabel.text = string.Empty;
    if (Singleton<GUIManager>.Instance.IsPanelActive("Gameplay")) {
      if (!string.IsNullOrEmpty(currencyAmount.text)) {
        currencyAdd.SetActive(true);
        animationController.EnableCurrencyAddAnimations();
      }
      else if (!string.IsNullOrEmpty(nextTextAdd)) {
        textAdd(nextTextAdd);
        nextTextAdd = string.Empty;
      }
    }
  }

  public void onCurrencyAddTweenerFinished() {
    currencyAdd.SetActive(false);
    currencyAmount.text = string.Empty;
    // Queued text starts only while the Gameplay panel is active. Otherwise it stays in
    // nextTextAdd until the panel activation clears it.
    if (Singleton<GUIManager>.Instance.IsPanelActive("Gameplay") && !string.IsNullOrEmpty(nextTextAdd)) {
      textAdd(nextTextAdd);
      nextTextAdd = string.Empty;
    }
  }

  public void textAdd(string text) {
    // Only one text is held: a second call while busy overwrites the first queued text.
    if (!string.IsNullOrEmpty(textAddLabel.text) || !string.IsNullOrEmpty(currencyAmount.text)) {
      nextTextAdd = text;
    }
    else {
      textAddLabel.gameObject.SetActive(true);
      textAddLabel.text = text;
      animationController.EnableScoreAddAnimations();
    }
  }

  private void coinsAdd(int amount) {
    // A new pickup while a currency popup is already set overwrites its sprite and amount instead
    // of queuing. If text is showing, the popup waits for onTextAddTweenerFinished.
    currencySprite.spriteName = currencySpriteDictionary[CurrencyType.Coin];
    currencyAmount.text = "x" + amount.FormatNumberWithDots();
    if (string.IsNullOrEmpty(textAddLabel.text)) {
      currencyAdd.SetActive(true);
      animationController.EnableCurrencyAddAnimations();
    }
  }

  /// <summary>
  /// Inspector entry pairing a currency with the sprite name shown for it.
  /// </summary>
  [Serializable]
  public class CurrencySprite {
    public CurrencyType itemType;
    [Sprite] public string iconName;
  }
}

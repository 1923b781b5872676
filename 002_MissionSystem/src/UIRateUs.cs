/*
 * Opens the store page so the player can rate the app. On start, when the network is reachable,
 * looks up the app by bundle id and stores the returned track id in appID.
 */
using UnityEngine;
using NiceJson;
using System.Collections;
using System;
using AlleTro;

public class UIRateUs : MonoBehaviour {
	static int appID = 0;

	public static void Rate() {
		Bridge.openUrl("https://play.google.com/store/apps/details?id=" + AppEventHandlerData.Instance.BundleId);
	}

  private void Start() {
    if (Application.internetReachability != NetworkReachability.NotReachable) {
      StartCoroutine(getAppInfo());
    }
  }

  /// <summary>
  /// Any failure, such as bad response text, no results, an empty results array or an unreadable
  /// trackId, is caught and logged only in debug builds. appID then keeps its previous value.
  /// </summary>
  private IEnumerator getAppInfo() {
    WWW www = new WWW("http://itunes.apple.com/lookup?bundleId=" + AppEventHandlerData.Instance.BundleId);
    yield return www;
    try {
      var check = JsonNode.ParseJsonString(www.text).ContainsKey("results");
      Debug.Log("Json: " + www.text + " " + check);
      var data = JsonNode.ParseJsonString(www.text);
      Debug.Log("trackID: " + data["results"][0]["trackId"].ToJsonPrettyPrintString());
      appID = (int)data["results"][0]["trackId"];
      Debug.Log(appID);
    }
    catch(Exception e) {
      if (Debug.isDebugBuild) {
        Debug.LogError(e.Message);
      }
    }
  }
}

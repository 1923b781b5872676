/*
 * Configures a named spreadsheet instance and passes its rows to a callback. It picks the local
 * source by comparing a version stored in PlayerPrefs with the app's bundle version. Local data,
 * when present, is delivered at once, and the online request is started on every call.
 */
using AlleTro;
using NiceJson;
using UnityEngine;

public static class GSLoader
{
	private static readonly string PlayerPrefsId = "SpreadsheetLastVersion";

	public static void LoadSpreadsheet(GoogleSpreadSheetsInfo spreadsheetInfo, string instanceName,
		string worksheetName, GoogleSpreadsheet.CallBack callBack)
	{
		GoogleSpreadsheet spreadsheet = GoogleSpreadsheet.GetInstance(instanceName);
		spreadsheet.webServiceUrl = spreadsheetInfo.WebServiceUrl;
		spreadsheet.spreadsheetId = spreadsheetInfo.SpreadsheetId;
		spreadsheet.worksheetName = worksheetName;
		spreadsheet.cache = true;

		// Out of date whenever the stored string differs from the bundle version, as on a first
		// run when nothing has been stored yet.
		bool isOutOfDate = isSpreadsheedOutOfDate();
		JsonArray data = isOutOfDate ? spreadsheet.GetResourcesData() : spreadsheet.GetOfflineData();
		// Each call keeps its own callback for the online answer, so loaders started together each
		// get their own data.
		GoogleSpreadsheet.CallBack dataReceivedCallBack = data == null ? callBack : null;

		if (data != null && callBack != null)
		{
			callBack(data);
		}

		// When up to date, the online answer goes straight to the caller's callback if there was
		// no local data, otherwise to null. When out of date, the wrapper always runs and also
		// records the version.
		spreadsheet.GetOnlineData(isOutOfDate ? rows => onDataReceived(rows, dataReceivedCallBack) : dataReceivedCallBack);
	}

	private static bool isSpreadsheedOutOfDate()
	{
		return PlayerPrefs.GetString(PlayerPrefsId, string.Empty) != AppEventHandlerData.Instance.BundleVersion;
	}

	private static void onDataReceived(JsonArray data, GoogleSpreadsheet.CallBack dataReceivedCallBack)
	{
		// The version is written only after an online answer arrives, so a request that never
		// answers leaves the next launch out of date too.
		PlayerPrefs.SetString("SpreadsheetLastVersion", AppEventHandlerData.Instance.BundleVersion);

		if (dataReceivedCallBack != null)
		{
			dataReceivedCallBack(data);
		}
	}
}

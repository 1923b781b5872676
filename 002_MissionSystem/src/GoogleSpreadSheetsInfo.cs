/*
 * Asset holding the web service URL and spreadsheet ID that GSLoader applies for each load.
 */
using UnityEngine;

[CreateAssetMenu]
public class GoogleSpreadSheetsInfo : ScriptableObject
{
	public string WebServiceUrl;
	public string SpreadsheetId;
}

// Small replacement for the AlleTro library's spreadsheet loader. A worksheet is a JSON array of
// rows. The bundled copy is the TextAsset Resources/Sheets/{spreadsheetId}/{worksheet}; the
// online one comes from the sheet web service at webServiceUrl, asked with
// ?id={spreadsheetId}&sheet={worksheet} (or ?id= alone for every worksheet and the version), and
// the last online answer is cached under persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace AlleTro
{
    public class GoogleSpreadsheet : MonoBehaviour
    {
        public delegate void CallBack(NiceJson.JsonArray data);

        /// <summary>Every worksheet of a spreadsheet, by name, and the spreadsheet's version.</summary>
        public class Data
        {
            public Dictionary<string, GSSNiceJson.JsonNode> sheets = new Dictionary<string, GSSNiceJson.JsonNode>();
            public string version;
        }

        private static readonly Dictionary<string, GoogleSpreadsheet> instances = new Dictionary<string, GoogleSpreadsheet>();

        public string instanceName;
        public string webServiceUrl;
        public string spreadsheetId;
        public string worksheetName;
        public bool cache;

        private void Awake()
        {
            if (!string.IsNullOrEmpty(instanceName)) instances[instanceName] = this;
        }

        /// <summary>The spreadsheet registered under the name, made on first use.</summary>
        public static GoogleSpreadsheet GetInstance(string instanceName)
        {
            if (instances.TryGetValue(instanceName, out GoogleSpreadsheet found) && found != null) return found;
            var made = new GameObject(instanceName).AddComponent<GoogleSpreadsheet>();
            made.instanceName = instanceName;
            return instances[instanceName] = made;
        }

        private static NiceJson.JsonArray parse(string text) => text == null ? null : (NiceJson.JsonArray)NiceJson.JsonNode.ParseJsonString(text);

        private string cacheFile => Path.Combine(Application.persistentDataPath, "Spreadsheets", spreadsheetId, worksheetName + ".json");

        /// <summary>The bundled copy of the worksheet; null when none ships.</summary>
        public NiceJson.JsonArray GetResourcesData(string worksheet = null) =>
            parse(Resources.Load<TextAsset>("Sheets/" + spreadsheetId + "/" + (worksheet ?? worksheetName))?.text);

        /// <summary>The copy the last online answer left; null when there is none.</summary>
        public NiceJson.JsonArray GetOfflineData() => File.Exists(cacheFile) ? parse(File.ReadAllText(cacheFile)) : null;

        /// <summary>Asks the web service for the worksheet; a failed request is logged and calls nothing.</summary>
        public void GetOnlineData(CallBack callBack)
        {
            string file = cacheFile;
            StartCoroutine(request("&sheet=" + Uri.EscapeDataString(worksheetName), text =>
            {
                NiceJson.JsonArray rows = parse(text);
                if (cache)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, text);
                }
                callBack?.Invoke(rows);
            }, null));
        }

        /// <summary>Asks the web service for every worksheet of the spreadsheet and its version.</summary>
        public void GetData(Action<Data> callBack, Action<string> onError)
        {
            StartCoroutine(request(string.Empty, text =>
            {
                using JsonDocument json = JsonDocument.Parse(text);
                var data = new Data { version = json.RootElement.GetProperty("version").GetString() };
                foreach (JsonProperty sheet in json.RootElement.GetProperty("sheets").EnumerateObject())
                    data.sheets[sheet.Name] = GSSNiceJson.JsonNode.ParseJsonString(sheet.Value.GetRawText());
                callBack(data);
            }, onError));
        }

        private IEnumerator request(string query, Action<string> onAnswer, Action<string> onError)
        {
            var www = new WWW(webServiceUrl + "?id=" + Uri.EscapeDataString(spreadsheetId) + query);
            yield return www;
            if (www.error == null) onAnswer(www.text);
            else if (onError != null) onError(www.error);
            else Debug.LogError("Spreadsheet " + instanceName + ": " + www.error);
        }
    }
}

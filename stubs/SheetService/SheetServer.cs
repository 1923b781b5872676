// Stand-in for the sheet web service the game reads its spreadsheets from. It serves a folder
// holding one folder per spreadsheet id, with one {worksheet}.json file (an array of rows) per
// worksheet and an optional version.txt:
//   GET {prefix}?id={spreadsheetId}&sheet={worksheet}  -> the worksheet's rows
//   GET {prefix}?id={spreadsheetId}                    -> {"version": ..., "sheets": {name: rows, ...}}
// Any other path answers the file of that name in the folder: /lookup answers lookup.json (the
// app store's lookup, which the engine stand-in's WWW sends here).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public sealed class SheetServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string folder;

    /// <summary>Starts serving the folder at the prefix, such as "http://127.0.0.1:8765/".</summary>
    public SheetServer(string folder, string prefix)
    {
        this.folder = folder;
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(serve);
    }

    private async Task serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string path = context.Request.Url.AbsolutePath.Trim('/');
            string body = path.Length > 0 ? file(path) : answer(context.Request.QueryString["id"], context.Request.QueryString["sheet"]);
            context.Response.StatusCode = body == null ? 404 : 200;
            context.Response.ContentType = "application/json";
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "{\"error\": \"not found\"}");
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    private string file(string name)
    {
        string path = Path.Combine(folder, name + ".json");
        return name.Contains("..") || !File.Exists(path) ? null : File.ReadAllText(path);
    }

    private string answer(string id, string sheet)
    {
        if (string.IsNullOrEmpty(id) || id.Contains("..") || sheet?.Contains("..") == true) return null;
        string spreadsheet = Path.Combine(folder, id);
        if (!Directory.Exists(spreadsheet)) return null;
        if (sheet != null)
        {
            string file = Path.Combine(spreadsheet, sheet + ".json");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }
        string versionFile = Path.Combine(spreadsheet, "version.txt");
        string version = File.Exists(versionFile) ? File.ReadAllText(versionFile).Trim() : string.Empty;
        var sheets = Directory.GetFiles(spreadsheet, "*.json").OrderBy(f => f, StringComparer.Ordinal)
            .Select(f => System.Text.Json.JsonSerializer.Serialize(Path.GetFileNameWithoutExtension(f)) + ": " + File.ReadAllText(f));
        return "{\"version\": " + System.Text.Json.JsonSerializer.Serialize(version) + ", \"sheets\": {" + string.Join(", ", sheets) + "}}";
    }

    public void Dispose() => listener.Close();
}

// Stand-in for the Unity engine: WWW, an HTTP GET that a coroutine can wait for, and textures and
// audio clips, which hold nothing.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<string> request;

        /// <summary>
        /// The machine has no way out, so a request to any host but this machine goes to the one the
        /// UNITY_WWW_HOST setting names (host:port, by default the web service stand-in's 127.0.0.1:8765);
        /// when the setting is given, requests to this machine go there too.
        /// </summary>
        public WWW(string url)
        {
            var uri = new UriBuilder(url);
            string setting = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
            if (setting != null || !uri.Uri.IsLoopback)
            {
                string[] host = (setting ?? "127.0.0.1:8765").Split(':');
                uri.Host = host[0];
                uri.Port = host.Length > 1 ? int.Parse(host[1]) : 80;
            }
            request = client.GetStringAsync(uri.Uri);
        }

        public bool isDone => request.IsCompleted;

        /// <summary>The answer's text; empty until done or after an error.</summary>
        public string text => request.IsCompletedSuccessfully ? request.Result : string.Empty;

        public string error => request.IsFaulted ? request.Exception.GetBaseException().Message : null;

        public void Dispose() { }
    }

    public class Texture : Object { }

    public class AudioClip : Object { }

    public class Texture2D : Texture { }
}

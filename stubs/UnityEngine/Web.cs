// Stand-in for the Unity engine: WWW, an HTTP GET that a coroutine can wait for, and textures,
// which hold nothing.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<string> request;

        public WWW(string url)
        {
            request = client.GetStringAsync(url);
        }

        public bool isDone => request.IsCompleted;

        /// <summary>The answer's text; empty until done or after an error.</summary>
        public string text => request.IsCompletedSuccessfully ? request.Result : string.Empty;

        public string error => request.IsFaulted ? request.Exception.GetBaseException().Message : null;

        public void Dispose() { }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }
}

// Stand-in for the engine's WWW: a real HTTP GET (or a file:// read), done when it is made, so
// that a coroutine that yields it resumes on the next frame with the answer.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        byte[] _bytes = new byte[0];

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://", StringComparison.Ordinal))
                {
                    _bytes = File.ReadAllBytes(url.Substring("file://".Length));
                    return;
                }
                using (HttpResponseMessage response = _client.GetAsync(url).GetAwaiter().GetResult())
                {
                    _bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(_bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(_bytes);
                return t;
            }
        }

        /// <summary>
        /// Empty here; Unity's Dispose releases the underlying request.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

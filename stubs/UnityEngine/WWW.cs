// Stand-in for the engine's WWW: a real HTTP or HTTPS GET (or a file:// read), done when it is made,
// so that a coroutine that yields it resumes on the next frame with the answer.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient _client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = IsTrusted }) { Timeout = TimeSpan.FromSeconds(10) };

        // Not an engine API: certificates the device trusts beside the system's (the host adds the
        // server stand-in's).
        public static readonly X509Certificate2Collection TrustedCertificates = new X509Certificate2Collection();

        // The system's trust; else, for a certificate of the right name, a chain to one of the added
        // certificates.
        static bool IsTrusted(HttpRequestMessage request, X509Certificate2 certificate, X509Chain systemChain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None) return true;
            if (errors != SslPolicyErrors.RemoteCertificateChainErrors || TrustedCertificates.Count == 0) return false;
            using (X509Chain chain = new X509Chain())
            {
                chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                chain.ChainPolicy.CustomTrustStore.AddRange(TrustedCertificates);
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                return chain.Build(certificate);
            }
        }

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

        public void Dispose()
        {
        }
    }
}

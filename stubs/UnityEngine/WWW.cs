// Stand-in for the Unity engine: WWW (HTTP GET/POST and file:// reads on a background task) and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        readonly Task mTask;
        byte[] mBytes = new byte[0];
        string mError;
        AssetBundle mBundle;
        Texture2D mTexture;

        public string url { get; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            mTask = Task.Run(() => Fetch(url, postData, headers));
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(url.Substring(7));
                    if (File.Exists(path)) mBytes = await File.ReadAllBytesAsync(path);
                    else mError = "Couldn't open file " + path;
                    return;
                }
                using HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (request.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove("Content-Type");
                            request.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
                        }
                        else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using HttpResponseMessage response = await sClient.SendAsync(request);
                mBytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                mError = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        public bool isDone { get { return mTask.IsCompleted; } }
        /// <summary>
        /// Jumps straight from 0 to 1 when the task ends; Unity reports the fraction downloaded so
        /// far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { Wait(); return mError; } }
        public byte[] bytes { get { Wait(); return mBytes; } }
        public string text
        {
            get
            {
                Wait();
                using StreamReader reader = new StreamReader(new MemoryStream(mBytes), Encoding.UTF8, true);
                return reader.ReadToEnd();
            }
        }
        public AssetBundle assetBundle
        {
            get
            {
                Wait();
                string name = Path.GetFileNameWithoutExtension(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url);
                if (mBundle == null && mError == null) mBundle = new AssetBundle(name, mBytes);
                // A texture or sound whose art isn't in this repository loads as a blank placeholder.
                if (mBundle == null && url.StartsWith("file:") && ArtTypes.TryGetValue(Path.GetExtension(name).ToLowerInvariant(), out Type art))
                    mBundle = new AssetBundle(name, Resources.Placeholder(art, Path.GetFileNameWithoutExtension(name)));
                return mBundle;
            }
        }
        static readonly Dictionary<string, Type> ArtTypes = new Dictionary<string, Type>
        {
            { ".jpg", typeof(Texture2D) }, { ".png", typeof(Texture2D) }, { ".tga", typeof(Texture2D) },
            { ".mp3", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) }, { ".wav", typeof(AudioClip) },
        };

        public Texture2D texture
        {
            get
            {
                Wait();
                // The downloaded bytes are never decoded: every URL gives a blank Texture2D named
                // after the file, where Unity decodes a JPG or PNG download into the texture.
                return mTexture ??= new Texture2D { name = Path.GetFileNameWithoutExtension(url) };
            }
        }

        // Unity blocks on a property read before the download ends; so does this.
        void Wait()
        {
            if (!mTask.IsCompleted) mTask.Wait();
        }

        /// <summary>
        /// Does nothing, so a running fetch goes on; Unity's Dispose aborts the download and frees
        /// its data.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s)
        {
            Encoding e = Encoding.UTF8;
            if (s == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.!*'()".IndexOf(c) >= 0) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
        public static string UnEscapeURL(string s)
        {
            Encoding e = Encoding.UTF8;
            if (s == null) return null;
            List<byte> bytes = new List<byte>();
            StringBuilder run = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
                {
                    bytes.AddRange(e.GetBytes(run.ToString()));
                    run.Clear();
                    bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else run.Append(c == '+' ? ' ' : c);
            }
            bytes.AddRange(e.GetBytes(run.ToString()));
            return e.GetString(bytes.ToArray());
        }
    }

    public class WWWForm
    {
        readonly StringBuilder mBody = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (mBody.Length > 0) mBody.Append('&');
            mBody.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data { get { return Encoding.UTF8.GetBytes(mBody.ToString()); } }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }
}

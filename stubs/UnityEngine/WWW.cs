// Engine stand-in (UnityEngine.WWW): fetches file:// from disk and http(s):// for real (HttpClient, background task).
// Host.HostRedirects replaces the scheme and authority of a redirected host. A waiting coroutine or a read of
// isDone waits (up to 10 s) for the fetch, so runs repeat frame for frame.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data = new byte[0];
        string err;
        Texture2D tex;

        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            string target = Redirect(url);
            task = Task.Run(async () =>
            {
                try
                {
                    if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                        data = File.ReadAllBytes(Uri.UnescapeDataString(target.Substring(7)));
                    else if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    {
                        using HttpResponseMessage r = await client.GetAsync(target);
                        data = await r.Content.ReadAsByteArrayAsync();
                        if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                    else data = File.ReadAllBytes(target);
                }
                catch (Exception e)
                {
                    err = e is HttpRequestException || e is TaskCanceledException ? "Cannot connect to destination host" : e.Message;
                }
            });
        }

        static string Redirect(string url)
        {
            int start = url.IndexOf("://", StringComparison.Ordinal);
            if (start < 0 || Host.HostRedirects == null) return url;
            int end = url.IndexOfAny(new[] { '/', '?' }, start + 3);
            string authority = end < 0 ? url.Substring(start + 3) : url.Substring(start + 3, end - start - 3);
            string hostName = authority.Split(':')[0];
            if (!Host.HostRedirects.TryGetValue(hostName, out string to) && !Host.HostRedirects.TryGetValue(authority, out to)) return url;
            return to.TrimEnd('/') + (end < 0 ? "" : url.Substring(end));
        }

        public bool isDone { get { task.Wait(TimeSpan.FromSeconds(10)); return task.IsCompleted; } }
        public string error { get { return isDone ? err : null; } }
        public byte[] bytes => isDone ? data : new byte[0];
        public string text => isDone ? Encoding.UTF8.GetString(data) : "";
        public Texture2D texture
        {
            get
            {
                // The first texture is kept and returned on every later read, whereas Unity's WWW
                // allocates a new Texture2D on each read of texture.
                if (tex != null) return tex;
                tex = new Texture2D(8, 8) { name = Path.GetFileName(url) };
                if (isDone && err == null) tex.LoadImage(data);
                return tex;
            }
        }

        // Reads width and height from a PNG or GIF header.
        internal static bool ImageSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return true;
            }
            if (d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            {
                width = d[6] | d[7] << 8;
                height = d[8] | d[9] << 8;
                return true;
            }
            return false;
        }
    }
}

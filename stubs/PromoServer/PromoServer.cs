// Stand-in for the cross-promotion server that src/AppPromoButton.cs calls (landelin.com and the
// two amazonaws API hosts), which can't be had here. An HttpListener on 127.0.0.1 at a free port
// answers each endpoint in the form the script parses, from its own small data: promo app ids by
// category, an orientation and an image each (blank GIFs it makes itself, served by the same
// server). It counts impressions and clicks. PointGameAt() maps the script's hosts to
// it through Host.HostRedirects, so no other address is ever contacted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public static class PromoServer
{
    public static int Impressions, Clicks;

    // The hosts in AppPromoButton's base URLs.
    static readonly string[] Hosts =
    {
        "landelin.com",
        "YOUR_ANDROID_API_ID.execute-api.ap-south-1.amazonaws.com",
        "YOUR_IOS_API_ID.execute-api.ap-south-1.amazonaws.com",
    };

    class App
    {
        public string Id, Category, Orientation, Image;
    }

    // Category "1" is the one the server gives the game; the banners show only GIFs.
    static readonly App[] Apps =
    {
        new App { Id = "com.promo.stuntbike", Category = "1", Orientation = "Landscape", Image = "gif" },
        new App { Id = "com.promo.truckrace", Category = "1", Orientation = "Landscape", Image = "gif" },
        new App { Id = "com.promo.hillclimb", Category = "1", Orientation = "Portrait", Image = "gif" },
    };

    static readonly object gate = new object();
    static readonly HashSet<string> installed = new HashSet<string>(); // "DeviceID/AppID" registered
    static HttpListener listener;
    static string baseUrl;

    // Starts once; returns "http://127.0.0.1:PORT".
    public static string Start()
    {
        lock (gate)
        {
            if (listener != null)
                return baseUrl;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(baseUrl + "/");
            listener.Start();
            HttpListener l = listener;
            new Thread(() => Serve(l)) { IsBackground = true }.Start();
            return baseUrl;
        }
    }

    public static void Stop()
    {
        lock (gate)
        {
            if (listener == null)
                return;
            listener.Close();
            listener = null;
            baseUrl = null;
        }
    }

    public static void PointGameAt()
    {
        string url = Start();
        foreach (string host in Hosts)
            Host.HostRedirects[host] = url;
    }

    static void Serve(HttpListener l)
    {
        while (true)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = l.GetContext();
            }
            catch (Exception)
            {
                return; // stopped
            }
            try
            {
                Answer(ctx.Request, ctx.Response);
            }
            catch (Exception)
            {
                // the caller went away
            }
            finally
            {
                ctx.Response.Close();
            }
        }
    }

    static void Answer(HttpListenerRequest req, HttpListenerResponse res)
    {
        string path = req.Url.AbsolutePath;
        string name = path.Substring(path.LastIndexOf('/') + 1);
        string server = req.Url.GetLeftPart(UriPartial.Authority);
        // The script sends dots as "_DOT_".
        Func<string, string> arg = key => (req.QueryString[key] ?? "").Replace("_DOT_", ".");
        App app = Apps.FirstOrDefault(a => a.Id == arg("PromoAppID"));

        if (path.StartsWith("/images/"))
        {
            App pic = Apps.FirstOrDefault(a => name == a.Id + "." + a.Image);
            if (pic == null)
            {
                res.StatusCode = 404;
                return;
            }
            bool wide = pic.Orientation == "Landscape";
            int w = wide ? 120 : 80, h = wide ? 80 : 120;
            Send(res, Gif(w, h), "image/gif");
            return;
        }

        switch (name)
        {
            case "registernewappid":
            case "getisadenabledfromappid":
            case "appiddeviceidconversioncount":
                Text(res, "1");
                return;
            case "registerappiddeviceid":
                lock (installed)
                    installed.Add(arg("DeviceID") + "/" + arg("AppID"));
                Text(res, "1");
                return;
            case "getcategoryidfromourappid":
                Text(res, "\"1\"");
                return;
            case "getallappidsfromdeviceid":
                // The category's apps, less those registered on this device.
                string[] ids;
                lock (installed)
                    ids = Apps.Where(a => a.Category == arg("CategoryID") && !installed.Contains(arg("DeviceID") + "/" + a.Id))
                        .Select(a => "\"" + a.Id + "\"").ToArray();
                Text(res, "[" + string.Join(",", ids) + "]");
                return;
            case "getorientationfromappid":
                if (app == null)
                    break;
                Text(res, "\"" + app.Orientation + "\"");
                return;
            case "getimagefromappid":
                if (app == null)
                    break;
                Text(res, "\"" + server + "/images/" + app.Id + "." + app.Image + "\"");
                return;
            case "appidimpressioncount":
                Interlocked.Increment(ref Impressions);
                Text(res, "1");
                return;
            case "appidclickcount":
                Interlocked.Increment(ref Clicks);
                Text(res, "1");
                return;
        }
        res.StatusCode = 404;
    }

    static void Text(HttpListenerResponse res, string body)
    {
        Send(res, Encoding.UTF8.GetBytes(body), "application/json");
    }

    static void Send(HttpListenerResponse res, byte[] body, string type)
    {
        res.ContentType = type;
        res.ContentLength64 = body.Length;
        res.OutputStream.Write(body, 0, body.Length);
    }

    // A white GIF of w x h. The LZW data is a clear code before every two pixels, so the codes
    // stay 3 bits wide and the table never grows.
    static byte[] Gif(int w, int h)
    {
        List<byte> g = new List<byte>();
        g.AddRange(Encoding.ASCII.GetBytes("GIF89a"));
        g.AddRange(new byte[] { (byte)w, (byte)(w >> 8), (byte)h, (byte)(h >> 8), 0x80, 0, 0 });
        g.AddRange(new byte[] { 255, 255, 255, 0, 0, 0 }); // two colours: white, black
        g.AddRange(new byte[] { 0x2C, 0, 0, 0, 0, (byte)w, (byte)(w >> 8), (byte)h, (byte)(h >> 8), 0 });
        g.Add(2); // LZW minimum code size: clear = 4, end = 5

        List<byte> data = new List<byte>();
        int acc = 0, bits = 0;
        Action<int> code = c =>
        {
            acc |= c << bits;
            bits += 3;
            while (bits >= 8)
            {
                data.Add((byte)acc);
                acc >>= 8;
                bits -= 8;
            }
        };
        for (int p = 0; p < w * h; p++)
        {
            if (p % 2 == 0)
                code(4);
            code(0);
        }
        code(5);
        if (bits > 0)
            data.Add((byte)acc);

        for (int i = 0; i < data.Count; i += 255)
        {
            int n = Math.Min(255, data.Count - i);
            g.Add((byte)n);
            g.AddRange(data.GetRange(i, n));
        }
        g.Add(0);
        g.Add(0x3B);
        return g.ToArray();
    }
}

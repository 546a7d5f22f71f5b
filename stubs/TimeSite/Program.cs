// Stand-in for the public web sites the game asks for the time: the game reads only the Date
// header of their answer. This tiny local site answers every request (any path, any method) with
// 200, the current time in the Date header (RFC 1123, taken at each request) and a short body.
// Usage: TimeSite [URL]   (default http://127.0.0.1:8765/); serves until killed.
using System;
using System.Globalization;
using System.Net;
using System.Text;

static class Program
{
    static int Main(string[] args)
    {
        var url = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/";
        if (!url.EndsWith("/")) url += "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        try { listener.Start(); }
        catch (Exception e)
        {
            Console.Error.WriteLine("TimeSite cannot listen on " + url + ": " + e.Message);
            return 1;
        }
        Console.WriteLine("TimeSite listening on " + url);
        Console.Out.Flush();
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception e)
            {
                Console.Error.WriteLine("TimeSite: " + e.Message);
                continue;
            }
            try
            {
                var now = DateTime.UtcNow;
                var body = Encoding.UTF8.GetBytes("time " + now.ToString("r", CultureInfo.InvariantCulture) + "\n");
                var res = context.Response;
                res.StatusCode = 200;
                res.Headers["Date"] = now.ToString("r", CultureInfo.InvariantCulture);
                res.ContentType = "text/plain; charset=utf-8";
                res.ContentLength64 = body.Length;
                if (context.Request.HttpMethod != "HEAD") res.OutputStream.Write(body, 0, body.Length);
                res.Close();
            }
            catch (Exception e) { Console.Error.WriteLine("TimeSite: " + e.Message); }
        }
    }
}

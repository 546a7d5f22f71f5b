// The start: does the host's part only. It sets the data path to Assets/, loads scene 0 (the
// loading scene, which goes on by itself) and plays the commands read from standard input:
//   wait SECONDS | click PATH | hold PATH SECONDS | type PATH TEXT | toggle PATH | show | quit
// PATH is the names from a root object down, joined with '/'; "NAME#N" is the N-th active object of
// that name among its siblings.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Host.Boot(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "Assets"));
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit") break;
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string err = Play(line);
                if (err != null) Console.WriteLine("! " + err);
            }
            Host.Quit();
            return 0;
        }

        static float Seconds(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static string Play(string line)
        {
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            int last = rest.LastIndexOf(' ');
            switch (verb)
            {
                case "wait":
                    Host.Wait(Seconds(rest));
                    return null;
                case "click":
                    return Host.Click(rest);
                case "hold":
                    return last < 0 ? "hold PATH SECONDS" : Host.Hold(rest.Substring(0, last), Seconds(rest.Substring(last + 1)));
                case "type":
                    int cut = rest.IndexOf(' ');
                    return cut < 0 ? Host.Type(rest, "") : Host.Type(rest.Substring(0, cut), rest.Substring(cut + 1));
                case "toggle":
                    return Host.Toggle(rest);
                case "show":
                    Console.WriteLine("--- show");
                    foreach (var l in Host.Show()) Console.WriteLine(l);
                    return null;
                default:
                    return "unknown command: " + line;
            }
        }
    }
}

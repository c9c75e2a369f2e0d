// Stand-in for the phone: what Android does to start the app, deliver input and show its screens, as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Speech;
using Firebase.Messaging;

namespace DeviceHost
{
    public static class Phone
    {
        static readonly LineLog log = new LineLog(Console.Out);

        /// <summary>Every line the device has printed since it started.</summary>
        public static IReadOnlyList<string> Lines => log.Lines;

        public static Activity Main => Activity.Running.LastOrDefault();

        public static bool Finished => MainLooper.Crash != null || Main == null;

        /// <summary>Starts the activity marked MainLauncher in the app assembly, as Android does.</summary>
        public static void Start(string appAssembly = "GALLANEX.Droid")
        {
            Console.SetOut(log);
            // Fixes the culture to en-US on every thread, whereas a real Android device takes it
            // from the user's language settings.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US"); // the phone's language
            var launcher = Assembly.Load(appAssembly).GetTypes().Single(t => typeof(Activity).IsAssignableFrom(t)
                && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity.Launch(launcher);
        }

        /// <summary>Waits until the screen and the output have stayed the same for quietMs (at most maxMs).</summary>
        public static void Settle(int quietMs = 2500, int maxMs = 30000)
        {
            string last = null;
            int quiet = 0;
            for (int waited = 0; waited < maxMs && !Finished; waited += 200)
            {
                string now;
                try { now = MainLooper.Invoke(Screen.Show) + log.Lines.Count; }
                catch (Exception e) { now = e.Message; }
                quiet = now == last ? quiet + 200 : 0;
                if (quiet >= quietMs) return;
                last = now;
                Thread.Sleep(200);
            }
        }

        /// <summary>Runs one console command; returns what it shows, or null.</summary>
        public static string Run(string line)
        {
            var parts = line.Trim().Split(' ', 2);
            string verb = parts[0], rest = parts.Length > 1 ? parts[1] : "";
            string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int? Row(int i) => args.Length > i ? int.Parse(args[i]) : null;
            // As a person would, wait (up to 15 s) for the element the command names to be shown.
            for (int waited = 0; args.Length > 0 && verb is "click" or "tap" or "type" or "pick" or "toggle" && waited < 15000; waited += 200)
            {
                try { MainLooper.Invoke(() => Screen.Find(args[0], verb == "click" ? Row(1) : null)); break; }
                catch (InvalidOperationException) { Thread.Sleep(200); }
            }
            switch (verb)
            {
                case "": return null;
                case "show": return MainLooper.Invoke(Screen.Show);
                case "click": MainLooper.Invoke(() => Screen.Click(args[0], Row(1))); return null;
                case "tap": MainLooper.Invoke(() => Screen.Tap(args[0], int.Parse(args[1]))); return null;
                case "type": MainLooper.Invoke(() => Screen.Type(args[0], rest.Length > args[0].Length ? rest.Substring(args[0].Length + 1) : "")); return null;
                case "pick": MainLooper.Invoke(() => Screen.Pick(args[0], int.Parse(args[1]))); return null;
                case "toggle": MainLooper.Invoke(() => Screen.Toggle(args[0])); return null;
                case "back": MainLooper.Invoke(() => Main.OnBackPressed()); return null;
                case "sleep": MainLooper.Invoke(() => Main.PerformStop()); return null;
                case "resume": MainLooper.Invoke(() => Main.PerformRestart()); return null;
                case "say": Microphone.Say(rest); return null;
                case "say-cancel": Microphone.Cancel(); return null;
                case "push":
                    var msg = rest.Split('|', 2);
                    FirebaseMessagingService.Deliver(new RemoteMessage(new RemoteMessage.Notification(msg[0], msg.Length > 1 ? msg[1] : "")));
                    return null;
                default: throw new ArgumentException("unknown command " + verb);
            }
        }

        sealed class LineLog : TextWriter
        {
            readonly TextWriter inner;
            readonly StringBuilder partial = new StringBuilder();
            readonly List<string> lines = new List<string>();
            public LineLog(TextWriter inner) { this.inner = inner; }
            public override Encoding Encoding => Encoding.UTF8;
            public IReadOnlyList<string> Lines { get { lock (lines) return lines.ToList(); } }
            public override void Write(char value)
            {
                lock (lines)
                {
                    inner.Write(value);
                    if (value == '\n') { lines.Add(partial.ToString().TrimEnd('\r')); partial.Clear(); }
                    else partial.Append(value);
                }
            }
            public override void Write(string value) { foreach (var c in value ?? "") Write(c); }
            public override void Flush() => inner.Flush();
        }
    }
}

// Boots the stand-in server and the app on the stand-in phone once (SplashScreen -> MainActivity -> App),
// answers the onboarding, and lets the tests drive it with the Device's console commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.OS;
using DeviceHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GALLANEX.Tests
{
    static class DeviceFolder
    {
        [ModuleInitializer]
        internal static void Fresh() =>
            Environment.SetEnvironmentVariable("GALLANEX_DEVICE_DIR", Path.Combine(Path.GetTempPath(), "gallanex-tests-" + Guid.NewGuid().ToString("N")));
    }

    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture> { }

    public class PhoneFixture
    {
        /// <summary>What the phone printed from its start to the main menu.</summary>
        public readonly string Onboarding;

        public PhoneFixture()
        {
            Server.ServerHost.Start();
            Phone.Start();
            Phone.Settle(); // the language list fills in after the popup shows
            Onboarding = Do("tap ListViewFont 0", "type txtIntroduceCode Al", "click Acept", "type txtIntroduceCode Alice", "click Acept",
                "click Close", "click butEasy", "click butfemale1") + "\n" + Show();
        }

        public string Show() => Phone.Run("show");

        /// <summary>Runs the commands, each once the element it names is on screen; returns what the phone printed meanwhile.</summary>
        public string Do(params string[] commands)
        {
            int from = Phone.Lines.Count;
            foreach (var command in commands)
            {
                var words = command.Split(' ');
                if (words.Length > 1 && words[0] is "click" or "tap" or "type" or "pick" or "toggle")
                    Assert.True(WaitFor(() => { return Screen.Find(words[1], words[0] == "click" && words.Length > 2 ? int.Parse(words[2]) : null) is var e && (words[0] != "tap" || Screen.Rows((Xamarin.Forms.ListView)e).Count > int.Parse(words[2])); }),
                        "never shown: " + words[1] + "\n" + Show());
                Phone.Run(command);
            }
            Phone.Settle();
            return string.Join("\n", Phone.Lines.Skip(from));
        }

        /// <summary>Waits until the screen shows text.</summary>
        public bool WaitForText(string text, int ms = 30000) => WaitFor(() => Screen.Show().Contains(text), ms);

        public static bool WaitFor(Func<bool> onScreen, int ms = 30000)
        {
            for (int waited = 0; waited < ms; waited += 200)
            {
                try { if (MainLooper.Invoke(onScreen)) return true; } catch (InvalidOperationException) { }
                Thread.Sleep(200);
            }
            return false;
        }

        /// <summary>Goes back to the main menu (GALLANEXStarting with no popup).</summary>
        public void Home()
        {
            for (int i = 0; i < 10 && !(Screen.TopPage() is GALLANEX.Views.GALLANEXStarting); i++)
                Do("back");
            Assert.IsType<GALLANEX.Views.GALLANEXStarting>(Screen.TopPage());
        }
    }
}

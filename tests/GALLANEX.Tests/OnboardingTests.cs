// Onboarding and main menu: a next start remembers the language and the name.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace GALLANEX.Tests
{
    [Collection("phone")]
    public class OnboardingTests
    {
        /// <summary>
        /// The fixture is requested but unused. Requesting it makes onboarding finish first, so the
        /// shared device folder already holds the chosen language and name.
        /// </summary>
        public OnboardingTests(PhoneFixture phone) { }

        [Fact]
        public void NextStartAsksNeitherLanguageNorName()
        {
            // No GALLANEX_DEVICE_DIR is set here, so the child inherits the folder chosen by the
            // module initializer for this run.
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Device.dll") + "\" --no-server")
                { RedirectStandardInput = true, RedirectStandardOutput = true };
            using var device = Process.Start(start); // same GALLANEX_DEVICE_DIR, the fixture's server
            // Output is read in the background from the start, so the pipe never fills; its Result
            // is used only after the child has exited.
            var output = device.StandardOutput.ReadToEndAsync();
            // Sends "show" ten times at 2 s intervals, about 20 s in all, so the screens the app
            // passes through while starting appear in the output.
            for (int i = 0; i < 10; i++, System.Threading.Thread.Sleep(2000))
                device.StandardInput.WriteLine("show"); // while it starts
            device.StandardInput.WriteLine("quit");
            Assert.True(device.WaitForExit(60000));
            Assert.Contains("== GALLANEXPopupIntroduceAndAskProOnStarting", output.Result);
            Assert.DoesNotContain("PopupSelectLanguage", output.Result);
            Assert.DoesNotContain("GALLANEXPopupAskName", output.Result);
        }
    }
}

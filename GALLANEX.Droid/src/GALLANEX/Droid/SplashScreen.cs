/*
 * Launcher activity shown with the splash theme that immediately starts MainActivity. Because
 * NoHistory is set, it is dropped from the back stack, so Back does not return to the splash.
 */
using Android.App;
using Android.Content.PM;

namespace GALLANEX.Droid
{
    [Activity(Label = "Talk to me in Korean"
   , Icon = "@drawable/OnAppLogoIcon"
   , Theme = "@style/Theme.Splash"
   , MainLauncher = true
   , ScreenOrientation = ScreenOrientation.Portrait
   , ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation
   , NoHistory = true)]
    public class SplashScreen : Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(typeof(MainActivity));
        }
    }
}

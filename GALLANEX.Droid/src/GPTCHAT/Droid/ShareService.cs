/*
 * Android implementations of two shared services, both working through the activity in
 * MainActivity.thisMainActivity. ScreenshotService renders the window's root view to PNG bytes,
 * and ShareService writes bytes to the cache directory and offers them to other apps through a
 * share chooser.
 */
using System.IO;

using Android.Content;
using Android.Graphics;
using Android.Net;

using Java.IO;

using AndroidX.Core.Content;

using GALLANEX.Droid;

namespace GPTCHAT.Droid
{
    public class ShareService : Cognitive.IShareService
    {
        public void ShareImage(byte[] imageBytes, string filename)
        {
            var currentActivity = MainActivity.thisMainActivity;

            var file = new Java.IO.File(System.IO.Path.Combine(currentActivity.CacheDir.AbsolutePath, filename));
            // CreateNewFile leaves an existing file of that name in place, and the output stream
            // then overwrites its contents.
            file.CreateNewFile();
            using (FileOutputStream fileOutputStream = new FileOutputStream(file))
            {
                fileOutputStream.Write(imageBytes);
            }

            var intent = new Intent(Intent.ActionSend);
            intent.SetType("image/png");
            // The authority is the package name plus ".provider"; GetUriForFile throws if no
            // FileProvider with that authority is registered.
            var uri = FileProvider.GetUriForFile(currentActivity, $"{currentActivity.ApplicationContext.PackageName}.provider", file);
            intent.PutExtra(Intent.ExtraStream, uri);
            // Lets the receiving app read the content URI without holding storage permissions of
            // its own.
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);

            currentActivity.StartActivity(Intent.CreateChooser(intent, "Share Image"));
        }
    }



    public class ScreenshotService : Cognitive.IScreenshotService
    {
        public byte[] CaptureScreen()
        {
            var view = MainActivity.thisMainActivity.Window.DecorView.RootView;
            view.DrawingCacheEnabled = true;
            // CreateBitmap copies the cached drawing, so the cache can be turned off right after.
            Bitmap bitmap = Bitmap.CreateBitmap(view.DrawingCache);
            view.DrawingCacheEnabled = false;

            using (MemoryStream stream = new MemoryStream())
            {
                // PNG is lossless, so the quality value 90 has no effect here.
                bitmap.Compress(Bitmap.CompressFormat.Png, 90, stream);
                bitmap.Recycle();
                return stream.ToArray();
            }
        }
    }
}

namespace Cognitive
{
    /// <summary>
    /// Shares an image through the platform's share sheet.
    /// </summary>
    public interface IShareService
    {
        void ShareImage(byte[] imageBytes, string filename);
    }

    /// <summary>
    /// Takes a picture of the current screen as PNG bytes.
    /// </summary>
    public interface IScreenshotService
    {
        byte[] CaptureScreen();
    }
}

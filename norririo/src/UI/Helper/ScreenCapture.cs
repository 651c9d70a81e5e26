namespace norririo.UI.Helper
{
    /// <summary>
    /// The main window holds one instance; no member of it is called.
    /// </summary>
    public class ScreenCapture
    {
    }
}

namespace zenmeVel.Windows
{
    /// <summary>
    /// Base of the windows in the ribbon look (main windows, quick export, field mapping). It
    /// offers the status and error texts, the loading image and the saved window positions of
    /// <see cref="BaseWindow"/>.
    /// </summary>
    public class ModernBaseWindow : BaseWindow
    {
        public ModernBaseWindow()
        {
        }
    }
}

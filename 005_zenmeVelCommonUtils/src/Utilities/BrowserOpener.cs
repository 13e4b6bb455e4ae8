using System.Diagnostics;

namespace zenmeVel.CommonUtils.Utilities
{
    public static class BrowserOpener
    {
        /// <summary>
        /// Opens the address with the program the system has for it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Process.Start(url);
        }
    }
}

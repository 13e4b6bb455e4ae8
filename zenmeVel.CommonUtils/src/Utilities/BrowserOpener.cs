using System;
using System.Diagnostics;

namespace zenmeVel.CommonUtils.Utilities
{
    public static class BrowserOpener
    {
        /// <summary>
        /// Opens the address with the program the desktop has for it (xdg-open where there is no shell to ask).
        /// </summary>
        public static void OpenURL(string url)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + url + "\"");
            else
                Process.Start(url);
        }
    }
}

using System;

namespace AntiBrowserSpyLibrary.Cleaning.Browser
{
    public static class IEEvents
    {
        /// <summary>
        /// Raised (title, text) when IE's data is left uncleaned because IE runs; possibly from a
        /// worker thread.
        /// </summary>
        public static event Action<string, string> ShowPopup;

        internal static void RaiseIERunning()
        {
            ShowPopup?.Invoke(AbSettings.G.Language.GetEntry("Cleaning.IERunning.Title"),
                AbSettings.G.Language.GetEntry("Cleaning.IERunning.Text"));
        }
    }
}

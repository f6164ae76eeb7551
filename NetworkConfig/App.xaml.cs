/*
 * Runs as a windowless command-line tool. It reads exactly one switch, passes the matching state
 * to the shared GoogleAnalyticsWorker.GAWorker instance, and then shuts the application down.
 */
using System;
using System.Windows;
using AntiBrowserSpyLibrary.Setting.Global;

namespace NetworkConfig
{
    /// <summary>
    /// App.xaml に対するコード;
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Argsはサイレント指定の場合:-enable　か　-disable　か　-restoreしか受け付けない 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Application_Startup(object sender, StartupEventArgs e)
        {
            // Zero arguments or more than one argument end the process at once, without touching
            // the worker.
            if (e.Args.Length != 1)
            {
                Current.Shutdown();
                return;
            }

            var worker = GoogleAnalyticsWorker.GAWorker;
            try
            {
                // Matching is exact and case-sensitive, so an unknown switch such as "-Enable"
                // falls through without changing any state.
                switch (e.Args[0])
                {
                    case "-enable":
                        worker.SwitchState(GoogleAnalyticsWorker.GAState.Enable);
                        break;
                    case "-disable":
                        worker.SwitchState(GoogleAnalyticsWorker.GAState.Disable);
                        break;
                    case "-restore":
                        worker.SwitchState(GoogleAnalyticsWorker.GAState.Default);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, so control still reaches the shutdown
                // below.
                Console.WriteLine("{0} : {1}", ex, ex.StackTrace);
            }

            Current.Shutdown();
        }
    }
}

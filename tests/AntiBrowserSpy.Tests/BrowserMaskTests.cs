/*
 * Exercises the BrowserMask parts against the real machine: the browser observer's running and
 * closed events, the settings changer's Firefox user-agent mask, the Chrome browser check, and the
 * overview tab's autostart toggle. Each test starts a browser process or writes profile files,
 * then polls with WaitFor until the expected events arrive. Events are collected in
 * ConcurrentQueue or counters because they may be raised on other threads. Observers and checks
 * are stopped in finally blocks, so a failed assertion does not leave them running.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AntiBrowserSpyLibrary.BrowserCheck;
using AntiBrowserSpyLibrary.BrowserMask;
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;
using BrowserMask.ViewModel.SettingViewModels;
using Microsoft.Win32;
using Xunit;

namespace AntiBrowserSpy.Tests
{
    public class BrowserMaskTests : MachineTest
    {
        private static readonly List<BrowserType> Firefox = new List<BrowserType> { BrowserType.Firefox };

        /// <summary>Waits up to five seconds for the condition.</summary>
        private static bool WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // Polls every 50 ms and gives up after about 5000 ms.
            while (!condition() && watch.ElapsedMilliseconds < 5000)
                Thread.Sleep(50);
            // The condition is evaluated once more after the loop, so a condition that turns true
            // right at the deadline still passes; otherwise the result is false after the timeout.
            return condition();
        }

        [Fact]
        public void ObserverReportsStartAndCloseAgainAfterRestart()
        {
            var events = new ConcurrentQueue<string>();
            var observer = new BrowserObserver(Firefox);
            observer.BrowserRunningDetected += x => events.Enqueue("running " + x);
            observer.BrowserClosedDetected += x => events.Enqueue("closed " + x);
            try
            {
                // Two rounds of Start and Stop on the same observer check that a stopped observer
                // reports again after a restart.
                for (int round = 0; round < 2; round++)
                {
                    observer.Start();
                    var process = StartProcess("firefox");
                    Assert.True(WaitFor(() => events.Count == 1));
                    StopProcess(process);
                    Assert.True(WaitFor(() => events.Count == 2));
                    observer.Stop();
                    // The order matters here: the running event must come before the closed event,
                    // and no other event may appear.
                    Assert.Equal(new[] { "running Firefox", "closed Firefox" }, events.ToArray());
                    // The queue is replaced so the second round expects the same two entries
                    // again.
                    events = new ConcurrentQueue<string>();
                }
            }
            finally
            {
                observer.Stop();
            }
        }

        [Fact]
        public void ChangerMasksAStartingBrowserOnlyWhileActive()
        {
            CreateFirefoxProfiles("", "a");
            var observer = new BrowserObserver(Firefox);
            var changer = new BrowserSettingsChanger();
            changer.RegisterEvents(observer);
            int anonymized = 0, started = 0, closed = 0;
            changer.BrowserAnonymized += x => anonymized++;
            observer.BrowserRunningDetected += x => started++;
            observer.BrowserClosedDetected += x => closed++;
            observer.Start();
            try
            {
                var process = StartProcess("firefox");
                Assert.True(WaitFor(() => started == 1));
                // This is not awaited. RegisterEvents ran before the test subscribed, so any
                // handler it added to BrowserRunningDetected is invoked earlier in the same raise.
                Assert.Equal(1, anonymized);
                Assert.True(SettingManager.CheckUserAgentSetting(BrowserType.Firefox));
                StopProcess(process);
                Assert.True(WaitFor(() => closed == 1));

                // Turning the mask off first means the later False check would fail if the
                // inactive changer still applied it.
                SettingManager.SetUserAgentSetting(BrowserType.Firefox, false);
                changer.Active = false;
                process = StartProcess("firefox");
                Assert.True(WaitFor(() => started == 2));
                StopProcess(process);
                Assert.Equal(1, anonymized);
                Assert.False(SettingManager.CheckUserAgentSetting(BrowserType.Firefox));
            }
            finally
            {
                observer.Stop();
            }
        }

        [Fact]
        public void CheckReportsAChromeSettingTurnedBackOnce()
        {
            string folder = CreateChromeProfile("Default", "{\"sync\":{\"preferences\":false}}");
            var reports = new ConcurrentQueue<BrowserEntity>();
            var check = new BrowserCheck(new List<BrowserType> { BrowserType.Chrome });
            check.ActionRequired += reports.Enqueue;
            check.Start();
            try
            {
                // Flipping sync.preferences from false to true is the change the check must
                // notice.
                File.WriteAllText(Path.Combine(folder, "Preferences"), "{\"sync\":{\"preferences\":true}}");
                Assert.True(WaitFor(() => reports.Count == 1));
                // This extra 2.5 s gives a second report time to arrive; Single() then fails on a
                // duplicate.
                Thread.Sleep(2500);
                Assert.Equal(BrowserType.Chrome, reports.Single().BrowserType);
            }
            finally
            {
                check.Stop();
            }
        }

        [Fact]
        public void OverviewToggleAddsAndRemovesTheRunValue()
        {
            var model = new TabOverviewViewModel();
            Func<object> runValue = () =>
            {
                // If the Run key is absent, the result is null and not an exception.
                using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                    return key?.GetValue("BrowserMask");
            };

            // This expects no BrowserMask Run value at the start: the first toggle adds it and the
            // second removes it.
            model.ToggleAutostartCommand.Execute(null);
            Assert.NotNull(runValue());
            model.ToggleAutostartCommand.Execute(null);
            Assert.Null(runValue());
        }
    }
}

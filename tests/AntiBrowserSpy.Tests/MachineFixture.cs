using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace AntiBrowserSpy.Tests
{
    /// <summary>
    /// Points the user's folders and, under Mono, both registry hives (HOME, MONO_REGISTRY_PATH)
    /// at a fresh temporary folder, and removes it afterwards.
    /// </summary>
    public class MachineFixture : IDisposable
    {
        public static string Root { get; private set; }

        public MachineFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "abs-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("HOME", Root);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "machine"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition("Machine")]
    public class MachineCollection : ICollectionFixture<MachineFixture>
    {
    }

    /// <summary>
    /// Base of the tests that make browser folders, registry entries or processes: removes the
    /// folders and the Software keys of both hives after each test.
    /// </summary>
    [Collection("Machine")]
    public abstract class MachineTest : IDisposable
    {
        public static string Roaming
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); }
        }

        public static string Local
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); }
        }

        public static string ChromeFolder
        {
            get { return Path.Combine(Local, "Google", "Chrome", "User Data"); }
        }

        public static string FirefoxFolder
        {
            get { return Path.Combine(Roaming, "Mozilla", "Firefox"); }
        }

        /// <summary>Makes a Chrome profile whose Preferences file holds the given JSON.</summary>
        public static string CreateChromeProfile(string name, string preferences)
        {
            string folder = Path.Combine(ChromeFolder, name);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Preferences"), preferences);
            return folder;
        }

        /// <summary>Makes Firefox profiles listed in profiles.ini, each with the given prefs.js.</summary>
        public static string[] CreateFirefoxProfiles(string prefs, params string[] names)
        {
            var ini = new System.Text.StringBuilder("[General]\nStartWithLastProfile=1\n");
            var folders = new string[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                ini.Append("[Profile" + i + "]\nName=" + names[i] + "\nIsRelative=1\nPath=Profiles/" + names[i] + "\n");
                folders[i] = Path.Combine(FirefoxFolder, "Profiles", names[i]);
                Directory.CreateDirectory(folders[i]);
                File.WriteAllText(Path.Combine(folders[i], "prefs.js"), prefs);
            }
            File.WriteAllText(Path.Combine(FirefoxFolder, "profiles.ini"), ini.ToString());
            return folders;
        }

        /// <summary>Starts a process that runs under the given process name until it is killed.</summary>
        public static Process StartProcess(string processName)
        {
            string file = Path.Combine(MachineFixture.Root, "bin", processName);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.Copy("/bin/sleep", file, true);
            return Process.Start(file, "60");
        }

        public static void StopProcess(Process process)
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }

        public virtual void Dispose()
        {
            foreach (string folder in new[] { Roaming, Local })
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
            Registry.CurrentUser.DeleteSubKeyTree("Software", false);
            Registry.LocalMachine.DeleteSubKeyTree("Software", false);
        }
    }
}

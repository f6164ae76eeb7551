/*
 * Acts as a host that talks over standard input and output using length-prefixed messages. Main
 * first runs Init, then reads messages, skipping empty ones and the literal text null. If the
 * first other message is the unlock request, TryToUnlock works out how many trial days are left
 * from a stored first-install date and writes a framed reply. After that one message the loop ends
 * and the process returns 0. Log writes to standard error and to a file whose path Init sets.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using AbGui;
using AbSettingsKeeper;
using AbSettingsKeeper.Managers;

namespace NativeHost
{
    internal class Program
    {
        private const string Mutex = "NativeHost";
        private const string ErrorFileName = "native.log";

        /// <summary>
        /// Matched by exact string equality with the decoded message, so any difference in spacing
        /// or key order in the incoming JSON means no reply is sent.
        /// </summary>
        private const string AskForUnlockString = "{\"action\":\"unlock\"}";

        private static string _errorFilePath;

        private static string _webServerAddress;

        private static readonly Stream _stdin = Console.OpenStandardInput();
        private static readonly Stream _stdout = Console.OpenStandardOutput();
        /// <summary>
        /// Cleared either by a zero length prefix or after the first real message; Main's loop
        /// checks it after each read.
        /// </summary>
        private static bool _listen = true;

        private static int Main(string[] args)
        {
            Init();

            try
            {

                // as long we don't have a proper close we should not close this tool and listen to communication from server
                // when no communication call when ben started stop listen and close tool
                byte[] arr;
                // OpenStandardStreamIn returns an empty array when a read throws, and the check
                // below skips such arrays without ending the loop.
                while ((arr = OpenStandardStreamIn()) != null && _listen)
                {
                    // first call is \0\0\0\0null
                    if (arr.Length < 1 || Encoding.UTF8.GetString(arr) == "null") continue;

                    Log("1 " + Encoding.UTF8.GetString(arr));
                    Log("2 " + arr);
                    // {"action":"unlock"}
                    if (Encoding.UTF8.GetString(arr).Equals(AskForUnlockString))
                    {
                        TryToUnlock();
                    }

                    // stop after one
                    _listen = false;
                    Log("Set _listen to false");
                    break;
                }
            }
            catch (Exception e)
            {
                Log("Exception in Main()");
                Log("-----------------------------------");
                Log(e.ToString());
                if (e.InnerException != null)
                {
                    Log(e.InnerException.ToString());
                }

                Log("-----------------------------------");
            }

            return 0;
        }

        /// <summary>
        /// Must run before any Log call, because Log appends to _errorFilePath; creating the
        /// directory first lets the append succeed.
        /// </summary>
        private static void Init()
        {
            // close other instances
            WpfSingleInstance.Make(Mutex, null);

             _errorFilePath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Obrotia", "AntiBrowserSpy", ErrorFileName);
            Directory.CreateDirectory(Path.GetDirectoryName(_errorFilePath));

            // Uses the given default when the application configuration has no connection string
            // of that name.
            _webServerAddress = GetConnectionStringByName("WebServerAddress", "http://localhost:60025");
        }

        private static void TryToUnlock()
        {
            var daysLeft = CheckTestVersion();

            // daysLeft is inserted as a bare number, so the message field holds -1 for an expired
            // or unknown trial and otherwise a value from 0 to 30.
            OpenStandardStreamOut("{\"action\": \"setDays\", \"payload\": { \"errorCode\": 0, \"message\": " + daysLeft + " }}");
        }

        private static string GetConnectionStringByName(string name, string defaultValue)
        {
            // Assume failure.
            string result = null;

            // Look for the name in the connectionStrings section.
            ConnectionStringSettings settings =
              ConfigurationManager.ConnectionStrings[name];

            // If found, return the associated value.
            if (settings != null)
                result = settings.ConnectionString;

            return result ?? defaultValue;
        }

        /// <summary>
        /// Reads one frame: a 4-byte length decoded by BitConverter in the machine's byte order,
        /// then that many bytes. A zero length also clears _listen, so Main's loop stops after this
        /// read.
        /// </summary>
        private static byte[] OpenStandardStreamIn()
        {
            try
            {
                byte[] arrSize = new byte[4];
                _stdin.Read(arrSize, 0, 4);
                Int32 size = BitConverter.ToInt32(arrSize, 0);

                if (size == 0)
                {
                    _listen = false;
                }

                byte[] arrdata = new byte[size];
                _stdin.Read(arrdata, 0, size);

                return arrdata;
            }
            catch (Exception e)
            {
                Log("Exception in OpenStandardStreamIn()");
                Log("-----------------------------------");
                Log(e.ToString());
                Log("-----------------------------------");
                return new byte[0];
            }
        }

        /// <summary>
        /// Writes the length low byte first, so a length of 300 gives 2C 01 00 00, then writes the
        /// text itself through Console.
        /// </summary>
        private static void OpenStandardStreamOut(string stringData)
        {
            Int32 length = stringData.Length;
            _stdout.WriteByte((byte)((length >> 0) & 0xFF));
            _stdout.WriteByte((byte)((length >> 8) & 0xFF));
            _stdout.WriteByte((byte)((length >> 16) & 0xFF));
            _stdout.WriteByte((byte)((length >> 24) & 0xFF));

            Console.Write(stringData);
        }

        /// <summary>
        /// Returns the whole days left in a 30-day window measured from the stored install date. It
        /// returns -1 when the date is missing, is zero ticks, or the window has passed. For
        /// example, an install 10.5 days ago leaves 19.5 days, which is reported as 19. A stored
        /// date in the future is capped at 30.
        /// </summary>
        private static int CheckTestVersion()
        {
            var settingsKeeper = new SettingsKeeper(ManagerType.LocalMachine, "AntiBrowserSpy", true);

            var timestamp = settingsKeeper.GetEntry("SettingKeyFirstTimeInstallDate").DateValue;

            if (timestamp != null && timestamp.Value.Ticks != 0)
            {
                var usersTestVersion = DateTime.Now.Ticks - timestamp.Value.Ticks;
                var testVersion = new TimeSpan(30, 0, 0, 0).Ticks;
                var timeToTrialEnd = new TimeSpan(testVersion - usersTestVersion);

                if (timeToTrialEnd < TimeSpan.Zero)
                    return -1;

                if (timeToTrialEnd.Days > 30)
                    return 30;

                return timeToTrialEnd.Days;
            }

            return -1;
        }

        /// <summary>
        /// Each message goes both to standard error and to the file.
        /// </summary>
        private static void Log(string message)
        {
            Console.Error.WriteLine(message);
            File.AppendAllText(_errorFilePath, message + Environment.NewLine);
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using AbSettingsKeeper;
using AbSettingsKeeper.Managers;
using Microsoft.Win32;
using Xunit;

namespace AntiBrowserSpy.Tests
{
    public class NativeHostTests : MachineTest
    {
        private const string Key = "SettingKeyFirstTimeInstallDate";

        private static byte[] Frame(string message)
        {
            var body = Encoding.UTF8.GetBytes(message);
            var frame = new byte[body.Length + 4];
            BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
            body.CopyTo(frame, 4);
            return frame;
        }

        private static byte[] Run(byte[] input)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NativeHost.exe");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var process = Process.Start(info))
            {
                process.StandardInput.BaseStream.Write(input, 0, input.Length);
                process.StandardInput.Close();
                var output = new MemoryStream();
                process.StandardOutput.BaseStream.CopyTo(output);
                process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(20000));
                return output.ToArray();
            }
        }

        private static string Reply(byte[] output)
        {
            Assert.True(output.Length > 4);
            Assert.Equal(output.Length - 4, BitConverter.ToInt32(output, 0));
            return Encoding.UTF8.GetString(output, 4, output.Length - 4);
        }

        [Fact]
        public void UnlockRepliesWithTheTrialDaysLeft()
        {
            new SettingsKeeper(ManagerType.LocalMachine, "AntiBrowserSpy", true)
                .SetEntry(Key, DateTime.Now.AddDays(-10.5));

            Assert.Equal("{\"action\": \"setDays\", \"payload\": { \"errorCode\": 0, \"message\": 19 }}",
                Reply(Run(Frame("{\"action\":\"unlock\"}"))));
        }

        [Fact]
        public void UnlockWithoutInstallDateRepliesMinusOne()
        {
            Assert.Contains("\"message\": -1 }", Reply(Run(Frame("{\"action\":\"unlock\"}"))));
        }

        [Fact]
        public void ZeroLengthFrameEndsWithoutReply()
        {
            Assert.Empty(Run(new byte[4]));
        }
    }
}

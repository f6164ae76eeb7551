using System;
using System.IO;
using Xunit;

namespace AntiBrowserSpy.Tests
{
    /// <summary>
    /// Points the user's folders (and with HOME the current user's registry under Mono) at a fresh
    /// temporary folder, and removes it afterwards.
    /// </summary>
    public class MachineFixture : IDisposable
    {
        public string Root { get; private set; }

        public MachineFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "abs-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("HOME", Root);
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
}

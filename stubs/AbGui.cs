// Stand-in for the maker's AbGui library (not available): starting processes and the
// single-instance guard.
using System.Diagnostics;
using System.Threading;

namespace AbGui
{
    public static class Helper
    {
        public static void CreateProcess(string fileName, string arguments)
        {
            Process.Start(fileName, arguments);
        }
    }

    public static class WpfSingleInstance
    {
        private static Mutex _mutex;

        /// <summary>
        /// Holds the named mutex for the life of the process; false when another instance holds it.
        /// </summary>
        public static bool Make(string name, object owner)
        {
            bool createdNew;
            _mutex = new Mutex(true, name, out createdNew);
            return createdNew;
        }
    }
}

// Stand-in for the maker's support-report service (not available): the report is written to a file
// in the program's data folder instead of being sent. No network.
using System;
using System.Collections.Generic;
using System.IO;
using AbSettings;

namespace AbApi
{
    public class AbApiCall
    {
        public Queue<string> ReportInfoViaMail { get; set; }

        public event EventHandler ApiCallFinished;

        public void Call(bool withLogs)
        {
            File.WriteAllLines(G.GetLocalAppDataPath() + "report.txt", ReportInfoViaMail);
            ApiCallFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using AbSettings;
using AntiBrowserSpyLibrary.Cleaning.Helper;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Scheduling
{
    public enum TimingPointType
    {
        Task,
        BrowserBackup
    }

    /// <summary>
    /// A scheduled task: what it does and when. Saved as XML in the app's data folder, one file
    /// per TimingPointType.
    /// </summary>
    public class TimingPoint
    {
        public List<BrowserType> BrowserTypes { get; set; }

        public List<BrowserCleaningType> BrowserCleaningTypes { get; set; }

        public List<SystemCleaningType> SystemCleaningTypes { get; set; }

        public string Folder { get; set; }

        public string Password { get; set; }

        public TimeContainer Container { get; set; }

        /// <summary>The saved timing point of the type, or null when none is saved or it cannot be read.</summary>
        public static TimingPoint LoadTimingPoint(TimingPointType type)
        {
            string file = GetFile(type);
            if (!File.Exists(file))
                return null;
            try
            {
                using (var stream = File.OpenRead(file))
                    return (TimingPoint)new XmlSerializer(typeof(TimingPoint)).Deserialize(stream);
            }
            catch (Exception ex)
            {
                G.log(ex);
                return null;
            }
        }

        internal void Save(TimingPointType type)
        {
            using (var stream = File.Create(GetFile(type)))
                new XmlSerializer(typeof(TimingPoint)).Serialize(stream, this);
        }

        internal static void Delete(TimingPointType type)
        {
            File.Delete(GetFile(type));
        }

        private static string GetFile(TimingPointType type)
        {
            return G.GetLocalAppDataPath() + "TimingPoint." + type + ".xml";
        }
    }
}

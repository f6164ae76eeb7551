using System.IO;
using System.Xml.Serialization;
using AntiBrowserSpyLibrary.Backup.Model;

namespace AntiBrowserSpyLibrary.Backup.BBU
{
    /// <summary>
    /// Reads the description that an unpacked backup folder holds at its top (XmlSerializer).
    /// </summary>
    public static class Repacker
    {
        internal const string DescriptionFileV1 = "BrowserObject.xml";
        internal const string DescriptionFileV2 = "BrowserObjectV2.xml";

        /// <summary>The version 1 description, or null when the folder holds none.</summary>
        public static BrowserObject GetBrowserObject(string folder)
        {
            return Read<BrowserObject>(Path.Combine(folder, DescriptionFileV1));
        }

        /// <summary>The version 2 description, or null when the folder holds none.</summary>
        public static BrowserObjectV2 GetBrowserObjectV2(string folder)
        {
            return Read<BrowserObjectV2>(Path.Combine(folder, DescriptionFileV2));
        }

        private static T Read<T>(string file) where T : class
        {
            if (!File.Exists(file))
                return null;
            using (var stream = File.OpenRead(file))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}

using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AntiBrowserSpyLibrary.Setting.Browser
{
    /// <summary>
    /// Reads and writes one value in a Chromium-family profile's Preferences file, addressed by the
    /// names of the nested objects; other keys stay untouched.
    /// </summary>
    public static class ChromiumPreferences
    {
        private static string GetFile(string profileFolder)
        {
            return Path.Combine(profileFolder, "Preferences");
        }

        private static JObject Load(string profileFolder)
        {
            string file = GetFile(profileFolder);
            return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
        }

        public static JToken Read(string profileFolder, params string[] path)
        {
            JToken token = Load(profileFolder);
            foreach (string name in path)
            {
                token = (token as JObject)?[name];
            }
            return token;
        }

        /// <summary>Sets the value, creating the objects on the way; null removes it.</summary>
        public static void Write(string profileFolder, JToken value, params string[] path)
        {
            JObject root = Load(profileFolder);
            JObject parent = root;
            for (int i = 0; i < path.Length - 1; i++)
            {
                var child = parent[path[i]] as JObject;
                if (child == null)
                {
                    child = new JObject();
                    parent[path[i]] = child;
                }
                parent = child;
            }
            if (value == null)
                parent.Remove(path[path.Length - 1]);
            else
                parent[path[path.Length - 1]] = value;
            File.WriteAllText(GetFile(profileFolder), root.ToString(Formatting.None));
        }
    }
}

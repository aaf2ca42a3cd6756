// Stand-in for the settings library that ExportStatWindowC and ExportFoundedWindowC import:
// only the members they call. Values are kept for real in a key=value file under the user's folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace BravilorNetLib.Models
{
    public enum Settings
    {
        LocationOfFoundedFile, SearchEncoding, CsvSearchSeparator,
        LocationOfStatFile, StatEncoding, CsvStatSeparator
    }
}

namespace BravilorNetLib.Controllers
{
    using BravilorNetLib.Models;

    public static class NativeMethods
    {
        /// <summary>The user's folder, ending with a separator.</summary>
        public static string GetUsersFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + Path.DirectorySeparatorChar;
        }
    }

    public class SettingsStore
    {
        private readonly string file;

        public SettingsStore(string file) { this.file = file; }

        private Dictionary<string, string> Read()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    int i = line.IndexOf('=');
                    if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                }
            return values;
        }

        public string GetSettingValue(Settings key, string defaultValue)
        {
            string value;
            return Read().TryGetValue(key.ToString(), out value) ? value : defaultValue;
        }

        public void SetSettingValue(Settings key, string value)
        {
            var values = Read();
            values[key.ToString()] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }

    public static class TheApp
    {
        public static SettingsStore Settings = new SettingsStore(
            Path.Combine(NativeMethods.GetUsersFolder(), "BravilorNetLib", "Settings.txt"));
    }
}

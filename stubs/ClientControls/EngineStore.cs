// STAND-IN for what the ICA engine holds: its client settings. Not the real engine. The values are
// "name=value" lines of "engine.txt" in the folder named by the environment variable
// OBROTRO_ICA_ENGINE_STORE (default: <LocalApplicationData>/ObrotroIcaEngine), so a person or a
// test can seed them before the viewer's screens start and read them after. Each read loads the
// file and each write saves it.
namespace Obrotro.DesktopViewer.ClientControls
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public static class EngineStore
    {
        static readonly object s_lock = new object();

        public static string StorePath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("OBROTRO_ICA_ENGINE_STORE");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ObrotroIcaEngine");
                }
                return Path.Combine(folder, "engine.txt");
            }
        }

        public static string Get(string name, string defaultValue)
        {
            lock (s_lock)
            {
                string value;
                return Load().TryGetValue(name, out value) ? value : defaultValue;
            }
        }

        public static void Set(string name, string value)
        {
            lock (s_lock)
            {
                Dictionary<string, string> values = Load();
                values[name] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
                File.WriteAllLines(StorePath, values.Select(pair => pair.Key + "=" + pair.Value).ToArray());
            }
        }

        static Dictionary<string, string> Load()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (File.Exists(StorePath))
            {
                foreach (string line in File.ReadAllLines(StorePath))
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0)
                    {
                        values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                    }
                }
            }
            return values;
        }
    }
}

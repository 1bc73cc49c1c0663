// Stand-in for the BepInEx plugin loader: plugin attributes and the plugin's cfg file.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace BepInEx
{
    public static class Paths
    {
        /// <summary>
        /// BepInEx/config under the working directory.
        /// </summary>
        public static string ConfigPath = Path.Combine(Directory.GetCurrentDirectory(), "BepInEx", "config");
    }

    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) => this.GUID = GUID;

        public string GUID { get; }
    }

    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency = 1
        }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags)
        {
        }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        private Configuration.ConfigFile config;

        /// <summary>
        /// The file named by the plugin's GUID in the config folder.
        /// </summary>
        public Configuration.ConfigFile Config => config ?? (config = new Configuration.ConfigFile(
            Path.Combine(Paths.ConfigPath, ((BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin))).GUID + ".cfg")));
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
    }
}

namespace BepInEx.Configuration
{
    public class ConfigDefinition
    {
        public ConfigDefinition(string section, string key)
        {
            Section = section;
            Key = key;
        }

        public string Section { get; }
        public string Key { get; }
    }

    public abstract class AcceptableValueBase
    {
    }

    public class ConfigDescription
    {
        public ConfigDescription(string description, AcceptableValueBase acceptableValues, params object[] tags) => Description = description;

        public string Description { get; }
    }

    public class ConfigEntry<T>
    {
        public T Value { get; set; }
    }

    public class ConfigFile
    {
        private readonly string path;

        public ConfigFile(string configPath) => path = configPath;

        /// <summary>
        /// Reads "key = value" under "[section]"; when the file lacks it, writes the entry with its
        /// default and description.
        /// </summary>
        public ConfigEntry<T> Bind<T>(ConfigDefinition configDefinition, T defaultValue, ConfigDescription configDescription)
        {
            string section = null;
            foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                var text = line.Trim();
                var equals = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]")) section = text.Substring(1, text.Length - 2);
                else if (section == configDefinition.Section && equals > 0 && text.Substring(0, equals).Trim() == configDefinition.Key)
                    return new ConfigEntry<T> { Value = (T)Convert.ChangeType(text.Substring(equals + 1).Trim(), typeof(T), CultureInfo.InvariantCulture) };
            }

            var value = defaultValue is bool ? defaultValue.ToString().ToLowerInvariant() : Convert.ToString(defaultValue, CultureInfo.InvariantCulture);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.AppendAllText(path, $"[{configDefinition.Section}]\n\n## {configDescription.Description}\n# Default value: {value}\n{configDefinition.Key} = {value}\n\n");
            return new ConfigEntry<T> { Value = defaultValue };
        }
    }
}

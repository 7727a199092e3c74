// Stand-in for the BepInEx 5 plug-in loader: only the members the plug-in and its host call.
using BepInEx.Configuration;
using System;
using System.IO;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }

        /// <summary>
        /// The name and version are dropped here, unlike BepInEx, which keeps them as Name and
        /// Version properties.
        /// </summary>
        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
        }
    }

    public class PluginInfo
    {
        public BepInPlugin Metadata { get; internal set; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        public PluginInfo Info { get; } = new PluginInfo();
        public ConfigFile Config { get; }

        // Runs before the derived plug-in's constructor body, as the loader's does.
        protected BaseUnityPlugin()
        {
            Info.Metadata = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            // The path is relative to the working directory, whereas BepInEx roots it in the
            // game's own config folder.
            Config = new ConfigFile(Path.Combine("BepInEx", "config", Info.Metadata.GUID + ".cfg"));
        }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigEntry<T>
    {
        /// <summary>
        /// Setting Value only changes this object, whereas BepInEx by default also saves the file.
        /// </summary>
        public T Value { get; set; }
    }

    public class ConfigFile
    {
        private readonly string path;

        public ConfigFile(string path)
        {
            this.path = path;
        }

        // Reads the key's value from the file; a missing key is appended with its default and description.
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            string header = "[" + section + "]", current = null;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] pair = line.Split('=', 2);
                    if (line.StartsWith("[")) current = line.Trim();
                    else if (current == header && pair.Length == 2 && pair[0].Trim() == key)
                        return new ConfigEntry<T> { Value = (T)Convert.ChangeType(pair[1].Trim(), typeof(T)) };
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.AppendAllText(path, (current == header ? "" : header + "\n\n") + "## " + description + "\n# Default value: " + defaultValue + "\n" + key + " = " + defaultValue + "\n\n");
            return new ConfigEntry<T> { Value = defaultValue };
        }
    }
}

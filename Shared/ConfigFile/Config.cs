using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;

namespace ConfigFile
{
    /// <summary>
    /// The program's settings store: key/value pairs in the appSettings section of its .exe.config
    /// (the running program's own one unless Initialize names another). Every Save writes the file at
    /// once, except between FlushOff and FlushOn, which write it once at the end.
    /// </summary>
    public static class Config
    {
        private static readonly object _lock = new object();
        private static string _path;
        private static XmlDocument _doc;
        private static bool _flush = true;

        public static void Initialize(string path)
        {
            lock (_lock)
            {
                _path = path;
                _doc = null;
            }
        }

        private static XmlElement Settings()
        {
            if (_doc == null)
            {
                if (_path == null)
                    _path = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                _doc = new XmlDocument();
                if (File.Exists(_path))
                    _doc.Load(_path);
                else
                    _doc.AppendChild(_doc.CreateElement("configuration"));
            }
            XmlElement settings = (XmlElement)_doc.DocumentElement.SelectSingleNode("appSettings");
            if (settings == null)
                settings = (XmlElement)_doc.DocumentElement.AppendChild(_doc.CreateElement("appSettings"));
            return settings;
        }

        private static XmlElement Find(string key)
        {
            foreach (XmlNode n in Settings().SelectNodes("add"))
                if (n is XmlElement e && e.GetAttribute("key") == key)
                    return e;
            return null;
        }

        private static string Get(string key)
        {
            lock (_lock)
                return Find(key)?.GetAttribute("value");
        }

        private static void Set(string key, string value)
        {
            lock (_lock)
            {
                XmlElement e = Find(key);
                if (value == null)
                    e?.ParentNode.RemoveChild(e);
                else
                {
                    if (e == null)
                    {
                        e = _doc.CreateElement("add");
                        e.SetAttribute("key", key);
                        Settings().AppendChild(e);
                    }
                    e.SetAttribute("value", value);
                }
                if (_flush)
                    _doc.Save(_path);
            }
        }

        public static bool Exists(string key)
        {
            return Get(key) != null;
        }

        /// <summary>
        /// The stored value of key as T, or defaultValue when it is missing or does not convert.
        /// </summary>
        public static T Read<T>(string key, T defaultValue)
        {
            string value = Get(key);
            if (value == null)
                return defaultValue;
            try
            {
                if (typeof(T) == typeof(bool) && (value == "1" || value == "0"))
                    return (T)(object)(value == "1");
                if (typeof(T).IsEnum)
                    return (T)Enum.Parse(typeof(T), value);
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static int ReadHex(string key, int defaultValue)
        {
            string value = Get(key);
            if (value != null && int.TryParse(value.StartsWith("0x") ? value.Substring(2) : value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int result))
                return result;
            return defaultValue;
        }

        public static void SaveHex(string key, int value)
        {
            Set(key, value.ToString("X"));
        }

        /// <summary>
        /// A table saved with SaveXML, its values as strings; null when nothing is stored.
        /// </summary>
        public static Hashtable ReadXML(string key)
        {
            string value = Get(key);
            if (string.IsNullOrEmpty(value))
                return null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(value);
                Hashtable table = new Hashtable();
                foreach (XmlElement e in doc.DocumentElement.SelectNodes("item"))
                    table[e.GetAttribute("key")] = e.GetAttribute("value");
                return table;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        public static void SaveXML(string key, Hashtable value)
        {
            if (value == null)
            {
                Set(key, null);
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("table"));
            foreach (DictionaryEntry entry in value)
            {
                XmlElement e = doc.CreateElement("item");
                e.SetAttribute("key", Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                e.SetAttribute("value", Convert.ToString(entry.Value, CultureInfo.InvariantCulture));
                doc.DocumentElement.AppendChild(e);
            }
            Set(key, doc.OuterXml);
        }

        public static void Save(string key, object value)
        {
            Set(key, Convert.ToString(value, CultureInfo.InvariantCulture) ?? "");
        }

        public static void Remove(string key)
        {
            Set(key, null);
        }

        public static void FlushOff()
        {
            _flush = false;
        }

        public static void FlushOn()
        {
            lock (_lock)
            {
                _flush = true;
                if (_doc != null)
                    _doc.Save(_path);
            }
        }
    }
}

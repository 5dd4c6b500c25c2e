using System;
using System.Collections.Generic;
using System.IO;

namespace Pelrevan.FCStepper
{
    /// <summary>
    /// Reads and writes an .ini file: "[section]" lines followed by "key=value" lines. Section and
    /// key names are matched without regard to case, as Windows does; lines starting with ';' are
    /// comments and are not kept.
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// A section and its keys, in file order.
        /// </summary>
        public class IniSection
        {
            private List<IniKey> m_keys = new List<IniKey>();

            public IniSection(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }

            internal IEnumerable<IniKey> Keys
            {
                get { return m_keys; }
            }

            /// <summary>
            /// Adds the key, or returns it when the section already holds it.
            /// </summary>
            public IniKey AddKey(string keyName)
            {
                IniKey key = GetKey(keyName);
                if (key == null)
                {
                    key = new IniKey(keyName);
                    m_keys.Add(key);
                }
                return key;
            }

            internal IniKey GetKey(string keyName)
            {
                return m_keys.Find(k => string.Equals(k.Name, keyName, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// A key and its value (empty when the file gives none).
        /// </summary>
        public class IniKey
        {
            public IniKey(string name)
            {
                Name = name;
                Value = string.Empty;
            }

            public string Name { get; private set; }

            public string Value { get; set; }
        }

        private List<IniSection> m_sections = new List<IniSection>();

        public IniFile()
        {
        }

        /// <summary>
        /// Replaces the content with the file's. A missing file throws (FileNotFoundException).
        /// Key lines before the first section are ignored.
        /// </summary>
        public void Load(string fileName)
        {
            string[] lines = File.ReadAllLines(fileName);
            m_sections.Clear();
            IniSection section = null;
            foreach (string rawLine in lines)
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = AddSection(line.Substring(1, line.Length - 2).Trim());
                }
                else if (section != null)
                {
                    // Only the first '=' splits, so a value may hold '=' itself.
                    int equal = line.IndexOf('=');
                    if (equal < 0)
                        section.AddKey(line);
                    else
                        section.AddKey(line.Substring(0, equal).Trim()).Value = line.Substring(equal + 1).Trim();
                }
            }
        }

        /// <summary>
        /// Writes every section and key, a blank line between sections.
        /// </summary>
        public void Save(string fileName)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false))
            {
                for (int i = 0; i < m_sections.Count; i++)
                {
                    if (i > 0)
                        writer.WriteLine();
                    writer.WriteLine("[{0}]", m_sections[i].Name);
                    foreach (IniKey key in m_sections[i].Keys)
                        writer.WriteLine("{0}={1}", key.Name, key.Value);
                }
            }
        }

        /// <summary>
        /// Adds the section, or returns it when the file already holds it.
        /// </summary>
        public IniSection AddSection(string sectionName)
        {
            IniSection section = GetSection(sectionName);
            if (section == null)
            {
                section = new IniSection(sectionName);
                m_sections.Add(section);
            }
            return section;
        }

        /// <summary>
        /// Removes the section with its keys; false when there is no such section.
        /// </summary>
        public bool RemoveSection(string sectionName)
        {
            IniSection section = GetSection(sectionName);
            return section != null && m_sections.Remove(section);
        }

        /// <summary>
        /// The key's value, or an empty string when the section or the key is missing.
        /// </summary>
        public string GetKeyValue(string sectionName, string keyName)
        {
            IniSection section = GetSection(sectionName);
            if (section != null)
            {
                IniKey key = section.GetKey(keyName);
                if (key != null)
                    return key.Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Sets the key's value, adding the section and the key when missing.
        /// </summary>
        public void SetKeyValue(string sectionName, string keyName, string value)
        {
            AddSection(sectionName).AddKey(keyName).Value = value;
        }

        private IniSection GetSection(string sectionName)
        {
            return m_sections.Find(s => string.Equals(s.Name, sectionName, StringComparison.OrdinalIgnoreCase));
        }
    }
}

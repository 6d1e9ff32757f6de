/*
 * Parses INI-style text into a map from section name to a key/value map, lets callers read, set
 * and remove entries, and writes the map back out with ToString. Load rebuilds the map from text
 * and ToString regenerates text from it, so comments and lines that are neither headers nor
 * single-'=' pairs do not survive a round trip. SaveKeyToFile combines the two: it parses a file
 * on disk, copies or removes one key taken from another instance, and rewrites the whole file. The
 * escape helpers percent-encode values so characters such as '=' survive being written and parsed
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FentaTro.Resources
{
    public class IniFile
    {
        /// <summary>
        /// Outer keys are section names and inner maps hold key to value; both use the default
        /// string comparer, so lookups are case-sensitive.
        /// </summary>
        public readonly Dictionary<string, Dictionary<string, string>> _sections;

        public IniFile(string content)
        {
            _sections = new Dictionary<string, Dictionary<string, string>>();
            Load(content); // Load the content immediately upon initialization.
        }
        public void Load(string content)
        {
            // Clearing first makes Load a full replace rather than a merge.
            _sections.Clear();
            // No section named with the empty string exists after the clear, so key lines before
            // the first header are dropped.
            string currentSection = "";

            // Splitting on '\n' alone leaves a trailing '\r' on Windows line endings, which the
            // Trim below removes.
            foreach (string line in content.Split('\n'))
            {
                string trimmedLine = line.Trim();

                if (trimmedLine.StartsWith("[") && trimmedLine.EndsWith("]"))
                {
                    currentSection = trimmedLine.Substring(1, trimmedLine.Length - 2);
                    // A repeated header replaces the section with an empty map, discarding keys
                    // read under its earlier occurrence.
                    _sections[currentSection] = new Dictionary<string, string>();
                }
                else
                {
                    string[] keyValue = trimmedLine.Split('=');
                    // Only lines with exactly one '=' count: "a=b=c" splits into three parts and
                    // is skipped, as are blank lines and lines with no '='.
                    if (keyValue.Length == 2 && _sections.ContainsKey(currentSection))
                    {
                        _sections[currentSection][keyValue[0].Trim()] = keyValue[1].Trim();
                    }
                }
            }
        }

        public void SetValue(string section, string key, string value)
        {
            if (!_sections.ContainsKey(section))
            {
                _sections[section] = new Dictionary<string, string>();
            }

            // Always update the value, even if it's long.
            _sections[section][key] = value;
        }

        public string GetValue(string section, string key)
        {
            if (_sections.TryGetValue(section, out var sectionData) && sectionData.TryGetValue(key, out var value))
            {
                return value;
            }
            // Returns null when either the section or the key is missing.
            return null;
        }
       

        public void AddOrUpdateValue(string section, string key, string value)
        {
            if (!_sections.ContainsKey(section))
            {
                _sections[section] = new Dictionary<string, string>();
            }

            // The end state is the same as SetValue's; this comparison only skips rewriting an
            // identical value.
            if (_sections[section].ContainsKey(key) && _sections[section][key] == value)
            {
                // Skip if the value is the same
                return;
            }

            _sections[section][key] = value;
        }

        public void SaveKeyToFile(string sectionName, string key, string filePath, IniFile iniFile)
        {
            // If the source instance lacks the section, the file is neither read nor written.
            if (iniFile._sections.TryGetValue(sectionName, out var sectionData))
            {
                // Read the existing file content
                var existingContent = File.ReadAllText(filePath);

                // Create a new IniFile instance to modify the content
                var iniFileToUpdate = new IniFile(existingContent);

                // Update the specific key in the existing content, or remove it when the source
                // no longer holds it
                if (sectionData.ContainsKey(key))
                    iniFileToUpdate.SetValue(sectionName, key, iniFile.GetValue(sectionName, key));
                else
                    iniFileToUpdate.RemoveKey(sectionName, key);

                // Write the modified content back to the file
                File.WriteAllText(filePath, iniFileToUpdate.ToString());
            }
        }

        public void RemoveKey(string section, string key)
        {
            if (_sections.TryGetValue(section, out var sectionData))
            {
                // A missing section or key is a no-op.
                sectionData.Remove(key);
            }
        }

         public string EncodeSpecialCharacters(string value)
        {
            // Escapes reserved characters, e.g. "a=b" becomes "a%3Db", so Load's single-'=' rule
            // keeps the line when it is read back.
            return Uri.EscapeDataString(value);
        }

        private string DecodeSpecialCharacters(string value)
        {
            return Uri.UnescapeDataString(value);
        }

        public bool TryGetSection(string section, out Dictionary<string, string> sectionData)
        {
            return _sections.TryGetValue(section, out sectionData);
        }

        /// <summary>
        /// Same lookup as GetValue, but reverses EncodeSpecialCharacters on the stored text before
        /// returning it.
        /// </summary>
        public string GetValueWithSpecialHandling(string section, string key)
        {
            if (_sections.TryGetValue(section, out var sectionData) && sectionData.TryGetValue(key, out var value))
            {
                return DecodeSpecialCharacters(value);
            }
            return null;
        }

        public override string ToString()
        {
            var lines = new List<string>();

            foreach (var section in _sections)
            {
                lines.Add($"[{section.Key}]");
                lines.AddRange(section.Value.Select(pair => $"{pair.Key}={pair.Value}"));
                // Join puts NewLine between entries, so each section ends with a blank line and
                // the whole output ends in a NewLine.
                lines.Add(""); // Add an empty line after each section.
            }

            return string.Join(Environment.NewLine, lines);
        }

    }
}

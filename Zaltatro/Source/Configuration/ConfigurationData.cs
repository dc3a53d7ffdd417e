/*
 * Reads the settings file once into Data, key to value, and the indexer looks a value up by key.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zaltatro.Source.Configuration
{
    /// <summary>
    /// The settings file: one key=value a line, # starts a comment.
    /// </summary>
    public class ConfigurationData
    {
        #region Public Fields
        public Dictionary<string, string> Data = new Dictionary<string, string>();
        #endregion

        public ConfigurationData(string File)
        {
            foreach (string Line in System.IO.File.ReadAllLines(File))
            {
                string Text = Line.Trim();
                if (Text.Length == 0 || Text.StartsWith("#") || !Text.Contains("="))
                    continue;

                // Splits at the first '=', so a value may hold more: "a = b=c" gives a → "b=c"; a
                // repeated key keeps its last value.
                Data[Text.Substring(0, Text.IndexOf('=')).Trim()] = Text.Substring(Text.IndexOf('=') + 1).Trim();
            }
        }

        public string this[string Key]
        {
            // A missing key throws KeyNotFoundException.
            get { return Data[Key]; }
        }
    }
}

using System;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace OBTAVEL.Localization
{
    [Serializable]
    public class LocalTextData
    {
        [XmlAttribute]
        public string key;
        [XmlAttribute]
        public string text;
    }

    [Serializable]
    public class LocalizationText
    {
        [XmlArrayItem("String")]
        public LocalTextData[] data;

        public const string empty = "####";

        /// <summary>
        /// Linear scan per lookup; the first entry with a matching key wins, so duplicate keys
        /// after it are never returned.
        /// </summary>
        public string this[string key]
        {
            get
            {
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i].key == key)
                        return data[i].text;
                }

                // A missing key is logged and yields the "####" marker instead of null, so callers
                // can display it without a null check.
                LocalizationManager.LogError("Text with key '" + key + "'  does not exist .");
                return empty;
            }
        }

        /// <summary>
        /// Returns false only for an unhandled format, a CSV with no rows or one lacking lang_key; json
        /// and xml always report true, even if deserialization yields null.
        /// </summary>
        public static bool TryParse(string content, TextFormat format, out LocalizationText result, string lang_key = "")
        {
            switch (format)
            {
                case TextFormat.json:

                    result = JsonUtility.FromJson<LocalizationText>(content);
                    return true;

                case TextFormat.xml:

                    var serializer = new XmlSerializer(typeof(LocalizationText));
                    using (var reader = new StringReader(content))
                    {
                        result = serializer.Deserialize(reader) as LocalizationText;
                        return true;
                    }

                //old csv format
                case TextFormat.Obsolete:

                    List<Dictionary<string, object>> raw_data = CSVReader.Read(content);
                    var output = new LocalTextData[raw_data.Count];

                    // The language column must be in some row (a short row may lack it); an empty CSV
                    // has none and fails.
                    if (raw_data.Exists(row => row.ContainsKey(lang_key)) == true)
                    {
                        for (int i = 0; i < raw_data.Count; i++)
                        {
                            output[i] = new LocalTextData()
                            {
                                key = raw_data[i]["Keys"].ToString().Trim(),
                                // A short row without the language's cell gets the missing-text marker.
                                text = raw_data[i].TryGetValue(lang_key, out object cell) ? cell.ToString().Trim() : empty
                            };
                        }

                        result = new LocalizationText()
                        {
                            data = output
                        };
                        return true;
                    }
                    break;
            }

            result = null;
            return false;
        }
    }
}

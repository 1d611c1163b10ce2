/*
 * Parses CSV text into one dictionary per data row, keyed by the header names on the first line.
 * Lines split on any newline form. Fields split on commas that are followed by an even number of
 * double quotes, so commas inside quoted fields survive. For example, a,"b,c" yields a and b,c.
 * Each value has quotes at its ends and all backslashes removed. It becomes an int if it parses as
 * one, else a float, else it stays a string.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace OBTAVEL.Localization
{
    public static class CSVReader
    {
        private const string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
        private const string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
        private static char[] TRIM_CHARS = { '\"' };

        public static List<Dictionary<string, object>> Read(string data)
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            var lines = Regex.Split(data, LINE_SPLIT_RE);

            // Input with no line break has only a header and yields an empty list.
            if(lines.Length <= 1)
            {
                return list;
            }
               
            var header = Regex.Split(lines[0], SPLIT_RE);

            for(var i = 1; i < lines.Length; i++)
            {

                var values = Regex.Split(lines[i], SPLIT_RE);
                // Rows whose first field is empty, including blank lines, are skipped.
                if(values.Length == 0 || values[0] == string.Empty)
                {
                    continue;
                }

                var entry = new Dictionary<string, object>();

                // Extra fields beyond the header are dropped. Short rows simply lack the missing
                // keys.
                for(var j = 0; j < header.Length && j < values.Length; j++)
                {
                    string value = values[j];
                    value = value.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", string.Empty);
                    object finalvalue = value;
                    int n;
                    float f;
                    if(int.TryParse(value, out n))
                    {
                        finalvalue = n;
                    }
                    else if(float.TryParse(value, out f))
                    {
                        finalvalue = f;
                    }
                    entry[header[j]] = finalvalue;
                }
                list.Add(entry);
            }
            return list;
        }
    }
}

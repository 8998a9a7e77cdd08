using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads the comma separated tables under Resources.
/// </summary>
public class CSVFileHelper
{
    /// <summary>
    /// The rows of the text asset at path, each split at commas, or null when there is none. A blank last
    /// line gives no row. With quoted, a cell in double quotes may hold commas.
    /// </summary>
    public static List<List<string>> Parse(string path, bool quoted)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
            return null;

        List<List<string>> rows = new List<List<string>>();
        string[] lines = asset.text.Replace("\r\n", "\n").Split('\n');
        int count = lines[lines.Length - 1] == string.Empty ? lines.Length - 1 : lines.Length;
        for (int i = 0; i < count; ++i)
        {
            if (!quoted)
            {
                rows.Add(new List<string>(lines[i].Split(',')));
                continue;
            }
            List<string> row = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool inQuotes = false;
            foreach (char c in lines[i])
            {
                if (c == '"')
                    inQuotes = !inQuotes;
                else if (c == ',' && !inQuotes)
                {
                    row.Add(cell.ToString());
                    cell.Length = 0;
                }
                else
                    cell.Append(c);
            }
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }
}

// Stand-in for the game server's own copy of the game data: reads a table source of data/ (the
// form DataPacker packs: a header of "Name:type" columns, then one row a line, cells separated by
// '|', '#' lines are notes) into rows of cells by column name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
    public static class DataTable
    {
        // No rows when the table source is missing.
        public static List<Dictionary<string, string>> Rows(string dataDir, string table)
        {
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            string path = Path.Combine(dataDir, "tables", table + ".txt");
            if (!File.Exists(path)) return rows;
            string[] columns = null;
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                string[] cells = line.Split('|');
                if (columns == null)
                {
                    columns = cells;
                    continue;
                }
                Dictionary<string, string> row = new Dictionary<string, string>();
                for (int c = 0; c < columns.Length; c++)
                {
                    string name = columns[c].Split(':')[0].Trim();
                    row[name] = c < cells.Length ? cells[c].Trim() : string.Empty;
                }
                rows.Add(row);
            }
            return rows;
        }

        // The cell's whole numbers: "1,2" gives 1 and 2; empty values are left out.
        public static List<int> Ints(string cell)
        {
            List<int> values = new List<int>();
            foreach (string value in cell.Split(',', ';'))
            {
                if (value.Trim().Length > 0) values.Add(int.Parse(value.Trim()));
            }
            return values;
        }
    }
}

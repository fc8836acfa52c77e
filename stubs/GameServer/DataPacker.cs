// Stand-in for the game's data build: packs the readable table sources of data/ into the patch
// files GameData.bytes and StringData.bytes. It knows no table; each source declares its columns.
//
// A manifest (GameData.tables, StringData.tables) holds "version N" and then the table sources, one
// path a line, in the order the client reads them. A table source holds a header line of columns,
// "Name:type" separated by '|', then one row a line with one cell per column, separated by '|'.
// Types: int, long, bool, float, double, string, and note (a reader's note, not written);
// "type[n]" is n values in one cell separated by ','; "{type,type,...}[n]" is n groups separated by
// ';', their fields separated by ','. Missing cells, values and groups are written as 0, false or
// "". Lines starting with '#' are notes.
// Output: the Int64 version, then per table an Int32 row count and the rows, values in column order
// as BinaryWriter writes them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GameServer
{
    public static class DataPacker
    {
        public static byte[] Pack(string dataDir, string manifestName)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream, new UTF8Encoding(false));
            long version = 0;
            List<string> tables = new List<string>();
            foreach (string line in Lines(Path.Combine(dataDir, manifestName)))
            {
                if (line.StartsWith("version ", StringComparison.Ordinal)) version = long.Parse(line.Substring(8).Trim(), CultureInfo.InvariantCulture);
                else tables.Add(line);
            }
            writer.Write(version);
            foreach (string table in tables) WriteTable(writer, Path.Combine(dataDir, table));
            writer.Flush();
            return stream.ToArray();
        }

        static List<string> Lines(string path)
        {
            List<string> lines = new List<string>();
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length > 0 && !line.StartsWith("#", StringComparison.Ordinal)) lines.Add(line);
            }
            return lines;
        }

        static void WriteTable(BinaryWriter writer, string path)
        {
            List<string> lines = Lines(path);
            if (lines.Count == 0) throw new InvalidDataException(path + ": no column line");
            string[] columns = Cells(lines[0]);
            writer.Write(lines.Count - 1);
            for (int row = 1; row < lines.Count; row++)
            {
                string[] cells = Cells(lines[row]);
                if (cells.Length > columns.Length) throw new InvalidDataException(path + ": row " + row + " has more cells than columns");
                for (int c = 0; c < columns.Length; c++)
                {
                    string type = columns[c].Substring(columns[c].IndexOf(':') + 1).Trim();
                    try
                    {
                        WriteCell(writer, type, c < cells.Length ? cells[c] : "");
                    }
                    catch (FormatException e)
                    {
                        throw new InvalidDataException(path + ": row " + row + ", " + columns[c] + ": " + e.Message);
                    }
                }
            }
        }

        static string[] Cells(string line)
        {
            string[] cells = line.Split('|');
            for (int i = 0; i < cells.Length; i++) cells[i] = cells[i].Trim();
            return cells;
        }

        // type is a primitive, "primitive[n]" or "{primitive,...}[n]".
        static void WriteCell(BinaryWriter writer, string type, string cell)
        {
            if (!type.EndsWith("]", StringComparison.Ordinal))
            {
                WriteValue(writer, type, cell);
                return;
            }
            int open = type.LastIndexOf('[');
            int count = int.Parse(type.Substring(open + 1, type.Length - open - 2), CultureInfo.InvariantCulture);
            string element = type.Substring(0, open);
            bool group = element.StartsWith("{", StringComparison.Ordinal);
            string[] fields = group ? element.Trim('{', '}').Split(',') : new[] { element };
            string[] items = cell.Length == 0 ? new string[0] : cell.Split(group ? ';' : ',');
            if (items.Length > count) throw new FormatException(items.Length + " values for " + count);
            for (int i = 0; i < count; i++)
            {
                string[] values = i < items.Length ? (group ? items[i].Split(',') : new[] { items[i] }) : new string[0];
                if (values.Length > fields.Length) throw new FormatException("group " + i + " has more values than fields");
                for (int f = 0; f < fields.Length; f++) WriteValue(writer, fields[f].Trim(), f < values.Length ? values[f].Trim() : "");
            }
        }

        static void WriteValue(BinaryWriter writer, string type, string value)
        {
            bool empty = value.Length == 0;
            CultureInfo inv = CultureInfo.InvariantCulture;
            switch (type)
            {
                case "int": writer.Write(empty ? 0 : int.Parse(value, inv)); break;
                case "long": writer.Write(empty ? 0L : long.Parse(value, inv)); break;
                case "bool": writer.Write(!empty && value != "0" && (value == "1" || bool.Parse(value))); break;
                case "float": writer.Write(empty ? 0f : float.Parse(value, inv)); break;
                case "double": writer.Write(empty ? 0d : double.Parse(value, inv)); break;
                case "string": writer.Write(value); break;
                case "note": break;
                default: throw new FormatException("unknown type " + type);
            }
        }
    }
}

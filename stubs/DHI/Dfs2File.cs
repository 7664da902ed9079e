// Stand-in for DHI's DFS library, which is not served here. Instead of DHI's binary dfs2 format it
// reads this plain-text stand-in layout of a dfs2 grid (blank lines and lines starting with '#'
// are skipped, numbers use '.' as decimal point):
//
//   DFS2 STAND-IN
//   nX <number of columns>
//   nY <number of rows>
//   dX <cell size, square cells>
//   origin <east> <north>       projected coordinates of the grid's lower-left corner
//   orientation <degrees>       angle of the grid's y-axis, clockwise from north
//   projection <WKT string, or NON-UTM for a local grid>
//   deletevalue <value>
//   item <name>                 then nY lines of nX values, the first line being y index 1
//
// One "item" block follows another; each item holds one time step.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DHI.Projections;

namespace DHI.Dfs
{
    public class Dfs2File
    {
        public int XCount;
        public int YCount;
        public double CellSize;
        public float DeleteValue;
        public Cartography Projection;
        public string[] ItemNames;
        private float[][,] _items;

        public static Dfs2File Open(string path)
        {
            string[] lines = File.ReadAllLines(path);
            var file = new Dfs2File();
            var names = new List<string>();
            var items = new List<float[,]>();
            double east = 0, north = 0, orientation = 0;
            string projection = "NON-UTM";
            int n = 0;
            if (Next(lines, ref n) != "DFS2 STAND-IN") throw new InvalidDataException("Not a dfs2 stand-in file: " + path);
            string line;
            while ((line = Next(lines, ref n)) != null)
            {
                int cut = line.IndexOf(' ');
                string key = cut < 0 ? line : line.Substring(0, cut);
                string value = cut < 0 ? "" : line.Substring(cut + 1).Trim();
                string[] words = value.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                switch (key)
                {
                    case "nX": file.XCount = int.Parse(value); break;
                    case "nY": file.YCount = int.Parse(value); break;
                    case "dX": file.CellSize = Number(value); break;
                    case "origin": east = Number(words[0]); north = Number(words[1]); break;
                    case "orientation": orientation = Number(value); break;
                    case "projection": projection = value; break;
                    case "deletevalue": file.DeleteValue = (float)Number(value); break;
                    case "item":
                        var matrix = new float[file.YCount, file.XCount];
                        for (int j = 0; j < file.YCount; j++)
                        {
                            string[] row = (Next(lines, ref n) ?? "").Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            if (row.Length != file.XCount) throw new InvalidDataException("Item " + value + ": row " + (j + 1) + " does not hold " + file.XCount + " values.");
                            for (int i = 0; i < file.XCount; i++) matrix[j, i] = (float)Number(row[i]);
                        }
                        names.Add(value);
                        items.Add(matrix);
                        break;
                    default: throw new InvalidDataException("Unknown dfs2 stand-in key: " + key);
                }
            }
            file.ItemNames = names.ToArray();
            file._items = items.ToArray();
            file.Projection = new Cartography(projection, east, north, orientation);
            return file;
        }

        /// <summary>Returns a new copy of one item's matrix, [y, x]; the stand-in holds time step 0 only.</summary>
        public float[,] ReadItemTimeStep(int item, int timeStep)
        {
            if (timeStep != 0) throw new ArgumentOutOfRangeException("timeStep", "The dfs2 stand-in holds one time step.");
            return (float[,])_items[item].Clone();
        }

        public void Close()
        {
            _items = null;
        }

        private static string Next(string[] lines, ref int n)
        {
            while (n < lines.Length)
            {
                string line = lines[n++].Trim();
                if (line.Length > 0 && !line.StartsWith("#")) return line;
            }
            return null;
        }

        private static double Number(string s)
        {
            return double.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}

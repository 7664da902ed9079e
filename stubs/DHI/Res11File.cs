// Stand-in for reading a MIKE 11 res11 result file, which needs MIKE's own utility and libraries,
// not served here. Instead of the binary res11 format it reads this plain-text stand-in layout
// (blank lines and lines starting with '#' are skipped, numbers use '.' as decimal point):
//
//   RES11 STAND-IN
//   branch <name>
//   <chainage> <type> <x1> <y1> <z1> <x2> <y2> <z2> <x3> <y3> <z3> <xFarLeft> <yFarLeft> <xFarRight> <yFarRight>
//
// one line per grid point of the branch above it, in network order; type 1 is an h-point and
// 2 a q-point; markers 1, 2 and 3 are the left bank, the bottom and the right bank.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace DHI.Res11
{
    public class Res11GridPoint
    {
        public double Chainage;
        public int Type;
        public double[] X = new double[3];
        public double[] Y = new double[3];
        public double[] Z = new double[3];
        public double XFarLeft, YFarLeft, XFarRight, YFarRight;
    }

    public class Res11Reach
    {
        public string Name;
        public List<Res11GridPoint> GridPoints = new List<Res11GridPoint>();
    }

    public class Res11Network
    {
        public List<Res11Reach> Reaches = new List<Res11Reach>();

        public static Res11Network Read(string path)
        {
            var network = new Res11Network();
            bool first = true;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (first)
                {
                    if (line != "RES11 STAND-IN") throw new InvalidDataException("Not a res11 stand-in file: " + path);
                    first = false;
                }
                else if (line.StartsWith("branch "))
                {
                    network.Reaches.Add(new Res11Reach { Name = line.Substring(7).Trim() });
                }
                else
                {
                    string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (w.Length != 15 || network.Reaches.Count == 0) throw new InvalidDataException("Grid point line not recognized: " + line);
                    double[] v = new double[15];
                    for (int i = 0; i < 15; i++) v[i] = double.Parse(w[i], CultureInfo.InvariantCulture);
                    var p = new Res11GridPoint { Chainage = v[0], Type = (int)v[1], XFarLeft = v[11], YFarLeft = v[12], XFarRight = v[13], YFarRight = v[14] };
                    for (int m = 0; m < 3; m++) { p.X[m] = v[2 + 3 * m]; p.Y[m] = v[3 + 3 * m]; p.Z[m] = v[4 + 3 * m]; }
                    network.Reaches[network.Reaches.Count - 1].GridPoints.Add(p);
                }
            }
            return network;
        }
    }
}

// Stand-in for DHI's projection library, which is not served here: a grid's map projection, read
// from the dfs2 stand-in layout (see Dfs2File.cs).
using System;

namespace DHI.Projections
{
    public class Cartography
    {
        private readonly double _east0;
        private readonly double _north0;
        private readonly double _orientation;

        public Cartography(string projectionString, double east0, double north0, double orientationDegrees)
        {
            ProjectionString = projectionString;
            _east0 = east0;
            _north0 = north0;
            _orientation = orientationDegrees * Math.PI / 180.0;
        }

        /// <summary>The file's projection string: a WKT string, or NON-UTM.</summary>
        public string ProjectionString { get; private set; }

        /// <summary>NON-UTM for a local grid, else the PROJCS (or GEOGCS) name of the WKT string.</summary>
        public string ProjectionName
        {
            get
            {
                int open = ProjectionString.IndexOf("[\"");
                if (open < 0) return ProjectionString;
                int close = ProjectionString.IndexOf('"', open + 2);
                return close < 0 ? ProjectionString : ProjectionString.Substring(open + 2, close - open - 2);
            }
        }

        /// <summary>Turns metres from the grid's lower-left corner, along its own axes, into projected coordinates.</summary>
        public void Xy2Proj(double x, double y, out double east, out double north)
        {
            double cos = Math.Cos(_orientation), sin = Math.Sin(_orientation);
            east = _east0 + x * cos + y * sin;
            north = _north0 - x * sin + y * cos;
        }
    }
}

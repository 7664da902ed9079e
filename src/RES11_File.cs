using System;
using System.Collections.Generic;
using System.IO;
using DHI.Res11;

namespace EvnoMex
{
    /// <summary>
    /// One calculation point of a MIKE 11 network, as the res11 file gives it.
    /// </summary>
    public class RES11_GridPoint
    {
        public string BranchName;
        public double Chainage;
        public int type;                  // 1 h-point, 2 q-point
        public double XMarker1, YMarker1, ZMarker1;
        public double XMarker2, YMarker2, ZMarker2;
        public double XMarker3, YMarker3, ZMarker3;
        public double XFarLeft, YFarLeft, XFarRight, YFarRight;
    }

    /// <summary>
    /// A MIKE 11 res11 result file and the h- and q-points of its network.
    /// </summary>
    public class RES11_File
    {
        public bool okMikeInstall;
        public List<RES11_GridPoint> QHPoints = new List<RES11_GridPoint>();
        public int nQHPoints;
        private readonly string _filePath;
        private bool _okReaches;
        //---------------------------------------------

        /// <summary>With okReadReaches the reaches are read at once.</summary>
        public RES11_File(string folder, string fileName, bool okReadReaches)
        {
            _filePath = Path.Combine(folder, fileName);
            okMikeInstall = new DHI_Version().getVersionNumber() >= 2019;
            if (okMikeInstall && okReadReaches) ReadReaches(false);
        }
        //---------------------------------------------
        /// <summary>
        /// Reads the grid points of every reach, in file order; okForce reads them again when they
        /// were read before. An unreadable file leaves no points.
        /// </summary>
        public void ReadReaches(bool okForce)
        {
            if (_okReaches && !okForce) return;
            QHPoints.Clear();
            try
            {
                foreach (Res11Reach reach in Res11Network.Read(_filePath).Reaches)
                {
                    foreach (Res11GridPoint g in reach.GridPoints)
                    {
                        QHPoints.Add(new RES11_GridPoint
                        {
                            BranchName = reach.Name, Chainage = g.Chainage, type = g.Type,
                            XMarker1 = g.X[0], YMarker1 = g.Y[0], ZMarker1 = g.Z[0],
                            XMarker2 = g.X[1], YMarker2 = g.Y[1], ZMarker2 = g.Z[1],
                            XMarker3 = g.X[2], YMarker3 = g.Y[2], ZMarker3 = g.Z[2],
                            XFarLeft = g.XFarLeft, YFarLeft = g.YFarLeft, XFarRight = g.XFarRight, YFarRight = g.YFarRight
                        });
                    }
                }
            }
            catch (Exception)
            {
                QHPoints.Clear();
            }
            nQHPoints = QHPoints.Count;
            _okReaches = true;
        }
    }
}

using System;
using System.IO;
using System.Windows.Forms;
using DHI.Dfs;
using DHI.Projections;

namespace EvnoMex
{
    /// <summary>
    /// A dfs2 grid file: its header, its map projection and one item's matrix at a time.
    /// </summary>
    public class DFS2_2016r
    {
        public string FileName = "";
        public string FilePath = "";
        public bool OkHeader;
        public double dX;                 // cell size, square cells
        public int nX;
        public int nY;
        public int nI;                    // number of items
        public string[] NameI = new string[0];
        public float NoDataValue;         // the file's delete value
        public Cartography MzCart;
        public int kI;                    // item index, from 0
        public int kT;                    // time step, from 0
        public float[,] Values;           // [nY, nX], filled by ReadMatrix_dynamic
        private Dfs2File _file;
        //---------------------------------------------

        /// <summary>
        /// Opens FilePath/FileName and reads the header. With okCloseFile the file is closed again;
        /// otherwise it stays open for ReadMatrix_dynamic until Close. A missing or unreadable file
        /// leaves OkHeader false, with a message only when okShowError is set.
        /// </summary>
        public void ReadHeader(bool okCloseFile, bool okShowError)
        {
            Close();
            OkHeader = false;
            try
            {
                _file = Dfs2File.Open(Path.Combine(FilePath, FileName));
                nX = _file.XCount;
                nY = _file.YCount;
                dX = _file.CellSize;
                NoDataValue = _file.DeleteValue;
                MzCart = _file.Projection;
                NameI = _file.ItemNames;
                nI = NameI.Length;
                OkHeader = true;
            }
            catch (Exception e)
            {
                if (okShowError) MessageBox.Show(e.Message, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (okCloseFile) Close();
        }
        //---------------------------------------------
        /// <summary>Reads item kI at time step kT into a newly allocated Values matrix.</summary>
        public void ReadMatrix_dynamic()
        {
            Values = _file.ReadItemTimeStep(kI, kT);
        }
        //---------------------------------------------
        public void Close()
        {
            if (_file != null) _file.Close();
            _file = null;
        }
    }
}

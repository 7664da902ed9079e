using System;
using System.Diagnostics;
using System.IO;

namespace EvnoMex
{
    /// <summary>
    /// Log file of one run, written beside the processed input file.
    /// </summary>
    public class Log
    {
        private StreamWriter _sw;
        private string _filePath;
        //---------------------------------------------

        /// <summary>
        /// Starts the log as folder/[input name without extension]_log.txt; that name always differs
        /// from the input's own name, so the input is never overwritten. A log still open is closed first.
        /// </summary>
        public void Open(string folder, string fileName, string title)
        {
            Close(false);
            try
            {
                _filePath = Path.Combine(folder, Path.GetFileNameWithoutExtension(fileName) + "_log.txt");
                _sw = new StreamWriter(_filePath, false);
                _sw.WriteLine(title);
                _sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            catch (Exception)
            {
                _sw = null;
            }
        }
        //---------------------------------------------
        public void WriteLine(string line)
        {
            if (_sw != null) _sw.WriteLine(line);
        }
        //---------------------------------------------
        /// <summary>
        /// Closes the log; with okShow the finished log is opened in the system's viewer, if there is one.
        /// </summary>
        public void Close(bool okShow)
        {
            if (_sw == null) return;
            _sw.Close();
            _sw = null;
            if (okShow)
            {
                try
                {
                    Process.Start(_filePath);
                }
                catch (Exception)
                {
                    // no viewer: the log stays beside the input
                }
            }
        }
    }
}

using System;
using System.IO;

namespace EvnoMex
{
    /// <summary>
    /// Counts the files processed in a session and appends one line per session to a usage file in
    /// the tool's folder. Nothing is sent anywhere.
    /// </summary>
    public class UsageTracking
    {
        public int nExecutions;
        private readonly string _macAddress;
        private readonly string _toolName;
        private readonly string _folder;
        //---------------------------------------------

        public UsageTracking(string macAddress, string toolName, string folder)
        {
            _macAddress = macAddress;
            _toolName = toolName;
            _folder = folder;
        }
        //---------------------------------------------
        public void Record()
        {
            if (string.IsNullOrEmpty(_folder)) return;
            try
            {
                File.AppendAllText(Path.Combine(_folder, _toolName + "_usage.txt"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + _toolName + "\t" + _macAddress + "\t" + nExecutions.ToString("0") + Environment.NewLine);
            }
            catch (Exception)
            {
                // usage is not recorded when the folder can't be written
            }
        }
    }
}

using System;
using DHI.Dfs;

namespace EvnoMex
{
    /// <summary>
    /// Release year of the MIKE libraries the program runs with.
    /// </summary>
    public class DHI_Version
    {
        /// <summary>2002 + the major version of DHI's library assembly (17 is MIKE 2019); -1 without it.</summary>
        public int getVersionNumber()
        {
            try
            {
                return 2002 + LibraryMajorVersion();
            }
            catch (Exception)
            {
                return -1;
            }
        }
        //---------------------------------------------
        public string getInstallError(int versionNumber)
        {
            return "MIKE release " + (2002 + versionNumber).ToString("0") + " (version " + versionNumber.ToString("0")
                + ") or later must be installed to run this tool.";
        }
        //---------------------------------------------
        private static int LibraryMajorVersion()
        {
            return typeof(Dfs2File).Assembly.GetName().Version.Major;
        }
    }
}

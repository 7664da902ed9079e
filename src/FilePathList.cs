using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace EvnoMex
{
    /// <summary>
    /// Folders used before, newest first, kept in a plain file in the tool's per-user folder and
    /// shared by both forms.
    /// </summary>
    public class FilePathList
    {
        /// <summary>Pixel width of the longest entry, for a combo box's DropDownWidth.</summary>
        public int maxWidth;
        private readonly string _listFile = Path.Combine(Registration.GetGartenixToolboxPath(), "PathList.txt");
        //---------------------------------------------

        public string[] loadExistingPathList()
        {
            List<string> paths = new List<string>();
            try
            {
                if (File.Exists(_listFile))
                {
                    foreach (string line in File.ReadAllLines(_listFile))
                    {
                        string path = line.Trim();
                        if (path.Length > 0 && !paths.Contains(path)) paths.Add(path);
                    }
                }
            }
            catch (Exception)
            {
                // an unreadable list starts empty
            }
            return Measure(paths.ToArray());
        }
        //---------------------------------------------
        /// <summary>Puts the folder first, without a duplicate, saves the list and returns it.</summary>
        public string[] updatePathList(string folder)
        {
            List<string> paths = new List<string>(loadExistingPathList());
            if (!string.IsNullOrEmpty(folder))
            {
                paths.Remove(folder);
                paths.Insert(0, folder);
                try
                {
                    File.WriteAllLines(_listFile, paths.ToArray());
                }
                catch (Exception)
                {
                    // the list is still returned
                }
            }
            return Measure(paths.ToArray());
        }
        //---------------------------------------------
        private string[] Measure(string[] paths)
        {
            maxWidth = 0;
            foreach (string p in paths)
            {
                maxWidth = Math.Max(maxWidth, TextRenderer.MeasureText(p, Control.DefaultFont).Width);
            }
            return paths;
        }
    }
}

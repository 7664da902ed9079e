/*
 * Reads a MIKE SHE pre-processing PP_Print.log and the _PreProcessed.dfs2 grid file beside it, and
 * writes polyline shape files for river links, flood coupling and drainage coupling. Processing
 * starts from the file button, from a directory change in the combo box, or from constructor
 * arguments in quiet mode, and it always runs through the string-array overload of
 * button_FilePP_Print_Click. That overload reads the dfs2 header and then calls the log readers in
 * a fixed chain; each reader reopens the log from its first line, cuts one table into a string
 * grid and passes it to a matching shape writer. The dfs2 object supplies the cell size and
 * projection for every coordinate, and the combo box's selected item is the directory for every
 * read and write. River link midpoints stored by the first table are looked up again by the
 * drainage table, and Escape sets a flag that abortOnEscape polls inside the loops.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using EGIS.ShapeFileLib;

namespace EvnoMex
{
    /// <summary>
    /// Description of FormProcess_PP_Print_log_file.
    /// </summary>
    public partial class FormProcess_PP_Print_log_file : Form
    {
        /// <summary>
        /// Grid file reader shared by all steps: its header gives dX, nX, nY, the item names and
        /// the MzCart projection used by every shape writer, and ReadDrainParamDfs2 reads matrices
        /// from it and then closes it.
        /// </summary>
        DFS2_2016r _dfs2FilePP;
        /// <summary>
        /// True while a file is being processed or the combo box is being refilled; the combo's
        /// SelectedIndexChanged handler ignores changes while it is set, so setting SelectedIndex
        /// in code does not start a new run.
        /// </summary>
        private bool _okChanging;
        private Label label_PathPP_Print;
        private TextBox textBox_NamePP_Print;
        private Button button_FilePP_Print;
        private Label label_NamePP_Print;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private StatusStrip statusStrip_PP_Print;
        private ToolStripProgressBar toolStripProgressBar_PP_Print;
        private ToolStripStatusLabel toolStripStatusLabel_PP_Print;
        private OpenFileDialog openFileDialog_FilePP_Print;
        /// <summary>
        /// Per-run log, opened in the input file's directory by the processing overload and closed
        /// at the end of a run and again when the form closes.
        /// </summary>
        private Log _logfile;
        private GroupBox groupBox_summary;
        private Label label_RiverLink;
        private TextBox textBox_RiverLink;
        private Label label_FloodCode;
        private TextBox textBox_FloodCode;
        private Label label_DrainCode;
        private TextBox textBox_DrainCode;
        private GroupBox groupBox_Drainage;
        private Label label_2riverLink;
        private TextBox textBox_2riverLink;
        private Label label_2localDepression;
        private TextBox textBox_2localDepression;
        private Label label_2M11;
        private TextBox textBox_2M11;
        /// <summary>
        /// Tool registration; FilePath has three slots: [0] the executable's directory, [1] the
        /// directory of the last processed log, [2] the toolbox path. OkFullFunctionality decides
        /// whether the shape writers stop after _nMaxPFree rows.
        /// </summary>
        private Registration _currentRegistration;
        /// <summary>
        /// Usage counter: nExecutions is incremented once per run that finds its dfs2 file, and
        /// Record is called when the form closes.
        /// </summary>
        private UsageTracking _UT;
        /// <summary>
        /// Row limit without full functionality: in each shape writer, rows whose index is 25 or
        /// more are not written, and a notice is shown once per file.
        /// </summary>
        private const int _nMaxPFree = 25;
        /// <summary>
        /// Starts as the process working directory and is replaced by the toolbox path when that
        /// path is not empty; it is passed on to FormRes11ReadPoints.
        /// </summary>
        private string _currDir; 
        /// <summary>
        /// Name of the dfs2 file matched to the current log, kept empty when no such file exists.
        /// </summary>
        private string _PP_dfs2_Name;              //files
        
        /// <summary>
        /// One entry per river link row, filled by LinkT2Shape with the link id and the projected
        /// midpoint of its segment; DrainCouplingT2Shape searches these to place drainage that goes
        /// to a river link.
        /// </summary>
        private int[]    _linkId;                  //river link info
        private double[] _linkXc;
        private double[] _linkYc;
        
        /// <summary>
        /// Copied from FormRes11ReadPoints after a drainage table that has M11 h-point rows;
        /// _points is read for rows 1 to _nP, using column 0 and 1 as x and y, 2 as branch, 3 as
        /// chainage and 4 as a flag tested against "2".
        /// </summary>
        private int     _nP;                       //M11 h-points info
        private int     _nF;
        private String[,] _points;

        /// <summary>
        /// Release year taken from the log's first line, or -1 when none was found; only used to
        /// decide whether the missing-tables warning is shown.
        /// </summary>
        private int     _releaseYear;              //MIKE SHE version info
        private ComboBox comboBox_PathPP_Print;
        /// <summary>
        /// Supplies the directory list shown in the combo box.
        /// </summary>
        private FilePathList _pathList;
        /// <summary>
        /// Static, so a value set through SetDhiVersion on any instance applies to all of them; it
        /// is passed to FormRes11ReadPoints.
        /// </summary>
        private static int _VersionNum;  //for MIKE ZERO - MIKE 11
        /// <summary>
        /// True when the form was built with arguments; the file is then processed inside the
        /// constructor, the res11 file name comes from the arguments, and the log is closed with
        /// false instead of true.
        /// </summary>
        private bool _quietMode;
        /// <summary>
        /// Set by the Escape key handler and cleared when the file button is clicked; while it is
        /// true, every abortOnEscape check returns true.
        /// </summary>
        private bool _okEscPressed;
        //---------------------------------------------------

        static FormProcess_PP_Print_log_file()
        {
            // Runs once, before the first instance is created; an installed DHI version number
            // below 2019 only shows the install error text, and construction continues either way.
            DHI_Version dhiV = new DHI_Version();
            if (dhiV.getVersionNumber() < 2019)
            {
                System.Windows.Forms.MessageBox.Show(dhiV.getInstallError(17));
            }
        }
        
        //---------------------------------------------
        public FormProcess_PP_Print_log_file(string[] args)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

            // Component state must exist before anything else runs, because quiet mode processes a
            // file before the constructor returns.
            _dfs2FilePP = new DFS2_2016r();
            _okChanging = true;
            _logfile = new Log();
            _currDir = Directory.GetCurrentDirectory();              

            //toolbox-installation
            _currentRegistration = new Registration("Process_PP_Print_log_file");
            // Three slots; slot 1 stays null until a log has been processed.
            _currentRegistration.FilePath = new string[3];
            _currentRegistration.FilePath[0] = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            _currentRegistration.FilePath[2] = Registration.GetGartenixToolboxPath();
            // When a toolbox path is returned it replaces the working directory as the base
            // directory handed to FormRes11ReadPoints.
            if (_currentRegistration.FilePath[2].Length > 0)  _currDir = _currentRegistration.FilePath[2];

            //usage tracking
            _UT = new UsageTracking(_currentRegistration.MacAddress, _currentRegistration.ToolName[0], _currentRegistration.FilePath[2]);
            //verification code from file
            _currentRegistration.VerifyCodeInFile();

            // No dfs2 file and no h-points yet; _points stays unset until a drainage table with
            // M11 rows has been read.
            _PP_dfs2_Name = "";
            _nP = 0;

            //set current version as empty
            _releaseYear = -1;

            // Focus starts on the file button so that Enter opens the file dialog.
            this.ActiveControl = button_FilePP_Print;
            _pathList = new FilePathList();
            // _okChanging is still true here, so selecting the first directory inside
            // updateComboBox_Path does not trigger the combo handler and open a dialog during
            // construction.
            updateComboBox_Path(_currentRegistration.FilePath[2]);

            //------------------------------------
            _okChanging = false;
            // Any argument switches to quiet mode: args[0] is the full path of the log and
            // args[1], when present, is the res11 file used for M11 h-points.
            _quietMode = (args.Length != 0);
            _okEscPressed = false;

            if (_quietMode)
            {               
                // The whole run happens here, with message boxes as the only visible windows.
                button_FilePP_Print_Click(args);
                // The form was never shown, so Close() only disposes it and FormClosing does not run.
                FormProcess_PP_Print_log_file_FormClosing(this, null);
                // Disposes the form before Application.Run or ShowDialog could show it.
                Close();
            }
        }
        //--------------------------------------------
        public void SetDhiVersion(int v) { _VersionNum = v; }

        //---------------------------------------------
        void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Verification is refreshed so the About dialog receives the current registration
            // state.
            _currentRegistration.VerifyCodeInFile();
            FormAbout fAbout = new FormAbout(_currentRegistration, "Tool to Process PP_Print.log File from MIKE SHE");
            fAbout.ShowDialog();
        }

        //---------------------------------------------
        private void updateComboBox_Path(string filePath)
        {
            // Rebuilds the list from scratch; the callers hold _okChanging true, so the
            // SelectedIndexChanged events caused here are ignored.
            comboBox_PathPP_Print.Items.Clear();

            //string filesList
            String[] allPaths = _pathList.updatePathList(filePath);

            // With an empty list the combo box keeps no selection, and the old items are gone.
            if (allPaths.Length > 0)
            {
                
                comboBox_PathPP_Print.Items.AddRange(_pathList.updatePathList(filePath));
                // Widens the drop-down when the path list reports a width for its longest entry.
                if (_pathList.maxWidth > 0) comboBox_PathPP_Print.DropDownWidth = _pathList.maxWidth;
                // The first entry becomes the working directory used by every reader and writer of
                // the next run.
                comboBox_PathPP_Print.SelectedIndex = 0;
            }

        }//------------------
        //--------------------------------------
        void button_FilePP_Print_Click(object sender, EventArgs e)
        {
            // Clears an Escape press from a previous run so it does not cancel this one at its
            // first check.
            _okEscPressed = false;
            _okChanging = true; toolStripProgressBar_PP_Print.Value = 0;

            //open file
            if ((comboBox_PathPP_Print.SelectedIndex >= 0) && (comboBox_PathPP_Print.Items.Count > 0))
            {
                // The dialog opens in the selected directory, or in the toolbox path when nothing
                // is selected.
                openFileDialog_FilePP_Print.InitialDirectory = comboBox_PathPP_Print.Items[comboBox_PathPP_Print.SelectedIndex].ToString();
            }
            else if (_currentRegistration.FilePath[2] != null) 
            {
                openFileDialog_FilePP_Print.InitialDirectory = _currentRegistration.FilePath[2];
            }

            // Reuses the current file name when there is one, otherwise offers the *_PP_Print.log
            // pattern.
            openFileDialog_FilePP_Print.FileName =
                (textBox_NamePP_Print.Text.Length > 0 ? textBox_NamePP_Print.Text : "*_PP_Print.log");
            toolStripStatusLabel_PP_Print.Text = "Opening *_PP_Print.log file ...";
            openFileDialog_FilePP_Print.DefaultExt = ".log";

            // Any result other than Cancel processes the chosen file; the empty second argument
            // means no res11 file is passed, so the h-point form is shown to the user instead.
            if (openFileDialog_FilePP_Print.ShowDialog() != DialogResult.Cancel)
            {
                button_FilePP_Print_Click(new string[] { openFileDialog_FilePP_Print.FileName, "" });
            }
            else
            {
                // On cancel the displayed name and status are cleared, so the previous file no
                // longer counts as current.
                textBox_NamePP_Print.Text = "";
                toolStripStatusLabel_PP_Print.Text = "";
            }

            // Re-enables the combo handler only after the run and any combo refill inside it have
            // finished.
            _okChanging = false;
        }
        //---------------------------------------------------
        void button_FilePP_Print_Click(string[] args)
        {
            // Guards the combo box against reacting to updateComboBox_Path below, which selects an
            // entry in code.
            _okChanging = true; toolStripProgressBar_PP_Print.Value = 0;

            //open file
            if ((comboBox_PathPP_Print.SelectedIndex >= 0) && (comboBox_PathPP_Print.Items.Count > 0))
            {
                openFileDialog_FilePP_Print.InitialDirectory = comboBox_PathPP_Print.Items[comboBox_PathPP_Print.SelectedIndex].ToString();
            }
            else if (_currentRegistration.FilePath[2] != null) 
            {
                openFileDialog_FilePP_Print.InitialDirectory = _currentRegistration.FilePath[2];
            }

            // The dialog itself is never shown here; only its settings are kept so the next button
            // click starts from the same place.
            openFileDialog_FilePP_Print.FileName = args[0];
            toolStripStatusLabel_PP_Print.Text = "Opening *_PP_Print.log file ...";
            openFileDialog_FilePP_Print.DefaultExt = ".log";

            // A missing file only clears the name and status; nothing is logged because the log
            // has not been opened.
            if (File.Exists(args[0]))
            {
                textBox_NamePP_Print.Text = Path.GetFileName(args[0]);
                string CurrDir = Path.GetDirectoryName(args[0]);
                // Slot 1 of the registration paths records the directory of the last log that was
                // found.
                _currentRegistration.FilePath[1] = CurrDir;
                // The readers and writers below take their directory from the combo box's selected
                // item, not from CurrDir.
                updateComboBox_Path(CurrDir);

                //------------------------------
                _logfile.Open(CurrDir, textBox_NamePP_Print.Text, "Log file created by Process_PP_Print_log_file.exe");                
                _logfile.WriteLine("PP_Print.log file name: " + textBox_NamePP_Print.Text);
                _logfile.WriteLine("File path: " + CurrDir);

                // Only the suffix is swapped: "Model_PP_Print.log" becomes
                // "Model_PreProcessed.dfs2".
                _PP_dfs2_Name = textBox_NamePP_Print.Text.Replace("_PP_Print.log", "_PreProcessed.dfs2");
                if (!File.Exists(Path.Combine(CurrDir, _PP_dfs2_Name)))
                {
                    // Without the dfs2 file nothing can be placed in map coordinates, so no table
                    // is read.
                    _logfile.WriteLine("dfs2 file " + _PP_dfs2_Name + " was NOT found.");

                    MessageBox.Show("The file " + Environment.NewLine + _PP_dfs2_Name + Environment.NewLine + " is required in the same directory.",
                                "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // Clearing both names makes the next click start from the pattern instead of
                    // this file.
                    textBox_NamePP_Print.Text = "";
                    _PP_dfs2_Name = "";
                }
                else
                {
                    // From here on the grid header, the log header and the three tables are read
                    // in order.
                    _logfile.WriteLine("dfs2 file " + _PP_dfs2_Name + " was found.");
                    //verification code from file
                    _currentRegistration.VerifyCodeInFile();
                                    
                    // Summary boxes are reset so counts from a previous file do not remain when a
                    // table is missing.
                    textBox_RiverLink.Text = "0";
                    textBox_FloodCode.Text = "0";
                    textBox_DrainCode.Text = "0";

                    textBox_2riverLink.Text = "0";
                    textBox_2localDepression.Text = "0";
                    textBox_2M11.Text = "0";                                        
                   
                    // The maximum of 15 equals the sum of the increments below: 2 + 1 + 4 + 4 + 4.
                    toolStripProgressBar_PP_Print.Maximum = 15;
                    toolStripProgressBar_PP_Print.Value = 0;

                    // An Escape press ends the run right after the step that noticed it, before
                    // the progress bar is advanced.
                    bool okReading = this.ReadDfs2Header(); if (_okEscPressed) return;
                    toolStripProgressBar_PP_Print.Value += 2;
                    // Each step runs only if every step before it succeeded, so a bad dfs2 header,
                    // a missing version line or a missing river link table skips all later tables.
                    if (okReading) okReading = this.ReadLogHeader();                    if (_okEscPressed) return; toolStripProgressBar_PP_Print.Value += 1;
                    // The drainage step needs the link ids and midpoints stored during this step.
                    if (okReading) okReading = this.ReadLogLinkT();                     if (_okEscPressed) return; toolStripProgressBar_PP_Print.Value += 4;
                    
                    // Starts true so that a table skipped because of an earlier failure is not
                    // counted as a missing flood table.
                    bool okF = true;
                    if (okReading) okF = this.ReadLogFloodCouplingT();                  if (_okEscPressed) return; toolStripProgressBar_PP_Print.Value += 4;
                    
                    bool okD = true;
                    // The second argument, when given, is the res11 file used in quiet mode; the
                    // dialog path always passes an empty string here.
                    if (okReading) okD = this.ReadLogDrainCouplingT(args.Length > 1 ? args[1] : "");           if (_okEscPressed) return; toolStripProgressBar_PP_Print.Value += 4;
                    
                    // The warning appears only when both coupling tables failed and the version
                    // line named a year after 2009; with no year found (-1) it never appears.
                    if (!(okF || okD)&& _releaseYear > 2009)
                    {
                        MessageBox.Show("If flood and drain codes are used in the MIKESHE model," + Environment.NewLine
                            + "please consider that after the 2009 release," + Environment.NewLine
                            + "flooding and drainage coupling tables" + Environment.NewLine
                            + "are not included in the PP_Print.log file by default. " + Environment.NewLine
                            + "An extra parameter needs to be specified." + Environment.NewLine
                            + "In the 2012 release, the extra parameter name is " + Environment.NewLine
                            + "'extended pp print' of type= bool.",
                            "Warning message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    // The argument is true only for interactive runs.
                    _logfile.Close(!_quietMode);

                    //-------------------------
                    _UT.nExecutions++;                    
                }
            }
            else
            {
                // The name is cleared so that the next click starts from the pattern.
                textBox_NamePP_Print.Text = "";
                toolStripStatusLabel_PP_Print.Text = "";
            }

            // Released only on paths that reach this line; the Escape returns above leave it set.
            _okChanging = false;
        }//---------------------------------------
        //---------------------------------------------
        bool ReadDfs2Header()
        {
            // The dfs2 file is looked for in the combo box's selected directory under the name
            // derived from the log.
            _dfs2FilePP.FileName = _PP_dfs2_Name;
            // Throws if the combo box has no selection, since SelectedIndex is then -1.
            _dfs2FilePP.FilePath = comboBox_PathPP_Print.Items[comboBox_PathPP_Print.SelectedIndex].ToString();
            //read header
            _dfs2FilePP.ReadHeader(true, false);
            
            //-----------------------
            if (_dfs2FilePP.OkHeader)
            {
                toolStripStatusLabel_PP_Print.Text = "Reading of dfs2 file header was successful.";
                _logfile.WriteLine("Reading of dfs2 file header was successful.");
            }
            else
            {
                toolStripStatusLabel_PP_Print.Text = "Reading of dfs2 file header failed.";
                _logfile.WriteLine("Reading of dfs2 file header failed.");
            }
            // The result is the header flag alone; the status text above is only informational.
            return _dfs2FilePP.OkHeader;
        }//----------------------------------
        //---------------------------------------------
        bool ReadLogHeader()
        {
            // The release year is reset first so that a file with no year never keeps the year of
            // an earlier file.
            bool okReading = false;
            _releaseYear = -1;

            // The file is opened with the default encoding, and a byte order mark takes precedence
            // when present.
            String tString = "Reading " + textBox_NamePP_Print.Text + " ...";
            toolStripStatusLabel_PP_Print.Text = tString;
            _logfile.WriteLine(tString);
            // Counts physical lines read so that log entries can point to a line in the input
            // file.
            int lineTagCounter = 0;

            StreamReader sr = null;
            try
            {
                sr = new StreamReader(Path.Combine(comboBox_PathPP_Print.Items[comboBox_PathPP_Print.SelectedIndex].ToString(),
                    textBox_NamePP_Print.Text), System.Text.Encoding.Default, true);

                // Only the first line is examined; it has to start with this tag, in any letter
                // case, and be longer than the tag.
                String sTag1 = "MIKE SHE version";
                // On an empty file ReadLine returns null, Trim throws, and the catch below reports
                // failure.
                tString = sr.ReadLine().Trim();

                lineTagCounter++;
                if (tString.Length > sTag1.Length &&
                    tString.Substring(0, sTag1.Length).Equals(sTag1, StringComparison.OrdinalIgnoreCase))
                {
                    _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                    okReading = true;
                    //identify the release year
                    for (int i = 1990; i < 2100; i++)
                    {
                        // Years are tried in increasing order, so the smallest year found anywhere
                        // after the first character wins: "MIKE SHE version 2012" gives 2012, and
                        // a line holding both 2009 and 2012 gives 2009.
                        if (tString.IndexOf(i.ToString()) > 0)
                        {
                            _releaseYear = i;
                            break;
                        }
                    }
                }//sTag1 suitable
                // The reader is closed on both outcomes, so the next step opens the file again
                // from the start.
                sr.Close();

            }//try
            catch
            {
                if (sr != null) sr.Close();
                okReading = false;
            }//catch

            // Only failure is reported; success leaves the status line to the next step.
            if (okReading)
            {
            }
            else
            {
                tString = ("Opening PP_Print.log file failed.");
                toolStripStatusLabel_PP_Print.Text = tString;
                _logfile.WriteLine(tString);
            }

            return okReading;
        }//----------------------------------
        //---------------------------------------------
        bool ReadLogLinkT()
        {
            bool okReading = false;

            String tString = "Reading river link table ...";
            toolStripStatusLabel_PP_Print.Text = tString;
            _logfile.WriteLine(tString);

            // Header names are separated only by spaces; empty entries are dropped, so runs of
            // spaces act as one separator.
            char[] aux_split = new char[] { ' ' };
            // Start character of each fixed-width column in the data rows; its real size is set
            // once the header has been counted.
            int[] valIni = new int[100];
            int nLinks = 0;
            int nSum = 0;
            string[] lineFields = new string[100];
            // Placeholder; replaced by a grid sized from the counted rows and columns.
            string[,] link2DmikeSHE = new string[10, 10];
            int lineTagCounter = 0;

            StreamReader sr = null;
            try
            {
                sr = new StreamReader(Path.Combine(comboBox_PathPP_Print.Items[comboBox_PathPP_Print.SelectedIndex].ToString(),
                    textBox_NamePP_Print.Text), System.Text.Encoding.Default, true);

                //pre-process river link table
                String sTag1 = "MIKE SHE River Link overview";
                tString = "";
                // Skips everything up to a line that, trimmed, equals the tag exactly; if the tag
                // is never found the stream ends and the table is marked as missing.
                while ((sr.Peek() != -1) && !tString.Equals(sTag1, StringComparison.OrdinalIgnoreCase))
                {
                    tString = sr.ReadLine().Trim();
                    lineTagCounter++;
                }
                if (tString.Equals(sTag1, StringComparison.OrdinalIgnoreCase))
                {
                    _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                    okReading = true;
                }

                if (okReading)
                {
                    // The five-space seed is long enough for Substring and never matches "Link",
                    // so the loop reads at least one line after the title.
                    sTag1 = "Link"; tString = "     ";
                    // Stops at the first trimmed line that starts with "Link"; the test on length
                    // keeps Substring from throwing on short or empty lines.
                    while ((sr.Peek() != -1) && (tString.Length < sTag1.Length || !tString.Substring(0, sTag1.Length).Equals(sTag1, StringComparison.OrdinalIgnoreCase))) {
                        tString = sr.ReadLine().Trim();
                        lineTagCounter++;
                    }                    

                    if (tString.Length > sTag1.Length && tString.Substring(0, sTag1.Length).Equals(sTag1, StringComparison.OrdinalIgnoreCase))
                    {
                        _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                        // Each space-separated word of the header line becomes one column name.
                        string[] aux_lineada = tString.Split(aux_split, StringSplitOptions.RemoveEmptyEntries);

                        // One column is added in front of the header names, so a header of 6 names
                        // gives nSum = 7 and lineFields = { "lAboveG", name1, ..., name6 }.
                        nSum = aux_lineada.Length + 1;
                        lineFields = new string[nSum];
                        lineFields[0] = "lAboveG";
                        for (int i = 1; i < nSum; i++) { lineFields[i] = aux_lineada[i - 1]; }

                        if (sr.Peek() != -1) { 
                            // The line right after the header is not stored as data; it is only
                            // scanned to find where each column starts.
                            tString = sr.ReadLine();
                            lineTagCounter++;
                            _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                            valIni = new int[nSum];
                            // Column 0 always covers characters 0 to 2 and column 1 always starts
                            // at character 3; every further column starts where " =" appears.
                            valIni[0] = 0; valIni[1] = 3;
                            int nCols = 1;
                            // The scan stops one character short of the end so that Substring(j,
                            // 2) stays inside the line.
                            int j = valIni[1] + 1;

                            while (j < tString.Length - 1)
                            {
                                if (abortOnEscape()) { sr.Close(); return false; }
                                // Each " =" found starts a new column; more of them than valIni
                                // has room for throws, and the catch turns that into a failed
                                // read.
                                if (tString.Substring(j, 2).Equals(" ="))
                                {
                                    nCols++; valIni[nCols] = j;
                                }
                                j++;
                            }//while
                            // The layout is accepted only when exactly one start was found per
                            // column: with nSum = 7, five " =" marks are needed after the two
                            // fixed starts.
                            okReading = (nCols == nSum - 1);
                        }
                        else
                        {
                            okReading = false;
                        }
                    }
                    else
                    {
                        okReading = false;
                    }
                }//if finding river link table

                if (okReading)
                {

                    // Room for 10000 link rows; a longer table overflows the array and the read
                    // fails through the catch.
                    string[] dummyStrings = new string[10000];
                    tString = "     ";
                    // The seed is not empty, so the loop runs at least once; it stops at the first
                    // blank line or at the end of the file.
                    while (sr.Peek() != -1 && tString.Length > 0)
                    {
                        if (abortOnEscape()) { sr.Close(); return false; }

                        tString = sr.ReadLine();
                        lineTagCounter++;
                        _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                        if (tString.Trim().Length > 0)
                        {
                            dummyStrings[nLinks] = tString;
                            nLinks++;
                        }
                        // Trimming before the loop test makes a line of only spaces end the table.
                        tString = tString.Trim();
                    }
                    // Shows every non-blank row counted, whether or not all of them are later
                    // written.
                    textBox_RiverLink.Text = nLinks.ToString("0");

                    // The table must be followed by more text and have at least one row; a table
                    // that runs to the end of the file is treated as failed.
                    if ((sr.Peek() != -1) & (nLinks > 0))
                    {
                        link2DmikeSHE = new string[nLinks, nSum];
                        for (int ll = 0; ll < nLinks; ll++)
                        {
                            for (int nn = 0; nn < nSum - 1; nn++)
                            {
                                if (abortOnEscape()) { sr.Close(); return false; }

                                // Cell nn is cut between the starts of columns nn and nn+1 and
                                // trimmed; with starts 0, 3 and 10, cell 1 is characters 3 to 9. A
                                // row too short for a start throws and fails the read.
                                link2DmikeSHE[ll, nn] = dummyStrings[ll].Substring(valIni[nn], valIni[nn + 1] - valIni[nn]).Trim();
                            }
                            // The last column runs from its start to the end of the row, whatever
                            // its length.
                            link2DmikeSHE[ll, nSum - 1] = dummyStrings[ll].Substring(valIni[nSum - 1], dummyStrings[ll].Length - valIni[nSum - 1]).Trim();
                        }
                    }
                    else
                    {
                        okReading = false;
                    }
                }//reading links
                sr.Close();
            }//try
            catch
            {
                if (sr != null) sr.Close();
                okReading = false;
            }//catch

            if (okReading)
            {
                tString = "Reading river link table was successful";
                toolStripStatusLabel_PP_Print.Text = tString;
                _logfile.WriteLine(tString);

                // A failed shape file is only reported; the method's result depends on reading
                // alone, so the later tables still run.
                bool okSHP = LinkT2Shape(link2DmikeSHE, lineFields, nSum, nLinks);
                if (okSHP)
                {
                    tString = "Shape file for river links created successfully.";
                    toolStripStatusLabel_PP_Print.Text = tString;
                    _logfile.WriteLine(tString);
                }
                else
                {
                    tString = "Shape file for river links not created.";
                    toolStripStatusLabel_PP_Print.Text = tString;
                    _logfile.WriteLine(tString);
                }
            }
            else
            {
                tString = "Reading river link table failed";
                toolStripStatusLabel_PP_Print.Text = tString;
                _logfile.WriteLine(tString);
            }
            
            return okReading;

        }//----------------------------------
        //---------------------------------------------
        bool LinkT2Shape(string[,] link2D, string[] lineF, int nF, int nL)
        {
            bool okSHP;
            bool okFreeVersion = false;

            ShapeType shpType = ShapeType.PolyLine;

            // One character field per table column; its width is the longest value in that column.
            DbfFieldDesc[] shpTable = new DbfFieldDesc[nF];

            // Sized to the full row count, so ids and midpoints are kept even for rows beyond the
            // trial limit.
            _linkId = new int[nL]; _linkXc = new double[nL]; _linkYc = new double[nL];

            for (int i = 0; i < nF; i++)
            {
                // Names longer than 10 characters are cut to 10, the field name limit of the dBASE
                // table that goes with a shape file.
                shpTable[i].FieldName = (lineF[i].Length <= 10 ? lineF[i] : lineF[i].Substring(0, 10));
                shpTable[i].FieldType = DbfFieldType.Character;
                shpTable[i].FieldLength = 0;
                for (int j = 0; j < nL; j++)
                {
                    // Returns before any shape file has been created.
                    if (abortOnEscape()) return false;
                    if (shpTable[i].FieldLength < (link2D[j, i]).Length) { shpTable[i].FieldLength = (link2D[j, i]).Length; }
                }
            }//for

            //shape file ---------------
            string sRootShp = textBox_NamePP_Print.Text.Replace("PP_Print.log", "MSHE_Links");
            // Files go to the combo box's selected directory; this call is made before the try, so
            // an exception here is not caught by this method.
            ShapeFileWriter shpWriter = ShapeFileWriter.CreateWriter(comboBox_PathPP_Print.Items[comboBox_PathPP_Print.SelectedIndex].ToString(), sRootShp, shpType, shpTable);
            string[] featureData = new string[nF];
            PointD[] coordinates = new PointD[2];

            try
            {
                for (int i = 0; i < nL; i++)
                {
                    if (abortOnEscape()) { shpWriter.Close(); return false; }

                    double x1, y1, x2, y2;
                    double xInM, yInM;
                    List<PointD[]> parts;
                    ReadOnlyCollection<PointD[]> mySHP_Link;

                    for (int j = 0; j < nF; j++) { featureData[j] = link2D[i, j]; } //write att table

                    // Columns 2 and 3 are 1-based cell indices, converted to the lower corner of
                    // the cell; dX is used for both axes. With dX = 100 and index 5, x1 = 400.
                    x1 = _dfs2FilePP.dX * (double.Parse(link2D[i, 2], CultureInfo.InvariantCulture) - 1.0);
                    y1 = _dfs2FilePP.dX * (double.Parse(link2D[i, 3], CultureInfo.InvariantCulture) - 1.0);

                    // A "W" in column 4 makes the segment one cell long in the y direction; any
                    // other value makes it one cell long in x.
                    if (link2D[i, 4].Equals("W", StringComparison.OrdinalIgnoreCase))
                    {
                        x2 = x1; y2 = y1 + _dfs2FilePP.dX;
                    }
                    else
                    {
                        x2 = x1 + _dfs2FilePP.dX; y2 = y1;
                    }

                    // Xy2Proj converts grid offsets into projected map coordinates using the dfs2
                    // file's projection and origin.
                    _dfs2FilePP.MzCart.Xy2Proj(x1, y1, out xInM, out yInM);
                    coordinates[0].X = xInM; coordinates[0].Y = yInM;

                    _dfs2FilePP.MzCart.Xy2Proj(x2, y2, out xInM, out yInM);
                    coordinates[1].X = xInM; coordinates[1].Y = yInM;


                    parts = new List<PointD[]>();
                    parts.Add(coordinates);
                    mySHP_Link = new ReadOnlyCollection<PointD[]>(parts);

                    // Without full functionality only rows 0 to 24 are written; the flag triggers
                    // a single notice after the loop.
                    if (_currentRegistration.OkFullFunctionality || i < _nMaxPFree)
                    {
                        shpWriter.AddRecord(mySHP_Link, featureData);
                    }
                    else { okFreeVersion = true; }

                    // Column 1 holds the link id, parsed with the current culture. The midpoint is
                    // the mean of the two projected ends: ends (0, 0) and (100, 0) give (50, 0).
                    _linkId[i] = int.Parse(link2D[i, 1]); _linkXc[i] = (coordinates[0].X + coordinates[1].X) / 2.0; _linkYc[i] = (coordinates[0].Y + coordinates[1].Y) / 2.0;
                }
                //save the *.prj file
                okSHP = WritePrjFile(sRootShp);
                if (okFreeVersion)
                {
                    System.Windows.Forms.MessageBox.Show("Only the first " + _nMaxPFree.ToString("0") + " MIKESHE links were included in the shape file.",
                                "Trial version notification", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch
            {
                okSHP = false;
            }
            // The writer is closed here on success and on exception; the Escape path closes it
            // before returning.
            if (shpWriter != null) shpWriter.Close();
            return okSHP;
        }//-----------------
        //---------------------------------------------
        bool ReadLogFloodCouplingT()
        {
            bool okReading = false;

            String tString = "Reading flooding coupling table ...";
            toolStripStatusLabel_PP_Print.Text = tString;
            _logfile.WriteLine(tString);

            // The header is split on spaces, colons and parentheses, so every name written between
            // them becomes its own column.
            char[] aux_split = new char[] { ' ', ':', '(', ')' };
            int nSum = 0;
            int nF = 0;
            string[] lineFields = new string[100];
            string[,] link2DmikeSHE = new string[10, 10];

            int lineTagCounter = 0;

            StreamReader sr = null;
            try
            {
                sr = new StreamReader(Path.Combine(comboBox_PathPP_Print.Items[comboBox_PathPP_Print.SelectedIndex].ToString(),
                    textBox_NamePP_Print.Text), System.Text.Encoding.Default, true);

                //pre-process flooding coupling table
                String sTag1 = "References between river links and grids of flooding coupling reaches:";
                tString = "";
                // Same search as for the river links: the first trimmed line equal to the tag, or
                // the end of the file.
                while ((sr.Peek() != -1) && !tString.Equals(sTag1, StringComparison.OrdinalIgnoreCase))
                {
                    if (abortOnEscape()) { sr.Close(); return false; }

                    tString = sr.ReadLine().Trim();
                    lineTagCounter++;
                }
                if (tString.Equals(sTag1, StringComparison.OrdinalIgnoreCase))
                {
                    _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                    okReading = true;
                }

                if (okReading)
                {
                    sTag1 = "Rch"; tString = "     ";
                    // Finds the header line, which starts with "Rch"; the length test keeps
                    // Substring safe on short lines.
                    while ((sr.Peek() != -1) && (tString.Length < sTag1.Length || !tString.Substring(0, sTag1.Length).Equals(sTag1, StringComparison.OrdinalIgnoreCase)))                    {
                        if (abortOnEscape()) { sr.Close(); return false; }
                        
                        tString = sr.ReadLine().Trim();
                        lineTagCounter++;
                    }
                    if (tString.Length > sTag1.Length && tString.Substring(0, sTag1.Length).Equals(sTag1, StringComparison.OrdinalIgnoreCase))
                    {
                        if (_logfile != null) _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                        // The column count comes from the header alone; the data rows are matched
                        // to it below.
                        lineFields = tString.Split(aux_split, StringSplitOptions.RemoveEmptyEntries);

                        nSum = lineFields.Length;

                        if (sr.Peek() != -1)
                        {
                            tString = sr.ReadLine();
                            lineTagCounter++;
                            // The line after the header is read and dropped; it has to be
                            // non-blank or the table counts as missing.
                            okReading = tString.Trim().Length > 0;
                        }
                        else
                        {
                            okReading = false;
                        }

                    }
                    else
                    {
                        okReading = false;
                    }
                }//if finding flooding coupling table

                if (okReading)
                {
                    // Data rows are also split on '-', so they are cut into more pieces than the
                    // header line is.
                    aux_split = new char[] { ' ', ':', '(', ')', '-' };
                    // At most 10000 rows; more rows overflow and the catch fails the read.
                    string[] dummyStrings = new string[10000];
                    tString = "     ";
                    // Rows are collected up to the first blank line; only non-blank rows are
                    // logged and stored.
                    while (sr.Peek() != -1 && tString.Length > 0)
                    {
                        if (abortOnEscape()) { sr.Close(); return false; }                        

                        tString = sr.ReadLine();
                        lineTagCounter++;
                        if (tString.Trim().Length > 0)
                        {
                            _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                            dummyStrings[nF] = tString;
                            nF++;
                        }
                        tString = tString.Trim();
                    }
                    textBox_FloodCode.Text = nF.ToString("0");
                    // As for the river links, the table must have rows and be followed by more
                    // text.
                    if ((sr.Peek() != -1) && (nF > 0))
                    {
                        link2DmikeSHE = new string[nF, nSum];
                        // Holds the last accepted full row, which a following short row borrows
                        // from.
                        string[] aux_lin2 = new string[nSum];
                        for (int ll = 0; ll < nF; ll++)
                        {
                            if (abortOnEscape()) { sr.Close(); return false; }

                            string[] aux_lineada = dummyStrings[ll].Split(aux_split, StringSplitOptions.RemoveEmptyEntries);
                            if (ll == 0)
                            {
                                // The first row is taken as it stands; if its piece count is not
                                // nSum it is reported and left empty below.
                                aux_lin2 = aux_lineada;
                            }
                            else if (aux_lineada.Length == nSum - 4)
                            {
                                //we have x ,y ,(Upix, Upiy) for branches without duplication
                                if (aux_lineada[3].Equals(aux_lin2[3], StringComparison.OrdinalIgnoreCase))
                                {
                                    for (int ii = 0; ii < 3; ii++) { aux_lin2[ii] = aux_lineada[ii]; }
                                    // With nSum = 12, an 8-piece row becomes its own pieces 0 to
                                    // 2, the previous row's pieces 3 to 7, and its own pieces 4 to
                                    // 7 moved to 8 to 11.
                                    for (int ii = 8; ii < nSum; ii++) { aux_lin2[ii] = aux_lineada[ii - 4]; }
                                    // The merge changes the previous row's array in place; rows
                                    // already copied into the table are not affected, because
                                    // their strings were copied cell by cell.
                                    aux_lineada = aux_lin2;
                                }
                                else
                                {
                                    MessageBox.Show("In flooding coupling table, line " + Environment.NewLine + dummyStrings[ll] +
                                        Environment.NewLine + " has 7 values, but LINK= " + aux_lineada[3] + " != " + aux_lin2[3],
                                        "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            // A row that still does not have nSum values after the merge attempt
                            // is reported and left empty in the table. The shape step stops at its
                            // null cells when field widths are measured, so that shape file fails.
                            if (aux_lineada.Length == nSum)
                            {
                                for (int j = 0; j < nSum; j++)
                                {
                                    link2DmikeSHE[ll, j] = aux_lineada[j];
                                }
                                // The accepted row becomes the source for the next short row.
                                aux_lin2 = aux_lineada;
                            }
                            else
                            {
                                MessageBox.Show("In flooding coupling table, line " + Environment.NewLine + dummyStrings[ll] +
                                    Environment.NewLine + " was not processed.", "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }//long FOR
                    }
                    else
                    {
                        okReading = false;
                    }
                }//reading links

                sr.Close();
            }//try
            catch
            {
                if (sr != null) sr.Close();
                okReading = false;
            }//catch

            if (okReading)
            {
                tString = "Reading flooding coupling table was successful";
                toolStripStatusLabel_PP_Print.Text = tString;
                _logfile.WriteLine(tString);

                // As with river links, a failed shape file is logged but does not change the
                // reading result.
                bool okSHP = FloodCouplingT2Shape(link2DmikeSHE, lineFields, nSum, nF);
                if (okSHP)
                {
                    tString = "Shape file for flooding coupling created successfully.";
                    toolStripStatusLabel_PP_Print.Text = tString;
                    _logfile.WriteLine(tString);
                }
                else
                {
                    tString = "Shape file for flooding coupling not created.";
                    toolStripStatusLabel_PP_Print.Text = tString;
                    _logfile.WriteLine(tString);
                }
            }
            else
            {
                tString = "Attempt to read the flooding coupling table failed";
                toolStripStatusLabel_PP_Print.Text = tString;
                _logfile.WriteLine(tString);
            }

            return okReading;

        }//----------------------------------
        //---------------------------------------------
        bool FloodCouplingT2Shape(string[,] link2D, string[] lineF, int nF, int nL)
        {
            bool okSHP;
            bool okFreeVersion = false;

            ShapeType shpType = ShapeType.PolyLine;

            // Field widths follow the longest value in each column, as for the river links.
            DbfFieldDesc[] shpTable = new DbfFieldDesc[nF];
            for (int i = 0; i < nF; i++)
            {
                shpTable[i].FieldName = (lineF[i].Length <= 10 ? lineF[i] : lineF[i].Substring(0, 10));
                shpTable[i].FieldType = DbfFieldType.Character;
                shpTable[i].FieldLength = 0;
                for (int j = 0; j < nL; j++)
                {
                    // Returns before the writer is created, so no flooding shape file is written
                    // when any row was left empty.
                    if (link2D[j, i] == null) return false;
                    if (shpTable[i].FieldLength < (link2D[j, i]).Length) { shpTable[i].FieldLength = (link2D[j, i]).Length; }
                }
            }//for

            //shape file ---------------
            string sRootShp = textBox_NamePP_Print.Text.Replace("PP_Print.log", "flooding_coupling");
            ShapeFileWriter shpWriter = ShapeFileWriter.CreateWriter(comboBox_PathPP_Print.Items[comboBox_PathPP_Print.SelectedIndex].ToString(), sRootShp, shpType, shpTable);
            string[] featureData = new string[nF];
            PointD[] coordinates = new PointD[2];

            try
            {
                for (int i = 0; i < nL; i++)
                {
                    if (abortOnEscape()) {
                        shpWriter.Close();
                        return false; 
                    }

                    double x1, y1, x2, y2;
                    double xInM, yInM;
                    List<PointD[]> parts;
                    ReadOnlyCollection<PointD[]> mySHP_Flood;

                    for (int j = 0; j < nF; j++) 
                    { 
                        featureData[j] = link2D[i, j]; 
                    } //write att table


                    // Columns 6 and 7 give the lower corner of the flooding cell, in the same
                    // units as the river link ends.
                    x1 = _dfs2FilePP.dX * (double.Parse(link2D[i, 6], CultureInfo.InvariantCulture) - 1.0);
                    y1 = _dfs2FilePP.dX * (double.Parse(link2D[i, 7], CultureInfo.InvariantCulture) - 1.0);

                    // Comparing column 4 with column 6 as text decides which cell edge is used:
                    // when they differ y moves half a cell, otherwise x does. With dX = 100 and
                    // cell (5, 8), the corner (400, 700) becomes (400, 750) or (450, 700).
                    if (!link2D[i, 4].Equals(link2D[i, 6], StringComparison.OrdinalIgnoreCase))
                    {
                        y1 += _dfs2FilePP.dX / 2.0f;
                    }
                    else
                    {
                        x1 += _dfs2FilePP.dX / 2.0f;
                    }

                    // The second end is the centre of the cell in columns 9 and 10: index 10 with
                    // dX = 100 gives 950.
                    x2 = _dfs2FilePP.dX * (double.Parse(link2D[i, 9], CultureInfo.InvariantCulture) - 0.5);
                    y2 = _dfs2FilePP.dX * (double.Parse(link2D[i, 10], CultureInfo.InvariantCulture) - 0.5);


                    _dfs2FilePP.MzCart.Xy2Proj(x1, y1, out xInM, out yInM);
                    coordinates[0].X = xInM; coordinates[0].Y = yInM;

                    _dfs2FilePP.MzCart.Xy2Proj(x2, y2, out xInM, out yInM);
                    coordinates[1].X = xInM; coordinates[1].Y = yInM;


                    parts = new List<PointD[]>();
                    parts.Add(coordinates);
                    mySHP_Flood = new ReadOnlyCollection<PointD[]>(parts);

                    // The trial limit counts rows, so the first 25 rows are written and the rest
                    // are skipped.
                    if (_currentRegistration.OkFullFunctionality || i < _nMaxPFree)
                    {
                        shpWriter.AddRecord(mySHP_Flood, featureData);
                    }
                    else { okFreeVersion = true; }

                }

                //save the *.prj file
                okSHP = WritePrjFile(sRootShp);

                if (okFreeVersion)
                {
                    System.Windows.Forms.MessageBox.Show("Only the first " + _nMaxPFree.ToString("0") + " flood codes were included in the shape file.",
                                "Trial version notification", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch
            {
                okSHP = false;
            }

            if (shpWriter != null) shpWriter.Close();
            return okSHP;
        }//-----------------
        //---------------------------------------------
        bool ReadLogDrainCouplingT(string res11file)
        {
            bool okReading = false;

            String tString = "Reading drainage coupling table ...";
            toolStripStatusLabel_PP_Print.Text = tString;
            _logfile.WriteLine(tString);

            // Eleven fixed columns; the field names below are each at most 10 characters, so none
            // is cut in the shape table.
            int nSum = 11;
            int nF = 0;
            string[] lineFields = new string[] { "ix", "iy", "DrainCode", "ReceiPoint", "LinkID", "Dix", "Diy", "M11Branch", "M11Chain", "DrainDepth", "DrainTC" };
            // Placeholder; replaced by a grid with one row per table row.
            string[,] link2DmikeSHE = new string[10, 9];

            // The position of each label in this array is the destination code used below: 0 river
            // link, 1 local depression, 2 M11 h-point, 3 to 5 the other options.
            string[] strLabel = new String[] {
                "Drainage to river link", 
                "Drainage to local depression",
                "MIKE 11 H-point",
                "Drainage to boundary",
                "No drainage specified",
                "No drainage (Local Depression)"};
            // Counts rows per destination code for the log summary.
            int[] nLabel = new int[strLabel.Length];
            int[] idLabel = new int[10];

            int lineTagCounter = 0;

            StreamReader sr = null;
            try
            {
                sr = new StreamReader(Path.Combine(comboBox_PathPP_Print.Items[comboBox_PathPP_Print.SelectedIndex].ToString(),
                    textBox_NamePP_Print.Text), System.Text.Encoding.Default, true);

                // The drainage section is found by a line that, trimmed, equals this title.
                string sTag1 = "MAKING SZ DRAINAGE REFERENCES";
                tString = "";
                while ((sr.Peek() != -1) && !tString.Equals(sTag1, StringComparison.OrdinalIgnoreCase))
                {
                    if (abortOnEscape()) { sr.Close(); return false; }

                    tString = sr.ReadLine().Trim();
                    lineTagCounter++;
                }
                if (tString.Equals(sTag1, StringComparison.OrdinalIgnoreCase))
                {
                    _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                    okReading = true;
                }

                if (okReading)
                {
                    // The line right after the title must be non-blank or the section counts as
                    // missing.
                    if (sr.Peek() != -1)
                    {
                        tString = sr.ReadLine();
                        lineTagCounter++;
                        _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                        okReading = tString.Trim().Length > 0;
                    }
                    else
                    {
                        okReading = false;
                    }
                    if (okReading)
                    {
                        // Then the column header starting with "ix" is searched for, and the line
                        // after it is read and dropped; it too has to be non-blank.
                        sTag1 = "ix"; tString = "     ";
                        while ((sr.Peek() != -1) && (tString.Length < sTag1.Length || !tString.Substring(0, sTag1.Length).Equals(sTag1, StringComparison.OrdinalIgnoreCase)))                        {
                            if (abortOnEscape()) { sr.Close(); return false; }
                            
                            tString = sr.ReadLine().Trim();
                            lineTagCounter++;
                        }
                        if (tString.Length > sTag1.Length && tString.Substring(0, sTag1.Length).Equals(sTag1, StringComparison.OrdinalIgnoreCase))
                        {
                            if (_logfile != null) _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                            if (sr.Peek() != -1)
                            {
                                tString = sr.ReadLine();
                                lineTagCounter++;
                                okReading = tString.Trim().Length > 0;
                            }
                            else
                            {
                                okReading = false;
                            }

                        }
                        else
                        {
                            okReading = false;
                        }
                    }
                }//if finding drainage table

                if (okReading)
                {
                    // One slot per grid cell; a table with more rows than cells overflows and the
                    // read fails through the catch.
                    string[] dummyStrings = new string[_dfs2FilePP.nX * _dfs2FilePP.nY];
                    tString = "-----------";
                    sTag1 = "Making";
                    bool okNPoints = false;
                    // Rows are read up to a line whose trimmed text starts with "Making". A line
                    // shorter than six characters after trimming makes Substring throw, and the
                    // catch fails the whole table.
                    while (sr.Peek() != -1 && !okNPoints)
                    {
                        tString = sr.ReadLine();
                        lineTagCounter++;
                        okNPoints = tString.Trim().Substring(0, sTag1.Length).Equals(sTag1, StringComparison.OrdinalIgnoreCase);
                        if (!okNPoints) { 
                            _logfile.WriteLine("Line " + lineTagCounter.ToString("0") + ": " + tString);
                            dummyStrings[nF] = tString; nF++; 
                        }
                    }
                    textBox_DrainCode.Text = nF.ToString("0");
                    // The table must be followed by more text and contain at least one row.
                    if ((sr.Peek() != -1) && (nF > 0))
                    {
                        char[] aux_split1 = new char[] { '-', ':' };
                        char[] aux_split2 = new char[] { ' ' };
                        char[] aux_split3 = new char[] { ',' };
                        // Fixed boundaries: characters 0 to 4 give column 0 (ix), 5 to 9 column 1
                        // (iy), 10 to 17 column 2 (DrainCode); the rest of the row, from character
                        // 18, is split below.
                        int[] mSum = new int[] { 0, 5, 10, 18 };
                        link2DmikeSHE = new string[nF, nSum];
                        idLabel = new int[nF];
                        for (int ll = 0; ll < nF; ll++)
                        {
                            if (abortOnEscape()) { sr.Close(); return false; }

                            tString = "";
                            for (int j = 0; j < mSum.Length - 1; j++)
                            {
                                link2DmikeSHE[ll, j] = dummyStrings[ll].Substring(mSum[j], mSum[j + 1] - mSum[j]).Trim();
                                tString = tString + link2DmikeSHE[ll, j] + ",";
                            }
                            // The rest is split on '-' and ':'; piece 1 holds the destination
                            // label and piece 0 its details.
                            string[] aux_lineada = dummyStrings[ll].Substring(mSum[mSum.Length - 1],
                                dummyStrings[ll].Length - mSum[mSum.Length - 1]).Split(aux_split1, StringSplitOptions.RemoveEmptyEntries);

                            if (aux_lineada.Length == 2)
                            {
                                // With two pieces the label is piece 1 as it stands.
                                link2DmikeSHE[ll, 3] = aux_lineada[1].Trim();
                            }
                            else if (aux_lineada.Length >= 4)
                            {
                                // With four or more pieces, pieces 1 and 2 are joined back into
                                // the label and the pieces from 4 on are re-joined onto piece 3
                                // with '-': pieces { a, b, c, d, e } give the label "b-c" and
                                // piece 3 "d-e".
                                link2DmikeSHE[ll, 3] = aux_lineada[1].Trim() + "-" + aux_lineada[2].Trim();
                                for (int jj = 4; jj < aux_lineada.Length; jj++) { aux_lineada[3] += "-" + aux_lineada[jj].Trim(); }
                            }
                            else
                            {
                                // With one or three pieces the label stays null, and the
                                // comparison below throws, so the catch fails the whole table.
                                MessageBox.Show("In drainage coupling table, line " + Environment.NewLine + dummyStrings[ll]
                                 + Environment.NewLine + " last part not recognized ",
                                 "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }

                            tString = tString + link2DmikeSHE[ll, 3] + ",";

                            //setting the empty columns
                            link2DmikeSHE[ll, 4] = " "; link2DmikeSHE[ll, 5] = " "; link2DmikeSHE[ll, 6] = " ";
                            link2DmikeSHE[ll, 7] = " "; link2DmikeSHE[ll, 8] = " "; link2DmikeSHE[ll, 9] = " "; link2DmikeSHE[ll, 10] = " ";

                            // Codes 0, 1 and 3 accept the label with or without an "SZ " prefix;
                            // codes 2, 4 and 5 need an exact match, ignoring case.
                            if (link2DmikeSHE[ll, 3].Equals(strLabel[0], StringComparison.OrdinalIgnoreCase) ||
                                link2DmikeSHE[ll, 3].Equals("SZ " + strLabel[0], StringComparison.OrdinalIgnoreCase))
                            {
                                idLabel[ll] = 0;
                                // For a river link destination the whole of piece 0 becomes the
                                // LinkID column.
                                link2DmikeSHE[ll, 4] = aux_lineada[0].Trim();
                            }
                            else if (link2DmikeSHE[ll, 3].Equals(strLabel[1], StringComparison.OrdinalIgnoreCase) ||
                                link2DmikeSHE[ll, 3].Equals("SZ " + strLabel[1], StringComparison.OrdinalIgnoreCase))
                            {
                                idLabel[ll] = 1;
                                // For a local depression piece 0 must hold two space-separated
                                // values, Dix and Diy; fewer throws and fails the table.
                                string[] aux_lineada2 = aux_lineada[0].Trim().Split(aux_split2, StringSplitOptions.RemoveEmptyEntries);
                                link2DmikeSHE[ll, 5] = aux_lineada2[0].Trim();
                                link2DmikeSHE[ll, 6] = aux_lineada2[1].Trim();
                            }
                            else if (link2DmikeSHE[ll, 3].Equals(strLabel[2], StringComparison.OrdinalIgnoreCase))
                            {
                                idLabel[ll] = 2;
                                // For an M11 h-point piece 3 is split on commas into branch and
                                // chainage: "A,100" gives "A" and "100". Because piece 3 was
                                // re-joined with '-', a hyphen inside it survives.
                                string[] aux_lineada2 = aux_lineada[3].Trim().Split(aux_split3, StringSplitOptions.RemoveEmptyEntries);
                                link2DmikeSHE[ll, 7] = aux_lineada2[0].Trim();
                                link2DmikeSHE[ll, 8] = aux_lineada2[1].Trim();
                            }
                            else if (link2DmikeSHE[ll, 3].Equals(strLabel[3], StringComparison.OrdinalIgnoreCase) ||
                                link2DmikeSHE[ll, 3].Equals("SZ " + strLabel[3], StringComparison.OrdinalIgnoreCase))
                            {
                                idLabel[ll] = 3;
                            }
                            else if (link2DmikeSHE[ll, 3].Equals(strLabel[4], StringComparison.OrdinalIgnoreCase))
                            {
                                idLabel[ll] = 4;
                            }
                            else if (link2DmikeSHE[ll, 3].Equals(strLabel[5], StringComparison.OrdinalIgnoreCase))
                            {
                                idLabel[ll] = 5;
                            }
                            else
                            {
                                // An unknown label is only logged; code -1 keeps the row out of
                                // the counts and out of the shape file.
                                idLabel[ll] = -1;
                                string sError= "In drainage coupling table, line " + Environment.NewLine + dummyStrings[ll] + Environment.NewLine +
                                    " label not recognized ";
                                _logfile.WriteLine("Error: " + sError);
                            }
                            if (idLabel[ll] != -1) nLabel[idLabel[ll]]++;

                            for (int j = 4; j < nSum; j++)
                            {
                                tString = tString + link2DmikeSHE[ll, j] + ",";
                            }

                        }//FOR
                    }
                    else
                    {
                        okReading = false;
                    }
                }//reading links

                sr.Close();
            }//try
            catch
            {
                if (sr != null) sr.Close();
                okReading = false;
            }//catch

            if (okReading)
            {
                tString = "Reading drainage coupling table was successful";
                toolStripStatusLabel_PP_Print.Text = tString;
                _logfile.WriteLine(tString);

                _logfile.WriteLine("Summary of drainage destination options:");
                for (int ii = 0; ii < strLabel.Length; ii++)
                {
                    _logfile.WriteLine("  " + strLabel[ii] + ": " + nLabel[ii].ToString("0"));
                }
                // Fills columns 9 and 10 of every row from the grid before the rows are filtered
                // below.
                bool[] okDrainCode = this.ReadDrainParamDfs2(link2DmikeSHE, lineFields, nSum, nF);
                // The h-point form is needed only when at least one row drains to an M11 h-point;
                // in quiet mode it gets the res11 file from the arguments and is not shown,
                // otherwise it is shown modally.
                if (nLabel[2] > 0)
                {
                    tString = "Waiting for reading h points info from res11 file ...";
                    toolStripStatusLabel_PP_Print.Text = tString;
                    _logfile.WriteLine(tString);

                    FormRes11ReadPoints fRead;
                    if (_quietMode)
                        fRead = new FormRes11ReadPoints(_logfile, _currDir, _VersionNum, res11file);
                    else
                    {
                        fRead = new FormRes11ReadPoints(_logfile, _currDir, _VersionNum);
                        fRead.ShowDialog();
                    }
                    
                    // The point table replaces any table kept from an earlier file.
                    this._nP = fRead._nP; this._nF = fRead._nF; this._points = fRead._Points;
                }//

                int nDrainLinks = 0;
                bool[] okDrainageToWrite = new bool[nF];
                // Codes 0 to 2 are the destinations that can be drawn as lines.
                const int nDrainableLabels = 2; // connection with river link, local depression or M11 h-point
                int[] nDrainLabels = new int[] { 0, 0, 0 };
                for (int i = 0; i < nF; i++)
                {
                    if (abortOnEscape()) return false;
                    // A row is kept when its code is 0, 1 or 2 and both the drainage depth (column
                    // 9) and the drain constant (column 10) are non-zero. When the level or
                    // surface item was missing, both grids are the same array, so every depth is 0
                    // and no row is kept.
                    okDrainageToWrite[i] = idLabel[i] >= 0 && idLabel[i] <= nDrainableLabels && Convert.ToDouble(link2DmikeSHE[i, 9]) != 0.0 && !(Convert.ToDouble(link2DmikeSHE[i, 10]) == 0.0);
                    if (okDrainageToWrite[i])
                    {
                        nDrainLinks++;
                        // Counts kept rows per destination for the three summary boxes.
                        nDrainLabels[idLabel[i]]++;
                    }
                }
                textBox_2riverLink.Text = nDrainLabels[0].ToString("0");
                textBox_2localDepression.Text = nDrainLabels[1].ToString("0");
                textBox_2M11.Text = nDrainLabels[2].ToString("0");

                _logfile.WriteLine("Summary of active drainage routing to be saved in the shape file:");
                _logfile.WriteLine(label_2riverLink.Text + " : " + textBox_2riverLink.Text);
                _logfile.WriteLine(label_2localDepression.Text + " : " + textBox_2localDepression.Text);
                _logfile.WriteLine(label_2M11.Text + " : " + textBox_2M11.Text);

                // Copies the kept rows in their original order into a compact table, with a
                // matching code array for the shape writer.
                string[,] link2DmikeSHE2 = new string[nDrainLinks, nSum];
                int[] idLabel2 = new int[nDrainLinks];
                int nn2 = 0;
                for (int ll = 0; ll < nF; ll++)
                {
                    if (okDrainageToWrite[ll])
                    {
                        for (int j = 0; j < nSum; j++)
                        {
                            if (abortOnEscape()) return false; 
                            link2DmikeSHE2[nn2, j] = link2DmikeSHE[ll, j];
                            idLabel2[nn2] = idLabel[ll];
                        }
                        nn2++;
                    }
                }
                // A failed shape file is reported but the reading result is still returned as
                // true.
                if (this.DrainCouplingT2Shape(link2DmikeSHE2, lineFields, nSum, nDrainLinks, idLabel2))
                {
                    tString = "Shape file for drainage coupling created successfully.";
                    toolStripStatusLabel_PP_Print.Text = tString;
                    _logfile.WriteLine(tString);
                }
                else
                {
                    tString = "Shape file for drainage coupling not created.";
                    toolStripStatusLabel_PP_Print.Text = tString;
                    _logfile.WriteLine(tString);
                }

            }
            else
            {
                tString = "Attempt to read the drainage coupling table failed";
                toolStripStatusLabel_PP_Print.Text = tString;
                _logfile.WriteLine(tString);
            }

            return okReading;

        }//----------------------------------
        //---------------------------------------------
        bool[] ReadDrainParamDfs2(string[,] link2D, string[] lineF, int nF, int nL)
        {
            string dfs2Ext = "";

            //look for items
            string sDrainLevel = "Drainage Levels";
            string sDrainConstant = "Drainage Constants";
            string sSurface = "Surface topography";
            int kDrainLevel = -1, kDrainConstant = -1, kSurface = -1;
            // Items are matched by name prefix, ignoring case; if several items share a prefix,
            // the last one wins.
            for (int i = 0; i < _dfs2FilePP.nI; i++)
            {
                string auxStringRname = _dfs2FilePP.NameI[i].Trim();
                if ((auxStringRname.Length >= sDrainLevel.Length) && (auxStringRname.Substring(0, sDrainLevel.Length).Equals(sDrainLevel, StringComparison.OrdinalIgnoreCase))) { kDrainLevel = i; }
                else if ((auxStringRname.Length >= sDrainConstant.Length) && (auxStringRname.Substring(0, sDrainConstant.Length).Equals(sDrainConstant, StringComparison.OrdinalIgnoreCase))) { kDrainConstant = i; }
                else if ((auxStringRname.Length >= sSurface.Length) && (auxStringRname.Substring(0, sSurface.Length).Equals(sSurface, StringComparison.OrdinalIgnoreCase))) { kSurface = i; }
                dfs2Ext = dfs2Ext + _dfs2FilePP.NameI[i] + Environment.NewLine;
            }
            // The header is read again before the matrices are loaded.
            _dfs2FilePP.ReadHeader(false, false);

            // Depth needs both the drainage level and the surface items; the constant is checked
            // on its own.
            bool[] okItems = new bool[]{ kDrainLevel >= 0 && kSurface >= 0, kDrainConstant >= 0 };
            float[,] fDrainLevel;
            float[,] fSurface;
            if (okItems[0])
            {
                // kI picks the item and kT = 0 the first time step before each matrix read; the
                // result is read from Values.
                _dfs2FilePP.kI = kDrainLevel;
                _dfs2FilePP.kT = 0;
                _dfs2FilePP.ReadMatrix_dynamic();
                fDrainLevel = _dfs2FilePP.Values;

                _dfs2FilePP.kI = kSurface;
                _dfs2FilePP.kT = 0;
                _dfs2FilePP.ReadMatrix_dynamic();
                fSurface = _dfs2FilePP.Values;            
            }
            else
            {
                // A missing item is replaced by a uniform grid of the no-data value, the same
                // array being used for level and surface.
                fDrainLevel = Math2D.Uniform(_dfs2FilePP.nY, _dfs2FilePP.nX, _dfs2FilePP.NoDataValue);
                fSurface = fDrainLevel;
            }
            float[,] fDrainConstant;
            if (okItems[1])
            {
                _dfs2FilePP.kI = kDrainConstant;
                _dfs2FilePP.kT = 0;
                _dfs2FilePP.ReadMatrix_dynamic();
                fDrainConstant = _dfs2FilePP.Values;
            }
            else
            {
                fDrainConstant = Math2D.Uniform(_dfs2FilePP.nY, _dfs2FilePP.nX, _dfs2FilePP.NoDataValue);
            }           

            // The grid file is closed once; later steps use only values already taken from its
            // header.
            _dfs2FilePP.Close();
            
            for (int ii=0; ii<nL; ii++)
            {
                // Log cell indices are 1-based and the matrices are indexed [iy, ix]: ix "3" and
                // iy "7" read element [6, 2].
                int ix = int.Parse(link2D[ii, 0]) - 1;
                int iy = int.Parse(link2D[ii, 1]) - 1;
                link2D[ii, 9] = (fSurface[iy,ix] - fDrainLevel[iy,ix]).ToString();
                link2D[ii, 10] = (fDrainConstant[iy,ix]).ToString();
            }//for

            return okItems;
        }//----------------------------------        
        //---------------------------------------------
        bool DrainCouplingT2Shape(string[,] link2D, string[] lineF, int nF, int nL, int[] opD)
        {
            bool okSHP;
            bool okFreeVersion = false;

            ShapeType shpType = ShapeType.PolyLine;

            // All cells are non-null here because columns 4 to 10 were preset and the filled ones
            // come from split text.
            DbfFieldDesc[] shpTable = new DbfFieldDesc[nF];
            for (int i = 0; i < nF; i++)
            {
                shpTable[i].FieldName = (lineF[i].Length <= 10 ? lineF[i] : lineF[i].Substring(0, 10));
                shpTable[i].FieldType = DbfFieldType.Character;
                shpTable[i].FieldLength = 0;
                for (int j = 0; j < nL; j++)
                {
                    if (shpTable[i].FieldLength < (link2D[j, i]).Length) { shpTable[i].FieldLength = (link2D[j, i]).Length; }
                }
            }//for

            //shape file ---------------
            string sRootShp = textBox_NamePP_Print.Text.Replace("PP_Print.log", "drainage_coupling");
            ShapeFileWriter shpWriter = ShapeFileWriter.CreateWriter(comboBox_PathPP_Print.Items[comboBox_PathPP_Print.SelectedIndex].ToString(), sRootShp, shpType, shpTable);
            string[] featureData = new string[nF];
            PointD[] coordinates = new PointD[2];
            // Remembers the row being written so the error message in the catch can name it.
            int id2 = 0;
            try
            {
                for (int i = 0; i < nL; i++)
                {
                    id2 = i;
                    double x1, y1, x2, y2;
                    double xInM, yInM;
                    bool okL;

                    for (int j = 0; j < nF; j++)
                    {
                        featureData[j] = link2D[i, j];
                    } //write att table

                    okL = true;
                    // For a river link destination the start point is the stored midpoint of the
                    // link with that id; the search does not stop at a match, so with repeated ids
                    // the last one is used.
                    if (opD[i] == 0)
                    {
                        int Idriv = int.Parse(link2D[i, 4]);
                        okL = false;
                        for (int j = 0; j < _linkId.Length; j++)
                        {
                            if (_linkId[j] == Idriv)
                            {
                                coordinates[0].X = _linkXc[j]; coordinates[0].Y = _linkYc[j];
                                okL = true;
                            }
                        }
                        // A link id that is not found is reported and the row is not drawn.
                        if (!okL)
                        {
                            MessageBox.Show("MIKESHE link with ID = " + Idriv.ToString("0") + " not found. ",
                                "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else if (opD[i] == 1)
                    {
                        // For a local depression the start point is the centre of the depression
                        // cell in columns 5 and 6.
                        x1 = _dfs2FilePP.dX * (double.Parse(link2D[i, 5], CultureInfo.InvariantCulture) - 0.5);
                        y1 = _dfs2FilePP.dX * (double.Parse(link2D[i, 6], CultureInfo.InvariantCulture) - 0.5);
                        _dfs2FilePP.MzCart.Xy2Proj(x1, y1, out xInM, out yInM);
                        coordinates[0].X = xInM; coordinates[0].Y = yInM;
                    }
                    else if (opD[i] == 2 && _nP > 0)
                    {
                        // For an M11 h-point the nearest point on the same branch is chosen by
                        // chainage difference, skipping points flagged "2" in column 4.
                        string drainBranch = link2D[i, 7];
                        double drainChainage = double.Parse(link2D[i, 8], CultureInfo.InvariantCulture);
                        double dx;
                        double dxA = 1e35;
                        int jO = 0;
                        okL = false;
                        for (int j = 1; j <= _nP; j++)
                        {
                            if (_points[j, 2].Equals(drainBranch, StringComparison.OrdinalIgnoreCase) && !_points[j, 4].Equals("2", StringComparison.OrdinalIgnoreCase))
                            {
                                dx = Math.Abs(double.Parse(_points[j, 3], CultureInfo.InvariantCulture) - drainChainage);
                                // Point coordinates are used as stored, without Xy2Proj; on equal
                                // differences the first point found is kept.
                                if (dx < dxA) { coordinates[0].X = double.Parse(_points[j, 0], CultureInfo.InvariantCulture); coordinates[0].Y = double.Parse(_points[j, 1], CultureInfo.InvariantCulture); dxA = dx; jO = j; okL = true; }
                            }
                        }
                        if (!okL)
                        {
                            MessageBox.Show("MIKESHE h-point at (" + drainBranch + " , " + drainChainage.ToString() +
                                ") not found.", "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else if (dxA > 1.0)
                        {
                            MessageBox.Show("MIKESHE h-point at (" + drainBranch + " , " + drainChainage.ToString()
                                + ") did not have an exact match." + Environment.NewLine +
                                "Closest h-point was found at (" + _points[jO, 2] + "," + _points[jO, 3] + ")",
                                "Warning Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        // Other codes, or M11 rows when no points were read, are not drawn.
                        okL = false;
                    }
                    if (okL)
                    {
                        // Each line ends at the centre of the drained cell, so it runs from the
                        // destination to the source cell.
                        x2 = _dfs2FilePP.dX * (double.Parse(link2D[i, 0], CultureInfo.InvariantCulture) - 0.5);
                        y2 = _dfs2FilePP.dX * (double.Parse(link2D[i, 1], CultureInfo.InvariantCulture) - 0.5);
                        _dfs2FilePP.MzCart.Xy2Proj(x2, y2, out xInM, out yInM);
                        coordinates[1].X = xInM; coordinates[1].Y = yInM;

                        List<PointD[]> parts = new List<PointD[]>();
                        parts.Add(coordinates);
                        ReadOnlyCollection<PointD[]> mySHP_Drain = new ReadOnlyCollection<PointD[]>(parts);

                        // The trial limit counts rows by position, including rows that were not
                        // drawn.
                        if (_currentRegistration.OkFullFunctionality || i < _nMaxPFree)
                        {
                            shpWriter.AddRecord(mySHP_Drain, featureData);
                        }
                        else { okFreeVersion = true; }
                    }//if ok
                }

                //save the *.prj file
                okSHP = WritePrjFile(sRootShp);

                if (okFreeVersion)
                {
                    System.Windows.Forms.MessageBox.Show("Only the first " + _nMaxPFree.ToString("0") + " drain codes were included in the shape file.",
                                "Trial version notification", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (System.Exception)
            {
                // Any exception stops the whole file; the shape files keep the rows written before
                // it.
                System.Windows.Forms.MessageBox.Show("Problem at kL= " + id2.ToString("0"),
                                "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                okSHP = false;
            }
            if (shpWriter != null) shpWriter.Close();
            return okSHP;
        }//-----------------
        //---------------------------------
        bool WritePrjFile(string sRootShp)
        {
            bool okD = true;
            // No .prj file is written for a "NON-UTM" projection, and that case counts as success.
            if (!_dfs2FilePP.MzCart.ProjectionName.Equals("NON-UTM", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // Writes the projection string to <root>.prj in the selected directory,
                    // replacing any existing file; only an exception makes the result false.
                    StreamWriter sw = new StreamWriter(Path.Combine(comboBox_PathPP_Print.Items[comboBox_PathPP_Print.SelectedIndex].ToString(), 
                        sRootShp + ".prj"), false);
                    sw.WriteLine(_dfs2FilePP.MzCart.ProjectionString);
                    sw.Close();
                }
                catch
                {
                    okD = false;
                }
            }

            return okD;
        }//---------------------
        //----------------------------------
        void comboBox_PathPP_Print_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a change made by the user passes this test; the name is cleared so the dialog
            // opens in the newly chosen directory with the pattern.
            if (!_okChanging) 
            {
                textBox_NamePP_Print.Text = ""; 
                button_FilePP_Print_Click(null, null); 
            }
        }
        //-----------------------------------
        void FormProcess_PP_Print_log_file_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the log with false whether or not a run has already closed it; in quiet mode
            // this handler is called directly with null event arguments.
            _logfile.Close(false);

            //--------------------------
            _UT.Record();
        }
        //--------------------------------
        private bool abortOnEscape()
        {
            // The flag stays set until the next button click, so every later check in the same run
            // also returns true and logs the message again.
            if (_okEscPressed)
            {
                toolStripStatusLabel_PP_Print.Text = "Process aborted by user...";
                _logfile.WriteLine("Process aborted by user...");
                this.Enabled = true;
                return true;
            }
            else return false;
        }
        //------------------------------
        void FormProcess_PP_Print_log_file_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Escape reaches the form even when a child control has focus.
            if (e.KeyCode == Keys.Escape)
            {
                _okEscPressed = true;
            }
        }
        //-----------------------------------------------

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer components before the base class releases the window.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

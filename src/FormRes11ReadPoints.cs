/*
 * Lets the user pick a res11 file and turns its h/q calculation points into a string table for the
 * caller. A file is chosen either through the browse dialog or from a file name given to the
 * second constructor. The chosen directory goes to the top of the recent-path combo box, and the
 * execute step reads the selected directory plus the name in the text box. The file is loaded with
 * RES11_File and its reaches are read, then ReadPoints fills _Points and _nP and closes the form.
 * _okChanging is set around programmatic combo box changes so the selection handler does not open
 * the dialog again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using EGIS.ShapeFileLib;
using System.Drawing;
using DHI.Projections;

namespace EvnoMex
{
    public class FormRes11ReadPoints : Form
    {
        private bool _okChanging;               // Flat used to control actions taking place during updating of GUI 

        private Log _logfile;
        private string _currDir;

        public int _nP;                         // Number of points processed
        public int _nF;                         // Number of flow lines processed
        /// <summary>
        /// Table of results: row 0 holds 16 column headers and rows 1 to _nP hold one h/q point
        /// each, all as strings. The caller reads it after the form closes.
        /// </summary>
        public string[,] _Points;

        private FilePathList _pathList;         // list of recent paths

        private int DHIVersion;


        /////////////////////
        // INITIALISATION  //
        /////////////////////
        public FormRes11ReadPoints(Log logfile, string currDir, int version)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Held true while the combo box is filled, so selecting index 0 below does not fire
            // the browse dialog through comboBox_PathIn_SelectedIndexChanged.
            _okChanging = true;

            // Pass information

            _logfile = logfile;
            _currDir = currDir;

            _nP = 0;
            _nF = 0;
            // Placeholder so the array is never null before a file has been read.
            _Points = new string[1, 1];

            _pathList = new FilePathList();
            comboBox_PathIn.Items.AddRange(_pathList.loadExistingPathList());
            if (comboBox_PathIn.Items.Count > 0)
            {
                comboBox_PathIn.SelectedIndex = 0;
                if (_pathList.maxWidth > 0) comboBox_PathIn.DropDownWidth = _pathList.maxWidth;
            }

            DHIVersion = version;
            _okChanging = false;
        }
        
        /// <summary>
        /// Same setup as the first constructor, but it then loads the given file straight away,
        /// without showing the dialog.
        /// </summary>
        public FormRes11ReadPoints(Log logfile, string currDir, int version, string filename)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            _okChanging = true;

            // Pass information

            _logfile = logfile;
            _currDir = currDir;

            _nP = 0;
            _nF = 0;
            _Points = new string[1, 1];

            _pathList = new FilePathList();
            comboBox_PathIn.Items.AddRange(_pathList.loadExistingPathList());
            if (comboBox_PathIn.Items.Count > 0)
            {
                comboBox_PathIn.SelectedIndex = 0;
                if (_pathList.maxWidth > 0) comboBox_PathIn.DropDownWidth = _pathList.maxWidth;
            }

            DHIVersion = version;
            _okChanging = false;

            // Runs the whole read inside the constructor, before the form is shown. If the file
            // exists, the table is filled and Close is called from here.
            button_FileIn_Click(filename);
        }


            ///////////////////////////
            // BROWSE FOR INPUT FILE  //
            ///////////////////////////
            private void button_FileIn_Click(object sender, EventArgs e)
        {
            _okChanging = true;

            // Only a selected recent path can seed the dialog's starting directory. With an empty
            // list the dialog keeps its default.
            if (comboBox_PathIn.SelectedIndex >= 0 && comboBox_PathIn.Items.Count > 0)
            {
                openFileDialog_FileIn.InitialDirectory = comboBox_PathIn.Items[comboBox_PathIn.SelectedIndex].ToString();
            }

            // Reuses the last chosen name, or falls back to the wildcard so only res11 files are
            // listed.
            openFileDialog_FileIn.FileName = textBox_NameIn.Text.Length > 0 ? textBox_NameIn.Text : "*.res11";

            string StatusMessage = "Opening res11 file ...";
            toolStripStatusLabel_Res11Read.Text = StatusMessage;
            _logfile.WriteLine(StatusMessage);

            openFileDialog_FileIn.DefaultExt = ".res11";
            if (openFileDialog_FileIn.ShowDialog() != DialogResult.Cancel)
            {
                textBox_NameIn.Text = Path.GetFileName(openFileDialog_FileIn.FileName);
                string path2 = Path.GetDirectoryName(openFileDialog_FileIn.FileName);
                // Puts the chosen directory first in the combo box and selects it. The execute
                // step reads the directory back from that selection.
                updateComboBox_Path(path2);
                _logfile.WriteLine(label_NameIn.Text + textBox_NameIn.Text);
                _logfile.WriteLine(label_PathIn.Text + path2);
                toolStripStatusLabel_Res11Read.Text = "Input res11 file specified.";
                // Null sender and args are enough, because the execute handler does not use them.
                button_Execute_Click(null, null); // Simulate preformed click of execute button
            }
            else
            {
                StatusMessage = "Input res11 file operation canceled";
                _logfile.WriteLine(StatusMessage);
                toolStripStatusLabel_Res11Read.Text = StatusMessage;
            }
            _okChanging = false;
        }

        private void button_FileIn_Click(string filename)
        {
            _okChanging = true;

            if (comboBox_PathIn.SelectedIndex >= 0 && comboBox_PathIn.Items.Count > 0)
            {
                openFileDialog_FileIn.InitialDirectory = comboBox_PathIn.Items[comboBox_PathIn.SelectedIndex].ToString();
            }

            // Only sets the dialog's file name. The dialog is not shown on this path.
            openFileDialog_FileIn.FileName = filename; 

            string StatusMessage = "Opening res11 file ...";
            toolStripStatusLabel_Res11Read.Text = StatusMessage;
            _logfile.WriteLine(StatusMessage);

            openFileDialog_FileIn.DefaultExt = ".res11";
            // A missing file, or a null name (File.Exists returns false), is logged with the same
            // message as a cancelled dialog.
            if (File.Exists(filename))
            {
                textBox_NameIn.Text = Path.GetFileName(filename);
                string path2 = Path.GetDirectoryName(filename);
                updateComboBox_Path(path2);
                _logfile.WriteLine(label_NameIn.Text + textBox_NameIn.Text);
                _logfile.WriteLine(label_PathIn.Text + path2);
                toolStripStatusLabel_Res11Read.Text = "Input res11 file specified.";
                button_Execute_Click(null, null); // Simulate preformed click of execute button
            }
            else
            {
                StatusMessage = "Input res11 file operation canceled";
                _logfile.WriteLine(StatusMessage);
                toolStripStatusLabel_Res11Read.Text = StatusMessage;
            }
            _okChanging = false;
        }

        /////////////////////////
        // EXECUTE READ        //
        /////////////////////////
        private void button_Execute_Click(object sender, EventArgs e)
        {
            // Read the res11 file in object form 

            RES11_File res11Data = new RES11_File(comboBox_PathIn.Items[comboBox_PathIn.SelectedIndex].ToString(), textBox_NameIn.Text, false);

            // Stops before any reading, so _nP and _Points keep their earlier values.
            if (!res11Data.okMikeInstall)
            {
                MessageBox.Show("Could not find a 2019 MIKE installation");
                return;
            }

            // Force complete reach reading
            res11Data.ReadReaches(true);

            String msg = "res11 reading completed.";
            toolStripStatusLabel_Res11Read.Text = msg;
            _logfile.WriteLine(msg);

            // Pass information to local read points routine
            ReadPoints(comboBox_PathIn.Items[comboBox_PathIn.SelectedIndex].ToString(), res11Data);

        }

        /////////////////////////
        // READ POINTS    //
        /////////////////////////
        private void ReadPoints(string outputFilePath, RES11_File res11Data)
        {
            // Row index into _Points. Row 0 is the header, so data starts at row 1.
            int P = 0;
            // Set before filling. The catch block resets it to 0, so a caller can test _nP > 0 for
            // success.
            _nP = res11Data.nQHPoints;

            // One extra row for the header. Example: 3 h/q points give a 4 by 16 table. If
            // QHPoints yields more items than nQHPoints, the write goes out of bounds and the
            // catch block runs.
            _Points = new string[res11Data.nQHPoints + 1, 16];

            String msg;

            try
            {
                _Points[P, 0] = "X";
                _Points[P, 1] = "Y";
                _Points[P, 2] = "River";
                _Points[P, 3] = "Chainage";
                _Points[P, 4] = "Type";
                _Points[P, 5] = "Bottom";
                _Points[P, 6] = "LeftBank";
                _Points[P, 7] = "RightBank";
                _Points[P, 8] = "X Left";
                _Points[P, 9] = "Y Left";
                _Points[P, 10] = "X Right";
                _Points[P, 11] = "Y Right";
                _Points[P, 12] = "X Marker 1";
                _Points[P, 13] = "Y Marker 1";
                _Points[P, 14] = "X Marker 3";
                _Points[P, 15] = "Y Maker 3";
                P++;

                foreach (RES11_GridPoint p in res11Data.QHPoints)
                {
                    // X and Y come from marker 2, the same point that gives the bottom level in
                    // column 5. X, Y and the chainage use the invariant culture, which the drainage step parses.
                    _Points[P, 0] = p.XMarker2.ToString(CultureInfo.InvariantCulture);
                    _Points[P, 1] = p.YMarker2.ToString(CultureInfo.InvariantCulture);
                    _Points[P, 2] = p.BranchName;
                    _Points[P, 3] = p.Chainage.ToString(CultureInfo.InvariantCulture);
                    _Points[P, 4] = p.type.ToString();
                    // Column 5 takes ZMarker2, column 6 ZMarker1 and column 7 ZMarker3.
                    _Points[P, 5] = p.ZMarker2.ToString();
                    _Points[P, 6] = p.ZMarker1.ToString();
                    _Points[P, 7] = p.ZMarker3.ToString();
                    // Columns 8 to 15 and the levels in 5 to 7 use the current culture, so their
                    // decimal separator follows the system settings.
                    _Points[P, 8] = p.XFarLeft.ToString();
                    _Points[P, 9] = p.YFarLeft.ToString();
                    _Points[P, 10] = p.XFarRight.ToString();
                    _Points[P, 11] = p.YFarRight.ToString();
                    _Points[P, 12] = p.XMarker1.ToString();
                    _Points[P, 13] = p.YMarker1.ToString();
                    _Points[P, 14] = p.XMarker3.ToString();
                    _Points[P, 15] = p.YMarker3.ToString();

                    P++;
                }
                // P has been advanced once past the last row, so P - 1 is the number of points.
                // Example: 3 points leave P at 4 and report 3.
                msg = "A total of " + (P - 1).ToString("0") + " h/q points converted to table ";
                toolStripStatusLabel_Res11Read.Text = msg;
                this._logfile.WriteLine(msg);

                // Finished - make an exit  
                this.Close();
            }
            catch (Exception)
            {
                this._nP = 0;
                msg = "Reading h/q points failed.";
                toolStripStatusLabel_Res11Read.Text = msg;
                _logfile.WriteLine(msg);
            }
        }

        // Cancel process
        private void button_cancel_Click(object sender, EventArgs e)
        {

            // Closing without a read leaves _nP at 0 (or at the count from an earlier read), which
            // tells the caller no new table was made.
            this.Close();
        }

        private void comboBox_PathIn_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection changes that the code itself makes while _okChanging is set.
            if (_okChanging) return;
            // Clearing the name makes the dialog start with the res11 wildcard in the newly
            // selected directory.
            textBox_NameIn.Text = "";
            button_FileIn_Click(null, null);
        }

        private void updateComboBox_Path(string filePath)
        {
            // Both browse paths set _okChanging before calling this, so clearing and reselecting
            // items here does not trigger another browse.
            comboBox_PathIn.Items.Clear();
            string[] p = _pathList.updatePathList(filePath);
            if (p.Length > 0) 
            {
                comboBox_PathIn.Items.AddRange(_pathList.updatePathList(filePath));
                if (_pathList.maxWidth > 0) comboBox_PathIn.DropDownWidth = _pathList.maxWidth;
                // Selects the newest path, which is the directory the execute step will read from.
                comboBox_PathIn.SelectedIndex = 0;
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the browse, cancel and path-selection handlers. The name
        /// box is read-only, so the file name changes only through the browse dialog or the
        /// constructor's file name.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRes11ReadPoints));
            this.groupBox_In = new System.Windows.Forms.GroupBox();
            this.comboBox_PathIn = new System.Windows.Forms.ComboBox();
            this.label_PathIn = new System.Windows.Forms.Label();
            this.textBox_NameIn = new System.Windows.Forms.TextBox();
            this.button_FileIn = new System.Windows.Forms.Button();
            this.label_NameIn = new System.Windows.Forms.Label();
            this.button_cancel = new System.Windows.Forms.Button();
            this.statusStrip_Res11Read = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar_Res11Read = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel_Res11Read = new System.Windows.Forms.ToolStripStatusLabel();
            this.openFileDialog_FileIn = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog_PathR11r = new System.Windows.Forms.OpenFileDialog();
            this.groupBox_In.SuspendLayout();
            this.statusStrip_Res11Read.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_In
            // 
            this.groupBox_In.Controls.Add(this.comboBox_PathIn);
            this.groupBox_In.Controls.Add(this.label_PathIn);
            this.groupBox_In.Controls.Add(this.textBox_NameIn);
            this.groupBox_In.Controls.Add(this.button_FileIn);
            this.groupBox_In.Controls.Add(this.label_NameIn);
            this.groupBox_In.Location = new System.Drawing.Point(12, 11);
            this.groupBox_In.Name = "groupBox_In";
            this.groupBox_In.Size = new System.Drawing.Size(603, 78);
            this.groupBox_In.TabIndex = 2;
            this.groupBox_In.TabStop = false;
            this.groupBox_In.Text = "Input  res11 File";
            // 
            // comboBox_PathIn
            // 
            this.comboBox_PathIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_PathIn.FormattingEnabled = true;
            this.comboBox_PathIn.Location = new System.Drawing.Point(68, 44);
            this.comboBox_PathIn.MaxDropDownItems = 1;
            this.comboBox_PathIn.Name = "comboBox_PathIn";
            this.comboBox_PathIn.Size = new System.Drawing.Size(524, 21);
            this.comboBox_PathIn.TabIndex = 3;
            this.comboBox_PathIn.SelectedIndexChanged += new System.EventHandler(this.comboBox_PathIn_SelectedIndexChanged);
            // 
            // label_PathIn
            // 
            this.label_PathIn.AutoSize = true;
            this.label_PathIn.Location = new System.Drawing.Point(8, 52);
            this.label_PathIn.Name = "label_PathIn";
            this.label_PathIn.Size = new System.Drawing.Size(32, 13);
            this.label_PathIn.TabIndex = 0;
            this.label_PathIn.Text = "Path:";
            // 
            // textBox_NameIn
            // 
            this.textBox_NameIn.Location = new System.Drawing.Point(68, 21);
            this.textBox_NameIn.Name = "textBox_NameIn";
            this.textBox_NameIn.ReadOnly = true;
            this.textBox_NameIn.Size = new System.Drawing.Size(479, 20);
            this.textBox_NameIn.TabIndex = 1;
            // 
            // button_FileIn
            // 
            this.button_FileIn.Location = new System.Drawing.Point(553, 20);
            this.button_FileIn.Name = "button_FileIn";
            this.button_FileIn.Size = new System.Drawing.Size(37, 22);
            this.button_FileIn.TabIndex = 2;
            this.button_FileIn.Text = "...";
            this.button_FileIn.UseVisualStyleBackColor = true;
            this.button_FileIn.Click += new System.EventHandler(this.button_FileIn_Click);
            // 
            // label_NameIn
            // 
            this.label_NameIn.AutoSize = true;
            this.label_NameIn.Location = new System.Drawing.Point(8, 25);
            this.label_NameIn.Name = "label_NameIn";
            this.label_NameIn.Size = new System.Drawing.Size(57, 13);
            this.label_NameIn.TabIndex = 0;
            this.label_NameIn.Text = "File Name:";
            // 
            // button_cancel
            // 
            this.button_cancel.Location = new System.Drawing.Point(259, 105);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(109, 26);
            this.button_cancel.TabIndex = 3;
            this.button_cancel.Text = "Cancel";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // statusStrip_Res11Read
            // 
            this.statusStrip_Res11Read.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar_Res11Read,
            this.toolStripStatusLabel_Res11Read});
            this.statusStrip_Res11Read.Location = new System.Drawing.Point(0, 139);
            this.statusStrip_Res11Read.Name = "statusStrip_Res11Read";
            this.statusStrip_Res11Read.Size = new System.Drawing.Size(626, 22);
            this.statusStrip_Res11Read.TabIndex = 54;
            this.statusStrip_Res11Read.Text = "statusStrip1";
            // 
            // toolStripProgressBar_Res11Read
            // 
            this.toolStripProgressBar_Res11Read.Name = "toolStripProgressBar_Res11Read";
            this.toolStripProgressBar_Res11Read.Size = new System.Drawing.Size(200, 16);
            // 
            // toolStripStatusLabel_Res11Read
            // 
            this.toolStripStatusLabel_Res11Read.Name = "toolStripStatusLabel_Res11Read";
            this.toolStripStatusLabel_Res11Read.Size = new System.Drawing.Size(16, 17);
            this.toolStripStatusLabel_Res11Read.Text = "...";
            // 
            // openFileDialog_FileIn
            // 
            this.openFileDialog_FileIn.DefaultExt = "*.res11";
            this.openFileDialog_FileIn.FileName = "*.res11";
            this.openFileDialog_FileIn.Filter = "res11 files|*.res11|All files|*.*";
            this.openFileDialog_FileIn.Title = "res11 file to process";
            // 
            // openFileDialog_PathR11r
            // 
            this.openFileDialog_PathR11r.DefaultExt = "*.exe";
            this.openFileDialog_PathR11r.FileName = "res11read.exe";
            this.openFileDialog_PathR11r.Filter = "res11read|res11read.exe|All files|*.*";
            this.openFileDialog_PathR11r.Title = "Path to res11read.exe ";
            // 
            // FormRes11ReadPoints
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(626, 161);
            this.Controls.Add(this.statusStrip_Res11Read);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.groupBox_In);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(642, 200);
            this.MinimumSize = new System.Drawing.Size(642, 200);
            this.Name = "FormRes11ReadPoints";
            this.Text = "Reading calculation (h and q) points from res11 file by using the res11read.exe utility";
            this.groupBox_In.ResumeLayout(false);
            this.groupBox_In.PerformLayout();
            this.statusStrip_Res11Read.ResumeLayout(false);
            this.statusStrip_Res11Read.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox_In;
        private System.Windows.Forms.Label label_PathIn;
        private System.Windows.Forms.TextBox textBox_NameIn;
        private System.Windows.Forms.Button button_FileIn;
        private System.Windows.Forms.Label label_NameIn;
        private System.Windows.Forms.Button button_cancel;
        private System.Windows.Forms.StatusStrip statusStrip_Res11Read;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar_Res11Read;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_Res11Read;
        private System.Windows.Forms.OpenFileDialog openFileDialog_FileIn;
        private System.Windows.Forms.OpenFileDialog openFileDialog_PathR11r;
        /// <summary>
        /// Holds recent directories from FilePathList. The selected item is the directory used when
        /// reading.
        /// </summary>
        private ComboBox comboBox_PathIn;
    }
}

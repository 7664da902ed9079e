using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using EGIS.ShapeFileLib;

namespace EvnoMex
{
	partial class FormProcess_PP_Print_log_file
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;		
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProcess_PP_Print_log_file));
			this.label_PathPP_Print = new System.Windows.Forms.Label();
			this.textBox_NamePP_Print = new System.Windows.Forms.TextBox();
			this.button_FilePP_Print = new System.Windows.Forms.Button();
			this.label_NamePP_Print = new System.Windows.Forms.Label();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip_PP_Print = new System.Windows.Forms.StatusStrip();
			this.toolStripProgressBar_PP_Print = new System.Windows.Forms.ToolStripProgressBar();
			this.toolStripStatusLabel_PP_Print = new System.Windows.Forms.ToolStripStatusLabel();
			this.openFileDialog_FilePP_Print = new System.Windows.Forms.OpenFileDialog();
			this.groupBox_summary = new System.Windows.Forms.GroupBox();
			this.label_RiverLink = new System.Windows.Forms.Label();
			this.textBox_RiverLink = new System.Windows.Forms.TextBox();
			this.label_FloodCode = new System.Windows.Forms.Label();
			this.textBox_FloodCode = new System.Windows.Forms.TextBox();
			this.label_DrainCode = new System.Windows.Forms.Label();
			this.textBox_DrainCode = new System.Windows.Forms.TextBox();
			this.groupBox_Drainage = new System.Windows.Forms.GroupBox();
			this.label_2riverLink = new System.Windows.Forms.Label();
			this.textBox_2riverLink = new System.Windows.Forms.TextBox();
			this.label_2localDepression = new System.Windows.Forms.Label();
			this.textBox_2localDepression = new System.Windows.Forms.TextBox();
			this.label_2M11 = new System.Windows.Forms.Label();
			this.textBox_2M11 = new System.Windows.Forms.TextBox();
			this.comboBox_PathPP_Print = new System.Windows.Forms.ComboBox();
			this.menuStrip1.SuspendLayout();
			this.statusStrip_PP_Print.SuspendLayout();
			this.groupBox_summary.SuspendLayout();
			this.groupBox_Drainage.SuspendLayout();
			this.SuspendLayout();
			// 
			// label_PathPP_Print
			// 
			this.label_PathPP_Print.AutoSize = true;
			this.label_PathPP_Print.Location = new System.Drawing.Point(14, 76);
			this.label_PathPP_Print.Name = "label_PathPP_Print";
			this.label_PathPP_Print.Size = new System.Drawing.Size(32, 13);
			this.label_PathPP_Print.TabIndex = 4;
			this.label_PathPP_Print.Text = "Path:";
			// 
			// textBox_NamePP_Print
			// 
			this.textBox_NamePP_Print.Location = new System.Drawing.Point(74, 40);
			this.textBox_NamePP_Print.Name = "textBox_NamePP_Print";
			this.textBox_NamePP_Print.ReadOnly = true;
			this.textBox_NamePP_Print.Size = new System.Drawing.Size(408, 20);
			this.textBox_NamePP_Print.TabIndex = 1;
			// 
			// button_FilePP_Print
			// 
			this.button_FilePP_Print.Location = new System.Drawing.Point(488, 38);
			this.button_FilePP_Print.Name = "button_FilePP_Print";
			this.button_FilePP_Print.Size = new System.Drawing.Size(37, 22);
			this.button_FilePP_Print.TabIndex = 2;
			this.button_FilePP_Print.Text = "...";
			this.button_FilePP_Print.UseVisualStyleBackColor = true;
			this.button_FilePP_Print.Click += new System.EventHandler(this.button_FilePP_Print_Click);
			// 
			// label_NamePP_Print
			// 
			this.label_NamePP_Print.AutoSize = true;
			this.label_NamePP_Print.Location = new System.Drawing.Point(14, 44);
			this.label_NamePP_Print.Name = "label_NamePP_Print";
			this.label_NamePP_Print.Size = new System.Drawing.Size(57, 13);
			this.label_NamePP_Print.TabIndex = 5;
			this.label_NamePP_Print.Text = "File Name:";
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(532, 24);
			this.menuStrip1.TabIndex = 9;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
			this.aboutToolStripMenuItem.Text = "About";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// statusStrip_PP_Print
			// 
			this.statusStrip_PP_Print.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar_PP_Print,
            this.toolStripStatusLabel_PP_Print});
			this.statusStrip_PP_Print.Location = new System.Drawing.Point(0, 198);
			this.statusStrip_PP_Print.Name = "statusStrip_PP_Print";
			this.statusStrip_PP_Print.Size = new System.Drawing.Size(532, 22);
			this.statusStrip_PP_Print.TabIndex = 10;
			// 
			// toolStripProgressBar_PP_Print
			// 
			this.toolStripProgressBar_PP_Print.Name = "toolStripProgressBar_PP_Print";
			this.toolStripProgressBar_PP_Print.Size = new System.Drawing.Size(200, 16);
			// 
			// toolStripStatusLabel_PP_Print
			// 
			this.toolStripStatusLabel_PP_Print.Name = "toolStripStatusLabel_PP_Print";
			this.toolStripStatusLabel_PP_Print.Size = new System.Drawing.Size(16, 17);
			this.toolStripStatusLabel_PP_Print.Text = "...";
			// 
			// openFileDialog_FilePP_Print
			// 
			this.openFileDialog_FilePP_Print.DefaultExt = "*.log";
			this.openFileDialog_FilePP_Print.FileName = "*PP_Print.log";
			this.openFileDialog_FilePP_Print.Filter = "Log file|*PP_Print.log|All files|*.*";
			this.openFileDialog_FilePP_Print.Title = "PP_Print.log file from MikeSHE pre-processing";
			// 
			// groupBox_summary
			// 
			this.groupBox_summary.Controls.Add(this.label_RiverLink);
			this.groupBox_summary.Controls.Add(this.textBox_RiverLink);
			this.groupBox_summary.Controls.Add(this.label_FloodCode);
			this.groupBox_summary.Controls.Add(this.textBox_FloodCode);
			this.groupBox_summary.Controls.Add(this.label_DrainCode);
			this.groupBox_summary.Controls.Add(this.textBox_DrainCode);
			this.groupBox_summary.Location = new System.Drawing.Point(74, 99);
			this.groupBox_summary.Name = "groupBox_summary";
			this.groupBox_summary.Size = new System.Drawing.Size(222, 98);
			this.groupBox_summary.TabIndex = 4;
			this.groupBox_summary.TabStop = false;
			this.groupBox_summary.Text = "File Summary";
			// 
			// label_RiverLink
			// 
			this.label_RiverLink.AutoSize = true;
			this.label_RiverLink.Location = new System.Drawing.Point(54, 25);
			this.label_RiverLink.Name = "label_RiverLink";
			this.label_RiverLink.Size = new System.Drawing.Size(56, 13);
			this.label_RiverLink.TabIndex = 0;
			this.label_RiverLink.Text = "River links";
			// 
			// textBox_RiverLink
			// 
			this.textBox_RiverLink.Location = new System.Drawing.Point(11, 21);
			this.textBox_RiverLink.Name = "textBox_RiverLink";
			this.textBox_RiverLink.ReadOnly = true;
			this.textBox_RiverLink.Size = new System.Drawing.Size(36, 20);
			this.textBox_RiverLink.TabIndex = 1;
			this.textBox_RiverLink.Text = "0";
			this.textBox_RiverLink.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label_FloodCode
			// 
			this.label_FloodCode.AutoSize = true;
			this.label_FloodCode.Location = new System.Drawing.Point(54, 49);
			this.label_FloodCode.Name = "label_FloodCode";
			this.label_FloodCode.Size = new System.Drawing.Size(95, 13);
			this.label_FloodCode.TabIndex = 0;
			this.label_FloodCode.Text = "Flood code routing";
			// 
			// textBox_FloodCode
			// 
			this.textBox_FloodCode.Location = new System.Drawing.Point(11, 45);
			this.textBox_FloodCode.Name = "textBox_FloodCode";
			this.textBox_FloodCode.ReadOnly = true;
			this.textBox_FloodCode.Size = new System.Drawing.Size(36, 20);
			this.textBox_FloodCode.TabIndex = 2;
			this.textBox_FloodCode.Text = "0";
			this.textBox_FloodCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label_DrainCode
			// 
			this.label_DrainCode.AutoSize = true;
			this.label_DrainCode.Location = new System.Drawing.Point(54, 73);
			this.label_DrainCode.Name = "label_DrainCode";
			this.label_DrainCode.Size = new System.Drawing.Size(112, 13);
			this.label_DrainCode.TabIndex = 0;
			this.label_DrainCode.Text = "Drainage code routing";
			// 
			// textBox_DrainCode
			// 
			this.textBox_DrainCode.Location = new System.Drawing.Point(11, 69);
			this.textBox_DrainCode.Name = "textBox_DrainCode";
			this.textBox_DrainCode.ReadOnly = true;
			this.textBox_DrainCode.Size = new System.Drawing.Size(36, 20);
			this.textBox_DrainCode.TabIndex = 3;
			this.textBox_DrainCode.Text = "0";
			this.textBox_DrainCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// groupBox_Drainage
			// 
			this.groupBox_Drainage.Controls.Add(this.label_2riverLink);
			this.groupBox_Drainage.Controls.Add(this.textBox_2riverLink);
			this.groupBox_Drainage.Controls.Add(this.label_2localDepression);
			this.groupBox_Drainage.Controls.Add(this.textBox_2localDepression);
			this.groupBox_Drainage.Controls.Add(this.label_2M11);
			this.groupBox_Drainage.Controls.Add(this.textBox_2M11);
			this.groupBox_Drainage.Location = new System.Drawing.Point(303, 99);
			this.groupBox_Drainage.Name = "groupBox_Drainage";
			this.groupBox_Drainage.Size = new System.Drawing.Size(222, 98);
			this.groupBox_Drainage.TabIndex = 5;
			this.groupBox_Drainage.TabStop = false;
			this.groupBox_Drainage.Text = "Drainage Destination (only active routing)";
			// 
			// label_2riverLink
			// 
			this.label_2riverLink.AutoSize = true;
			this.label_2riverLink.Location = new System.Drawing.Point(54, 25);
			this.label_2riverLink.Name = "label_2riverLink";
			this.label_2riverLink.Size = new System.Drawing.Size(67, 13);
			this.label_2riverLink.TabIndex = 0;
			this.label_2riverLink.Text = "To river links";
			// 
			// textBox_2riverLink
			// 
			this.textBox_2riverLink.Location = new System.Drawing.Point(11, 21);
			this.textBox_2riverLink.Name = "textBox_2riverLink";
			this.textBox_2riverLink.ReadOnly = true;
			this.textBox_2riverLink.Size = new System.Drawing.Size(36, 20);
			this.textBox_2riverLink.TabIndex = 1;
			this.textBox_2riverLink.Text = "0";
			this.textBox_2riverLink.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label_2localDepression
			// 
			this.label_2localDepression.AutoSize = true;
			this.label_2localDepression.Location = new System.Drawing.Point(54, 49);
			this.label_2localDepression.Name = "label_2localDepression";
			this.label_2localDepression.Size = new System.Drawing.Size(104, 13);
			this.label_2localDepression.TabIndex = 0;
			this.label_2localDepression.Text = "To local depressions";
			// 
			// textBox_2localDepression
			// 
			this.textBox_2localDepression.Location = new System.Drawing.Point(11, 45);
			this.textBox_2localDepression.Name = "textBox_2localDepression";
			this.textBox_2localDepression.ReadOnly = true;
			this.textBox_2localDepression.Size = new System.Drawing.Size(36, 20);
			this.textBox_2localDepression.TabIndex = 2;
			this.textBox_2localDepression.Text = "0";
			this.textBox_2localDepression.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label_2M11
			// 
			this.label_2M11.AutoSize = true;
			this.label_2M11.Location = new System.Drawing.Point(54, 73);
			this.label_2M11.Name = "label_2M11";
			this.label_2M11.Size = new System.Drawing.Size(79, 13);
			this.label_2M11.TabIndex = 0;
			this.label_2M11.Text = "To M11 h-point";
			// 
			// textBox_2M11
			// 
			this.textBox_2M11.Location = new System.Drawing.Point(11, 69);
			this.textBox_2M11.Name = "textBox_2M11";
			this.textBox_2M11.ReadOnly = true;
			this.textBox_2M11.Size = new System.Drawing.Size(36, 20);
			this.textBox_2M11.TabIndex = 3;
			this.textBox_2M11.Text = "0";
			this.textBox_2M11.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// comboBox_PathPP_Print
			// 
			this.comboBox_PathPP_Print.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_PathPP_Print.FormattingEnabled = true;
			this.comboBox_PathPP_Print.Location = new System.Drawing.Point(51, 71);
			this.comboBox_PathPP_Print.MaxDropDownItems = 1;
			this.comboBox_PathPP_Print.Name = "comboBox_PathPP_Print";
			this.comboBox_PathPP_Print.Size = new System.Drawing.Size(476, 21);
			this.comboBox_PathPP_Print.TabIndex = 3;
			this.comboBox_PathPP_Print.SelectedIndexChanged += new System.EventHandler(this.comboBox_PathPP_Print_SelectedIndexChanged);
			// 
			// FormProcess_PP_Print_log_file
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(532, 220);
			this.Controls.Add(this.comboBox_PathPP_Print);
			this.Controls.Add(this.groupBox_Drainage);
			this.Controls.Add(this.groupBox_summary);
			this.Controls.Add(this.statusStrip_PP_Print);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.label_PathPP_Print);
			this.Controls.Add(this.textBox_NamePP_Print);
			this.Controls.Add(this.button_FilePP_Print);
			this.Controls.Add(this.label_NamePP_Print);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(548, 259);
			this.MinimumSize = new System.Drawing.Size(548, 259);
			this.Name = "FormProcess_PP_Print_log_file";
			this.Text = "Process PP_Print.log file from MIKE SHE pre-processing";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormProcess_PP_Print_log_file_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormProcess_PP_Print_log_file_KeyDown);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.statusStrip_PP_Print.ResumeLayout(false);
			this.statusStrip_PP_Print.PerformLayout();
			this.groupBox_summary.ResumeLayout(false);
			this.groupBox_summary.PerformLayout();
			this.groupBox_Drainage.ResumeLayout(false);
			this.groupBox_Drainage.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}

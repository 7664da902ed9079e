using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvnoMex
{
    /// <summary>
    /// About dialog: tool name, description, version, machine address and registration state.
    /// </summary>
    public class FormAbout : Form
    {
        public FormAbout(Registration registration, string description)
        {
            Label label = new Label();
            label.Location = new Point(12, 12);
            label.Size = new Size(360, 110);
            // The version shown is this tool's assembly, not MIKE's.
            label.Text = registration.ToolName[0] + Environment.NewLine + description + Environment.NewLine + Environment.NewLine
                + "Version: " + typeof(FormAbout).Assembly.GetName().Version.ToString() + Environment.NewLine
                + "Machine address: " + registration.MacAddress + Environment.NewLine
                + (registration.OkFullFunctionality ? "Registered: full version" : "Not registered: trial version");

            Button buttonOk = new Button();
            buttonOk.Text = "OK";
            // With ShowDialog, a button with a DialogResult closes the dialog without a click
            // handler.
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Location = new Point(150, 128);
            buttonOk.Size = new Size(84, 26);

            Controls.Add(label);
            Controls.Add(buttonOk);
            // Enter presses OK too.
            AcceptButton = buttonOk;
            ClientSize = new Size(384, 166);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // CenterParent applies when the dialog has an owner, as ShowDialog gives it.
            StartPosition = FormStartPosition.CenterParent;
            Text = "About " + registration.ToolName[0];
        }
    }
}

// Replacement for the differ library's file selection dialog (FileDifferUI): picks the files to diff or merge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace FileDifferUI
{
    /// <summary>
    /// Four path boxes: File 1, File 2, Base and Merge result. OK takes two paths to diff, or all
    /// four to merge.
    /// </summary>
    public class DifferSelectFilesForm : Form
    {
        private static readonly string[] mLabels = { "File 1", "File 2", "Base", "Merge result" };
        private TextBox[] mPathBoxes = new TextBox[4];
        private List<string> mSelectedFiles = null;

        public DifferSelectFilesForm(Engine engine, FileDifferSettingsFile settingsFile, bool unused, List<string> files, int fileToSelect)
        {
            Text = "Select Files";
            ClientSize = new System.Drawing.Size(520, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            for (int index = 0; index < mPathBoxes.Length; index++)
            {
                TextBox pathBox = new TextBox { Name = mLabels[index], Location = new System.Drawing.Point(95, 12 + index * 30), Width = 330 };
                pathBox.Text = index < files.Count ? files[index] : "";
                Button browseButton = new Button { Text = "Browse...", Location = new System.Drawing.Point(435, 10 + index * 30), Tag = pathBox };
                browseButton.Click += new EventHandler(BrowseButton_Click);
                Controls.Add(new Label { Text = mLabels[index], Location = new System.Drawing.Point(10, 15 + index * 30), AutoSize = true });
                Controls.Add(pathBox);
                Controls.Add(browseButton);
                mPathBoxes[index] = pathBox;
            }
            Button okButton = new Button { Text = "OK", Location = new System.Drawing.Point(350, 135) };
            okButton.Click += new EventHandler(OkButton_Click);
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(435, 135) };
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            if (fileToSelect >= 0 && fileToSelect < mPathBoxes.Length)
            {
                ActiveControl = mPathBoxes[fileToSelect];
            }
        }

        /// <summary>
        /// File 1 and File 2, followed by Base and Merge result when merging.
        /// </summary>
        public List<string> SelectedFiles
        {
            get { return mSelectedFiles; }
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            TextBox pathBox = (TextBox)((Button)sender).Tag;
            using (FileDialog dialog = pathBox == mPathBoxes[3] ? (FileDialog)new SaveFileDialog() : new OpenFileDialog())
            {
                dialog.FileName = pathBox.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    pathBox.Text = dialog.FileName;
                }
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            string[] paths = Array.ConvertAll(mPathBoxes, pathBox => pathBox.Text.Trim());
            string fault = null;
            if (!File.Exists(paths[0]) || !File.Exists(paths[1]))
            {
                fault = "File 1 and File 2 must name existing files.";
            }
            else if ((paths[2] == "") != (paths[3] == ""))
            {
                fault = "To merge, give both a Base file and a Merge result file; to diff, leave both empty.";
            }
            else if (paths[2] != "" && !File.Exists(paths[2]))
            {
                fault = "The Base file does not exist.";
            }
            if (fault != null)
            {
                MessageBox.Show(this, fault, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            mSelectedFiles = new List<string>(paths);
            if (paths[2] == "")
            {
                mSelectedFiles.RemoveRange(2, 2);
            }
            DialogResult = DialogResult.OK;
        }
    }
}

/*
 * Dialog that asks for a required front camera folder and an optional rear folder. The constructor
 * scales fonts, applies localized texts and seeds both paths. Each Browse button replaces its path
 * through a folder picker, and OK checks the pair before closing with DialogResult.OK. The
 * properties change as soon as a folder is picked, so they hold browsed values even after Cancel;
 * only the DialogResult tells the two cases apart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// フロントカメラとリアカメラのフォルダ選択ダイアログ。リアは空でもよい
    /// </summary>
    public partial class SelectWnd : Form
    {
        #region プロパティ
        public string FrontPath { get; set; }

        public string RearPath { get; set; }
        #endregion

        public SelectWnd(string frontPath_, string rearPath_)
        {
            InitializeComponent();

            var c = new List<Control>();
            c.Add(labelFront);
            c.Add(labelRear);
            c.Add(textBoxFront);
            c.Add(textBoxRear);
            c.Add(buttonFront);
            c.Add(buttonRear);
            c.Add(buttonOK);
            c.Add(buttonCancel);
            foreach (var e in c)
            {
                // Only the name and a scaled size are kept, e.g. 9pt with a multiplier of 1.5
                // becomes 13.5pt; style and unit fall back to the Font constructor defaults.
                e.Font = new System.Drawing.Font(e.Font.Name, e.Font.Size * MainForm.Instance.FontMulti);
            }

            this.Text = Properties.Resources.STRING_MENU_BROWSE_FOLDER;
            labelFront.Text = Properties.Resources.STRING_FRONT_CAMERA;
            labelRear.Text = Properties.Resources.STRING_REAR_CAMERA;
            buttonFront.Text = buttonRear.Text = Properties.Resources.STRING_BROWSE_FOLDER;
            buttonOK.Text = Properties.Resources.STRING_OK;
            buttonCancel.Text = Properties.Resources.STRING_CANCEL;

            // A null argument leaves the property null while the read-only box shows empty text;
            // the OK check treats null and empty alike as not chosen.
            textBoxFront.Text = FrontPath = frontPath_;
            textBoxRear.Text = RearPath = rearPath_;
        }

        private void ButtonFront_Click(object sender, EventArgs e)
        {
            FrontPath = textBoxFront.Text = BrowseFolder(Properties.Resources.STRING_SELECT_FRONT, FrontPath);
        }

        private void ButtonRear_Click(object sender, EventArgs e)
        {
            RearPath = textBoxRear.Text = BrowseFolder(Properties.Resources.STRING_SELECT_REAR, RearPath);
        }

        /// <summary>
        /// フォルダを選ばせる。キャンセル時は元のパスのまま
        /// </summary>
        private string BrowseFolder(string description_, string path_)
        {
            using (var dlg = new FolderBrowserDialog())
            {
                dlg.Description = description_;
                if (!string.IsNullOrEmpty(path_))
                    dlg.SelectedPath = path_;
                // On cancel path_ comes back unchanged, so the caller's assignment rewrites the
                // same value.
                return (dlg.ShowDialog(this) == DialogResult.OK) ? dlg.SelectedPath : path_;
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(FrontPath))
            {
                MessageBox.Show(this, Properties.Resources.STRING_ERROR_NOT_SELECTED);
                return;
            }
            // Both paths are expanded to full form and stripped of trailing separators, so C:\Rec\
            // and C:\Rec count as the same folder; the rear path is compared only when it is
            // non-empty.
            if (!string.IsNullOrEmpty(RearPath) && Path.GetFullPath(FrontPath).TrimEnd(Path.DirectorySeparatorChar) == Path.GetFullPath(RearPath).TrimEnd(Path.DirectorySeparatorChar))
            {
                MessageBox.Show(this, Properties.Resources.STRING_ERROR_DUPPLICATE_PATH);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}

/*
 * Shows a fixed tool-window dialog with the application name, its version and one read-only text
 * tab per bundled component. The constructor scales fonts, fills one StringBuilder per component
 * from resources and removes the two MediaInfo tabs, so their builders stay empty. The Load
 * handler then copies the builders into the matching text boxes. Escape closes the dialog through
 * the key handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace MPlayer_FormVer.ChildForms
{
    public partial class VersionDialog : Form
    {
        #region フィールド
        private MainForm mainForm;

        private StringBuilder directShowNet = new StringBuilder();
        private StringBuilder lavVideo = new StringBuilder();
        private StringBuilder sharpDX = new StringBuilder();
        private StringBuilder mediaInfoLib = new StringBuilder();
        private StringBuilder mediaInfoWrapper = new StringBuilder();
        private StringBuilder gdcl = new StringBuilder();
        #endregion


        #region コンストラクタ
        public VersionDialog(MainForm mainForm_)
        {
            mainForm = mainForm_;

            // InitializeComponent must run first because the controls it creates are read and
            // changed below.
            InitializeComponent();

            List<Control> controlList = new List<Control>();
            controlList.Add(originalTabControl1);
            controlList.Add(label_AppName);
            controlList.Add(label_AppVer);
            foreach (var child in controlList)
            {
                // Only the family name and the scaled size carry over, so the style falls back to
                // regular. For example, a 9 pt font with FontMulti 1.5 becomes 13.5 pt.
                child.Font = new System.Drawing.Font(child.Font.Name, child.Font.Size * MainForm.Instance.FontMulti);
            }


            Text = Properties.Resources.STRING_VERSION;
            label_AppName.Text = Properties.Resources.STRING_APPNAME;
            label_AppVer.Text = Properties.Resources.STRING_VERSION + " : " + MainForm.Instance.Version.ProductVersion;
            StartPosition = FormStartPosition.CenterParent;

            directShowNet.AppendLine(Properties.Resources.DirectShowNet);
            lavVideo.AppendLine(Properties.Resources.LAVVideo);
            sharpDX.AppendLine(Properties.Resources.SharpDX);
            gdcl.AppendLine(Properties.Resources.GDCL_Mpeg_4_Demultiplexer);

            // The removed pages and their text boxes still exist, but they are no longer shown.
            originalTabControl1.TabPages.Remove(tabPageMediaInfoLib);
            originalTabControl1.TabPages.Remove(tabPageMediaInfoWrapper);
        }
        #endregion


        /*********************************************************/
        #region イベントハンドラー
        private void VersionDialog_Load(object sender, EventArgs e)
        {
            // The text boxes are filled only when the form loads, from the builders prepared in
            // the constructor.
            textBoxDirectShowNet.Text = directShowNet.ToString();
            textBoxLavVideo.Text = lavVideo.ToString();
            textBoxSharpDX.Text = sharpDX.ToString();
            textBoxGdcl.Text = gdcl.ToString();
        }

        /// <summary>
        /// KeyPreview lets Escape close the dialog even while a read-only text box has focus.
        /// </summary>
        private void VersionDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
        #endregion
    }
}

/*
 * Shows the drive recorder's time-zone and DST settings read from the given folder, or a
 * not-readable message when SettingRead.Read does not return OK.
 */
using System;
using System.Windows.Forms;
using MPlayer_FormVer.DataProcessing;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// ドライブレコーダーの設定(タイムゾーン、サマータイム)を表示する
    /// </summary>
    public partial class SettingWindow : Form
    {
        public SettingWindow(string folder_)
        {
            InitializeComponent();
            Text = Properties.Resources.STRING_TITLE_DRV_SETTING;
            buttonOK.Text = Properties.Resources.STRING_OK;

            SettingRead setting = new SettingRead();
            if (setting.Read(folder_) != SettingRead.ReadResult.OK)
            {
                labelSettings.Text = Properties.Resources.STRING_SET_FILE_NONREAD;
                return;
            }
            // TimeZone is taken as minutes, with its sign printed separately: -300 gives a 05:00
            // span and the text UTC-05:00.
            TimeSpan offset = TimeSpan.FromMinutes(Math.Abs((int)setting.TimeZone));
            // Dst prints ON or OFF, or '-' when it has no value.
            labelSettings.Text = string.Format("TIMEZONE: UTC{0}{1:hh\\:mm}", setting.TimeZone < 0 ? "-" : "+", offset)
                + Environment.NewLine
                + "DST: " + (setting.Dst.HasValue ? (setting.Dst.Value ? "ON" : "OFF") : "-");
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

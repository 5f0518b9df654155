/*
 * Borderless form holding a vertical track bar that starts at the main player's volume and sends
 * each later change back to it.
 */
using System;
using System.Windows.Forms;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// 音量調整バー。ボリュームボタンの上に表示する
    /// </summary>
    public partial class VolumeCtrl : Form
    {
        public VolumeCtrl()
        {
            InitializeComponent();
            trackBarVolume.Thumb = Properties.Resources.thumb_vol;
            trackBarVolume.Value = MainForm.Instance.GetMediaPlayerVolume();
            // 初期値の設定後に登録し、表示しただけでは音量を変えない
            trackBarVolume.ValueChanged += TrackBarVolume_ValueChanged;
        }

        private void TrackBarVolume_ValueChanged(object sender, EventArgs e)
        {
            // The value is passed as is, within the 0 to 100 range set in the designer.
            MainForm.Instance.SetMediaPlayerVolume(trackBarVolume.Value);
        }
    }
}

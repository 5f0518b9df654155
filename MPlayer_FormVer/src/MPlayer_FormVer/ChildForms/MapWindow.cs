/*
 * Hosts the map page in a WebBrowser and doubles as the script object the page calls through
 * window.external. Page callbacks either update the stored centre or forward clicks and log text
 * to MainForm.Instance. TopLevel tells whether the window is detached, so the divide, minimise and
 * close handlers each branch on it and ask MainForm to attach or detach. Closing a detached window
 * by hand is cancelled and turned into re-attaching.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// 地図ウィンドウ。地図のページ(window.external)からの呼び出しを受ける
    /// </summary>
    [ComVisible(true)]
    public partial class MapWindow : Form
    {
        ToolTip toolTip = new ToolTip();

        public MapWindow()
        {
            InitializeComponent();
            buttonDivide.Image = Properties.Resources.bt_map_divide;
            buttonMinimize.Image = Properties.Resources.bt_map_minimize;
            buttonReload.Image = Properties.Resources.bt_map_reload;
            toolTip.SetToolTip(buttonDivide, Properties.Resources.STRING_DIVIDE);
            toolTip.SetToolTip(buttonMinimize, Properties.Resources.STRING_MINIMIZE);
            toolTip.SetToolTip(buttonReload, Properties.Resources.STRING_RELOAD);
            Text = Properties.Resources.STRING_APPNAME;
            // The sentinels stay until the page first reports a position or zoom, so readers must
            // check for them.
            Lon = Lat = -999;
            ZoomLevel = -1;
            // WebBrowser rejects an ObjectForScripting whose class is not COM-visible, which is
            // why the class carries ComVisible(true).
            Browser.ObjectForScripting = this;
        }

        #region プロパティ
        /// <summary> 地図を表示するブラウザ </summary>
        public WebBrowser Browser { get { return webBrowser; } }

        /// <summary> 地図の中心(不明な間は-999) </summary>
        public double Lon { get; set; }

        public double Lat { get; set; }

        /// <summary> ズームレベル(不明な間は-1) </summary>
        public int ZoomLevel { get; set; }

        /// <summary> 切り離していた時のサイズ </summary>
        public Size PreviousSize { get; set; }
        #endregion

        #region 地図のページから呼ばれるメソッド
        /// <summary>
        /// 地図の中心の移動。例 "E 139.754813,N 35.67773"(W, Sは負)
        /// </summary>
        public void OnMapMoved(string value)
        {
            // Worked example: "E 139.754813,N 35.67773" splits into "E 139.754813" and "N
            // 35.67773". Each is trimmed and split on a space, giving Lon 139.754813 and Lat
            // 35.67773. A part without exactly two tokens, or with an unparsable number, is
            // skipped. An unknown letter falls through the switch, so a bad part keeps the
            // previous value.
            foreach (string part in value.Split(','))
            {
                string[] pair = part.Trim().Split(' ');
                double degree;
                if (pair.Length != 2 || !StrParse.TryDouble(pair[1], out degree))
                    continue;
                switch (pair[0])
                {
                    case "E": Lon = degree; break;
                    case "W": Lon = -degree; break;
                    case "N": Lat = degree; break;
                    case "S": Lat = -degree; break;
                }
            }
        }

        public void OnEventMarkerClick(string value)
        {
            MainForm.Instance.OnEventMarkerClick(value);
        }

        public void OnFileMarkerClick(string value)
        {
            MainForm.Instance.OnFileMarkerClick(value);
        }

        public void OnLog(string value)
        {
            MainForm.Log.Write(value);
        }
        #endregion

        #region ボタン
        private void ButtonDivide_Click(object sender, EventArgs e)
        {
            // The tooltip is read after the attach or detach call, so it reflects the state that
            // call left.
            if (TopLevel)
                MainForm.Instance.AttachMapWindow();
            else
                MainForm.Instance.DetachMapWindow();
            toolTip.SetToolTip(buttonDivide, TopLevel ? Properties.Resources.STRING_ATTACH : Properties.Resources.STRING_DIVIDE);
        }

        /// <summary>
        /// 地図を閉じてボタンだけにする。切り離している時は戻してから閉じる
        /// </summary>
        private void ButtonMinimize_Click(object sender, EventArgs e)
        {
            if (TopLevel)
                MainForm.Instance.AttachMapWindow();
            // The window is attached at this point, so the tooltip goes back to the divide text.
            toolTip.SetToolTip(buttonDivide, Properties.Resources.STRING_DIVIDE);
            MainForm.Instance.HideMapPanel();
        }

        private void ButtonReload_Click(object sender, EventArgs e)
        {
            MainForm.Instance.RefreshPage();
        }
        #endregion

        /// <summary>
        /// 切り離したウィンドウを閉じた時はメインウィンドウに戻す
        /// </summary>
        private void MapWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user closing a detached window is intercepted; other reasons, such as
            // application shutdown, still let it close.
            if (TopLevel && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                MainForm.Instance.AttachMapWindow();
                toolTip.SetToolTip(buttonDivide, Properties.Resources.STRING_DIVIDE);
            }
        }
    }
}

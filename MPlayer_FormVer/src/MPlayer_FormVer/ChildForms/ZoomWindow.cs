/*
 * Manual zoom panel with an x1 to x4 list and a frame standing for the whole picture, where a left
 * click or drag sets the zoom center as ratios of the frame. User actions update the fields and
 * forward them to the player, while SetMulti and SetCenter only update the panel and never call
 * the player.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// 手動ズーム設定。倍率と、画面全体を表す枠の中でクリック/ドラッグした位置を拡大の中心にする
    /// </summary>
    public partial class ZoomWindow : Form
    {
        int multi = 1;
        double centerX = 0.5;
        double centerY = 0.5;

        public ZoomWindow()
        {
            InitializeComponent();
            Text = Properties.Resources.STRING_MAGNIFICATION;
            labelMagnification.Text = Properties.Resources.STRING_MAGNIFICATION;
            buttonReset.Text = Properties.Resources.STRING_RESET;
            for (int i = 1; i <= 4; i++)
                comboMagnification.Items.Add("x" + i);
            // Selected before the handler is attached, so opening the window does not send x1 to
            // the player.
            comboMagnification.SelectedIndex = 0;
            comboMagnification.SelectedIndexChanged += ComboMagnification_SelectedIndexChanged;
        }

        /// <summary>
        /// 倍率を表示に反映する(プレーヤーは変更しない)
        /// </summary>
        public void SetMulti(int multi_)
        {
            // Clamped to 1 to 4, e.g. 7 becomes 4; the handler is detached so this index change
            // does not reach the player.
            multi = Math.Max(1, Math.Min(4, multi_));
            comboMagnification.SelectedIndexChanged -= ComboMagnification_SelectedIndexChanged;
            comboMagnification.SelectedIndex = multi - 1;
            comboMagnification.SelectedIndexChanged += ComboMagnification_SelectedIndexChanged;
            pictureFrame.Invalidate();
        }

        /// <summary>
        /// 拡大の中心を表示に反映する(プレーヤーは変更しない)
        /// </summary>
        public void SetCenter(double rateX_, double rateY_)
        {
            centerX = rateX_;
            centerY = rateY_;
            pictureFrame.Invalidate();
        }

        private void ComboMagnification_SelectedIndexChanged(object sender, EventArgs e)
        {
            multi = comboMagnification.SelectedIndex + 1;
            MainForm.Instance.SetMediaPlayerMultiply(multi);
            // 倍率が変わると中心の取りうる範囲も変わるので、中心を合わせ直す
            MainForm.Instance.SetMediaPlayerViewPoint(centerX, centerY);
            pictureFrame.Invalidate();
        }

        private void PictureFrame_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                MoveCenter(e.Location);
        }

        private void PictureFrame_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                MoveCenter(e.Location);
        }

        private void MoveCenter(Point point_)
        {
            // A drag past the frame edge still reports points outside it, which the 0 and 1 bounds
            // hold at the edge.
            centerX = DataTrans.UlBound(point_.X / (double)pictureFrame.Width, 0, 1);
            centerY = DataTrans.UlBound(point_.Y / (double)pictureFrame.Height, 0, 1);
            MainForm.Instance.SetMediaPlayerViewPoint(centerX, centerY);
            pictureFrame.Invalidate();
        }

        private void ButtonReset_Click(object sender, EventArgs e)
        {
            MainForm.Instance.ResetMediaPlayerViewPoint();
            // These setters leave the player alone; the call above has already reset it.
            SetMulti(1);
            SetCenter(0.5, 0.5);
        }

        /// <summary>
        /// 画面全体の枠と、拡大して表示される範囲を描く
        /// </summary>
        private void PictureFrame_Paint(object sender, PaintEventArgs e)
        {
            float w = pictureFrame.Width / (float)multi;
            float h = pictureFrame.Height / (float)multi;
            // Keeping the center between 0.5/multi and 1-0.5/multi keeps the rectangle inside:
            // width 180 at x2 gives w 90 and bounds 0.25 to 0.75, so center 0.1 becomes 45px and x
            // 0.
            float x = (float)(pictureFrame.Width * DataTrans.UlBound(centerX, 0.5 / multi, 1 - 0.5 / multi)) - w / 2;
            float y = (float)(pictureFrame.Height * DataTrans.UlBound(centerY, 0.5 / multi, 1 - 0.5 / multi)) - h / 2;
            // The 1px inset and 2px shrink keep the 2px pen within the frame.
            using (Pen pen = new Pen(Color.FromArgb(51, 158, 255), 2))
                e.Graphics.DrawRectangle(pen, x + 1, y + 1, w - 2, h - 2);
        }
    }
}

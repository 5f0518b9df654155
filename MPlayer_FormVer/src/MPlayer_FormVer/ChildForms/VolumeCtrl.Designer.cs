namespace MPlayer_FormVer.ChildForms
{
    partial class VolumeCtrl
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.trackBarVolume = new TrackBarCustom.FakeTrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).BeginInit();
            this.SuspendLayout();
            // 
            // trackBarVolume
            // 
            this.trackBarVolume.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.trackBarVolume.Direction = TrackBarCustom.FakeTrackBar.Directions.Vertical;
            this.trackBarVolume.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarVolume.Maximum = 100;
            this.trackBarVolume.Minimum = 0;
            this.trackBarVolume.Name = "trackBarVolume";
            this.trackBarVolume.Thick = 6;
            this.trackBarVolume.ThickSelected = 6;
            this.trackBarVolume.TabIndex = 0;
            this.trackBarVolume.TabStop = false;
            // 
            // VolumeCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.ClientSize = new System.Drawing.Size(40, 120);
            this.Controls.Add(this.trackBarVolume);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VolumeCtrl";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "VolumeCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private TrackBarCustom.FakeTrackBar trackBarVolume;
    }
}

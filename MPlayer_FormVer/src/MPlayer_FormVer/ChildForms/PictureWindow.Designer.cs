namespace MPlayer_FormVer.ChildForms
{
    partial class PictureWindow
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
            if (disposing && image != null)
            {
                image.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PictureWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(640, 360);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "PictureWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "PictureWindow";
            this.DoubleClick += new System.EventHandler(this.PictureWindow_DoubleClick);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PictureWindow_KeyDown);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PictureWindow_MouseClick);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

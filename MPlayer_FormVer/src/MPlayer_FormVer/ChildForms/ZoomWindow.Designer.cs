namespace MPlayer_FormVer.ChildForms
{
    partial class ZoomWindow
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
            this.labelMagnification = new System.Windows.Forms.Label();
            this.comboMagnification = new System.Windows.Forms.ComboBox();
            this.pictureFrame = new System.Windows.Forms.PictureBox();
            this.buttonReset = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureFrame)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMagnification
            // 
            this.labelMagnification.AutoSize = true;
            this.labelMagnification.Location = new System.Drawing.Point(12, 15);
            this.labelMagnification.Name = "labelMagnification";
            this.labelMagnification.TabIndex = 0;
            this.labelMagnification.Text = "Magnification";
            // 
            // comboMagnification
            // 
            this.comboMagnification.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.comboMagnification.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMagnification.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboMagnification.ForeColor = System.Drawing.Color.White;
            this.comboMagnification.Location = new System.Drawing.Point(112, 12);
            this.comboMagnification.Name = "comboMagnification";
            this.comboMagnification.Size = new System.Drawing.Size(80, 23);
            this.comboMagnification.TabIndex = 1;
            // 
            // pictureFrame
            // 
            this.pictureFrame.BackColor = System.Drawing.Color.Black;
            this.pictureFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureFrame.Location = new System.Drawing.Point(12, 44);
            this.pictureFrame.Name = "pictureFrame";
            this.pictureFrame.Size = new System.Drawing.Size(180, 101);
            this.pictureFrame.TabIndex = 2;
            this.pictureFrame.TabStop = false;
            this.pictureFrame.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureFrame_Paint);
            this.pictureFrame.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureFrame_MouseDown);
            this.pictureFrame.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PictureFrame_MouseMove);
            // 
            // buttonReset
            // 
            this.buttonReset.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonReset.Location = new System.Drawing.Point(117, 154);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 3;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = false;
            this.buttonReset.Click += new System.EventHandler(this.ButtonReset_Click);
            // 
            // ZoomWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.ClientSize = new System.Drawing.Size(204, 189);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.pictureFrame);
            this.Controls.Add(this.comboMagnification);
            this.Controls.Add(this.labelMagnification);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ZoomWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Zoom";
            ((System.ComponentModel.ISupportInitialize)(this.pictureFrame)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelMagnification;
        private System.Windows.Forms.ComboBox comboMagnification;
        private System.Windows.Forms.PictureBox pictureFrame;
        private System.Windows.Forms.Button buttonReset;
    }
}

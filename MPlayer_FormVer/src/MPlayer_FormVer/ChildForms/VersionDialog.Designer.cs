namespace MPlayer_FormVer.ChildForms
{
    partial class VersionDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            OriginalTabControl.TabProperties tabProperties1 = new OriginalTabControl.TabProperties();
            OriginalTabControl.Borders borders1 = new OriginalTabControl.Borders();
            OriginalTabControl.TabProperties tabProperties2 = new OriginalTabControl.TabProperties();
            OriginalTabControl.Borders borders2 = new OriginalTabControl.Borders();
            this.label_AppName = new System.Windows.Forms.Label();
            this.label_AppVer = new System.Windows.Forms.Label();
            this.originalTabControl1 = new OriginalTabControl();
            this.tabPageDshowNet = new System.Windows.Forms.TabPage();
            this.textBoxDirectShowNet = new System.Windows.Forms.RichTextBox();
            this.tabPageLavVideo = new System.Windows.Forms.TabPage();
            this.textBoxLavVideo = new System.Windows.Forms.RichTextBox();
            this.tabPageSharpDX = new System.Windows.Forms.TabPage();
            this.textBoxSharpDX = new System.Windows.Forms.RichTextBox();
            this.tabPageMediaInfoLib = new System.Windows.Forms.TabPage();
            this.textBoxMediaInfoLib = new System.Windows.Forms.RichTextBox();
            this.tabPageMediaInfoWrapper = new System.Windows.Forms.TabPage();
            this.textBoxMediaInfoWrapper = new System.Windows.Forms.RichTextBox();
            this.tabPageGDCL = new System.Windows.Forms.TabPage();
            this.textBoxGdcl = new System.Windows.Forms.RichTextBox();
            this.originalTabControl1.SuspendLayout();
            this.tabPageDshowNet.SuspendLayout();
            this.tabPageLavVideo.SuspendLayout();
            this.tabPageSharpDX.SuspendLayout();
            this.tabPageMediaInfoLib.SuspendLayout();
            this.tabPageMediaInfoWrapper.SuspendLayout();
            this.tabPageGDCL.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_AppName
            // 
            this.label_AppName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_AppName.BackColor = System.Drawing.Color.Transparent;
            this.label_AppName.Location = new System.Drawing.Point(2, 15);
            this.label_AppName.Name = "label_AppName";
            this.label_AppName.Size = new System.Drawing.Size(564, 23);
            this.label_AppName.TabIndex = 0;
            this.label_AppName.Text = "------------------------------";
            this.label_AppName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_AppVer
            // 
            this.label_AppVer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_AppVer.BackColor = System.Drawing.Color.Transparent;
            this.label_AppVer.Location = new System.Drawing.Point(2, 43);
            this.label_AppVer.Name = "label_AppVer";
            this.label_AppVer.Size = new System.Drawing.Size(564, 23);
            this.label_AppVer.TabIndex = 1;
            this.label_AppVer.Text = "------------------------------";
            this.label_AppVer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // originalTabControl1
            // 
            tabProperties1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            borders1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            borders1.Width = 0F;
            tabProperties1.Border = borders1;
            tabProperties1.TextColor = System.Drawing.Color.White;
            this.originalTabControl1.ActiveTabs = tabProperties1;
            this.originalTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.originalTabControl1.BgColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
            this.originalTabControl1.Controls.Add(this.tabPageDshowNet);
            this.originalTabControl1.Controls.Add(this.tabPageLavVideo);
            this.originalTabControl1.Controls.Add(this.tabPageSharpDX);
            this.originalTabControl1.Controls.Add(this.tabPageMediaInfoLib);
            this.originalTabControl1.Controls.Add(this.tabPageMediaInfoWrapper);
            this.originalTabControl1.Controls.Add(this.tabPageGDCL);
            this.originalTabControl1.ItemSize = new System.Drawing.Size(130, 30);
            this.originalTabControl1.Location = new System.Drawing.Point(5, 85);
            this.originalTabControl1.Multiline = true;
            this.originalTabControl1.Name = "originalTabControl1";
            tabProperties2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
            borders2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
            borders2.Width = 0F;
            tabProperties2.Border = borders2;
            tabProperties2.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.originalTabControl1.NormalTabs = tabProperties2;
            this.originalTabControl1.SelectedIndex = 0;
            this.originalTabControl1.Size = new System.Drawing.Size(561, 474);
            this.originalTabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.originalTabControl1.TabIndex = 12;
            this.originalTabControl1.TabSize = new System.Drawing.Size(130, 30);
            // 
            // tabPageDshowNet
            // 
            this.tabPageDshowNet.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.tabPageDshowNet.Controls.Add(this.textBoxDirectShowNet);
            this.tabPageDshowNet.Location = new System.Drawing.Point(4, 64);
            this.tabPageDshowNet.Name = "tabPageDshowNet";
            this.tabPageDshowNet.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDshowNet.Size = new System.Drawing.Size(553, 406);
            this.tabPageDshowNet.TabIndex = 3;
            this.tabPageDshowNet.Text = "DirectShow.net";
            // 
            // textBoxDirectShowNet
            // 
            this.textBoxDirectShowNet.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.textBoxDirectShowNet.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxDirectShowNet.DetectUrls = false;
            this.textBoxDirectShowNet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxDirectShowNet.ForeColor = System.Drawing.Color.White;
            this.textBoxDirectShowNet.Location = new System.Drawing.Point(3, 3);
            this.textBoxDirectShowNet.Name = "textBoxDirectShowNet";
            this.textBoxDirectShowNet.ReadOnly = true;
            this.textBoxDirectShowNet.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBoxDirectShowNet.Size = new System.Drawing.Size(547, 400);
            this.textBoxDirectShowNet.TabIndex = 3;
            this.textBoxDirectShowNet.Text = "";
            // 
            // tabPageLavVideo
            // 
            this.tabPageLavVideo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.tabPageLavVideo.Controls.Add(this.textBoxLavVideo);
            this.tabPageLavVideo.Location = new System.Drawing.Point(4, 34);
            this.tabPageLavVideo.Name = "tabPageLavVideo";
            this.tabPageLavVideo.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLavVideo.Size = new System.Drawing.Size(448, 436);
            this.tabPageLavVideo.TabIndex = 3;
            this.tabPageLavVideo.Text = "LAV Video Decoder";
            // 
            // textBoxLavVideo
            // 
            this.textBoxLavVideo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.textBoxLavVideo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxLavVideo.DetectUrls = false;
            this.textBoxLavVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxLavVideo.ForeColor = System.Drawing.Color.White;
            this.textBoxLavVideo.Location = new System.Drawing.Point(3, 3);
            this.textBoxLavVideo.Name = "textBoxLavVideo";
            this.textBoxLavVideo.ReadOnly = true;
            this.textBoxLavVideo.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBoxLavVideo.Size = new System.Drawing.Size(442, 430);
            this.textBoxLavVideo.TabIndex = 3;
            this.textBoxLavVideo.Text = "";
            // 
            // tabPageSharpDX
            // 
            this.tabPageSharpDX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.tabPageSharpDX.Controls.Add(this.textBoxSharpDX);
            this.tabPageSharpDX.Location = new System.Drawing.Point(4, 34);
            this.tabPageSharpDX.Name = "tabPageSharpDX";
            this.tabPageSharpDX.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSharpDX.Size = new System.Drawing.Size(448, 436);
            this.tabPageSharpDX.TabIndex = 0;
            this.tabPageSharpDX.Text = "SharpDX";
            // 
            // textBoxSharpDX
            // 
            this.textBoxSharpDX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.textBoxSharpDX.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSharpDX.DetectUrls = false;
            this.textBoxSharpDX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxSharpDX.ForeColor = System.Drawing.Color.White;
            this.textBoxSharpDX.Location = new System.Drawing.Point(3, 3);
            this.textBoxSharpDX.Name = "textBoxSharpDX";
            this.textBoxSharpDX.ReadOnly = true;
            this.textBoxSharpDX.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBoxSharpDX.Size = new System.Drawing.Size(442, 430);
            this.textBoxSharpDX.TabIndex = 0;
            this.textBoxSharpDX.Text = "";
            // 
            // tabPageMediaInfoLib
            // 
            this.tabPageMediaInfoLib.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.tabPageMediaInfoLib.Controls.Add(this.textBoxMediaInfoLib);
            this.tabPageMediaInfoLib.Location = new System.Drawing.Point(4, 64);
            this.tabPageMediaInfoLib.Name = "tabPageMediaInfoLib";
            this.tabPageMediaInfoLib.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMediaInfoLib.Size = new System.Drawing.Size(448, 406);
            this.tabPageMediaInfoLib.TabIndex = 2;
            this.tabPageMediaInfoLib.Text = "MediaInfoLib";
            // 
            // textBoxMediaInfoLib
            // 
            this.textBoxMediaInfoLib.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.textBoxMediaInfoLib.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxMediaInfoLib.DetectUrls = false;
            this.textBoxMediaInfoLib.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxMediaInfoLib.ForeColor = System.Drawing.Color.White;
            this.textBoxMediaInfoLib.Location = new System.Drawing.Point(3, 3);
            this.textBoxMediaInfoLib.Name = "textBoxMediaInfoLib";
            this.textBoxMediaInfoLib.ReadOnly = true;
            this.textBoxMediaInfoLib.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBoxMediaInfoLib.Size = new System.Drawing.Size(442, 400);
            this.textBoxMediaInfoLib.TabIndex = 1;
            this.textBoxMediaInfoLib.Text = "";
            // 
            // tabPageMediaInfoWrapper
            // 
            this.tabPageMediaInfoWrapper.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.tabPageMediaInfoWrapper.Controls.Add(this.textBoxMediaInfoWrapper);
            this.tabPageMediaInfoWrapper.Location = new System.Drawing.Point(4, 64);
            this.tabPageMediaInfoWrapper.Name = "tabPageMediaInfoWrapper";
            this.tabPageMediaInfoWrapper.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMediaInfoWrapper.Size = new System.Drawing.Size(448, 406);
            this.tabPageMediaInfoWrapper.TabIndex = 4;
            this.tabPageMediaInfoWrapper.Text = "MediaInfo.Wrapper";
            // 
            // textBoxMediaInfoWrapper
            // 
            this.textBoxMediaInfoWrapper.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.textBoxMediaInfoWrapper.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxMediaInfoWrapper.DetectUrls = false;
            this.textBoxMediaInfoWrapper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxMediaInfoWrapper.ForeColor = System.Drawing.Color.White;
            this.textBoxMediaInfoWrapper.Location = new System.Drawing.Point(3, 3);
            this.textBoxMediaInfoWrapper.Name = "textBoxMediaInfoWrapper";
            this.textBoxMediaInfoWrapper.ReadOnly = true;
            this.textBoxMediaInfoWrapper.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBoxMediaInfoWrapper.Size = new System.Drawing.Size(442, 400);
            this.textBoxMediaInfoWrapper.TabIndex = 2;
            this.textBoxMediaInfoWrapper.Text = "";
            // 
            // tabPageGDCL
            // 
            this.tabPageGDCL.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.tabPageGDCL.Controls.Add(this.textBoxGdcl);
            this.tabPageGDCL.Location = new System.Drawing.Point(4, 64);
            this.tabPageGDCL.Name = "tabPageGDCL";
            this.tabPageGDCL.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGDCL.Size = new System.Drawing.Size(448, 406);
            this.tabPageGDCL.TabIndex = 5;
            this.tabPageGDCL.Text = "GDCL Mpeg-4 Demultiplexer";
            // 
            // textBoxGdcl
            // 
            this.textBoxGdcl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.textBoxGdcl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxGdcl.DetectUrls = false;
            this.textBoxGdcl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxGdcl.ForeColor = System.Drawing.Color.White;
            this.textBoxGdcl.Location = new System.Drawing.Point(3, 3);
            this.textBoxGdcl.Name = "textBoxGdcl";
            this.textBoxGdcl.ReadOnly = true;
            this.textBoxGdcl.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBoxGdcl.Size = new System.Drawing.Size(442, 400);
            this.textBoxGdcl.TabIndex = 3;
            this.textBoxGdcl.Text = "";
            // 
            // VersionDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(569, 561);
            this.Controls.Add(this.originalTabControl1);
            this.Controls.Add(this.label_AppVer);
            this.Controls.Add(this.label_AppName);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.VersionDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VersionDialog_KeyDown);
            this.originalTabControl1.ResumeLayout(false);
            this.tabPageDshowNet.ResumeLayout(false);
            this.tabPageLavVideo.ResumeLayout(false);
            this.tabPageSharpDX.ResumeLayout(false);
            this.tabPageMediaInfoLib.ResumeLayout(false);
            this.tabPageMediaInfoWrapper.ResumeLayout(false);
            this.tabPageGDCL.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label_AppName;
        private System.Windows.Forms.Label label_AppVer;
        private OriginalTabControl originalTabControl1;
        private System.Windows.Forms.TabPage tabPageSharpDX;
        private System.Windows.Forms.RichTextBox textBoxSharpDX;
        private System.Windows.Forms.TabPage tabPageMediaInfoLib;
        private System.Windows.Forms.RichTextBox textBoxMediaInfoLib;
        private System.Windows.Forms.TabPage tabPageDshowNet;
        private System.Windows.Forms.RichTextBox textBoxDirectShowNet;
        private System.Windows.Forms.TabPage tabPageLavVideo;
        private System.Windows.Forms.RichTextBox textBoxLavVideo;
        private System.Windows.Forms.TabPage tabPageMediaInfoWrapper;
        private System.Windows.Forms.RichTextBox textBoxMediaInfoWrapper;
        private System.Windows.Forms.TabPage tabPageGDCL;
        private System.Windows.Forms.RichTextBox textBoxGdcl;
    }
}

using MPlayer_FormVer.Properties;
namespace MPlayer_FormVer.ChildForms
{
    partial class PlayListWindow
    {
        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true、破棄しない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                nullImg.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            OriginalTabControl.TabProperties tabProperties1 = new OriginalTabControl.TabProperties();
            OriginalTabControl.Borders borders1 = new OriginalTabControl.Borders();
            OriginalTabControl.TabProperties tabProperties2 = new OriginalTabControl.TabProperties();
            OriginalTabControl.Borders borders2 = new OriginalTabControl.Borders();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayListWindow));
            this.tabPlaylist = new MPlayer_FormVer.OriginalTabControl();
            this.tabPageFiles = new System.Windows.Forms.TabPage();
            this.dGridFile = new System.Windows.Forms.DataGridView();
            this.InfoText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Thumb = new System.Windows.Forms.DataGridViewImageColumn();
            this.tabPageEvents = new System.Windows.Forms.TabPage();
            this.dGridEvent = new System.Windows.Forms.DataGridView();
            this.EventInfoText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EventThumb = new System.Windows.Forms.DataGridViewImageColumn();
            this.tabPagePicture = new System.Windows.Forms.TabPage();
            this.dGridPicture = new System.Windows.Forms.DataGridView();
            this.pictureInfoText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pictureThumb = new System.Windows.Forms.DataGridViewImageColumn();
            this.tabPlaylist.SuspendLayout();
            this.tabPageFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGridFile)).BeginInit();
            this.tabPageEvents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGridEvent)).BeginInit();
            this.tabPagePicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGridPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // tabPlaylist
            // 
            tabProperties1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            borders1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            borders1.Width = 2F;
            tabProperties1.Border = borders1;
            tabProperties1.TextColor = System.Drawing.Color.White;
            this.tabPlaylist.ActiveTabs = tabProperties1;
            this.tabPlaylist.BgColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.tabPlaylist.Controls.Add(this.tabPageFiles);
            this.tabPlaylist.Controls.Add(this.tabPageEvents);
            this.tabPlaylist.Controls.Add(this.tabPagePicture);
            this.tabPlaylist.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabPlaylist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPlaylist.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabPlaylist.Font = new System.Drawing.Font("Meiryo UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tabPlaylist.ItemSize = new System.Drawing.Size(100, 22);
            this.tabPlaylist.Location = new System.Drawing.Point(0, 0);
            this.tabPlaylist.Margin = new System.Windows.Forms.Padding(0);
            this.tabPlaylist.Multiline = true;
            this.tabPlaylist.Name = "tabPlaylist";
            tabProperties2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            borders2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            borders2.Width = 1F;
            tabProperties2.Border = borders2;
            tabProperties2.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.tabPlaylist.NormalTabs = tabProperties2;
            this.tabPlaylist.SelectedIndex = 0;
            this.tabPlaylist.Size = new System.Drawing.Size(425, 417);
            this.tabPlaylist.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabPlaylist.TabIndex = 3;
            this.tabPlaylist.TabSize = new System.Drawing.Size(100, 22);
            // 
            // tabPageFiles
            // 
            this.tabPageFiles.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.tabPageFiles.Controls.Add(this.dGridFile);
            this.tabPageFiles.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabPageFiles.Font = new System.Drawing.Font("Meiryo UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tabPageFiles.ForeColor = System.Drawing.Color.White;
            this.tabPageFiles.Location = new System.Drawing.Point(4, 26);
            this.tabPageFiles.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageFiles.Name = "tabPageFiles";
            this.tabPageFiles.Size = new System.Drawing.Size(417, 387);
            this.tabPageFiles.TabIndex = 2;
            this.tabPageFiles.Text = "Files";
            // 
            // dGridFile
            // 
            this.dGridFile.AllowUserToAddRows = false;
            this.dGridFile.AllowUserToDeleteRows = false;
            this.dGridFile.AllowUserToResizeColumns = false;
            this.dGridFile.AllowUserToResizeRows = false;
            this.dGridFile.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.dGridFile.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dGridFile.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dGridFile.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dGridFile.ColumnHeadersVisible = false;
            this.dGridFile.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.InfoText,
            this.Thumb});
            this.dGridFile.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Meiryo UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(158)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dGridFile.DefaultCellStyle = dataGridViewCellStyle1;
            this.dGridFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dGridFile.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.dGridFile.Location = new System.Drawing.Point(0, 0);
            this.dGridFile.Margin = new System.Windows.Forms.Padding(0);
            this.dGridFile.MultiSelect = false;
            this.dGridFile.Name = "dGridFile";
            this.dGridFile.RowHeadersVisible = false;
            this.dGridFile.RowTemplate.Height = 21;
            this.dGridFile.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dGridFile.Size = new System.Drawing.Size(417, 387);
            this.dGridFile.TabIndex = 0;
            this.dGridFile.VirtualMode = true;
            this.dGridFile.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGridFile_CellMouseDown);
            this.dGridFile.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGridFile_CellMouseEnter);
            this.dGridFile.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGridFile_CellMouseLeave);
            this.dGridFile.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DataGrid_CellValueNeeded);
            // 
            // InfoText
            // 
            this.InfoText.HeaderText = "Info";
            this.InfoText.Name = "InfoText";
            this.InfoText.ReadOnly = true;
            this.InfoText.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Thumb
            // 
            this.Thumb.HeaderText = "Thumbnail";
            this.Thumb.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Stretch;
            this.Thumb.Name = "Thumb";
            this.Thumb.ReadOnly = true;
            this.Thumb.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Thumb.Width = 160;
            // 
            // tabPageEvents
            // 
            this.tabPageEvents.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.tabPageEvents.Controls.Add(this.dGridEvent);
            this.tabPageEvents.Font = new System.Drawing.Font("Meiryo UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tabPageEvents.ForeColor = System.Drawing.Color.White;
            this.tabPageEvents.Location = new System.Drawing.Point(4, 26);
            this.tabPageEvents.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageEvents.Name = "tabPageEvents";
            this.tabPageEvents.Size = new System.Drawing.Size(417, 387);
            this.tabPageEvents.TabIndex = 3;
            this.tabPageEvents.Text = "Events";
            // 
            // dGridEvent
            // 
            this.dGridEvent.AllowUserToAddRows = false;
            this.dGridEvent.AllowUserToDeleteRows = false;
            this.dGridEvent.AllowUserToResizeColumns = false;
            this.dGridEvent.AllowUserToResizeRows = false;
            this.dGridEvent.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.dGridEvent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dGridEvent.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dGridEvent.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dGridEvent.ColumnHeadersVisible = false;
            this.dGridEvent.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.EventInfoText,
            this.EventThumb});
            this.dGridEvent.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Meiryo UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(158)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dGridEvent.DefaultCellStyle = dataGridViewCellStyle2;
            this.dGridEvent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dGridEvent.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.dGridEvent.Location = new System.Drawing.Point(0, 0);
            this.dGridEvent.Margin = new System.Windows.Forms.Padding(0);
            this.dGridEvent.MultiSelect = false;
            this.dGridEvent.Name = "dGridEvent";
            this.dGridEvent.RowHeadersVisible = false;
            this.dGridEvent.RowTemplate.Height = 21;
            this.dGridEvent.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dGridEvent.Size = new System.Drawing.Size(417, 387);
            this.dGridEvent.TabIndex = 1;
            this.dGridEvent.VirtualMode = true;
            this.dGridEvent.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGridEvent_CellMouseDown);
            this.dGridEvent.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGridEvent_CellMouseEnter);
            this.dGridEvent.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGridEvent_CellMouseLeave);
            this.dGridEvent.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DataGridEvent_CellValueNeeded);
            // 
            // EventInfoText
            // 
            this.EventInfoText.HeaderText = "Info";
            this.EventInfoText.Name = "EventInfoText";
            this.EventInfoText.ReadOnly = true;
            this.EventInfoText.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // EventThumb
            // 
            this.EventThumb.HeaderText = "Thumbnail";
            this.EventThumb.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Stretch;
            this.EventThumb.Name = "EventThumb";
            this.EventThumb.ReadOnly = true;
            this.EventThumb.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.EventThumb.Width = 160;
            // 
            // tabPagePicture
            // 
            this.tabPagePicture.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.tabPagePicture.Controls.Add(this.dGridPicture);
            this.tabPagePicture.Font = new System.Drawing.Font("Meiryo UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tabPagePicture.ForeColor = System.Drawing.Color.White;
            this.tabPagePicture.Location = new System.Drawing.Point(4, 26);
            this.tabPagePicture.Name = "tabPagePicture";
            this.tabPagePicture.Size = new System.Drawing.Size(417, 387);
            this.tabPagePicture.TabIndex = 4;
            this.tabPagePicture.Text = "Photo";
            // 
            // dGridPicture
            // 
            this.dGridPicture.AllowUserToAddRows = false;
            this.dGridPicture.AllowUserToDeleteRows = false;
            this.dGridPicture.AllowUserToResizeColumns = false;
            this.dGridPicture.AllowUserToResizeRows = false;
            this.dGridPicture.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.dGridPicture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dGridPicture.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dGridPicture.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dGridPicture.ColumnHeadersVisible = false;
            this.dGridPicture.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.pictureInfoText,
            this.pictureThumb});
            this.dGridPicture.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Meiryo UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(158)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dGridPicture.DefaultCellStyle = dataGridViewCellStyle3;
            this.dGridPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dGridPicture.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.dGridPicture.Location = new System.Drawing.Point(0, 0);
            this.dGridPicture.Margin = new System.Windows.Forms.Padding(0);
            this.dGridPicture.MultiSelect = false;
            this.dGridPicture.Name = "dGridPicture";
            this.dGridPicture.RowHeadersVisible = false;
            this.dGridPicture.RowTemplate.Height = 21;
            this.dGridPicture.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dGridPicture.Size = new System.Drawing.Size(417, 387);
            this.dGridPicture.TabIndex = 2;
            this.dGridPicture.VirtualMode = true;
            this.dGridPicture.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGridPicture_CellMouseDown);
            this.dGridPicture.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGridPicture_CellMouseEnter);
            this.dGridPicture.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGridPicture_CellMouseLeave);
            this.dGridPicture.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGridPicture_CellValueNeeded);
            // 
            // pictureInfoText
            // 
            this.pictureInfoText.HeaderText = "Info";
            this.pictureInfoText.Name = "pictureInfoText";
            this.pictureInfoText.ReadOnly = true;
            this.pictureInfoText.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // pictureThumb
            // 
            this.pictureThumb.HeaderText = "Thumbnail";
            this.pictureThumb.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Stretch;
            this.pictureThumb.Name = "pictureThumb";
            this.pictureThumb.ReadOnly = true;
            this.pictureThumb.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.pictureThumb.Width = 160;
            // 
            // PlayListWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImage = Resources.background;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(425, 417);
            this.Controls.Add(this.tabPlaylist);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.Name = "PlayListWindow";
            this.Text = "PlayListWindow";
            this.Load += new System.EventHandler(this.PlayListWindow_Load);
            this.tabPlaylist.ResumeLayout(false);
            this.tabPageFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dGridFile)).EndInit();
            this.tabPageEvents.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dGridEvent)).EndInit();
            this.tabPagePicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dGridPicture)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage tabPageEvents;
        private System.Windows.Forms.DataGridView dGridEvent; 
        private System.Windows.Forms.TabPage tabPageFiles;
        private System.Windows.Forms.DataGridView dGridFile;
        private OriginalTabControl tabPlaylist;
        private System.Windows.Forms.DataGridViewTextBoxColumn InfoText;
        private System.Windows.Forms.DataGridViewImageColumn Thumb;
        private System.Windows.Forms.DataGridViewTextBoxColumn EventInfoText;
        private System.Windows.Forms.DataGridViewImageColumn EventThumb;
        private System.Windows.Forms.TabPage tabPagePicture;
        private System.Windows.Forms.DataGridView dGridPicture;
        private System.Windows.Forms.DataGridViewTextBoxColumn pictureInfoText;
        private System.Windows.Forms.DataGridViewImageColumn pictureThumb;
        private System.ComponentModel.IContainer components;

    }
}

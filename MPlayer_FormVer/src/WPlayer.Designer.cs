partial class WPlayer
{
    /// <summary> 
    /// 必要なデザイナー変数です。
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Front view surface. Its Visible flag decides Target, so the layout must keep exactly one of
    /// the two panels shown.
    /// </summary>
    private System.Windows.Forms.Panel lPanel;
    /// <summary>
    /// Rear view surface, used by the slot 1 player.
    /// </summary>
    private System.Windows.Forms.Panel rPanel;
    /// <summary> 
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
    /// コード エディターで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
        this.lPanel = new System.Windows.Forms.Panel();
        this.rPanel = new System.Windows.Forms.Panel();
        this.SuspendLayout();
        // 
        // lPanel
        // 
        this.lPanel.BackColor = System.Drawing.Color.Black;
        this.lPanel.Location = new System.Drawing.Point(66, 69);
        this.lPanel.Name = "lPanel";
        this.lPanel.Size = new System.Drawing.Size(200, 100);
        this.lPanel.TabIndex = 0;
        // 
        // rPanel
        // 
        this.rPanel.BackColor = System.Drawing.Color.Black;
        this.rPanel.Location = new System.Drawing.Point(394, 69);
        this.rPanel.Name = "rPanel";
        this.rPanel.Size = new System.Drawing.Size(200, 100);
        this.rPanel.TabIndex = 1;
        // 
        // WPlayer
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.Black;
        this.ClientSize = new System.Drawing.Size(762, 325);
        this.Controls.Add(this.rPanel);
        this.Controls.Add(this.lPanel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "WPlayer";
        this.ShowIcon = false;
        this.Text = "WPlayer";
        this.Load += new System.EventHandler(this.WPlayer_Load);
        this.ResumeLayout(false);
    }
}

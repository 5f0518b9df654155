using System;
using System.Windows.Forms;

namespace MPlayer_FormVer.ChildForms
{
    partial class SelectFolderWindow
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            SHChangeNotifyDeregister(notifyId);
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.comboList = new ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelSelectFolder = new Label();
            this.SuspendLayout();
            // 
            // comboList
            // 
            this.comboList.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.comboList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboList.FlatStyle = FlatStyle.Flat;
            this.comboList.ForeColor = System.Drawing.Color.White;
            this.comboList.FormattingEnabled = true;
            this.comboList.Location = new System.Drawing.Point(12, 37);
            this.comboList.Name = "comboList";
            this.comboList.Size = new System.Drawing.Size(211, 23);
            this.comboList.TabIndex = 0;
            this.comboList.SelectedIndexChanged += new EventHandler(this.ComboList_SelectedIndexChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonOK.FlatStyle = FlatStyle.Flat;
            this.buttonOK.Location = new System.Drawing.Point(67, 71);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonCancel.FlatStyle = FlatStyle.Flat;
            this.buttonCancel.Location = new System.Drawing.Point(148, 71);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            //
            //　labelSelectFolder
            //
            this.labelSelectFolder.AutoSize = true;
            this.labelSelectFolder.Location = new System.Drawing.Point(12, 12);
            this.labelSelectFolder.Name = "labelSelectFolder";
            this.labelSelectFolder.Size = new System.Drawing.Size(83, 15);
            this.labelSelectFolder.TabIndex = 3;
            this.labelSelectFolder.Text = "Select Folder";
            // 
            // SelectFolderWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(66 , 66, 66);
            this.ClientSize = new System.Drawing.Size(236, 107);
            this.Controls.Add(this.labelSelectFolder);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.comboList);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectFolderWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Clean up";
            this.Load += new EventHandler(this.SelectFolderWindow_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private System.IO.FileSystemWatcher fsWatcher;

        #endregion

        private System.Windows.Forms.ComboBox comboList;
        private Label labelSelectFolder;
        private Button buttonOK;
        private Button buttonCancel;
    }
}

using System;
using System.Windows.Forms;

namespace MPlayer_FormVer.ChildForms
{
    partial class SelectWnd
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
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.labelFront = new Label();
            this.textBoxFront = new TextBox();
            this.buttonFront = new Button();
            this.labelRear = new Label();
            this.textBoxRear = new TextBox();
            this.buttonRear = new Button();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            //
            // labelFront
            //
            this.labelFront.AutoSize = true;
            this.labelFront.Location = new System.Drawing.Point(12, 12);
            this.labelFront.Name = "labelFront";
            this.labelFront.TabIndex = 0;
            this.labelFront.Text = "Front camera";
            // 
            // textBoxFront
            // 
            this.textBoxFront.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.textBoxFront.ForeColor = System.Drawing.Color.White;
            this.textBoxFront.Location = new System.Drawing.Point(12, 33);
            this.textBoxFront.Name = "textBoxFront";
            this.textBoxFront.ReadOnly = true;
            this.textBoxFront.Size = new System.Drawing.Size(300, 23);
            this.textBoxFront.TabIndex = 1;
            // 
            // buttonFront
            // 
            this.buttonFront.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonFront.FlatStyle = FlatStyle.Flat;
            this.buttonFront.Location = new System.Drawing.Point(318, 33);
            this.buttonFront.Name = "buttonFront";
            this.buttonFront.Size = new System.Drawing.Size(90, 23);
            this.buttonFront.TabIndex = 2;
            this.buttonFront.Text = "Browse";
            this.buttonFront.UseVisualStyleBackColor = false;
            this.buttonFront.Click += new EventHandler(this.ButtonFront_Click);
            //
            // labelRear
            //
            this.labelRear.AutoSize = true;
            this.labelRear.Location = new System.Drawing.Point(12, 66);
            this.labelRear.Name = "labelRear";
            this.labelRear.TabIndex = 3;
            this.labelRear.Text = "Rear camera";
            // 
            // textBoxRear
            // 
            this.textBoxRear.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.textBoxRear.ForeColor = System.Drawing.Color.White;
            this.textBoxRear.Location = new System.Drawing.Point(12, 87);
            this.textBoxRear.Name = "textBoxRear";
            this.textBoxRear.ReadOnly = true;
            this.textBoxRear.Size = new System.Drawing.Size(300, 23);
            this.textBoxRear.TabIndex = 4;
            // 
            // buttonRear
            // 
            this.buttonRear.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonRear.FlatStyle = FlatStyle.Flat;
            this.buttonRear.Location = new System.Drawing.Point(318, 87);
            this.buttonRear.Name = "buttonRear";
            this.buttonRear.Size = new System.Drawing.Size(90, 23);
            this.buttonRear.TabIndex = 5;
            this.buttonRear.Text = "Browse";
            this.buttonRear.UseVisualStyleBackColor = false;
            this.buttonRear.Click += new EventHandler(this.ButtonRear_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonOK.FlatStyle = FlatStyle.Flat;
            this.buttonOK.Location = new System.Drawing.Point(252, 124);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonCancel.FlatStyle = FlatStyle.Flat;
            this.buttonCancel.Location = new System.Drawing.Point(333, 124);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            // 
            // SelectWnd
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.ClientSize = new System.Drawing.Size(420, 159);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonRear);
            this.Controls.Add(this.textBoxRear);
            this.Controls.Add(this.labelRear);
            this.Controls.Add(this.buttonFront);
            this.Controls.Add(this.textBoxFront);
            this.Controls.Add(this.labelFront);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectWnd";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Select folder";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label labelFront;
        private TextBox textBoxFront;
        private Button buttonFront;
        private Label labelRear;
        private TextBox textBoxRear;
        private Button buttonRear;
        private Button buttonOK;
        private Button buttonCancel;
    }
}

/*
 * A TabControl that paints itself. It fills the whole client area with BgColor, outlines the
 * selected page, then renders each tab into an offscreen bitmap. Each bitmap is drawn upright,
 * rotated to match Alignment and pasted at the tab's rectangle. Selected and unselected tabs take
 * their background, text colour and border from ActiveTabs and NormalTabs, and a disabled control
 * leaves the tab bitmaps undrawn. For bottom tabs the text is drawn after the 180° rotation so it
 * reads upright. TabProperties and Borders carry ExpandableObjectConverter so they can be expanded
 * as nested properties in a property grid.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace MPlayer_FormVer
{
    /// <summary>カスタムタブコントロール</summary>
    public class OriginalTabControl : TabControl
    {
        #region メンバー変数
        /// <summary>
        /// Defaults come from TabProperties(): Control background, ControlText text and a 1-pixel
        /// ControlText border.
        /// </summary>
        private TabProperties activeTab = new TabProperties();
        private TabProperties normalTab = new TabProperties();
        #endregion

        #region コンストラクタ
        /// <summary>コンストラクタ</summary>
        public OriginalTabControl()
        {
            // Without UserPaint, OnPaint would not take over drawing of the tabs from the system.
            this.SetStyle(ControlStyles.UserPaint, true);
            //ちらつき防止でダブルバッファリング
            this.DoubleBuffered = true;
            // Forces a full repaint on resize, because the page outline and tab positions depend
            // on the size.
            this.ResizeRedraw = true;
            // Fixed mode makes every tab use ItemSize, which TabSize exposes; new tabs start at
            // 80×30.
            SizeMode = TabSizeMode.Fixed;
            ItemSize = new Size(80, 30);
            Appearance = TabAppearance.Normal;
            Multiline = true;
        }
        #endregion

        #region プロパティ
        /// <summary>タブの背景色</summary>
        public Color BgColor { get; set; }
        /// <summary>アクティブタブのプロパティ</summary>
        public TabProperties ActiveTabs { get { return activeTab; } set { activeTab = value; } }
        /// <summary>非アクティブ(ノーマル)タブのプロパティ</summary>
        public TabProperties NormalTabs { get { return normalTab; } set { normalTab = value; } }
        /// <summary>タブの大きさ</summary>
        public Size TabSize { get { return ItemSize; } set { ItemSize = value; } }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// 描画イベント
        /// ※タブの高さは文字サイズを変更しても変わらない
        /// ※MultiLineプロパティをtrueにして複数段を可能
        /// </summary>
        /// <param name="e">描画オブジェクト</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint runs first, and everything below draws over it, starting with a full
            // background fill.
            base.OnPaint(e);

            //背景色
            using (Brush brush = new SolidBrush(BgColor))
                e.Graphics.FillRectangle(brush, this.ClientRectangle);

            //タブが無いなら、抜ける
            if (TabPages.Count == 0) return;

            //タブ領域 = タブページ領域+白枠寸法
            TabPage tabPage = TabPages[SelectedIndex];
            // Expands the page bounds 2 px left and up and 3 px past the right and bottom.
            // Example: a page at (4,34) sized 200×100 gives (2,32,205,105).
            Rectangle rect = new Rectangle(tabPage.Bounds.X - 2, tabPage.Bounds.Y - 2, tabPage.Bounds.Width + 5, tabPage.Bounds.Height + 5);

            //白線
            using (Pen pen = new Pen(ActiveTabs.Border.Color, ActiveTabs.Border.Width))
                e.Graphics.DrawRectangle(pen, rect);


            for (int i = 0; i < TabPages.Count; i++)
            {
                //表示対象のタブ
                tabPage = TabPages[i];
                //タブの大きさ
                Rectangle tabRect = GetTabRect(i);
                //選択状態
                TabItemState tabState = this.Enabled ? (this.SelectedIndex == i ? TabItemState.Selected : TabItemState.Normal) : TabItemState.Disabled;

                //非アクティブのタブは重なって見えるように
                if (this.SelectedIndex == i)
                {
                    //塗りを消す部分
                    switch (this.Alignment)
                    {
                        // The selected tab's rectangle is enlarged toward the page, for example 3
                        // px up and 5 px taller for Top. Its bitmap then paints over part of the
                        // outline drawn above.
                        case TabAlignment.Top: { tabRect.Y -= 3; tabRect.Width -= 1; tabRect.Height += 5; } break;
                        case TabAlignment.Bottom: { tabRect.Y -= 2; tabRect.Height += 2; } break;
                        case TabAlignment.Left: { tabRect.Width += 1; } break;
                        case TabAlignment.Right: { tabRect.X -= 2; tabRect.Width += 2; } break;
                    }
                }
                else
                {
                    //非アクティブは二重線対策
                    tabRect.Y -= 1;
                }

                //タブを回転した場合の、サイズを逆さにする(上下左右を入れ替え)
                Size tabSize = this.Alignment == TabAlignment.Left || this.Alignment == TabAlignment.Right ? new Size(tabRect.Height, tabRect.Width) : tabRect.Size;

                //タブの名前
                string tabName = tabPage.Text;

                //タブ部分を描画するイメージ
                Bitmap image = new Bitmap(tabSize.Width, tabSize.Height);
                // Width and height were swapped for Left/Right because the tab is drawn upright
                // into this bitmap and rotated later.
                Graphics gp = Graphics.FromImage(image);

                //文字の表示位置
                StringFormat sf = new StringFormat();
                // Centres the label both ways; the same format is reused for the post-rotation
                // text of bottom tabs.
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                //アクティブのタブの描画色の塗り分け
                if (tabState != TabItemState.Normal)
                {
                    // Disabled falls through both branches, so that tab's bitmap gets no
                    // background, border or text.
                    if (tabState == TabItemState.Selected)
                    {
                        //背景部分の描画
                        using (Brush brush = new SolidBrush(ActiveTabs.BackColor))
                            gp.FillRectangle(brush, new Rectangle(1, 0, image.Width - 1, image.Height));
                        //外枠線
                        using (Pen pen = new Pen(ActiveTabs.Border.Color, ActiveTabs.Border.Width))
                        {
                            // Only the top, left and right edges are drawn; with no bottom line,
                            // the selected tab opens into the page.
                            gp.DrawLine(pen, 1, 1, image.Width - 1, 1);
                            gp.DrawLine(pen, 0, 1, 0, image.Height - 2);
                            gp.DrawLine(pen, image.Width - 1, 1, image.Width - 1, image.Height - 2);
                        }
                        //下方向以外は、ここで文字描画
                        if (this.Alignment != TabAlignment.Bottom)
                            using (Brush brush = new SolidBrush(ActiveTabs.TextColor))
                                gp.DrawString(tabName, tabPage.Font, brush, new Rectangle(0, 0, image.Width, image.Height + 1), sf);
                    }
                }
                else
                {
                    //背景部分の描画
                    using (Brush brush = new SolidBrush(NormalTabs.BackColor))
                        gp.FillRectangle(brush, new Rectangle(0, 0, image.Width, image.Height));
                    //外枠線
                    using (Pen pen = new Pen(NormalTabs.Border.Color, NormalTabs.Border.Width))
                        gp.DrawRectangle(pen, new Rectangle(0, 0, image.Width, image.Height));
                    //下方向以外は、ここで文字描画
                    if (this.Alignment != TabAlignment.Bottom)
                        using (Brush brush = new SolidBrush(NormalTabs.TextColor))
                            gp.DrawString(tabName, tabPage.Font, brush, new Rectangle(0, 0, image.Width, image.Height + 1), sf);
                }
                //描画終了
                gp.Dispose();

                //方向毎に回転
                switch (this.Alignment)
                {
                    // Top needs no rotation; Left and Right rotate the drawn text along with the
                    // tab, while Bottom's text comes next.
                    case TabAlignment.Bottom: { image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone); } break;
                    case TabAlignment.Left: { image.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone); } break;
                    case TabAlignment.Right: { image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone); } break;
                }

                // After a 180° turn, text drawn earlier would be upside down, so bottom tabs get
                // their text only now. A disabled bottom tab still gets none.
                if (this.Alignment == TabAlignment.Bottom)
                {
                    //下方向を回転させた後に文字を描画
                    gp = Graphics.FromImage(image);
                    if (tabState != TabItemState.Normal)
                    {
                        if (tabState == TabItemState.Selected)
                        {
                            using (Brush brush = new SolidBrush(ActiveTabs.TextColor))
                                gp.DrawString(tabName, tabPage.Font, brush, new Rectangle(0, 0, image.Width, image.Height + 1), sf);
                        }
                    }
                    else
                    {
                        using (Brush brush = new SolidBrush(NormalTabs.TextColor))
                            gp.DrawString(tabName, tabPage.Font, brush, new Rectangle(0, 0, image.Width, image.Height + 1), sf);
                    }

                    //終了
                    gp.Dispose();
                }
                // Disposed only here because bottom tabs reuse the same format after rotation.
                sf.Dispose();

                //作成したイメージを貼り付け
                e.Graphics.DrawImage(image, tabRect.X, tabRect.Y, image.Width, image.Height);

                //後始末
                image.Dispose();
            }
        }

        #region 継承クラス　Property
        /// <summary>
        /// オリジナルのタブページの色を指定するクラス
        /// ※マウスオーバーは無いので注意
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class TabProperties
        {
            /// <summary>
            /// Each TabProperties owns its own Borders instance unless Border is reassigned.
            /// </summary>
            private Borders border_ = new Borders();
            /// <summary>タブの背景色初期化</summary>
            public TabProperties()
            {
                BackColor = SystemColors.Control;
                TextColor = SystemColors.ControlText;

            }
            /// <summary>
            /// Sets the border through the existing Borders object rather than creating a new one.
            /// </summary>
            public TabProperties(Color bgColor, Color txtColor, Color bdColor, float bdWidth)
            {
                BackColor = bgColor;
                TextColor = txtColor;
                border_.Color = bdColor;
                border_.Width = bdWidth;
            }

            /// <summary>タブの背景色</summary>
            public Color BackColor { get; set; }
            /// <summary>タブの文字色</summary>
            public Color TextColor { get; set; }
            /// <summary>タブの境界線プロパティ</summary>
            public Borders Border { get { return border_; } set { border_ = value; } }

            /// <summary>デバッグ用表示</summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Border settings are not part of this text.
                return string.Format("BgColor={0}, TxtColor={1}", BackColor, TextColor);
            }
        }

        /// <summary>
        /// 境界線プロパティ
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class Borders
        {
            /// <summary>
            /// Defaults: ControlText colour, width 1.
            /// </summary>
            public Borders()
            {
                Color = SystemColors.ControlText;
                Width = 1;
            }
            public Borders(Color cl, float wid)
            {
                Color = cl;
                Width = wid;
            }
            /// <summary>境界線の色</summary>
            public Color Color { get; set; }
            /// <summary>境界線の太さ</summary>
            public float Width { get; set; }

            /// <summary>デバッグ用の文字列</summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("Color={0}, Width={1:f2}", Color, Width);
            }
        }

        #endregion
        #endregion

    }
}

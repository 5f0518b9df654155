/*
 * Holds fixed colors, fonts and sizes and applies them to WinForms controls. GUISetting creates
 * one instance of each nested group and exposes it through a read-only property; callers pick a
 * group and pass it a control. Every value comes from a field initializer and has no setter, so
 * all instances carry the same theme. MENU, CHART, DGV and TAB each have a method that styles a
 * control in one call, and DGV also has a pair of methods that set and restore a single row's
 * colors; GENERAL only holds values.
 */
using System.Drawing;

public class GUISetting
{
    // データグリッドビュー
    private DGV dataGridView = new DGV();
    public DGV DataGridView { get { return this.dataGridView; } }

    // タブコントロール
    private TAB tab = new TAB();
    public TAB Tab { get { return this.tab; } }

    // チャート
    private CHART chart = new CHART();
    public CHART Chart { get { return this.chart; } }

    // メニュー
    private MENU menu = new MENU();
    public MENU Menu { get { return this.menu; } }

    // 全体色・フォント
    private GENERAL general = new GENERAL();
    public GENERAL General { get { return this.general; } }

    /// <summary>
    /// 全体色・フォント
    /// </summary>
    public class GENERAL
    {
        /// <summary>
        /// Several of these shades are repeated as separate literals elsewhere: DGV.NormalColor
        /// equals BgColor_Medium, TAB.BgColor equals BgColor_Dark, and DGV.MouseOverColor and both
        /// chart area colors equal BgColor_Bright. Editing one value here does not change the
        /// others.
        /// </summary>
        private Color bgColor_Dark = Color.FromArgb(32, 32, 32);
        public Color BgColor_Dark { get { return this.bgColor_Dark; } }

        private Color bgColor_Medium = Color.FromArgb(48, 48, 48);
        public Color BgColor_Medium { get { return this.bgColor_Medium; } }

        private Color bgColor_Bright = Color.FromArgb(66, 66, 66);
        public Color BgColor_Bright { get { return this.bgColor_Bright; } }

        private Color bgColor_Brighter = Color.FromArgb(94, 94, 94);
        public Color BgColor_Brighter { get { return this.bgColor_Brighter; } }

        private Color textColor = Color.White;
        public Color TextColor { get { return this.textColor; } }

        private Font textFont = new Font("メイリオ", 9.5f);
        public Font TextFont { get { return this.textFont; } }
    }

    /// <summary>
    /// メニュー
    /// </summary>
    public class MENU
    {
        private Color bgColor = Color.FromArgb(34, 81, 115);
        public Color BgColor { get { return this.bgColor; } }

        private Color textColor = Color.White;
        public Color TextColor { get { return this.textColor; } }

        private Font menuFont = new Font("メイリオ", 9.5f);
        public Font MenuFont { get { return this.menuFont; } }

        /// <summary>
        /// Styles the strip and walks two levels: each top-level ToolStripMenuItem and each
        /// ToolStripMenuItem directly in its drop-down. Separators and other ToolStrip item types
        /// fail the type checks and keep their look, and items nested a third level down are not
        /// reached. Items added after this call are not styled.
        /// </summary>
        public void SetMenu(System.Windows.Forms.MenuStrip menu_)
        {
            menu_.BackColor = bgColor;
            menu_.ForeColor = textColor;

            foreach (var o in menu_.Items)
            {
                if (o is System.Windows.Forms.ToolStripMenuItem)
                {
                    var item = (System.Windows.Forms.ToolStripMenuItem)o;
                    item.ForeColor = textColor;
                    item.BackColor = bgColor;
                    item.Font = menuFont;

                    foreach (var item2 in item.DropDownItems)
                    {
                        if (item2 is System.Windows.Forms.ToolStripMenuItem)
                        {
                            var item3 = (System.Windows.Forms.ToolStripMenuItem)item2;
                            item3.ForeColor = textColor;
                            item3.BackColor = bgColor;
                            item3.Font = menuFont;
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// チャートコントロール
    /// </summary>
    public class CHART
    {
        /// <summary>
        /// 系列の並び(Series のインデックス)
        /// </summary>
        public enum ChartType
        {
            /// <summary>
            /// The member values 0 to 3 match the series indices SetChart uses. Series 0–2 take
            /// GxColor, GyColor and GzColor on the primary Y axis, and series 3 (Speed) takes
            /// SpColor on the secondary axis.
            /// </summary>
            X_Axis,
            Y_Axis,
            Z_Axis,
            Speed
        }

        private Color gxColor = Color.FromArgb(255, 106, 236, 247);
        public Color GxColor { get { return this.gxColor; } }

        private Color gyColor = Color.FromArgb(255, 139, 153, 255);
        public Color GyColor { get { return this.gyColor; } }

        private Color gzColor = Color.FromArgb(255, 248, 153, 144);
        public Color GzColor { get { return this.gzColor; } }

        private Color spColor = Color.FromArgb(255, 149, 149, 149);
        public Color SpColor { get { return this.spColor; } }

        private Color markerLineColor = Color.FromArgb(147, 147, 147);
        public Color MarkerLineColor { get { return this.markerLineColor; } }

        private Color backColor = Color.Transparent;
        public Color BackColor { get { return this.backColor; } }

        /// <summary>
        /// Both area colors hold the same value, so the LeftRight gradient that SetChart applies
        /// blends one color into itself.
        /// </summary>
        private Color areaColor1 = Color.FromArgb(66, 66, 66);
        public Color AreaColor1 { get { return this.areaColor1; } }

        private Color areaColor2 = Color.FromArgb(66, 66, 66);
        public Color AreaColor2 { get { return this.areaColor2; } }

        private System.Windows.Forms.DataVisualization.Charting.GradientStyle gradient = System.Windows.Forms.DataVisualization.Charting.GradientStyle.LeftRight;
        public System.Windows.Forms.DataVisualization.Charting.GradientStyle Gradient { get { return this.gradient; } }

        private Color axisColor = Color.FromArgb(149, 149, 149);
        public Color AxisColor { get { return this.axisColor; } }

        private float majorTickMarkSize = 0.4f;
        public float MajorTickMarkSize { get { return this.majorTickMarkSize; } }

        private Font titleFont = new Font("Arial", 8.5f);
        public Font TitleFont { get { return this.titleFont; } }

        private Color titleFontColor = Color.FromArgb(149, 149, 149);
        public Color TitleFontColor { get { return this.titleFontColor; } }


        /// <summary>
        /// Rebuilds the chart's plot area, then styles the axes, the series and their matching
        /// labels. ch_ must already hold at least four series, axisTitles_ at least two entries and
        /// labels_ at least four; otherwise the indexers throw. Existing chart areas are discarded,
        /// so area settings made before the call are lost. line_ is hidden here and only recolored,
        /// so showing it is left to the caller.
        /// </summary>
        public void SetChart(ref System.Windows.Forms.DataVisualization.Charting.Chart ch_, System.Collections.Generic.List<string> axisTitles_, System.Collections.Generic.List<System.Windows.Forms.Label> labels_, System.Windows.Forms.PictureBox line_)
        {
            ch_.ChartAreas.Clear();
            ch_.ChartAreas.Add(new System.Windows.Forms.DataVisualization.Charting.ChartArea());
            ch_.BackColor = this.BackColor;
            ch_.AntiAliasing = System.Windows.Forms.DataVisualization.Charting.AntiAliasingStyles.None;

            ch_.ChartAreas[0].BackColor = this.AreaColor1;
            ch_.ChartAreas[0].BackSecondaryColor = this.AreaColor2;
            ch_.ChartAreas[0].BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.LeftRight;
            // Position values are percentages of the chart. X = 2 with Width = 96 spans the area
            // from 2% to 98%, leaving a 2% margin on each side; Y and Height work the same way.
            ch_.ChartAreas[0].Position.Width = ch_.ChartAreas[0].Position.Height = 96f;
            ch_.ChartAreas[0].Position.X = ch_.ChartAreas[0].Position.Y = 2f;

            line_.Visible = false;

            // 軸色
            ch_.ChartAreas[0].AxisY.MajorTickMark.LineColor =
            ch_.ChartAreas[0].AxisY2.MajorTickMark.LineColor =
            ch_.ChartAreas[0].AxisY2.TitleForeColor =
            ch_.ChartAreas[0].AxisY.TitleForeColor =
            ch_.ChartAreas[0].AxisX2.LineColor =
            ch_.ChartAreas[0].AxisY2.LineColor =
            ch_.ChartAreas[0].AxisX.LineColor =
            ch_.ChartAreas[0].AxisY.LineColor = 
                this.AxisColor;

            // 目盛り
            ch_.ChartAreas[0].AxisY.MajorTickMark.Size = 
            ch_.ChartAreas[0].AxisY2.MajorTickMark.Size = 
                this.MajorTickMarkSize;

            // 基本位置
            ch_.ChartAreas[0].AxisY.Crossing = 
            ch_.ChartAreas[0].AxisY2.Crossing = 
                0d;

            // 軸フォント
            ch_.ChartAreas[0].AxisY.TitleFont =
            ch_.ChartAreas[0].AxisY2.TitleFont =
                this.TitleFont;

            // 軸タイトル
            ch_.ChartAreas[0].AxisY.Title = axisTitles_[0];
            // axisTitles_[0] titles the primary Y axis, which carries series 0–2. axisTitles_[1]
            // titles the secondary axis, which series 3 is moved to further down.
            ch_.ChartAreas[0].AxisY2.Title = axisTitles_[1];

            // 軸配置
            var axY1 = ch_.ChartAreas[0].AxisY;
            var axY2 = ch_.ChartAreas[0].AxisY2;
            axY1.TitleAlignment = axY2.TitleAlignment = System.Drawing.StringAlignment.Near;

            // 軸スケール
            ch_.ChartAreas[0].AxisY.Interval = 0.5;
            // The two Y axes get independent label steps: 0.5 for the primary axis carrying series
            // 0–2, and 20 for the secondary axis carrying series 3.
            ch_.ChartAreas[0].AxisY2.Interval = 20;

            // グリッド
            ch_.ChartAreas[0].AxisY.MajorGrid.Enabled =
            ch_.ChartAreas[0].AxisY2.MajorGrid.Enabled =
            ch_.ChartAreas[0].AxisX.MajorGrid.Enabled =
            ch_.ChartAreas[0].AxisX2.MajorGrid.Enabled = false;

            // 系列チャートタイプ
            var sr1 = ch_.Series[0];
            // All four series are switched to FastLine, which draws plain lines without point
            // markers.
            var sr2 = ch_.Series[1];
            var sr3 = ch_.Series[2];
            var sr4 = ch_.Series[3];
            sr1.ChartType =
            sr2.ChartType =
            sr3.ChartType =
            sr4.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            // Only series 3 is moved to the secondary Y axis; series 0–2 stay on the primary one.
            ch_.Series[3].YAxisType = System.Windows.Forms.DataVisualization.Charting.AxisType.Secondary;

            // ラベルの表示
            var YLabelStyle1 = ch_.ChartAreas[0].AxisY.LabelStyle;
            var YLabelStyle2 = ch_.ChartAreas[0].AxisY2.LabelStyle;
            var XLabelStyle = ch_.ChartAreas[0].AxisX.LabelStyle;
            // Labels are hidden on both X axes, so only the Y scales show numbers.
            XLabelStyle.Enabled = ch_.ChartAreas[0].AxisX2.LabelStyle.Enabled = false;
            YLabelStyle1.Enabled = YLabelStyle2.Enabled = true;

            // ラベルのフォント
            YLabelStyle1.ForeColor = YLabelStyle2.ForeColor = this.TitleFontColor;
            ch_.ChartAreas[0].AxisY.LabelStyle.Font = ch_.ChartAreas[0].AxisY2.LabelStyle.Font = this.TitleFont;

            // 候補ラベルの色分け
            var label1 = labels_[0];
            // Labels are matched to series by index. Label i gets the same color as series i, so
            // each label identifies the line drawn in its color.
            var label2 = labels_[1];
            var label3 = labels_[2];
            var label4 = labels_[3];
            label1.ForeColor = ch_.Series[0].Color = this.GxColor;
            label2.ForeColor = ch_.Series[1].Color = this.GyColor;
            label3.ForeColor = ch_.Series[2].Color = this.GzColor;
            label4.ForeColor = ch_.Series[3].Color = this.SpColor;

            // マーカー線の色
            line_.BackColor = this.MarkerLineColor;
        }
    }

    /// <summary>
    /// データグリッド
    /// </summary>
    public class DGV
    {

        /// <summary>
        /// Row height in pixels, applied through RowTemplate in SetDGV.
        /// </summary>
        private int cellHeight = 97;
        public int CellHeight { get { return this.cellHeight; } }

        private int lineWidth = 417;
        public int LineWidth { get { return this.lineWidth; } }

        private int lineMargin = 5;
        public int LineMargin { get { return this.lineMargin; } }

        private Color normalColor = Color.FromArgb(48, 48, 48);
        public Color NormalColor { get { return this.normalColor; } }

        private Color selectedColor = Color.FromArgb(51, 158, 255);
        public Color SelectedColor { get { return this.selectedColor; } }

        private Color mouseOverColor = Color.FromArgb(66, 66, 66);
        public Color MouseOverColor { get { return this.mouseOverColor; } }

        private Color mouseOverSelectedColor = Color.FromArgb(79, 176, 255);
        public Color MouseOverSelectedColor { get { return this.mouseOverSelectedColor; } }


        /// <summary>
        /// Sets the grid-wide back colors and the row template. RowTemplate settings apply to rows
        /// created afterwards, so rows already in the grid keep their old height; call this before
        /// filling the grid. WrapMode True lets cell text break onto further lines within the row
        /// height.
        /// </summary>
        public void SetDGV(System.Windows.Forms.DataGridView dgv_)
        {
            dgv_.DefaultCellStyle.BackColor = this.NormalColor;
            dgv_.DefaultCellStyle.SelectionBackColor = this.SelectedColor;
            dgv_.RowTemplate.Height = this.CellHeight;

            // セルの中の表現の仕方（折り返すかどうか←大事）
            dgv_.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        }

        /// <summary>
        /// Writes one row's own style, which overrides the grid default for that row. row_ must be
        /// a valid row index; a header index such as -1 from cell events throws. Calling
        /// SetDGVCell_MouseLeave afterwards puts back the SetDGV colors, so the two calls toggle a
        /// row between its hover and normal look.
        /// </summary>
        public void SetDGVCell_MouseOver(System.Windows.Forms.DataGridView dgv_, int row_)
        {
            dgv_.Rows[row_].DefaultCellStyle.BackColor = this.MouseOverColor;
            dgv_.Rows[row_].DefaultCellStyle.SelectionBackColor = this.MouseOverSelectedColor;
        }

        /// <summary>
        /// Restores the SetDGV colors as row-level values instead of clearing them. As a result,
        /// later changes to the grid's DefaultCellStyle no longer reach this row.
        /// </summary>
        public void SetDGVCell_MouseLeave(System.Windows.Forms.DataGridView dgv_, int row_)
        {
            dgv_.Rows[row_].DefaultCellStyle.BackColor = this.NormalColor;
            dgv_.Rows[row_].DefaultCellStyle.SelectionBackColor = this.SelectedColor;
        }
    }

    /// <summary>
    /// タブコントロール
    /// </summary>
    public class TAB
    {
        private Color bgColor = Color.FromArgb(32, 32, 32);
        public Color BgColor { get { return this.bgColor; } }

        private Color normalColor = Color.FromArgb(32, 32, 32);
        public Color NormalColor { get { return this.normalColor; } }
        
        private Color normalTextColor = Color.FromArgb(160, 160, 160);
        public Color NormalTextColor { get { return this.normalTextColor; } }

        private Color selectedColor = Color.FromArgb(48, 48, 48);
        public Color SelectedColor { get { return this.selectedColor; } }

        private Color selectedTextColor = Color.White;
        public Color SelectedTextColor { get { return this.selectedTextColor; } }

        private Color activeBorderColor = Color.FromArgb(96, 96, 96);
        public Color ActiveBorderColor { get { return this.activeBorderColor; } }

        private float activeBorderWidth = 1f;
        public float ActiveBorderWidth { get { return this.activeBorderWidth; } }

        /// <summary>
        /// Replaces both TabProperties objects and then sets the border on the new active one. The
        /// border must be set after that assignment, since assigning a new TabProperties replaces
        /// the object it would be stored on. Normal tabs get no border values here. When tabNames_
        /// is given, pages are renamed by index.
        /// </summary>
        public void SetTab(MPlayer_FormVer.OriginalTabControl tab_, System.Collections.Generic.List<string> tabNames_ = null)
        {
            tab_.ActiveTabs = new MPlayer_FormVer.OriginalTabControl.TabProperties(
                this.SelectedColor, this.SelectedTextColor, this.SelectedColor, 0f);
            tab_.ActiveTabs.Border.Color = this.ActiveBorderColor;
            tab_.ActiveTabs.Border.Width = this.ActiveBorderWidth;

            tab_.NormalTabs = new MPlayer_FormVer.OriginalTabControl.TabProperties(
                this.NormalColor, this.NormalTextColor, this.NormalColor, 0f);

            tab_.BgColor = this.BgColor;

            if (tabNames_ != null)
            {
                // listが持つ要素数の内少ない方の要素数に合わせる
                for (var i = 0; i < System.Math.Min(tabNames_.Count, tab_.TabPages.Count); i++)
                {
                    // Example: 3 names and 2 pages rename pages 0 and 1 and ignore the third name,
                    // while 2 names and 3 pages leave page 2's text unchanged.
                    tab_.TabPages[i].Text = tabNames_[i];
                }
            }
        }

    }

}

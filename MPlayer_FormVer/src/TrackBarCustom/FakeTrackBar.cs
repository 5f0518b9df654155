/*
 * A PictureBox that draws and behaves like a slider. Value is kept within [Minimum, Maximum] by
 * SetValue, SetMax and SetMin; each setter repaints at once through CreateGraphics. SetValue
 * raises ValueChanged only when the stored value changes. Painting builds a bitmap the size of the
 * control with the background, the unselected bar, a selected part proportional to (value −
 * minimum)/(maximum − minimum), and a thumb image or yellow square centred on the selected part's
 * end. Horizontal bars fill left to right and vertical bars bottom up. Pressing or dragging with
 * the left button maps the pointer to a value through PointToValue.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace TrackBarCustom
{
    /// <summary>擬似TrackBar</summary>
    public class FakeTrackBar : PictureBox
    {
        #region メンバ変数

        #region 数値
        /// <summary>方向</summary>
        public enum Directions
        {
            Horizontal, //横
            Vertical, //縦
        }
        /// <summary>現在値</summary>
        private int value = 0;
        /// <summary>最大値</summary>
        private int maximum = 10;
        /// <summary>最小値</summary>
        private int minimum = 0;
        /// <summary>余白 S</summary>
        private int margin = 12;
        /// <summary>ツマミの大きさ</summary>
        private Size thumbSize = new Size(19, 19);
        #endregion

        #region 色
        /// <summary>非選択部分の色</summary>
        private Color barColorUnselected = Color.DimGray;
        /// <summary>選択部分の色</summary>
        private Color barColorSelected = Color.FromArgb(0, 96, 160);
        #endregion

        #region 擬似TrackBarに固有
        /// <summary>ValueChangedイベント</summary>
        public event EventHandler ValueChanged;
        #endregion
        #endregion

        #region コンストラクタ
        /// <summary>コンストラクタ</summary>
        public FakeTrackBar()
        {
            // UserPaint lets OnPaint draw the whole bar itself.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.ResizeRedraw = true;
        }
        #endregion

        #region プロパティ
        #region 数値
        /// <summary>バーの現在値</summary>
        [Category("値"),
            Description("バーの現在値"),
            DefaultValue(0)]
        public int Value
        {
            get { return value; }
            // Every assignment goes through SetValue, so out-of-range values are clamped, not
            // rejected.
            set { SetValue(value); }
        }
        /// <summary>バーの最大値</summary>
        [Description("バーの最大値"),
            DefaultValue(10)]
        public int Maximum
        {
            get { return maximum; }
            // Lowering the maximum below the current value also pulls Value down and raises
            // ValueChanged.
            set { SetMax(value); }
        }
        /// <summary>バーの最小値</summary>
        [Description("バーの最小値"),
            DefaultValue(0)]
        public int Minimum
        {
            get { return minimum; }
            // Raising the minimum above the current value also lifts Value and raises
            // ValueChanged.
            set { SetMin(value); }
        }
        #endregion

        #region 形
        /// <summary>ツマミの画像イメージ</summary>
        [Category("表示"),
            Description("ツマミの画像イメージ"),
            DefaultValue(null)]
        public Image Thumb
        {
            get;
            set;
        }
        /// <summary>ツマミのサイズ</summary>
        [Description("ツマミのサイズ")]
        public Size ThumbSize
        {
            get { return thumbSize; }
            set { thumbSize = value; }
        }
        /// <summary>背景イメージ</summary>
        [Description("背景イメージ")]
        public override Image BackgroundImage
        {
            // Kept in this property itself; OnPaint stretches it over ClientRectangle instead of
            // filling with BackColor.
            get;
            set;
        }
        /// <summary>バーの太さ</summary>
        [Description("バーの太さ"),
            DefaultValue(6)]
        public int Thick
        {
            // Height of the unselected bar for horizontal direction, or its width for vertical.
            get;
            set;
        } = 6;
        /// <summary>バーの選択部分の太さ</summary>
        [Description("バーの選択部分の太さ"),
            DefaultValue(6)]
        public int ThickSelected
        {
            get;
            set;
        } = 6;
        /// <summary>バーの向き(水平/垂直)</summary>
        [Description("バーの向き(水平/垂直)"),
            DefaultValue(Directions.Horizontal)]
        public Directions Direction
        {
            // Defaults to Horizontal, the enum's first member.
            get;
            set;
        }
        #endregion

        #region 色
        /// <summary>選択(ツマミより左または下)部分</summary>
        [Description("選択(ツマミより左または下)部分")]
        public Color BarColorSelected
        {
            get { return barColorSelected; }
            set { barColorSelected = value; }
        }
        /// <summary>非選択(ツマミより右または上)部分</summary>
        [Description("非選択(ツマミより右または上)部分")]
        public Color BarColorUnselected
        {
            get { return barColorUnselected; }
            set { barColorUnselected = value; }
        }
        #endregion


        #region 未設定にする
        /// <summary>背景イメージの自動調整方法 いらない</summary>
        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            // Hidden from the designer because OnPaint always stretches BackgroundImage, whatever
            // layout is set.
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
            }
        }
        #endregion

        #endregion

        #region イベント
        /// <summary>値変更イベントの発行</summary>
        /// <param name="e">イベント引数</param>
        protected virtual void OnValueChange(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged.Invoke(this, e);
            }
        }

        /// <summary>描画</summary>
        /// <param name="pe">描画オブジェクト</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            //一度イメージに描画してから貼り付ける
            using (Image canvas = new Bitmap(this.Width == 0 ? 1 : this.Width, this.Height == 0 ? 1 : this.Height))
            {
                // Width and height are raised to at least 1 because a Bitmap cannot be created
                // with a zero dimension.
                using (Graphics g = Graphics.FromImage(canvas))
                {
                    //背景
                    if (BackgroundImage == null)
                    {
                        using (Brush brush = new SolidBrush(this.BackColor)) g.FillRectangle(brush, this.ClientRectangle);
                    }
                    else
                    {
                        g.DrawImage(BackgroundImage, this.ClientRectangle);
                    }

                    if (Direction == Directions.Horizontal)
                    {
                        //バー全体(非選択部分)
                        Point barPos = new Point(margin, (this.Height - Thick) / 2);
                        // The track spans the width minus a 12-pixel margin on each side, drawn 2
                        // px to the right of the margin.
                        Size barSize = new Size(this.Width - 2 * margin, Thick);
                        using (Brush brush = new SolidBrush(barColorUnselected)) g.FillRectangle(brush, new Rectangle(barPos.X + 2, barPos.Y, barSize.Width, barSize.Height));

                        //選択部分
                        Point selectedPos = new Point(margin, (this.Height - ThickSelected) / 2);
                        // Integer arithmetic, multiplying before dividing. Example: Width 124
                        // gives a 100 px track, and min 0, max 10, value 3 give 100*3/10 = 30 px.
                        // Equal maximum and minimum give zero size, which avoids dividing by zero.
                        Size selectedSize = maximum == minimum ? new Size(0, 0) : new Size((this.Width - 2 * margin) * (value - minimum) / (maximum - minimum), ThickSelected);
                        using (Brush brush = new SolidBrush(barColorSelected))
                        {
                            g.FillRectangle(brush, new Rectangle(selectedPos.X + 2, selectedPos.Y, selectedSize.Width, selectedSize.Height));
                        }

                        //ツマミ
                        Rectangle thumbRect = new Rectangle(barPos.X + selectedSize.Width - thumbSize.Width / 2, (this.Height - thumbSize.Height) / 2, thumbSize.Width, thumbSize.Height);
                        // The thumb is centred on the end of the selected part; with a 19-pixel
                        // thumb and 30 px selected, its left edge is 12+30−9 = 33.
                        if (Thumb != null)
                        {
                            g.DrawImage(Thumb, thumbRect);
                        }
                        else
                        {
                            g.FillRectangle(Brushes.Yellow, thumbRect);
                        }
                    }
                    else
                    {
                        //バー全体(非選択部分)
                        Point barPos = new Point((this.Width - Thick) / 2, margin);
                        Size barSize = new Size(Thick, this.Height - 2 * margin);
                        using (Brush brush = new SolidBrush(barColorUnselected)) g.FillRectangle(brush, new Rectangle(barPos.X, barPos.Y, barSize.Width, barSize.Height - 2));

                        //選択部分(下から)
                        Point selectedPos = new Point((this.Width - ThickSelected) / 2, margin);
                        // Same proportion as horizontal, applied to the height minus both margins.
                        Size selectedSize = maximum == minimum ? new Size(0, 0) : new Size(ThickSelected, (this.Height - 2 * margin) * (value - minimum) / (maximum - minimum));
                        using (Brush brush = new SolidBrush(barColorSelected))
                        {
                            // Drawn upward from the track's bottom edge at margin + track height −
                            // selected height.
                            g.FillRectangle(brush, new Rectangle(selectedPos.X, selectedPos.Y + barSize.Height - selectedSize.Height, selectedSize.Width, selectedSize.Height));
                        }

                        //ツマミ
                        Rectangle thumbRect = new Rectangle((this.Width - thumbSize.Width) / 2, barPos.Y + barSize.Height - selectedSize.Height - thumbSize.Height / 2, thumbSize.Width, thumbSize.Height);
                        if (Thumb != null)
                        {
                            g.DrawImage(Thumb, thumbRect);
                        }
                        else
                        {
                            g.FillRectangle(Brushes.Yellow, thumbRect);
                        }
                    }

                    //作成したイメージを貼り付け
                    pe.Graphics.DrawImage(canvas, 0, 0);
                }
            }
            // base.OnPaint runs after the canvas is pasted, so anything it draws, such as a
            // PictureBox Image, lands on top.
            base.OnPaint(pe);
        }

        /// <summary>マウス移動(左ボタン押下中は値を変更)</summary>
        /// <param name="e">マウスイベント</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Only the left button changes the value; other buttons just get the base handling.
            if (e.Button != MouseButtons.Left)
            {
                base.OnMouseMove(e);
                return;
            }
            int pointValue = PointToValue(e.Location);
            // PointToValue returns an offset from minimum, so minimum is added back before
            // clamping. Example: Width 124, range 0–10, a drag at X=112 gives 11, which is clamped
            // to 10.
            Value = Math.Min(Math.Max(minimum, pointValue + minimum), maximum);
            // Repaints immediately, whether or not Value changed.
            using (Graphics g = this.CreateGraphics()) OnPaint(new PaintEventArgs(g, this.ClientRectangle));
            base.OnMouseMove(e);
        }

        /// <summary>マウス押下(左ボタンで値を変更)</summary>
        /// <param name="e">マウスイベント</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                base.OnMouseDown(e);
                return;
            }
            int pointValue = PointToValue(e.Location);
            // Same mapping as dragging, so a single click jumps the thumb to the pointer.
            Value = Math.Min(Math.Max(minimum, pointValue + minimum), maximum);
            using (Graphics g = this.CreateGraphics()) OnPaint(new PaintEventArgs(g, this.ClientRectangle));
            base.OnMouseDown(e);
        }
        #endregion

        #region 内部処理
        /// <summary>座標から値に変換</summary>
        /// <param name="location">座標</param>
        /// <returns>最小値からの値</returns>
        private int PointToValue(Point location)
        {
            if (Direction != Directions.Horizontal)
            {
                // Vertical positions are measured upward from the bottom margin, so a higher
                // pointer means a larger value.
                return (int)((double)(this.Height - margin - location.Y) / (double)(this.Height - 2 * margin) * (maximum - minimum + 1));
            }
            // The track is split into (maximum − minimum + 1) equal zones. Example: Width 124,
            // range 0–10, X=62 gives 50/100*11 = 5.5, which truncates to 5. Points left of the
            // margin give negative offsets, which the callers clamp.
            return (int)((double)(location.X - margin) / (double)(this.Width - 2 * margin) * (maximum - minimum + 1));
        }

        /// <summary>現在値の設定</summary>
        /// <param name="value_">設定値</param>
        private void SetValue(int value_)
        {
            // Clamps to the range first, so a caller can pass any integer.
            if (maximum < value_)
            {
                value_ = maximum;
            }
            if (minimum > value_)
            {
                value_ = minimum;
            }
            // No repaint and no ValueChanged when the clamped value equals the current one.
            if (value_ == value)
            {
                return;
            }
            value = value_;
            // Repaints before raising ValueChanged, so handlers run after the new position is
            // drawn.
            using (Graphics g = this.CreateGraphics()) OnPaint(new PaintEventArgs(g, this.ClientRectangle));
            OnValueChange(new EventArgs());
        }

        /// <summary>最大値の設定</summary>
        /// <param name="value_">設定値</param>
        private void SetMax(int value_)
        {
            // A maximum below the minimum collapses the range to a single value instead of
            // inverting it.
            if (value_ < minimum)
            {
                value_ = minimum;
            }
            maximum = value_;
            if (value > maximum)
            {
                // Uses the Value property so the change goes through SetValue and raises
                // ValueChanged.
                Value = maximum;
            }
            using (Graphics g = this.CreateGraphics()) OnPaint(new PaintEventArgs(g, this.ClientRectangle));
        }

        /// <summary>最小値の設定</summary>
        /// <param name="value_">設定値</param>
        private void SetMin(int value_)
        {
            // A minimum above the maximum collapses the range to the maximum.
            if (value_ > maximum)
            {
                value_ = maximum;
            }
            minimum = value_;
            if (value < minimum)
            {
                Value = minimum;
            }
            using (Graphics g = this.CreateGraphics()) OnPaint(new PaintEventArgs(g, this.ClientRectangle));
        }
        #endregion
    }
}

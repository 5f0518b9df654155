/*
 * Shows one still image picked from the playlist in a borderless form. It reads the image's Exif
 * GPS position and paints a zoomed, optionally mirrored crop, scaled to fit. Multi and
 * CenterRateX/Y are the stored view settings. TrimImage copies a view into the draw fields OnPaint
 * uses without changing those settings, so SetDrawPosition can restore the stored view later.
 * Double-click detaches the window; outside full screen it does nothing else. In full screen any
 * click or key asks MainForm to attach it back.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// 静止画ビューワ。動画と同じく、倍率と中心で切り抜き、反転して表示する
    /// </summary>
    public partial class PictureWindow : Form
    {
        /// <summary>
        /// Owned by this form: a replaced image is disposed in LoadImage, the last one in Dispose.
        /// </summary>
        Image image;
        bool reversed;
        // 描画に使う切り抜き(TrimImageで一時的に変えられる)
        int drawMulti = 1;
        double drawRateX = 0.5;
        double drawRateY = 0.5;

        public PictureWindow()
        {
            InitializeComponent();
            // UserPaint with double buffering routes all drawing through OnPaint, and ResizeRedraw
            // recomputes the crop and fit on every resize.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Path = string.Empty;
            Loc = CreateLocation(-999, -999, false);
            Multi = 1;
            CenterRateX = CenterRateY = 0.5;
        }

        #region プロパティ
        /// <summary> 表示中の静止画のパス </summary>
        public string Path { get; private set; }

        /// <summary> 静止画のExifの位置。なければ-999の無効な位置 </summary>
        public LocationData Loc { get; private set; }

        /// <summary> 全画面表示中か </summary>
        public bool FullScreen { get; set; }

        /// <summary> 左右反転 </summary>
        public bool Reversed
        {
            get { return reversed; }
            // Only this setter repaints; changing Multi or the centre rates needs a later
            // SetDrawPosition.
            set { reversed = value; Invalidate(); }
        }

        /// <summary> 拡大倍率 </summary>
        public int Multi { get; set; }

        /// <summary> 拡大の中心(0～1) </summary>
        public double CenterRateX { get; set; }

        public double CenterRateY { get; set; }
        #endregion

        /// <summary>
        /// リストのindex番目の静止画を表示し、リストのその行を選択する
        /// </summary>
        public void LoadImage(PlayListWindow list_, int index_)
        {
            // The index is read outside the try, so an out-of-range index throws rather than being
            // logged.
            string path = list_.PicturePaths[index_];
            Image loaded;
            LocationData loc;
            try
            {
                // ファイルを開いたままにしないよう、複製して閉じる(Exifはファイルから読む)
                using (var file = Image.FromFile(path))
                {
                    loc = ReadLocation(file);
                    loaded = new Bitmap(file);
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Write("LoadImage: {0}", e);
                // Returning here leaves the previous image, path and location untouched and still
                // shown.
                return;
            }
            // The old image is released only after the new one has loaded.
            image?.Dispose();
            image = loaded;
            Path = path;
            Loc = loc;
            // 単一選択でも選択が残る環境(Mono)があるため、先に解除する
            list_.PictureList.ClearSelection();
            list_.ChangeImageSelection(path);
            Show();
            BringToFront();
            // A new image is drawn with the current stored zoom and centre.
            SetDrawPosition();
        }

        /// <summary>
        /// 現在の倍率と中心で描き直す
        /// </summary>
        public void SetDrawPosition()
        {
            TrimImage(Multi, CenterRateX, CenterRateY);
        }

        /// <summary>
        /// 指定の倍率と中心で切り抜いて描く(倍率と中心の設定は変えない)
        /// </summary>
        public void TrimImage(int multi_, double rateX_, double rateY_)
        {
            // Clamping to 1 keeps the divisor in OnPaint above zero and the crop no larger than
            // the image.
            drawMulti = Math.Max(1, multi_);
            drawRateX = rateX_;
            drawRateY = rateY_;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.Black);
            if (image == null)
                return;
            // 切り抜く部分。反転時は画面上の中心が画像の反対側になる
            int rw = image.Width / drawMulti;
            int rh = image.Height / drawMulti;
            int posX = (int)(image.Width * (reversed ? 1 - drawRateX : drawRateX));
            int posY = (int)(image.Height * drawRateY);
            int x = Math.Max(0, Math.Min(image.Width - rw, posX - rw / 2));
            int y = Math.Max(0, Math.Min(image.Height - rh, posY - rh / 2));

            // 縦横比を保って表示領域に合わせる
            double ratio = Math.Min(ClientSize.Width / (double)rw, ClientSize.Height / (double)rh);
            int w = (int)(rw * ratio);
            int h = (int)(rh * ratio);
            int left = (ClientSize.Width - w) / 2;
            int top = (ClientSize.Height - h) / 2;
            // DrawImage takes the upper-left, upper-right and lower-left corners, so swapping the
            // left and right x values mirrors the picture.
            Point[] dest = reversed ?
                new Point[] { new Point(left + w, top), new Point(left, top), new Point(left + w, top + h) } :
                new Point[] { new Point(left, top), new Point(left + w, top), new Point(left, top + h) };
            e.Graphics.DrawImage(image, dest, new Rectangle(x, y, rw, rh), GraphicsUnit.Pixel);
        }

        private void PictureWindow_DoubleClick(object sender, EventArgs e)
        {
            if (!FullScreen)
                MainForm.Instance.DetachPictureboxFromWindow();
        }

        private void PictureWindow_MouseClick(object sender, MouseEventArgs e)
        {
            if (FullScreen)
                MainForm.Instance.AttachPictureboxToWindow(true);
        }

        private void PictureWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (FullScreen)
                MainForm.Instance.AttachPictureboxToWindow(true);
        }

        /// <summary>
        /// ExifのGPSタグ(緯度/経度とその方位)から位置を作る
        /// </summary>
        private static LocationData ReadLocation(Image image_)
        {
            try
            {
                // Duplicate property Ids make ToDictionary throw; that is caught, logged and
                // returned as the invalid location.
                var items = image_.PropertyItems.ToDictionary(d => d.Id);
                // All four must be present: items[1] and items[3] hold the reference letters whose
                // first byte 'S' or 'W' negates the value.
                if (items.ContainsKey(1) && items.ContainsKey(2) && items.ContainsKey(3) && items.ContainsKey(4))
                {
                    double lat = DmsToDegree(items[2].Value) * (items[1].Value[0] == 'S' ? -1 : 1);
                    double lon = DmsToDegree(items[4].Value) * (items[3].Value[0] == 'W' ? -1 : 1);
                    // Coordinates outside Maps.IsInRange are kept but marked invalid.
                    return CreateLocation(lon, lat, Maps.IsInRange(lon, lat));
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Write("ReadLocation: {0}", e);
            }
            return CreateLocation(-999, -999, false);
        }

        private static LocationData CreateLocation(double lon_, double lat_, bool valid_)
        {
            return new LocationData(StrParse.ToDateTime(ConstClass.INVALID_DATE), lon_, lat_, string.Empty, valid_ ? 0 : -1, 0, valid_, false);
        }

        /// <summary>
        /// Exifの度分秒(RATIONAL×3)を度にする
        /// </summary>
        private static double DmsToDegree(byte[] value_)
        {
            // Each RATIONAL is 8 bytes, a numerator then a denominator, both UInt32 read by
            // BitConverter. Example: 35/1, 40/1, 3600/100 gives 35 + 40/60 + 36/3600 = 35.67667.
            Func<int, double> rational = (i) =>
                BitConverter.ToUInt32(value_, i * 8) / (double)BitConverter.ToUInt32(value_, i * 8 + 4);
            return rational(0) + rational(1) / 60 + rational(2) / 3600;
        }
    }
}

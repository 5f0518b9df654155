/*
 * Bitmap helpers for the player: Base64 encoding, rotating, scaling and overlaying, drawing the
 * G-sensor scope, saving captures and making thumbnails. Each drawing helper returns a new bitmap
 * for the caller to dispose and leaves its inputs unchanged. JPEG saves pass through
 * Exif.InsertTags, so tags added to the same bitmap with Exif.AddTag reach the file. Save and
 * thumbnail failures are logged and reported through the return value.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.DataProcessing;

namespace MPlayer_FormVer
{
    /// <summary>
    /// 画像処理
    /// </summary>
    public static class ImageProcess
    {
        /// <summary>
        /// 画像をBase64文字列にする(形式の指定がない場合はPNG)
        /// </summary>
        public static string GetBase64FromImage(Image image_, ImageFormat format_)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image_.Save(ms, format_ ?? ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// 画像を中心で回転させた、同じ大きさの画像を返す
        /// </summary>
        public static Bitmap RotateBmp(Bitmap bmp_, float angle_)
        {
            // The result keeps the source size, so rotated corners that fall outside are cut off
            // and uncovered areas stay transparent.
            Bitmap result = new Bitmap(bmp_.Width, bmp_.Height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // Moving the origin to the centre, rotating, then moving back turns the image
                // about its centre instead of its top-left corner; angle_ is in degrees, clockwise
                // on screen.
                g.TranslateTransform(bmp_.Width / 2f, bmp_.Height / 2f);
                g.RotateTransform(angle_);
                g.TranslateTransform(-bmp_.Width / 2f, -bmp_.Height / 2f);
                g.DrawImage(bmp_, new Rectangle(0, 0, bmp_.Width, bmp_.Height));
            }
            return result;
        }

        /// <summary>
        /// リソース画像を指定サイズのビットマップにする
        /// </summary>
        public static Bitmap Resource2Bitmap(Bitmap resource_, Size size_)
        {
            Bitmap result = new Bitmap(size_.Width, size_.Height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(resource_, new Rectangle(0, 0, size_.Width, size_.Height));
            }
            return result;
        }

        /// <summary>
        /// 下地の画像に画像を順に重ねる
        /// </summary>
        public static Bitmap OverlayBmp(Bitmap base_, Bitmap[] overlays_)
        {
            Bitmap result = new Bitmap(base_.Width, base_.Height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.DrawImage(base_, new Rectangle(0, 0, base_.Width, base_.Height));
                foreach (Bitmap overlay in overlays_)
                    g.DrawImage(overlay, new Rectangle(0, 0, base_.Width, base_.Height));
            }
            return result;
        }

        /// <summary>
        /// 走行支援のスコープ(前後・左右のG)を描く。中心が0G、端がmaxValue_
        /// </summary>
        public static Bitmap GetScopeImage(ChartData[] chartDatas_, int index_, double maxValue_, Size size_)
        {
            Bitmap result = Resource2Bitmap(Properties.Resources.scopeBack, size_);
            // An index outside the samples gives only the background, with no dot.
            if (index_ < 0 || index_ >= chartDatas_.Length)
                return result;
            using (Graphics g = Graphics.FromImage(result))
            {
                // X runs left to right and Y bottom to top, each clamped to ±maxValue_. On a
                // 200×200 scope with maxValue_ 0.5, X 0.25 and Y 0.25 place the dot at (150, 50),
                // and larger values stay on the edge.
                float x = (float)(size_.Width / 2.0 * (1 + DataTrans.UlBound(chartDatas_[index_].XValue / maxValue_, -1, 1)));
                float y = (float)(size_.Height / 2.0 * (1 - DataTrans.UlBound(chartDatas_[index_].YValue / maxValue_, -1, 1)));
                g.FillEllipse(Brushes.Red, x - 3, y - 3, 6, 6);
            }
            return result;
        }

        /// <summary>
        /// 画像を保存する。JPEGは品質を指定し、Exifで追加したタグを書き込む
        /// </summary>
        public static bool SaveFile(Bitmap bmp_, string path_, ImageFormat format_, long quality_)
        {
            try
            {
                // Other formats are saved directly, and any Exif tags added for the bitmap are not
                // written.
                if (format_.Guid != ImageFormat.Jpeg.Guid)
                {
                    bmp_.Save(path_, format_);
                    return true;
                }
                ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                using (EncoderParameters parameters = new EncoderParameters(1))
                using (MemoryStream ms = new MemoryStream())
                {
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality_);
                    // The JPEG is encoded to memory first so the APP1 segment can be spliced in
                    // before the file is written.
                    bmp_.Save(ms, codec, parameters);
                    File.WriteAllBytes(path_, Exif.InsertTags(ms.ToArray(), bmp_));
                }
                return true;
            }
            catch (Exception e)
            {
                MainForm.Log.Write("SaveFile: {0}", e);
                return false;
            }
        }

        /// <summary>
        /// 動画のサムネイル(JPEG)をThumCreateで作る。失敗しても例外は出さない
        /// </summary>
        public static void CreateThumbVideo(string videoPath_, string thumbPath_)
        {
            try
            {
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = Path.Combine(Application.StartupPath, ConstClass.EXEC_THUMBCREATE);
                    proc.StartInfo.CreateNoWindow = true;
                    proc.StartInfo.UseShellExecute = false;
                    // The tool receives the absolute video path, the thumbnail path as given, 0,
                    // and the thumbnail width and height; the quotes keep paths with spaces as
                    // single arguments.
                    proc.StartInfo.Arguments = string.Format("\"{0}\" \"{1}\" {2} {3} {4}",
                        Path.GetFullPath(videoPath_), thumbPath_, 0, ConstClass.THUMB_WIDTH, ConstClass.THUMB_HEIGHT);
                    proc.Start();
                    // Blocks the calling thread until the tool has exited.
                    proc.WaitForExit();
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Write("CreateThumbVideo: {0}", e);
            }
        }

        /// <summary>
        /// 静止画のサムネイルを作る。読めない場合はnull
        /// </summary>
        public static Bitmap CreateThumbPicture(string picturePath_, Size size_)
        {
            try
            {
                using (FileStream fs = File.OpenRead(picturePath_))
                using (Image image = Image.FromStream(fs))
                {
                    // The stream stays open while the image is in use, as Image.FromStream
                    // requires; the scaled copy is independent of it. An image that loads as a
                    // metafile fails the cast and ends in the catch with null.
                    return Resource2Bitmap((Bitmap)image, size_);
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Write("CreateThumbPicture: {0}", e);
                return null;
            }
        }
    }
}

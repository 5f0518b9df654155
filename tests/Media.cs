/*
 * Builds the recordings the tests play, under one temporary folder per test process. Clip renders
 * a test-pattern video with sound through ffmpeg once per length and copies it to each requested
 * path. Nmea writes a log beside a clip and takes the start time from the clip's name. Picture
 * draws a JPEG, tagged with EXIF GPS when a position is given. Standard puts these together into a
 * front and a rear camera folder, and builds them only when the front folder does not exist yet,
 * so later calls in the same process reuse it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace MPlayer_FormVer.Tests
{
    /// <summary>
    /// Recording folders made for the tests: ffmpeg test clips, NMEA logs and pictures.
    /// </summary>
    public static class Media
    {
        /// <summary>
        /// The process id gives each test process its own folder, so two runs never share files.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "mplayer-tests-" + Process.GetCurrentProcess().Id);
        static readonly Dictionary<string, string> made = new Dictionary<string, string>();

        /// <summary> A 640x360, 30 fps clip with sound, cached per length. </summary>
        public static string Clip(string path, int seconds = 4)
        {
            // One rendered source per length, such as source4.MP4 for the default 4 s; every later
            // Clip of that length only copies it.
            string source = Path.Combine(Root, "source" + seconds + ".MP4");
            if (!File.Exists(source))
            {
                Directory.CreateDirectory(Root);
                // -shortest ends the output with the shorter input, and the sine input has no end,
                // so testsrc's duration sets the length. Run waits for ffmpeg to exit before the
                // copy below.
                Run("ffmpeg", string.Format("-v error -y -f lavfi -i testsrc=duration={0}:size=640x360:rate=30 -f lavfi -i sine -shortest \"{1}\"", seconds, source));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Copy(source, path, true);
            return path;
        }

        /// <summary>
        /// The clip's NMEA log: one $GPRMC a second, moving north-east at the given knots, heading
        /// 90, then five $GSENS lines whose G values grow with the second.
        /// </summary>
        public static string Nmea(string clip, int seconds = 4, double knots = 30.5, Func<int, string> extra = null)
        {
            // The clip's name must be its 12-digit start time, or ParseExact throws a
            // FormatException; 230101120010.MP4 starts at 12:00:10.
            var start = DateTime.ParseExact(Path.GetFileNameWithoutExtension(clip), "yyMMddHHmmss", CultureInfo.InvariantCulture);
            var sb = new StringBuilder();
            sb.AppendLine("$GTRIP,TRIP01");
            for (int i = 0; i < seconds; i++)
            {
                var t = start.AddSeconds(i);
                // Each second moves both coordinates by 0.01 and the speed by one knot: with the
                // default knots, i = 2 writes 32.5 and the time 120012.00 for the clip above. {0}
                // is used twice, for the time and for the ddMMyy date.
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                    "$GPRMC,{0:HHmmss}.00,A,{1:0000.0000},N,{2:00000.0000},E,{3:0.0},90.0,{0:ddMMyy},,,A",
                    t, 3540.6638 + i * 0.01, 13945.2888 + i * 0.01, knots + i));
                // At i = 2, g = 3 the line is $GSENS,0.23,-0.40,1.00.
                for (int g = 0; g < 5; g++)
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "$GSENS,{0:0.00},{1:0.00},{2:0.00}", 0.1 * i + 0.01 * g, -0.2 * i, 1.0));
                // Append adds extra(i) exactly as given, so it has to end its own lines.
                if (extra != null)
                    sb.Append(extra(i));
            }
            string path = Path.ChangeExtension(clip, ".NMEA");
            File.WriteAllText(path, sb.ToString());
            return path;
        }

        /// <summary>
        /// A JPEG picture, with EXIF GPS when lat/lon are given: steel blue, or in quadrants (red,
        /// green / blue, yellow) when it has GPS.
        /// </summary>
        public static string Picture(string path, double? lat = null, double? lon = null, Color? color = null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var bmp = new Bitmap(320, 180))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    // With GPS the four 160x90 quadrants cover the whole 320x180 picture, so color
                    // has no visible effect.
                    g.Clear(color ?? Color.SteelBlue);
                    if (lat.HasValue)
                    {
                        g.FillRectangle(Brushes.Red, 0, 0, 160, 90);
                        g.FillRectangle(Brushes.Lime, 160, 0, 160, 90);
                        g.FillRectangle(Brushes.Blue, 0, 90, 160, 90);
                        g.FillRectangle(Brushes.Yellow, 160, 90, 160, 90);
                    }
                }
                if (lat.HasValue)
                {
                    // PropertyItem has no public constructor, so an instance is made without one
                    // and passed to each AddTag call.
                    var item = (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PropertyItem));
                    // The reference tags are ASCII text ended by a NUL, as EXIF stores ASCII
                    // values. lon must be given whenever lat is, because lon.Value throws without
                    // it.
                    DataProcessing.Exif.AddTag(bmp, item, DataProcessing.Exif.ID.LAT_NorS, Encoding.ASCII.GetBytes(lat >= 0 ? "N\0" : "S\0"));
                    DataProcessing.Exif.AddTag(bmp, item, DataProcessing.Exif.ID.LATITUDE, DataTrans.Degree2DmsRational(lat.Value));
                    DataProcessing.Exif.AddTag(bmp, item, DataProcessing.Exif.ID.LNG_EorW, Encoding.ASCII.GetBytes(lon >= 0 ? "E\0" : "W\0"));
                    DataProcessing.Exif.AddTag(bmp, item, DataProcessing.Exif.ID.LONGITUDE, DataTrans.Degree2DmsRational(lon.Value));
                }
                ImageProcess.SaveFile(bmp, path, ImageFormat.Jpeg, 90);
            }
            return path;
        }

        /// <summary>
        /// A front folder (NORMAL 120000, 120010 with logs, 120020 without; EVENT 120030 with a log;
        /// two pictures, one with GPS) and a rear folder (NORMAL 120000 and 120010), made once.
        /// </summary>
        public static string Standard(out string rear)
        {
            string front = Path.Combine(Root, "front");
            rear = Path.Combine(Root, "rear");
            if (!Directory.Exists(front))
            {
                // Front ends up with four clips, three in NORMAL and one in EVENT. Rear has only
                // the first two names, so it lacks 120020 and 120030.
                Nmea(Clip(Path.Combine(front, "NORMAL", "230101120000.MP4")));
                Nmea(Clip(Path.Combine(front, "NORMAL", "230101120010.MP4")));
                Clip(Path.Combine(front, "NORMAL", "230101120020.MP4"));
                Nmea(Clip(Path.Combine(front, "EVENT", "230101120030.MP4")));
                // Only the 120100 picture has GPS and quadrants; the rear picture with the same
                // name is plain white.
                Picture(Path.Combine(front, "PICTURE", "230101120100.JPG"), 35.6777, 139.7548);
                Picture(Path.Combine(front, "PICTURE", "230101120200.JPG"));
                Clip(Path.Combine(rear, "NORMAL", "230101120000.MP4"));
                Clip(Path.Combine(rear, "NORMAL", "230101120010.MP4"));
                Picture(Path.Combine(rear, "PICTURE", "230101120100.JPG"), color: Color.White);
            }
            return front;
        }

        public static string Standard()
        {
            string rear;
            return Standard(out rear);
        }

        public static void Run(string file, string arguments)
        {
            // Blocks until the process exits, so the output file is complete when Run returns.
            using (var p = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
                p.WaitForExit();
        }
    }
}

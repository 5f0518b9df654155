/*
 * Small conversions used across the player: NMEA time, date and coordinates into DateTime and
 * degrees, seconds into a clock string, clamping, and degrees into Exif rational bytes. The
 * parsers report failure by returning false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MPlayer_FormVer
{
    /// <summary>
    /// 値の変換
    /// </summary>
    public static class DataTrans
    {
        /// <summary>
        /// NMEAの時刻(hhmmss.ss)と日付(ddmmyy)をUTCの日時にする
        /// </summary>
        public static bool ToDateTime(string time_, string date_, out DateTime result)
        {
            result = DateTime.MinValue;
            double seconds;
            int hour, minute, day, month, year;
            // The time needs at least six characters so the seconds can carry decimals, as in
            // 123519.50; the date must be exactly ddmmyy.
            if (time_ == null || date_ == null || time_.Length < 6 || date_.Length != 6
                || !StrParse.TryInt32(time_.Substring(0, 2), out hour)
                || !StrParse.TryInt32(time_.Substring(2, 2), out minute)
                || !StrParse.TryDouble(time_.Substring(4), out seconds)
                || !StrParse.TryInt32(date_.Substring(0, 2), out day)
                || !StrParse.TryInt32(date_.Substring(2, 2), out month)
                || !StrParse.TryInt32(date_.Substring(4, 2), out year))
                return false;
            try
            {
                // Two-digit years are 2000 + yy, as in the clip file names.
                result = new DateTime(2000 + year, month, day, hour, minute, 0, DateTimeKind.Utc).AddSeconds(seconds);
                // Seconds are added after construction so fractions survive. 59.99 passes, but 60
                // or more returns false, even though result already holds the time rolled into the
                // next minute.
                return seconds < 60;
            }
            catch (ArgumentOutOfRangeException)
            {
                // Out-of-range parts such as month 13 or hour 25 make the constructor throw, and
                // that becomes false.
                return false;
            }
        }

        /// <summary>
        /// NMEAの度分(ddmm.mmmm / dddmm.mmmm)と方位(N/S/E/W)を度にする。S, W は負
        /// </summary>
        public static bool Dmm2Degree(string dmm_, string direction_, out double degree)
        {
            degree = 0;
            double value;
            // Negative numbers are refused because the sign comes only from the direction letter.
            if (!StrParse.TryDouble(dmm_, out value) || value < 0)
                return false;
            // 3540.6638 is 35 degrees and 40.6638 minutes.
            double deg = Math.Floor(value / 100);
            // So 3540.6638 becomes 35 + 40.6638 / 60 = 35.67773.
            degree = deg + (value - deg * 100) / 60.0;
            switch (direction_)
            {
                case "N":
                case "E":
                    return true;
                case "S":
                case "W":
                    degree = -degree;
                    return true;
                default:
                    // Any other letter, including lower case or empty, fails, although degree
                    // already holds the unsigned value.
                    return false;
            }
        }

        /// <summary>
        /// 秒を時刻表示(HH:mm:ss)にする
        /// </summary>
        public static string ToTimeString(double seconds_)
        {
            // Negative input counts as zero and fractions are cut off. Hours do not wrap at 24, so
            // 90061 seconds gives 25:01:01.
            TimeSpan span = TimeSpan.FromSeconds(Math.Floor(Math.Max(0, seconds_)));
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }

        /// <summary>
        /// 値を下限と上限の間に収める
        /// </summary>
        public static double UlBound(double value_, double lower_, double upper_)
        {
            return Math.Max(lower_, Math.Min(upper_, value_));
        }

        /// <summary>
        /// 度をExifの度分秒(RATIONAL×3)にする。符号は参照タグ(N/S, E/W)が持つ
        /// </summary>
        public static byte[] Degree2DmsRational(double degree_)
        {
            double abs = Math.Abs(degree_);
            double deg = Math.Floor(abs);
            double min = Math.Floor((abs - deg) * 60);
            // For 35.67773: deg is 35, min is floor(40.6638) = 40, and sec is 0.6638 × 60 =
            // 39.828.
            double sec = ((abs - deg) * 60 - min) * 60;
            List<byte> result = new List<byte>();
            result.AddRange(GetRational(deg, 0));
            result.AddRange(GetRational(min, 0));
            result.AddRange(GetRational(sec, 3));
            return result.ToArray();
        }

        /// <summary>
        /// 値をExifのRATIONAL(分子, 分母 各32bitリトルエンディアン)にする。分母は10^decimals
        /// </summary>
        public static byte[] GetRational(double value_, int decimals_)
        {
            uint denominator = (uint)Math.Pow(10, decimals_);
            // The sign is dropped and the value is rounded to the denominator's precision: 39.828
            // with 3 decimals becomes 39828/1000.
            uint numerator = (uint)Math.Round(Math.Abs(value_) * denominator);
            byte[] result = new byte[8];
            Array.Copy(BitConverter.GetBytes(numerator), 0, result, 0, 4);
            Array.Copy(BitConverter.GetBytes(denominator), 0, result, 4, 4);
            return result;
        }
    }
}

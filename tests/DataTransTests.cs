/*
 * Checks the static conversions in DataTrans on fixed inputs: NMEA time and ddmm.mmmm positions,
 * clock strings, clamping, and the byte layout of EXIF rationals.
 */
using System;
using System.Linq;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    public class DataTransTests
    {
        [Fact]
        public void NmeaTimeAndPositionsConvert()
        {
            DateTime time;
            // hhmmss.ss plus ddmmyy: 12:34:56.50 on 01/02/23 becomes 2023-02-01 with 500 ms, kind
            // UTC; a four-digit time or day 32 returns false.
            Assert.True(DataTrans.ToDateTime("123456.50", "010223", out time));
            Assert.Equal(new DateTime(2023, 2, 1, 12, 34, 56, 500, DateTimeKind.Utc), time);
            Assert.Equal(DateTimeKind.Utc, time.Kind);
            Assert.False(DataTrans.ToDateTime("1234", "010223", out time));
            Assert.False(DataTrans.ToDateTime("123456.00", "320123", out time));

            double degree;
            // 35 + 40.6638 / 60 = 35.67773; W makes the result negative, and an empty value or
            // hemisphere returns false.
            Assert.True(DataTrans.Dmm2Degree("3540.6638", "N", out degree));
            Assert.Equal(35.67773, degree, 5);
            Assert.True(DataTrans.Dmm2Degree("13945.2888", "W", out degree));
            Assert.Equal(-139.75481, degree, 5);
            Assert.False(DataTrans.Dmm2Degree("", "N", out degree));
            Assert.False(DataTrans.Dmm2Degree("3540.6638", "", out degree));
        }

        [Fact]
        public void TimesAndBoundsFormat()
        {
            // 3725.9 s is 1 h 2 min 5.9 s, and the fraction is dropped; a negative time shows as
            // zero.
            Assert.Equal("01:02:05", DataTrans.ToTimeString(3725.9));
            Assert.Equal("00:00:00", DataTrans.ToTimeString(-1));
            // UlBound clamps the value into the lower and upper bound, and equal bounds return
            // that bound.
            Assert.Equal(0.25, DataTrans.UlBound(0.1, 0.25, 0.75));
            Assert.Equal(0.75, DataTrans.UlBound(0.9, 0.25, 0.75));
            Assert.Equal(0.5, DataTrans.UlBound(0.3, 0.5, 0.5));
        }

        [Fact]
        public void RationalsAreExifRationals()
        {
            // Reads the i-th 4-byte unsigned value of a rational array.
            Func<byte[], int, uint> u = (b, i) => BitConverter.ToUInt32(b, i * 4);
            var speed = DataTrans.GetRational(62.04, 0);
            Assert.Equal(new uint[] { 62, 1 }, new[] { u(speed, 0), u(speed, 1) });
            // The digits argument sets the denominator's power of ten: 12.346 with 2 gives 1234.6,
            // rounded to 1235/100.
            var dir = DataTrans.GetRational(12.346, 2);
            Assert.Equal(new uint[] { 1235, 100 }, new[] { u(dir, 0), u(dir, 1) });

            // 35.67773 degrees = 35 deg 40 min 39.828 s; the sign belongs to the N/S reference
            var dms = DataTrans.Degree2DmsRational(-35.67773);
            // Three rationals of two 4-byte values each: 0.67773 × 60 = 40.6638 min, and 0.6638 ×
            // 60 = 39.828 s, stored as 39828/1000.
            Assert.Equal(24, dms.Length);
            Assert.Equal(new uint[] { 35, 1, 40, 1, 39828, 1000 }, Enumerable.Range(0, 6).Select(i => u(dms, i)).ToArray());
        }
    }
}

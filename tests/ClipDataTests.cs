/*
 * Checks what opening a recorder folder produces in the main form: playlists, thumbnails, chart,
 * labels, speed meter and times. Each test opens a folder through PlaybackTests.Open, then reads
 * or calls private members by name with App.Field and App.Call, wrapping every control access in
 * App.Run. Where the program fills things in later, such as thumbnails or labels that follow the
 * play position, the test polls with App.Wait. The class is in the "App" collection, so xunit runs
 * it one test at a time with the other classes of that collection. The last two tests build their
 * own folder or log file under Media.Root instead of using the standard sample.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.DataClass;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    /// <summary>
    /// What RefreshPlayList and WMP_MediaChange make of a folder: playlists, thumbnails, chart,
    /// labels, speed meter and times.
    /// </summary>
    [Collection("App")]
    public class ClipDataTests
    {
        /// <summary>
        /// Read again on every access, so a test sees whatever window the form holds at that
        /// moment, including after a reopen.
        /// </summary>
        static PlayListWindow List { get { return App.Run(() => (PlayListWindow)App.Field(App.Form, "playlistWindow")); } }

        /// <summary>
        /// The tests expect this cell to hold the date, a blank line, then the path relative to the
        /// folder or the event name.
        /// </summary>
        static string Cell(DataGridView grid, int row)
        {
            return App.Run(() => (string)grid.Rows[row].Cells[0].Value);
        }

        [Fact]
        public void TabsListFilesEventsAndPicturesWithCachedThumbnails()
        {
            PlaybackTests.Open(Media.Standard());
            var list = List;
            string thumbs = Path.Combine(App.Form.AppFilesPath, "thumbs");
            // The pattern picks out the cached files whose names join the folder name and a 12:00
            // clip name; a missing cache folder counts as no files.
            Func<string[]> cached = () => Directory.Exists(thumbs) ? Directory.GetFiles(thumbs, "NORMAL2301011200*.jpg") : new string[0];
            App.Wait(() => cached().Length == 3, 30000);
            // The picture cells are filled by bgWorkerPicture, so the test also waits until that
            // worker is no longer busy before reading rows.
            App.Wait(() => App.Run(() => App.Field(list, "bgWorkerPicture") is System.ComponentModel.BackgroundWorker w && !w.IsBusy), 30000);

            string n = Environment.NewLine;
            // Row 1 holds the 12:00:10 clip and row 2, clicked in the next test, the 12:00:20 one,
            // so the file rows are expected in time order.
            Assert.Equal(4, App.Run(() => list.FileList.Rows.Count));
            Assert.Equal("2023/01/01 12:00:10" + n + n + Path.Combine("NORMAL", "230101120010.MP4"), Cell(list.FileList, 1));
            Assert.Equal(1, App.Run(() => list.EventList.Rows.Count));
            Assert.Equal("2023/01/01 12:00:30" + n + n + Properties.Resources.STRING_EVENT_EVENTREC, Cell(list.EventList, 0));
            Assert.Equal("2023/01/01 12:02:00" + n + n + Path.Combine("PICTURE", "230101120200.JPG"), Cell(list.PictureList, 1));
            // Cached thumbnails are 192 by 108, a 16:9 size; the pixel read below at 96, 54 is
            // their centre.
            using (var thumb = new Bitmap(cached()[0]))
                Assert.Equal(new Size(192, 108), thumb.Size);
            // the picture's thumbnail is the picture (steel blue), not the blank placeholder
            App.Wait(() => new ColorClose().Equals(Color.SteelBlue.ToArgb(),
                App.Run(() => ((Bitmap)list.PictureList.Rows[1].Cells[1].Value).GetPixel(96, 54).ToArgb())), 30000);

            // opening again reuses the cached thumbnails
            var written = cached().Select(File.GetLastWriteTimeUtc).ToList();
            PlaybackTests.Open(Media.Standard());
            // Write times are taken before the reopen and compared after the pause; equal times
            // show the files were reused rather than written again.
            System.Threading.Thread.Sleep(1500);
            Assert.Equal(written, cached().Select(File.GetLastWriteTimeUtc).ToList());
        }

        /// <summary>
        /// Calls the private cell handlers directly with a left-button press: file row 2 must play
        /// the 12:00:20 clip and event row 0 the clip in EVENT.
        /// </summary>
        [Fact]
        public void ClickingAFileOrEventRowPlaysThatClip()
        {
            PlaybackTests.Open(Media.Standard());
            var list = List;
            var left = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
            App.Run(() => App.Call(list, "DGridFile_CellMouseDown", list.FileList, new DataGridViewCellMouseEventArgs(0, 2, 0, 0, left)));
            App.Wait(() => PlaybackTests.State == WPlayer.PLAYSTATE.PLAYING && App.Run(() => App.Form.Player.FilePath).EndsWith("230101120020.MP4"));
            App.Run(() => App.Call(list, "DGridEvent_CellMouseDown", list.EventList, new DataGridViewCellMouseEventArgs(0, 0, 0, 0, left)));
            App.Wait(() => PlaybackTests.State == WPlayer.PLAYSTATE.PLAYING && App.Run(() => App.Form.Player.FilePath).EndsWith(Path.Combine("EVENT", "230101120030.MP4")));
        }

        [Fact]
        public void ChartLabelsAndSpeedMeterFollowThePosition()
        {
            PlaybackTests.Open(Media.Standard());
            var chart = App.Run(() => (Chart)App.Field(App.Form, "chartAccel"));
            App.Run(() =>
            {
                // Series 0 and 3 hold one point per log sample, 20 for the standard clip.
                Assert.Equal(20, chart.Series[0].Points.Count);
                Assert.Equal(20, chart.Series[3].Points.Count);
                // the largest G is 1.0 (Z), the top speed 33.5 kn = 62 km/h
                Assert.Equal(1, chart.ChartAreas[0].AxisY.Maximum);
                Assert.Equal(-1, chart.ChartAreas[0].AxisY.Minimum);
                // 33.5 kn × 1.852 = 62.04 km/h, so the speed axis at 120 sits above the top speed.
                Assert.Equal(120, chart.ChartAreas[0].AxisY2.Maximum);
            });
            // Pressing play is expected to leave the player PAUSED, and the position is then set
            // by hand so the labels show 2.5 s and not a moving clip.
            PlaybackTests.Click("Button_Play_Click");
            PlaybackTests.WaitState(WPlayer.PLAYSTATE.PAUSED);
            App.Run(() => App.Form.Player.PlayPosition = 2.5);
            // GX is polled because the labels follow the position after a delay; the other labels
            // are read once it shows.
            App.Wait(() => PlaybackTests.Text("labelGXInfo") == "GX: 0.2200");
            App.Run(() =>
            {
                // 2.5 s into 20 samples over 4 s is sample 12: second 2, G line 2
                Assert.Equal("GY: -0.4000", ((Label)App.Field(App.Form, "labelGYInfo")).Text);
                Assert.Equal("Speed: 60.2", ((Label)App.Field(App.Form, "labelSpeedInfo")).Text);
                var line = (Control)App.Field(App.Form, "lineOnChart");
                Assert.True(line.Visible);
                // The marker line is expected at chart x value 13, one past sample index 12 (2.5 /
                // 4 × 20 = 12.5, taken as 12).
                Assert.Equal((int)chart.ChartAreas[0].AxisX.ValueToPixelPosition(13), line.Left);
                Assert.NotNull(((PictureBox)App.Field(App.Form, "picBoxSpeedMeter")).Image);
                // Elapsed and total time are shown in whole seconds: 2.5 s into a 4 s clip reads
                // 00:00:02/00:00:04.
                Assert.StartsWith("00:00:02/00:00:04", ((Label)App.Field(App.Form, "labelTimeDisplay")).Text);
            });
        }

        /// <summary>
        /// List index 2 is the 12:00:20 clip, which has no log beside it: the label names the
        /// missing NMEA file, the series is emptied and the chart area turns dark grey.
        /// </summary>
        [Fact]
        public void ClipWithoutLogClearsTheChartAndSaysNotFound()
        {
            PlaybackTests.Open(Media.Standard());
            App.Run(() => App.Form.Player.Play(2));
            App.Wait(() => PlaybackTests.Text("labelDCFNo").Contains("230101120020"));
            Assert.Equal("230101120020.NMEA Not Found", PlaybackTests.Text("labelDCFNo"));
            App.Run(() =>
            {
                var chart = (Chart)App.Field(App.Form, "chartAccel");
                Assert.Equal(0, chart.Series[0].Points.Count);
                Assert.Equal(Color.FromArgb(0x42, 0x42, 0x42), chart.ChartAreas[0].BackColor);
            });
        }

        [Fact]
        public void RecorderTimeZoneShiftsFileAndLogTimes()
        {
            // A folder of its own: one NORMAL clip named for 2023-01-04 05:00:00 with its log,
            // plus SYSTEM/settings.bin giving TIMEZONE=540.
            string folder = Path.Combine(Media.Root, "zoned");
            string clip = Media.Clip(Path.Combine(folder, "NORMAL", "230104050000.MP4"));
            Media.Nmea(clip);
            Directory.CreateDirectory(Path.Combine(folder, "SYSTEM"));
            File.WriteAllText(Path.Combine(folder, "SYSTEM", "settings.bin"), "TIMEZONE=540\nDST=0\n");

            // With the settings file, clip names count as UTC and are shifted by 540 minutes, 9
            // hours: 05:00 becomes 14:00 in both the log data and the file list.
            PlaybackTests.Open(folder);
            Assert.True(App.Form.IsFileUtc);
            Assert.Equal(540, App.Form.TimeZone);
            var loc = App.Run(() => ((LocationData[])App.Field(App.Form, "locationData"))[0]);
            Assert.Equal(new DateTime(2023, 1, 4, 14, 0, 0), loc.DateTime);
            // The first 19 characters are the yyyy/MM/dd HH:mm:ss date; an empty list gives
            // MinValue, so the assertion fails instead of throwing.
            Assert.Equal(new DateTime(2023, 1, 4, 14, 0, 0), App.Run(() => List.FileList.Rows.Count > 0) ? DateTime.ParseExact(Cell(List.FileList, 0).Substring(0, 19), "yyyy/MM/dd HH:mm:ss", null) : DateTime.MinValue);
            Assert.Contains("UTC+09:00", App.Run(() => { using (var w = new SettingWindow(folder)) return ((Label)App.Field(w, "labelSettings")).Text; }));

            // Without settings.bin, IsFileUtc is false, the log's UTC 05:00 is expected in the
            // machine's local time, and the settings window reports the file as not read.
            File.Delete(Path.Combine(folder, "SYSTEM", "settings.bin"));
            PlaybackTests.Open(folder);
            Assert.False(App.Form.IsFileUtc);
            loc = App.Run(() => ((LocationData[])App.Field(App.Form, "locationData"))[0]);
            Assert.Equal(new DateTime(2023, 1, 4, 5, 0, 0, DateTimeKind.Utc).ToLocalTime(), loc.DateTime);
            Assert.Equal(Properties.Resources.STRING_SET_FILE_NONREAD, App.Run(() => { using (var w = new SettingWindow(folder)) return ((Label)App.Field(w, "labelSettings")).Text; }));
        }

        /// <summary>
        /// Three RMC groups are written: a truncated RMC with one sensor line, an RMC with status V
        /// and none, and a south-west fix with seven. Each group is expected to give exactly five
        /// entries, 15 in all, so groups start at entries 0, 5 and 10. The overfull group keeps
        /// only its first five sensor lines.
        /// </summary>
        [Fact]
        public void NmeaReaderHandlesShortInvalidWeakAndOverfullGroups()
        {
            string clip = Path.Combine(Media.Root, "edge", "230105060000.MP4");
            Directory.CreateDirectory(Path.GetDirectoryName(clip));
            File.WriteAllLines(Path.ChangeExtension(clip, ".NMEA"), new[]
            {
                "$GPRMC,060000.00,A,3540.6638,N",                                          // short line
                "$GSENS,0.5,0.5,0.5",
                "$GPRMC,060001.00,V,,,,,,,050123,,,N",                                     // no fix
                "$GPRMC,060002.00,A,3540.6638,S,13945.2888,W,20.0,45.0,050123,,,A",         // weak fix
                "$GPGGA,060002.00,3540.6638,S,13945.2888,W,1,04,3.5,10.0,M,0,M,,",
                "$GSENS,1,1,1", "$GSENS,2,2,2", "$GSENS,3,3,3", "$GSENS,4,4,4", "$GSENS,5,5,5", "$GSENS,6,6,6", "$GSENS,7,7,7",
                "$GTRIP,T9",
            });
            var nmea = App.Run(() => new NMEA(Path.ChangeExtension(clip, ".NMEA")));
            Assert.Equal(15, nmea.LocDatas.Datas.Count);
            Assert.Equal(15, nmea.ChartDatas.Datas.Count);
            Assert.Equal("T9", nmea.TripID);

            var shortLine = nmea.LocDatas.Datas[0];
            // A line too short to carry a date leaves the year at 1900 and the position invalid,
            // while its sensor value still fills the chart entry.
            Assert.Equal(1900, shortLine.DateTime.Year);
            Assert.False(shortLine.LonLatValid);
            Assert.Equal(0.5, nmea.ChartDatas.Datas[0].XValue);

            var noFix = nmea.LocDatas.Datas[5];
            Assert.Equal(-999, noFix.Lat);
            Assert.False(noFix.LonLatValid);
            Assert.False(noFix.SpeedValid);

            // This group's GGA reports 4 satellites and HDOP 3.5. Its S and W position is kept,
            // both negative, but its speed is marked invalid and charted as 0.
            var weak = nmea.LocDatas.Datas[10];
            Assert.True(weak.LonLatValid);
            Assert.True(weak.Lat < 0 && weak.Lon < 0);
            Assert.False(weak.SpeedValid);
            Assert.Equal(0, nmea.ChartDatas.Datas[10].Speed);
            Assert.Equal(new double[] { 1, 2, 3, 4, 5 }, nmea.ChartDatas.Datas.Skip(10).Select(d => d.XValue));

            // a strong fix keeps its speed: 20 kn in km/h
            File.WriteAllText(Path.ChangeExtension(clip, ".NMEA"), "$GPRMC,060002.00,A,3540.6638,N,13945.2888,E,20.0,45.0,050123,,,A\n$GPGGA,060002.00,3540.6638,N,13945.2888,E,1,09,0.8,10.0,M,0,M,,\n");
            // This GGA reports 9 satellites and HDOP 0.8 against 4 and 3.5 above; 20 × 1.852 =
            // 37.04, checked to two decimals.
            nmea = App.Run(() => new NMEA(Path.ChangeExtension(clip, ".NMEA")));
            Assert.Equal(37.04, nmea.ChartDatas.Datas[0].Speed, 2);
            Assert.True(nmea.ChartDatas.Datas[0].SpeedValid);
        }

        /// <summary>
        /// Two ARGB ints match when red, green and blue each differ by less than 12, so a JPEG
        /// pixel slightly off SteelBlue still counts.
        /// </summary>
        internal class ColorClose : IEqualityComparer<int>
        {
            public bool Equals(int a, int b)
            {
                Color x = Color.FromArgb(a), y = Color.FromArgb(b);
                return Math.Abs(x.R - y.R) < 12 && Math.Abs(x.G - y.G) < 12 && Math.Abs(x.B - y.B) < 12;
            }

            /// <summary>
            /// Every value hashes to 0, which leaves any decision to Equals; the test calls Equals
            /// directly.
            /// </summary>
            public int GetHashCode(int c) { return 0; }
        }
    }
}

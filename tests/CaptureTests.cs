/*
 * Tests the Capture button end to end. Because the click shows a modal save dialog, it starts
 * through Dialogs.Begin, and the dialog is answered with a file path. The saved picture is then
 * loaded back to check its format, its size against the video panel, its pixels and its EXIF tags.
 * The GPS, speed and direction tags come only with an NMEA log beside the clip, so a clip without
 * one checks that they are left out.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    /// <summary> The Capture button: MainForm.CaptureImage, DSP.GetPicture, Exif and ImageProcess.SaveFile. </summary>
    [Collection("App")]
    public class CaptureTests
    {
        static string Capture(string name)
        {
            // The extension of the chosen name decides the saved format, as the PNG and BMP
            // captures at the end show.
            string path = Path.Combine(Media.Root, "captures", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var step = Dialogs.Begin(() => PlaybackTests.Click("Button_Capt_Click"));
            Dialogs.File(Dialogs.Next(), path);
            Dialogs.End(step);
            return path;
        }

        static string Ascii(Image image, int id)
        {
            // EXIF ASCII values end with NUL bytes, which are trimmed so they compare with plain
            // strings.
            return Encoding.ASCII.GetString(image.GetPropertyItem(id).Value).TrimEnd('\0');
        }

        static double[] Rationals(Image image, int id)
        {
            byte[] v = image.GetPropertyItem(id).Value;
            // Each rational is eight bytes, a 32-bit numerator then its denominator; for example,
            // 35/1, 40/1 and 4200/100 give 35, 40 and 42.
            return Enumerable.Range(0, v.Length / 8).Select(i => BitConverter.ToUInt32(v, i * 8) / (double)BitConverter.ToUInt32(v, i * 8 + 4)).ToArray();
        }

        [Fact]
        public void CaptureSavesTheFrameWithDateGpsSpeedAndDirection()
        {
            PlaybackTests.Open(Media.Standard());
            App.Run(() => App.Form.Player.PlayPosition = 2.0);
            string jpg = Capture("still.jpg");
            PlaybackTests.WaitState(WPlayer.PLAYSTATE.PLAYING);     // paused for the capture, then resumed

            using (var image = Image.FromFile(jpg))
            {
                Assert.Equal(ImageFormat.Jpeg.Guid, image.RawFormat.Guid);
                var panel = App.Run(() => App.Form.Panel_mediaPlayer.Size);
                // One side equals the panel's side, and the other follows the 16:9 video; the
                // ratio is compared to one decimal place.
                Assert.True(image.Width == panel.Width || image.Height == panel.Height);
                Assert.Equal(16.0 / 9, image.Width / (double)image.Height, 1);
                // the test pattern, not a blank frame
                var bmp = (Bitmap)image;
                Assert.True(Enumerable.Range(1, 8).Select(i => bmp.GetPixel(i * image.Width / 9, image.Height / 3).ToArgb()).Distinct().Count() > 3);

                // Tags 0x010F (Make), 0x0131 (Software) and 0x9003 (DateTimeOriginal); the last
                // digit of the seconds is left open.
                Assert.Equal("DormeLia", Ascii(image, 0x010F));
                Assert.Equal(Properties.Resources.STRING_APPNAME, Ascii(image, 0x0131));
                Assert.StartsWith("2023:01:01 12:00:0", Ascii(image, 0x9003));
                Assert.Equal(new byte[] { 2, 0, 0, 0 }, image.GetPropertyItem(0x0000).Value);
                Assert.Equal("N", Ascii(image, 0x0001));
                var lat = Rationals(image, 0x0002);
                // Degrees plus minutes/60 plus seconds/3600; for example, 35, 40 and 42 give 35 +
                // 0.6667 + 0.0117 = 35.678.
                Assert.InRange(lat[0] + lat[1] / 60 + lat[2] / 3600, 35.677, 35.679);
                Assert.Equal("E", Ascii(image, 0x0003));
                var lon = Rationals(image, 0x0004);
                Assert.InRange(lon[0] + lon[1] / 60 + lon[2] / 3600, 139.754, 139.756);
                // Speed reference K means km/h, direction reference T means true north, and 0x0012
                // holds the map datum.
                Assert.Equal("K", Ascii(image, 0x000C));
                Assert.InRange(Rationals(image, 0x000D)[0], 56, 63);
                Assert.Equal("T", Ascii(image, 0x0010));
                Assert.Equal(90, Rationals(image, 0x0011)[0]);
                Assert.Equal("WGS84", Ascii(image, 0x0012));
            }

            foreach (var format in new[] { ImageFormat.Png, ImageFormat.Bmp })
                using (var image = Image.FromFile(Capture("still." + format.ToString().ToLower())))
                    Assert.Equal(format.Guid, image.RawFormat.Guid);
        }

        [Fact]
        public void NoCaptureWhenStoppedOrCancelledAndNoPositionWithoutLog()
        {
            PlaybackTests.Open(Media.Standard());
            App.Run(() => App.Form.Player.Play(2));                      // 230101120020 has no NMEA log
            PlaybackTests.WaitState(WPlayer.PLAYSTATE.PLAYING);
            using (var image = Image.FromFile(Capture("nolog.jpg")))
            {
                Assert.Equal("DormeLia", Ascii(image, 0x010F));
                // The Make tag is still written, but latitude, longitude, speed and direction are
                // missing when there is no log.
                Assert.DoesNotContain(image.PropertyIdList, id => id == 0x0002 || id == 0x0004 || id == 0x000D || id == 0x0011);
            }

            var step = Dialogs.Begin(() => PlaybackTests.Click("Button_Capt_Click"));
            // Cancelling the save dialog still leaves playback running afterwards.
            Dialogs.Cancel(Dialogs.Next());
            Dialogs.End(step);
            PlaybackTests.WaitState(WPlayer.PLAYSTATE.PLAYING);

            PlaybackTests.Click("Button_Stop_Click");
            PlaybackTests.WaitState(WPlayer.PLAYSTATE.STOPPED);
            // When stopped, CaptureImage returns false; it is called directly, without
            // Dialogs.Begin, since no dialog is expected.
            Assert.False((bool)App.Run(() => App.Call(App.Form, "CaptureImage")));
        }
    }
}

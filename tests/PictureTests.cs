/*
 * Drives the picture viewer through MainForm's and PlayListWindow's handlers and checks what it
 * shows. Helpers open the standard recordings, press a row of the picture grid, read the viewer's
 * path (null while it is hidden) and sample its drawn pixels. The tests check that the viewer sits
 * over the video panel, the transport buttons, flip and zoom, full screen, the rear camera's
 * picture with the same name and the location taken from EXIF.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MPlayer_FormVer.ChildForms;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    /// <summary> The Pictures tab and the picture viewer, as MainForm and PlayListWindow join them. </summary>
    [Collection("App")]
    public class PictureTests
    {
        static PictureWindow Viewer { get { return App.Form.PicWindow; } }

        /// <summary>
        /// Null while the viewer is hidden; this is how the tests see that Stop closed it.
        /// </summary>
        static string ViewerPath { get { return App.Run(() => Viewer.Visible ? Viewer.Path : null); } }

        static void ClickPicture(string list, int row)
        {
            App.Run(() =>
            {
                var window = (PlayListWindow)App.Field(App.Form, list);
                // Presses column 0 of the given row with a single left click, as the grid's
                // mouse-down handler receives it.
                App.Call(window, "DGridPicture_CellMouseDown", window.PictureList,
                    new DataGridViewCellMouseEventArgs(0, row, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            });
        }

        /// <summary> The viewer's picture at a point given as fractions of its size. </summary>
        static Color Shown(double x, double y)
        {
            return App.Run(() =>
            {
                using (var bmp = new Bitmap(Viewer.Width, Viewer.Height))
                {
                    // On an 800x450 viewer, Shown(0.9, 0.9) reads pixel (720, 405).
                    Viewer.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                    // the picture is 16:9 like the viewer, so it fills it
                    return bmp.GetPixel((int)(x * bmp.Width), (int)(y * bmp.Height));
                }
            });
        }

        static void AssertColor(Color expected, Color actual)
        {
            // JPEG is a lossy format, so ARGB values are compared through ClipDataTests.ColorClose
            // and not exactly.
            Assert.Equal(expected.ToArgb(), actual.ToArgb(), new ClipDataTests.ColorClose());
        }

        static void ShowFirstPicture()
        {
            PlaybackTests.Open(Media.Standard());
            ClickPicture("playlistWindow", 0);
            // Row 0 has to turn out to be the GPS picture with quadrants, and the wait also covers
            // the viewer loading it after the click.
            App.Wait(() => ViewerPath != null && ViewerPath.EndsWith("230101120100.JPG"));
        }

        [Fact]
        public void PictureRowShowsItOverTheVideoAndPrevNextStopStepAndHide()
        {
            ShowFirstPicture();
            // Showing a picture leaves the video player stopped.
            PlaybackTests.WaitState(WPlayer.PLAYSTATE.STOPPED);
            App.Run(() => Assert.Same(App.Form.Panel_mediaPlayer, Viewer.Parent));
            PlaybackTests.Click("Button_Next_Click");
            Assert.EndsWith("230101120200.JPG", ViewerPath);
            PlaybackTests.Click("Button_Play_Click");                     // play does nothing over a picture
            Assert.EndsWith("230101120200.JPG", ViewerPath);
            PlaybackTests.Click("Button_Prev_Click");
            Assert.EndsWith("230101120100.JPG", ViewerPath);
            PlaybackTests.Click("Button_Stop_Click");
            Assert.Null(ViewerPath);
        }

        [Fact]
        public void FlipMirrorsAndZoomCropsThePicture()
        {
            ShowFirstPicture();
            // Quadrants: red top-left, lime top-right, blue bottom-left, yellow bottom-right.
            AssertColor(Color.Red, Shown(0.1, 0.1));
            AssertColor(Color.Yellow, Shown(0.9, 0.9));
            PlaybackTests.Click("FlipMenuItem_Click");
            // A flip mirrors left and right, so the top-left now shows lime.
            AssertColor(Color.Lime, Shown(0.1, 0.1));
            PlaybackTests.Click("FlipMenuItem_Click");
            AssertColor(Color.Red, Shown(0.1, 0.1));

            PlaybackTests.Click("PosBRMenuItem_Click", "PosBRMenuItem");
            // The bottom-right preset fills the view with the yellow quadrant.
            AssertColor(Color.Yellow, Shown(0.1, 0.1));
            AssertColor(Color.Yellow, Shown(0.9, 0.9));
            App.Run(() => App.Form.SetMediaPlayerViewPoint(0.75, 0.25));   // the manual zoom's centre
            // A centre of (0.75, 0.25) is the middle of the top-right quadrant, so the middle of
            // the view is lime.
            AssertColor(Color.Lime, Shown(0.5, 0.5));
            PlaybackTests.Click("PosALLMenuItem_Click", "PosALLMenuItem");
            AssertColor(Color.Red, Shown(0.1, 0.1));
            AssertColor(Color.Blue, Shown(0.1, 0.9));
        }

        [Fact]
        public void DoubleClickShowsTheScreenAndAKeyReturns()
        {
            ShowFirstPicture();
            App.Run(() => App.Call(Viewer, "PictureWindow_DoubleClick", Viewer, EventArgs.Empty));
            App.Run(() =>
            {
                Assert.True(Viewer.FullScreen);
                Assert.True(Viewer.TopLevel);
                // Full screen takes the size of the screen that holds the main form.
                Assert.Equal(Screen.FromControl(App.Form).Bounds.Size, Viewer.Size);
            });
            App.Run(() => App.Call(Viewer, "PictureWindow_KeyDown", Viewer, new KeyEventArgs(Keys.Escape)));
            App.Run(() =>
            {
                Assert.False(Viewer.FullScreen);
                // Escape puts the viewer back on the video panel, and it stays visible.
                Assert.Same(App.Form.Panel_mediaPlayer, Viewer.Parent);
                Assert.True(Viewer.Visible);
            });
        }

        [Fact]
        public void RearCameraShowsTheRearPictureOfTheSameName()
        {
            string rear;
            string front = Media.Standard(out rear);
            PlaybackTests.Open(front, rear);
            ClickPicture("playlistWindow", 0);
            App.Wait(() => ViewerPath != null && ViewerPath.StartsWith(front));
            PlaybackTests.Click("ButtonCamRear_Click");
            App.Wait(() => ViewerPath != null && ViewerPath.StartsWith(rear) && ViewerPath.EndsWith("230101120100.JPG"));
            // The rear picture has no GPS and was drawn white.
            AssertColor(Color.White, Shown(0.5, 0.5));
            // Switches back so the form is left on the front camera.
            PlaybackTests.Click("ButtonCamFront_Click");
        }

        [Fact]
        public void LocationComesFromExifGpsOrIsInvalid()
        {
            ShowFirstPicture();
            var loc = App.Run(() => Viewer.Loc);
            Assert.True(loc.LonLatValid);
            // A precision of 3 rounds both values to three decimals before comparing them.
            Assert.Equal(35.6777, loc.Lat, 3);
            Assert.Equal(139.7548, loc.Lon, 3);
            PlaybackTests.Click("Button_Next_Click");
            loc = App.Run(() => Viewer.Loc);
            Assert.NotNull(loc);
            // The second picture has no EXIF GPS. Loc is still set, but it is marked invalid with
            // -999 in both coordinates.
            Assert.False(loc.LonLatValid);
            Assert.Equal(-999, loc.Lon);
            Assert.Equal(-999, loc.Lat);
        }
    }
}

/*
 * Drives the manual zoom window and the volume control through MainForm's private handlers, then
 * reads the results back from private fields. The zoom test selects a magnification, drags inside
 * the picture frame and checks the graph's source rectangle. Reset restores the full rectangle,
 * and the whole-picture menu item disposes the window. The volume test checks the control's size,
 * its place above the volume button, its starting value and the effect of moving the bar, and each
 * button click opens or closes the control.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MPlayer_FormVer.ChildForms;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    /// <summary> The manual zoom window and the volume bar, opened by MainForm. </summary>
    [Collection("App")]
    public class ZoomVolumeTests
    {
        /// <summary>
        /// The values come back as left, top, width, height, matching the expected arrays below.
        /// </summary>
        static int[] Source()
        {
            object graph = PlaybackTests.Graph();
            return new[] { "sourceLeft", "sourceTop", "sourceWidth", "sourceHeight" }.Select(f => (int)App.Field(graph, f)).ToArray();
        }

        [Fact]
        public void ManualZoomCropsAtTheDraggedCentreAndResets()
        {
            PlaybackTests.Open(Media.Standard());
            PlaybackTests.Click("PosManualMenuItem_Click", "PosManualMenuItem");
            var zoom = App.Run(() => (ZoomWindow)App.Field(App.Form, "zWindow"));
            Assert.True(App.Run(() => zoom.Visible));
            App.Run(() => ((ComboBox)App.Field(zoom, "comboMagnification")).SelectedIndex = 1);
            // Against the 640 by 360 full source, index 1 gives a 320 by 180 crop centred at
            // 320,180, so its corner is 160,90.
            Assert.Equal(new[] { 160, 90, 320, 180 }, Source());

            var frame = App.Run(() => (PictureBox)App.Field(zoom, "pictureFrame"));
            App.Run(() =>
            {
                int w = frame.Width, h = frame.Height;
                App.Call(zoom, "PictureFrame_MouseDown", frame, new MouseEventArgs(MouseButtons.Left, 1, w / 2, h / 2, 0));
                // The drag moves a quarter of the frame right and up, and the crop corner shifts
                // by +160 and -90, a quarter of the source each way.
                App.Call(zoom, "PictureFrame_MouseMove", frame, new MouseEventArgs(MouseButtons.Left, 0, w * 3 / 4, h / 4, 0));
            });
            Assert.Equal(new[] { 320, 0, 320, 180 }, Source());
            // Dragging to the far corner stops the crop at 320,180, where its edges meet 640 and
            // 360.
            App.Run(() => App.Call(zoom, "PictureFrame_MouseMove", frame, new MouseEventArgs(MouseButtons.Left, 0, frame.Width - 1, frame.Height - 1, 0)));
            Assert.Equal(new[] { 320, 180, 320, 180 }, Source());     // the centre is kept inside the frame

            Dialogs.Click(zoom, Properties.Resources.STRING_RESET);
            // Waits until the width is back to 640 before the whole rectangle is compared.
            App.Wait(() => Source()[2] == 640);
            Assert.Equal(new[] { 0, 0, 640, 360 }, Source());

            PlaybackTests.Click("PosALLMenuItem_Click", "PosALLMenuItem");
            Assert.True(App.Run(() => zoom.IsDisposed));
        }

        [Fact]
        public void VolumeBarSetsThePlayingCameraAndOpensAtTheVolume()
        {
            PlaybackTests.Open(Media.Standard());
            App.Run(() => App.Form.SetMediaPlayerVolume(50));
            PlaybackTests.Click("Button_Vol_Click");
            var ctrl = App.Run(() => (VolumeCtrl)App.Field(App.Form, "vCtrl"));
            var bar = App.Run(() => (TrackBarCustom.FakeTrackBar)App.Field(ctrl, "trackBarVolume"));
            App.Run(() =>
            {
                Assert.True(ctrl.Visible);
                Assert.Equal(new Size(40, 120), ctrl.Size);
                var button = (Control)App.Field(App.Form, "button_Vol");
                // The control's top is the button's screen top minus its 120-pixel height.
                Assert.Equal(button.PointToScreen(Point.Empty).Y - 120, ctrl.Top);
                Assert.Equal(50, bar.Value);
                bar.Value = 20;
                // The final argument compares the volumes to one decimal place.
                Assert.Equal(20, App.Form.Player.DsPlayer[0].Volume, 1);
                Assert.Equal(20, App.Form.Settings.Volume);
            });
            PlaybackTests.Click("Button_Vol_Click");
            Assert.True(App.Run(() => ctrl.IsDisposed));
            PlaybackTests.Click("Button_Vol_Click");
            // Reopening shows 20, so the value set by the bar carries over; the next click closes
            // the control again.
            Assert.Equal(20, App.Run(() => ((TrackBarCustom.FakeTrackBar)App.Field(App.Field(App.Form, "vCtrl"), "trackBarVolume")).Value));
            PlaybackTests.Click("Button_Vol_Click");
        }
    }
}

/*
 * Checks playback as a user drives it. Each test opens recordings from Media, calls MainForm's
 * private handlers by name through App, and polls WPlayer and its per-camera DsPlayer entries for
 * state, position, index, rate and volume. The helpers wrap every read in App.Run. Graph follows
 * two private fields down to the graph object behind one camera's player, so tests can check its
 * state, rate and source rectangle. The tests cover a dropped folder, the transport buttons and
 * list ends, seeking, speed and frame steps, camera switches, volume, flip and zoom, full screen,
 * and unreadable or missing clips.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    /// <summary>
    /// Playback through MainForm's handlers, WPlayer and DSP/DSNP on the DirectShow stand-in.
    /// </summary>
    [Collection("App")]
    public class PlaybackTests
    {
        internal static WPlayer Player { get { return App.Form.Player; } }

        internal static WPlayer.PLAYSTATE State { get { return App.Run(() => Player.PlayState); } }

        internal static double Position { get { return App.Run(() => Player.PlayPosition); } }

        internal static string Text(string name)
        {
            // Reads Text by reflection, so any control field with a Text property works, whatever
            // its type.
            return App.Run(() => { var c = App.Field(App.Form, name); return (string)c.GetType().GetProperty("Text").GetValue(c); });
        }

        /// <summary> Runs a MainForm event handler as a click or menu choice does. </summary>
        internal static void Click(string handler, string sender = null)
        {
            App.Run(() =>
            {
                // buttonBusy is set to false before every call, so each simulated click starts
                // with that flag cleared, whatever an earlier one left.
                App.SetField(App.Form, "buttonBusy", false);
                // With a sender name, that field's object is passed as sender, which is what the
                // Pos menu handlers receive.
                App.Call(App.Form, handler, sender == null ? null : App.Field(App.Form, sender), EventArgs.Empty);
            });
        }

        internal static void Open(string front, string rear = null)
        {
            // lets the player's 50 ms timer report the last state first, as it does between a
            // user's actions
            Thread.Sleep(200);
            // rear may be null for one camera, and a null front plays the rear folder, as the
            // camera test shows.
            App.Run(() => App.Form.RefreshPlayList(front, rear));
            // Returns only once the first clip plays, so callers start from PLAYING.
            App.Wait(() => State == WPlayer.PLAYSTATE.PLAYING);
        }

        internal static void WaitState(WPlayer.PLAYSTATE state)
        {
            try
            {
                App.Wait(() => State == state);
            }
            catch (TimeoutException)
            {
                // The new message names the awaited state, the current state and whether the
                // picture viewer is shown.
                throw new TimeoutException(string.Format("waited for {0}, still {1} (picture shown: {2})", state, State, App.Run(() => App.Form.PicWindow.Visible)));
            }
        }

        static int Index { get { return App.Run(() => Player.CurrentIndex); } }

        /// <summary> The stand-in graph of the visible (or given) player. </summary>
        internal static object Graph(int slot = -1)
        {
            return App.Run(() =>
            {
                // slot -1 means Player.Target, the camera in use. The tests use 0 for the front
                // camera and 1 for the rear.
                var dsp = Player.DsPlayer[slot < 0 ? Player.Target : slot];
                // Null when no graph is loaded, as after an unreadable clip.
                return App.Field(App.Field(dsp, "dsnPlayer"), "graph");
            });
        }

        [Fact]
        public void DroppedFolderFillsPlaylistsAndPlaysFirstClip()
        {
            string front = Media.Standard();
            App.Run(() =>
            {
                var data = new DataObject(DataFormats.FileDrop, new[] { front });
                // Drops the front folder onto the panel by calling its DragDrop handler with
                // FileDrop data.
                App.Call(App.Form, "Panel_DragDrop", null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            });
            WaitState(WPlayer.PLAYSTATE.PLAYING);
            // Four front clips: three in NORMAL and one in EVENT.
            Assert.Equal(4, App.Run(() => Player.GetPlayListCount(WPlayer.SCREEN.FRONT)));
            Assert.Equal(4, App.Run(() => ((ChildForms.PlayListWindow)App.Field(App.Form, "playlistWindow")).FilePaths.Count));
            Assert.EndsWith("230101120000.MP4", Text("labelFileName"));
            App.Wait(() => Text("label_PlayState") == Properties.Resources.STRING_MEDIA_PLAYING);
            string time = Text("labelTimeDisplay");
            // After more than a second of playing, the time label must have changed and the track
            // bar must have moved off zero.
            Thread.Sleep(1200);
            Assert.NotEqual(time, Text("labelTimeDisplay"));
            Assert.True(App.Run(() => ((TrackBarCustom.FakeTrackBar)App.Field(App.Form, "trackBarPlayPosition")).Value) > 0);
        }

        [Fact]
        public void PlayPauseStopNextPrevAndEndOfList()
        {
            string rear;
            Open(Media.Standard(out rear), rear);
            Click("Button_Play_Click");
            // Play toggles: from PLAYING it pauses, and from PAUSED it plays again.
            WaitState(WPlayer.PLAYSTATE.PAUSED);
            Click("Button_Play_Click");
            WaitState(WPlayer.PLAYSTATE.PLAYING);

            Click("Button_Next_Click");
            App.Wait(() => Index == 1 && State == WPlayer.PLAYSTATE.PLAYING);
            Click("Button_Prev_Click");                 // under 1 s: the previous clip
            App.Wait(() => Index == 0 && State == WPlayer.PLAYSTATE.PLAYING);
            Thread.Sleep(1300);
            Click("Button_Prev_Click");                 // later: the same clip again from its start
            App.Wait(() => Index == 0 && Position < 1);

            // The clips are 4 s long, so 3.6 s leaves 0.4 s before index 2 ends and index 3
            // starts.
            App.Run(() => Player.Play(2, 3.6));         // the end of a clip starts the next one
            App.Wait(() => Index == 3 && State == WPlayer.PLAYSTATE.PLAYING);
            // Index 3 is the last of the four, so running past its end stops there instead of
            // moving on.
            App.Run(() => Player.PlayPosition = 3.7);   // the end of the last one stops
            WaitState(WPlayer.PLAYSTATE.STOPPED);
            Assert.Equal(3, Index);

            App.Run(() => Player.Play(0));
            WaitState(WPlayer.PLAYSTATE.PLAYING);
            Click("ButtonCamRear_Click");
            // The rear player has to be playing before Stop, so that the checks below show Stop
            // reaching both graphs.
            App.Wait(() => App.Run(() => Player.DsPlayer[1].PlayState) == DSP.PLAYSTATE.PLAYING);
            Click("Button_Stop_Click");
            Assert.Equal("Stopped", App.Field(Graph(0), "state").ToString());
            Assert.Equal("Stopped", App.Field(Graph(1), "state").ToString());
            WaitState(WPlayer.PLAYSTATE.STOPPED);
            Click("ButtonCamFront_Click");
        }

        [Fact]
        public void TrackBarSeeksOnReleaseSpeedCyclesAndFramesStep()
        {
            Open(Media.Standard());
            var bar = App.Run(() => (TrackBarCustom.FakeTrackBar)App.Field(App.Form, "trackBarPlayPosition"));
            App.Run(() =>
            {
                var left = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
                App.Call(App.Form, "TrackBar_MouseDown", bar, left);
                // Setting Value between MouseDown and MouseUp stands for the drag; the seek
                // happens on release and lands near 2.5 s.
                bar.Value = 2500;
                App.Call(App.Form, "TrackBar_MouseUp", bar, left);
            });
            Assert.InRange(Position, 2.4, 3.0);

            // Each press moves to the next speed, from 1 through 2, 4, 8, 16 and 0.5, then back to
            // 1.
            var speeds = new[] { 2.0, 4, 8, 16, 0.5, 1 };
            foreach (double speed in speeds)
            {
                Click("ButtonSpeed_Click");
                Assert.Equal(speed, App.Run(() => Player.DsPlayer[0].Rate));
                if (speed == 8)
                {
                    // 4 and up: the graph runs slowly and the position is moved by seeking
                    Assert.Equal(0.25, (double)App.Field(Graph(), "rate"));
                    // At 8x, 300 ms should cover 2.4 s of clip. More than 1.2 s is required, which
                    // the graph's 0.25 rate alone, about 0.075 s, could not give.
                    App.Run(() => Player.PlayPosition = 0);
                    Thread.Sleep(300);
                    Assert.True(Position > 1.2, "position " + Position);
                }
            }
            Assert.Equal(1.0, (double)App.Field(Graph(), "rate"));

            double before = Position;
            Click("ButtonFwd_Click");
            // The first frame-step press only pauses, within 0.3 s of where playback was.
            WaitState(WPlayer.PLAYSTATE.PAUSED);
            double paused = Position;
            Assert.InRange(paused - before, 0, 0.3);
            Click("ButtonFwd_Click");
            // One step is one frame of the 30 fps clip, 1/30 s, checked to three decimals.
            Assert.Equal(1.0 / 30, Position - paused, 3);
            Click("ButtonBwd_Click");
            Click("ButtonBwd_Click");
            // Two steps back from paused + 1/30 end one frame before paused.
            Assert.Equal(paused - 1.0 / 30, Position, 3);
        }

        [Fact]
        public void CameraButtonsSwitchAtTheSameClipPositionAndState()
        {
            string rear;
            string front = Media.Standard(out rear);
            Open(front, rear);
            Assert.True(App.Run(() => ((Control)App.Field(App.Form, "btCamRear")).Enabled));
            App.Run(() => Player.Play(1, 2.0));
            WaitState(WPlayer.PLAYSTATE.PLAYING);
            Click("ButtonCamRear_Click");
            // Switching keeps the clip index, the playing state and roughly the position, and
            // loads the rear file.
            Assert.Equal(WPlayer.SCREEN.REAR, App.Run(() => Player.PlayerScrn));
            Assert.Equal(1, Index);
            Assert.Equal(WPlayer.PLAYSTATE.PLAYING, State);
            Assert.InRange(Position, 1.9, 3.0);
            Assert.Contains("rear", App.Run(() => Player.FilePath));

            Click("Button_Play_Click");
            WaitState(WPlayer.PLAYSTATE.PAUSED);
            double position = Position;
            Click("ButtonCamFront_Click");
            Assert.Equal(WPlayer.SCREEN.FRONT, App.Run(() => Player.PlayerScrn));
            Assert.Equal(WPlayer.PLAYSTATE.PAUSED, State);
            Assert.Equal(position, Position, 1);

            // paused on the front camera, each switch shows the other camera paused there too
            foreach (string button in new[] { "ButtonCamRear_Click", "ButtonCamFront_Click", "ButtonCamRear_Click" })
            {
                Click(button);
                // Gives the switch time to settle before the state and position are read.
                Thread.Sleep(200);
                Assert.Equal(1, Index);
                Assert.Equal(WPlayer.PLAYSTATE.PAUSED, State);
                Assert.Equal(position, Position, 1);
            }

            // a rear-only folder plays as the front camera, and then there is no rear camera
            Open(null, rear);
            Assert.Contains("rear", App.Run(() => Player.FilePath));
            // With only one folder open, the rear button is disabled.
            Assert.False(App.Run(() => ((Control)App.Field(App.Form, "btCamRear")).Enabled));
        }

        [Fact]
        public void VolumeGoesToTheVisibleCameraOnly()
        {
            string rear;
            Open(Media.Standard(out rear), rear);
            App.Run(() => App.Form.SetMediaPlayerVolume(30));
            Assert.Equal(30, App.Run(() => Player.DsPlayer[0].Volume), 1);
            // The hidden rear player is held at zero, and switching cameras swaps the two volumes.
            Assert.Equal(0, App.Run(() => Player.DsPlayer[1].Volume), 1);
            Click("ButtonCamRear_Click");
            Assert.Equal(0, App.Run(() => Player.DsPlayer[0].Volume), 1);
            Assert.Equal(30, App.Run(() => Player.DsPlayer[1].Volume), 1);
            Click("ButtonCamFront_Click");
        }

        [Fact]
        public void FlipRebuildsAtThePositionAndZoomPresetsCropTheSource()
        {
            Open(Media.Standard());
            App.Run(() => Player.PlayPosition = 2.0);
            object graph = Graph();
            Click("FlipMenuItem_Click");
            Assert.True(App.Run(() => Player.Reversed));
            // Flip builds a new graph, checked by reference, and goes on playing at about the same
            // position.
            Assert.NotSame(graph, Graph());
            Assert.Equal(WPlayer.PLAYSTATE.PLAYING, State);
            Assert.InRange(Position, 1.9, 2.8);
            Click("FlipMenuItem_Click");
            Assert.False(App.Run(() => Player.Reversed));

            Func<int[]> source = () => new[] { "sourceLeft", "sourceTop", "sourceWidth", "sourceHeight" }.Select(f => (int)App.Field(Graph(), f)).ToArray();
            Click("PosTLMenuItem_Click", "PosTLMenuItem");
            // The presets crop the 640x360 source to a 320x180 quarter: top-left from (0, 0),
            // bottom-right from (320, 180), and centre a quarter in, at (160, 90). ALL gives back
            // the full frame.
            Assert.Equal(new[] { 0, 0, 320, 180 }, source());
            Click("PosBRMenuItem_Click", "PosBRMenuItem");
            Assert.Equal(new[] { 320, 180, 320, 180 }, source());
            Click("PosCenterMenuItem_Click", "PosCenterMenuItem");
            Assert.Equal(new[] { 160, 90, 320, 180 }, source());
            Click("PosALLMenuItem_Click", "PosALLMenuItem");
            Assert.Equal(new[] { 0, 0, 640, 360 }, source());
        }

        [Fact]
        public void DoubleClickEntersFullScreenAndAKeyLeavesIt()
        {
            Open(Media.Standard());
            var step = Dialogs.Begin(() => App.Call(App.Form, "WMP_DoubleClicked", null, EventArgs.Empty));
            var full = Dialogs.Next();
            Assert.Equal("FullWindow", full.GetType().Name);
            Assert.True(App.Run(() => Player.FullScreen));
            App.Run(() =>
            {
                // 0x0100 is WM_KEYDOWN. The window's message filter has to report it as handled,
                // and this takes the player out of full screen.
                var key = Message.Create(full.Handle, 0x0100, IntPtr.Zero, IntPtr.Zero);
                Assert.True(((IMessageFilter)full).PreFilterMessage(ref key));
            });
            Dialogs.End(step);
            Assert.False(App.Run(() => Player.FullScreen));

            Click("Button_Stop_Click");
            WaitState(WPlayer.PLAYSTATE.STOPPED);
            // While stopped, a double click does not go full screen.
            App.Run(() => App.Call(App.Form, "WMP_DoubleClicked", null, EventArgs.Empty));
            Assert.False(App.Run(() => Player.FullScreen));
        }

        [Fact]
        public void UnreadableClipLeavesPlayerUnloadedAndNextSkipsEmptyEntries()
        {
            string folder = Path.Combine(Media.Root, "broken");
            Directory.CreateDirectory(Path.Combine(folder, "NORMAL"));
            // A text file with an MP4 name cannot be played, so the player stays UNLOAD and has no
            // graph.
            File.WriteAllText(Path.Combine(folder, "NORMAL", "230102130000.MP4"), "not a video");
            Media.Clip(Path.Combine(folder, "NORMAL", "230102130010.MP4"));
            App.Run(() => App.Form.RefreshPlayList(folder, null));
            WaitState(WPlayer.PLAYSTATE.UNLOAD);
            Assert.Null(Graph());
            Click("Button_Next_Click");
            WaitState(WPlayer.PLAYSTATE.PLAYING);
            Assert.EndsWith("230102130010.MP4", App.Run(() => Player.FilePath));

            // the front list holds an empty entry where only the rear camera has a clip
            string front = Path.Combine(Media.Root, "gapFront"), rear = Path.Combine(Media.Root, "gapRear");
            foreach (string name in new[] { "230103140000", "230103140020" })
                Media.Clip(Path.Combine(front, "NORMAL", name + ".MP4"));
            foreach (string name in new[] { "230103140000", "230103140010", "230103140020" })
                Media.Clip(Path.Combine(rear, "NORMAL", name + ".MP4"));
            Open(front, rear);
            Assert.Equal(string.Empty, App.Run(() => Player.GetPlayList(WPlayer.SCREEN.FRONT)[1]));
            // Next from index 0 skips the empty entry and goes straight to index 2.
            Click("Button_Next_Click");
            App.Wait(() => Index == 2 && State == WPlayer.PLAYSTATE.PLAYING);
        }
    }
}

/*
 * Checks the folder selection window, both on its own and as MainForm's ShowFolderDialog opens it.
 * Browse presses one of the window's browse buttons and answers the folder dialog that opens with
 * a given folder. The tests then press OK or Cancel and check the error messages, the chosen
 * paths, and the playlists built from those paths.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MPlayer_FormVer.ChildForms;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    [Collection("App")]
    public class SelectWndTests
    {
        static void Browse(Form wnd, string button, string folder)
        {
            App.Run(() => App.Field(wnd, button) is Button b && b.Enabled);
            var step = Dialogs.Begin(() => ((Button)App.Field(wnd, button)).PerformClick());
            Dialogs.Folder(Dialogs.Next(wnd), folder);
            Dialogs.End(step);
        }

        [Fact]
        public void OkNeedsAFrontFolderAndTwoDifferentFolders()
        {
            string rear;
            string front = Media.Standard(out rear);
            SelectWnd wnd = null;
            DialogResult result = DialogResult.None;
            // ShowDialog returns only when the window closes, so result is set at the end of the
            // step.
            var step = Dialogs.Begin(() => { using (wnd = new SelectWnd(null, null)) result = wnd.ShowDialog(); });
            Dialogs.Next();

            Dialogs.Click(wnd, Properties.Resources.STRING_OK);
            // OK with no front folder shows the not-selected error and keeps the window open.
            Assert.Equal(Properties.Resources.STRING_ERROR_NOT_SELECTED, Dialogs.Answer(wnd));
            Assert.True(App.Run(() => wnd.Visible));

            Browse(wnd, "buttonFront", front);
            // The same folder for both cameras is refused as a duplicate.
            Browse(wnd, "buttonRear", front);
            Dialogs.Click(wnd, Properties.Resources.STRING_OK);
            Assert.Equal(Properties.Resources.STRING_ERROR_DUPPLICATE_PATH, Dialogs.Answer(wnd));
            Assert.True(App.Run(() => wnd.Visible));

            Browse(wnd, "buttonRear", rear);
            Assert.Equal(rear, App.Run(() => ((TextBox)App.Field(wnd, "textBoxRear")).Text));
            Dialogs.Click(wnd, Properties.Resources.STRING_OK);
            Dialogs.End(step);
            Assert.Equal(DialogResult.OK, result);
            // The chosen paths can still be read after the using block has disposed the window.
            Assert.Equal(front, wnd.FrontPath);
            Assert.Equal(rear, wnd.RearPath);
        }

        [Fact]
        public void BrowseFolderOpensAFrontRearPairAndCancelChangesNothing()
        {
            string rear;
            string front = Media.Standard(out rear);
            var step = Dialogs.Begin(() => App.Call(App.Form, "ShowFolderDialog"));
            var wnd = Dialogs.Next();
            Browse(wnd, "buttonFront", front);
            Browse(wnd, "buttonRear", rear);
            Dialogs.Click(wnd, Properties.Resources.STRING_OK);
            Dialogs.End(step);
            PlaybackTests.WaitState(WPlayer.PLAYSTATE.PLAYING);

            var lists = App.Run(() => new[] { App.Form.Player.GetPlayList(WPlayer.SCREEN.FRONT).ToList(), App.Form.Player.GetPlayList(WPlayer.SCREEN.REAR).ToList() });
            Assert.Equal(lists[0].Count, lists[1].Count);
            // Rows pair up by file name. Rear row 2 is empty because the rear folder has no 120020
            // clip, which is third in the front list.
            Assert.Equal(Path.Combine(front, "NORMAL", "230101120000.MP4"), lists[0][0]);
            Assert.Equal(Path.Combine(rear, "NORMAL", "230101120000.MP4"), lists[1][0]);
            Assert.Equal(Path.Combine(rear, "NORMAL", "230101120010.MP4"), lists[1][1]);
            Assert.Equal(string.Empty, lists[1][2]);
            // Choosing a rear folder enables the rear camera button.
            Assert.True(App.Run(() => ((Control)App.Field(App.Form, "btCamRear")).Enabled));

            step = Dialogs.Begin(() => App.Call(App.Form, "ShowFolderDialog"));
            // Cancel leaves the playlists and the playing clip as they were.
            Dialogs.Click(Dialogs.Next(), Properties.Resources.STRING_CANCEL);
            Dialogs.End(step);
            Assert.Equal(lists[0], App.Run(() => App.Form.Player.GetPlayList(WPlayer.SCREEN.FRONT).ToList()));
            Assert.Equal(WPlayer.PLAYSTATE.PLAYING, PlaybackTests.State);
        }
    }
}

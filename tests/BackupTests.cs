/*
 * Tests File > Backup end to end against the running program. Each window test builds a throwaway
 * recorder folder under Media.Root and opens it through PlaybackTests.Open. It then starts
 * ShowBackupWindow with Dialogs.Begin, so the modal window does not block the test thread. The
 * window is reached with Dialogs.Next, its private grid, fields and methods are used by reflection
 * on the UI thread through App, and message boxes are answered with Dialogs.Answer. Each test that
 * begins a step ends it with Dialogs.End; the last test calls FileTreat directly, without the
 * window.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MPlayer_FormVer.ChildForms;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    /// <summary> File > Backup: MainForm.ShowBackupWindow, BackupWindow and FileTreat. </summary>
    [Collection("App")]
    public class BackupTests
    {
        /// <summary> A disposable front-only folder: two NORMAL clips and an EVENT clip with logs, a picture, the recorder settings. </summary>
        static string Source(string name)
        {
            // Eight files in all: three clips, each with an NMEA log beside it, one picture and a
            // settings file. The copy test checks this count in the source afterwards.
            string folder = Path.Combine(Media.Root, name);
            Media.Nmea(Media.Clip(Path.Combine(folder, "NORMAL", "230108090000.MP4")));
            Media.Nmea(Media.Clip(Path.Combine(folder, "NORMAL", "230108090010.MP4")));
            Media.Nmea(Media.Clip(Path.Combine(folder, "EVENT", "230108090020.MP4")));
            Media.Picture(Path.Combine(folder, "PICTURE", "230108090100.JPG"));
            Directory.CreateDirectory(Path.Combine(folder, "SYSTEM"));
            File.WriteAllText(Path.Combine(folder, "SYSTEM", "settings.bin"), "TIMEZONE=0\n");
            // One fixed write time on every file lets the copy test tell that times were carried
            // over and not set to the moment of copying.
            foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                File.SetLastWriteTime(file, new DateTime(2023, 1, 8, 9, 30, 0));
            return folder;
        }

        static BackupWindow Open(string folder, out IAsyncResult step)
        {
            // A folder must be loaded first; with nothing loaded, or with a rear folder as well,
            // ShowBackupWindow shows an error instead, as BackupNeedsFrontFilesOnly checks.
            PlaybackTests.Open(folder);
            step = Dialogs.Begin(() => App.Call(App.Form, "ShowBackupWindow"));
            return (BackupWindow)Dialogs.Next();
        }

        static DataGridView Grid(BackupWindow w) { return App.Run(() => (DataGridView)App.Field(w, "dataGrid")); }

        /// <summary>
        /// GetRequiredSpace is private and is called by reflection with the argument 1; the tests
        /// use it as the byte total of the ticked rows.
        /// </summary>
        static long Required(BackupWindow w) { return App.Run(() => (long)App.Call(w, "GetRequiredSpace", 1)); }

        static void Execute(BackupWindow w, string name)
        {
            // The name given here is the subfolder created under the backup path; the checks on it
            // run when Execute is clicked.
            App.Run(() => ((TextBox)App.Field(w, "textBoxFolder")).Text = name);
            Dialogs.Click(w, Properties.Resources.STRING_EXECUTE);
        }

        [Fact]
        public void BackupCopiesTheTickedFilesWithLogsAndSettingsKeepingPathsAndTimes()
        {
            string source = Source("backupSource");
            string destination = Path.Combine(Media.Root, "backupDestination");
            Directory.CreateDirectory(destination);
            IAsyncResult step;
            var w = Open(source, out step);
            var grid = Grid(w);
            App.Run(() =>
            {
                // Four rows: the three clips and the picture. The logs and the settings file have
                // no row but are still copied, as the file list below shows.
                Assert.Equal(4, grid.Rows.Count);
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.True((bool)r.Cells[0].Value));
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.IsAssignableFrom<System.Drawing.Image>(r.Cells[2].Value));
            });

            // Change opens a folder browser, which is answered with the destination; the choice is
            // stored in Settings.BackupPath.
            var change = Dialogs.Begin(() => App.Call(w, "ButtonChange_Click", null, EventArgs.Empty));
            Dialogs.Folder(Dialogs.Next(w), destination);
            Dialogs.End(change);
            Assert.Equal(destination, App.Form.Settings.BackupPath);

            long all = Required(w);
            // The expected drop when row 1 (230108090010) is unticked is its clip plus its log;
            // for example, with a total of 1000 bytes and 300 for these two, 700 remains.
            long clip = new FileInfo(Path.Combine(source, "NORMAL", "230108090010.MP4")).Length + new FileInfo(Path.Combine(source, "NORMAL", "230108090010.NMEA")).Length;
            Dialogs.Click(w, Properties.Resources.STRING_UNCHECK_ALL);
            App.Wait(() => Required(w) == 0);
            Dialogs.Click(w, Properties.Resources.STRING_CHECK_ALL);
            App.Wait(() => Required(w) == all);
            App.Run(() => grid.Rows[1].Cells[0].Value = false);
            Assert.Equal(all - clip, Required(w));

            // Yes to the confirmation starts the copy; the next box reports completion, after
            // which the step can end.
            Execute(w, "copy1");
            Assert.Equal(Properties.Resources.STRING_CONFIRM_BACKUP, Dialogs.Answer(w, "Yes"));
            Assert.Equal(Properties.Resources.STRING_BACKUP_DONE, Dialogs.Answer(w));
            Dialogs.End(step);

            string copy = Path.Combine(destination, "copy1");
            // Paths are made relative to the copy folder, so the sorted list can be compared with
            // the source layout.
            var copied = Directory.GetFiles(copy, "*", SearchOption.AllDirectories).Select(f => f.Substring(copy.Length + 1)).OrderBy(f => f).ToArray();
            // The unticked clip and its log are absent. The logs of the ticked clips and
            // SYSTEM/settings.bin are present although they had no row.
            Assert.Equal(new[] { "EVENT/230108090020.MP4", "EVENT/230108090020.NMEA", "NORMAL/230108090000.MP4", "NORMAL/230108090000.NMEA",
                "PICTURE/230108090100.JPG", "SYSTEM/settings.bin" }.Select(f => f.Replace('/', Path.DirectorySeparatorChar)), copied);
            foreach (string file in copied)
            {
                Assert.Equal(File.ReadAllBytes(Path.Combine(source, file)), File.ReadAllBytes(Path.Combine(copy, file)));
                // Content must match byte for byte, and each copy must still carry the 09:30 time
                // that Source set.
                Assert.Equal(new DateTime(2023, 1, 8, 9, 30, 0), File.GetLastWriteTime(Path.Combine(copy, file)));
            }
            // The source still holds all eight files, so the backup copied rather than moved.
            Assert.Equal(8, Directory.GetFiles(source, "*", SearchOption.AllDirectories).Length);
        }

        [Fact]
        public void BackupRefusesBadNamesLittleSpaceAndNoTicks()
        {
            string source = Source("backupRefusals");
            string destination = Path.Combine(Media.Root, "backupRefusalsTo");
            Directory.CreateDirectory(Path.Combine(destination, "taken"));
            App.Form.Settings.BackupPath = destination;
            IAsyncResult step;
            var w = Open(source, out step);

            // Each refusal shows a message box and leaves the window open for the next try: a
            // folder that exists, a character not allowed in file names, an empty name.
            Execute(w, "taken");
            Assert.Equal(Properties.Resources.STRING_DIRNAME_ALREADY_EXISTS, Dialogs.Answer(w));
            Execute(w, "a" + Path.GetInvalidFileNameChars().Last() + "b");
            Assert.Equal(Properties.Resources.STRING_INVALID_CHAR_IN_DIRNAME, Dialogs.Answer(w));
            Execute(w, string.Empty);
            Assert.Equal(Properties.Resources.STRING_NO_DIRNAME, Dialogs.Answer(w));
            // Zero free space makes the ticked total too large.
            App.Run(() => App.SetField(w, "diskFreeValue", 0L));
            Execute(w, "fresh");
            Assert.Equal(Properties.Resources.STRING_NO_SPACE, Dialogs.Answer(w));

            // With nothing ticked, the no-selection message appears although free space is still
            // zero.
            Dialogs.Click(w, Properties.Resources.STRING_UNCHECK_ALL);
            Execute(w, "fresh");
            Assert.Equal(Properties.Resources.STRING_NO_SELECT, Dialogs.Answer(w));
            // No refused attempt created a folder.
            Assert.Equal(new[] { "taken" }, Directory.GetDirectories(destination).Select(Path.GetFileName));
            Dialogs.Click(w, Properties.Resources.STRING_CANCEL);
            Dialogs.End(step);
        }

        [Fact]
        public void CancelDuringTheCopyStopsBeforeTheNextFile()
        {
            string source = Source("backupCancel");
            string destination = Path.Combine(Media.Root, "backupCancelTo");
            Directory.CreateDirectory(destination);
            App.Form.Settings.BackupPath = destination;
            IAsyncResult step;
            var w = Open(source, out step);
            Execute(w, "copy");
            var question = Dialogs.Next(w);
            App.Run(() => App.SetField(w, "msgBoxShown", true));         // holds the copy before its first file
            Dialogs.Click(question, "Yes");
            // isBackupWorking turning true shows the copy has started, so Cancel meets a running
            // copy and asks for confirmation.
            App.Wait(() => App.Run(() => (bool)App.Field(w, "isBackupWorking")));
            Dialogs.Click(w, Properties.Resources.STRING_CANCEL);
            Assert.Equal(Properties.Resources.STRING_CONFIRM_CANCEL, Dialogs.Answer(w, "Yes"));
            Dialogs.End(step);
            // After a confirmed cancel, no copy folder is left at the destination.
            Assert.False(Directory.Exists(Path.Combine(destination, "copy")));
        }

        [Fact]
        public void BackupNeedsFrontFilesOnly()
        {
            // Refreshing with an empty path leaves no data loaded, so the window is refused.
            App.Run(() => App.Form.RefreshPlayList(string.Empty));
            var step = Dialogs.Begin(() => App.Call(App.Form, "ShowBackupWindow"));
            Assert.Equal(Properties.Resources.STRING_ERROR_NO_DATA_LOADED, Dialogs.Answer());
            Dialogs.End(step);
            string rear;
            // A front and rear pair plays, but backup refuses it.
            PlaybackTests.Open(Media.Standard(out rear), rear);
            step = Dialogs.Begin(() => App.Call(App.Form, "ShowBackupWindow"));
            Assert.Equal(Properties.Resources.STRING_ERROR_CANNOT_BACKUP_FR, Dialogs.Answer());
            Dialogs.End(step);
        }

        [Fact]
        public void ReplacePathMovesAWholeFolderOnly()
        {
            // ReplacePath swaps the root prefix for the destination and keeps the rest of the
            // path.
            var treat = new FileTreat();
            string root = Path.Combine(Path.GetTempPath(), "rec");
            Assert.Equal(Path.Combine(Path.GetTempPath(), "copy", "NORMAL", "a.MP4"),
                treat.ReplacePath(Path.Combine(root, "NORMAL", "a.MP4"), root, Path.Combine(Path.GetTempPath(), "copy")));
            // "record" begins with the characters "rec" but is another folder, so its path comes
            // back unchanged; the root must match whole folder names.
            Assert.Equal(Path.Combine(Path.GetTempPath(), "record", "a.MP4"),
                treat.ReplacePath(Path.Combine(Path.GetTempPath(), "record", "a.MP4"), root, Path.Combine(Path.GetTempPath(), "copy")));
        }
    }
}

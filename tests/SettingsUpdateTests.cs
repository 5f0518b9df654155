/*
 * Restarts the program through App to check what it keeps between runs and what it checks at
 * start. One test sets volume and backup path and finds them again after a restart. It then turns
 * the settings file into a folder to get the error on closing, and cuts the file short to get
 * defaults. StartChecking points the update check at a URL, restarts, and returns the text of any
 * modal message; the update test feeds it version lists from a LocalServer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    /// <summary> Settings kept between runs, and the update check at start. </summary>
    [Collection("App")]
    public class SettingsUpdateTests
    {
        static string SettingsFile { get { return Path.Combine(App.Form.AppFilesPath, "settings.xml"); } }

        /// <summary> Closes the program as a user does and starts it again. </summary>
        static void Restart()
        {
            App.Stop();
            App.Start();
        }

        [Fact]
        public void VolumeAndBackupPathComeBackAfterARestartAndDamageGivesDefaults()
        {
            string backup = Path.Combine(Media.Root, "backups");
            App.Run(() =>
            {
                App.Form.SetMediaPlayerVolume(35);
                App.Form.Settings.BackupPath = backup;
            });
            // Taken before Restart, while App.Form is still the running form.
            string file = SettingsFile;
            Restart();
            Assert.Contains("<Volume>35</Volume>", File.ReadAllText(file));
            Assert.Equal(35, App.Form.Settings.Volume);
            Assert.Equal(backup, App.Form.Settings.BackupPath);
            Assert.Equal(35, App.Run(() => App.Form.GetMediaPlayerVolume()));

            // a settings file that cannot be written is reported on closing
            File.Delete(file);
            // A folder with the settings file's name makes writing the file fail on closing.
            Directory.CreateDirectory(file);
            // Started on another task before App.Stop, so it is already waiting for the message
            // that closing shows.
            var answer = System.Threading.Tasks.Task.Run(() => Dialogs.Answer());
            App.Stop();
            Assert.Equal(Properties.Resources.STRING_SET_NONWRITE, answer.Result);
            Directory.Delete(file);

            // The XML is cut short and cannot be read, so the defaults apply.
            File.WriteAllText(file, "<Settings><Volume>35");
            App.Start();
            Assert.Equal(50, App.Form.Settings.Volume);
            Assert.Equal(13, App.Form.Settings.MapZoomLv);
        }

        /// <summary> Starts the program with UpdUrl set and returns the text of the message it shows, or null. </summary>
        static string StartChecking(string url)
        {
            // Set before the restart, which saves it, so the check at the next start uses it.
            App.Form.Settings.UpdUrl = url;
            Restart();
            object checker = App.Run(() => App.Field(App.Form, "updateChecker"));
            // Done once the checker's bgWorker field is null or some modal message is open.
            App.Wait(() => App.Run(() => App.Field(checker, "bgWorker") == null || Application.OpenForms.Cast<Form>().Any(f => f.Modal)));
            var box = App.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal));
            if (box == null)
                return null;
            string text = Dialogs.Text(box);
            // The found-with-URL message is closed with Cancel, and any other message with OK.
            Dialogs.Click(box, text == string.Format(Properties.Resources.STRING_NEW_VER_FOUND_WITH_URL, "2.0.0.0") ? "Cancel" : "OK");
            App.Wait(() => App.Run(() => !box.Modal && !box.Visible && App.Form.Enabled));
            return text;
        }

        [Fact]
        public void UpdateCheckReportsOnlyANewerVersionOfThisModel()
        {
            // rest gives either a bare '>' or a URL attribute followed by '>', and then the
            // version text.
            Func<string, string, string> entry = (code, rest) => "<VerEntry Code=\"" + code + "\"" + rest + "</VerEntry>";
            var pages = new Dictionary<string, string>
            {
                { "url.xml", "<Versions>" + entry("KDR1_J", ">9.0.0.0") + entry("KDR2_J", " URL=\"http://127.0.0.1/download\">2.0.0.0") + "</Versions>" },
                { "nourl.xml", "<Versions>" + entry("KDR2_J", ">2.0.0.0") + "</Versions>" },
                { "same.xml", "<Versions>" + entry("KDR2_J", " URL=\"http://127.0.0.1/download\">1.0.0.0") + "</Versions>" },
                { "other.xml", "<Versions>" + entry("KDR1_J", " URL=\"http://127.0.0.1/download\">9.0.0.0") + "</Versions>" },
            };
            using (var server = new LocalServer(pages))
            {
                Assert.Equal(string.Format(Properties.Resources.STRING_NEW_VER_FOUND_WITH_URL, "2.0.0.0"), StartChecking(server.Url + "url.xml"));
                Assert.Equal(string.Format(Properties.Resources.STRING_NEW_VER_FOUND_WITHOUT_URL, "2.0.0.0"), StartChecking(server.Url + "nourl.xml"));
                // An equal version, an entry for another code only, a missing page and an address
                // outside the server each give no message.
                Assert.Null(StartChecking(server.Url + "same.xml"));
                Assert.Null(StartChecking(server.Url + "other.xml"));
                Assert.Null(StartChecking(server.Url + "missing.xml"));
            }
            Assert.Null(StartChecking("http://127.0.0.1:9/down.xml"));
            // Cleared so that restarts in later tests do not run the check.
            App.Form.Settings.UpdUrl = null;
        }
    }
}

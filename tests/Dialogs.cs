using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace MPlayer_FormVer.Tests
{
    /// <summary>
    /// Answers the program's modal dialogs (Mono's MessageBox, file and folder dialogs and the
    /// program's own windows) while a step that opens them runs on the UI thread.
    /// </summary>
    public static class Dialogs
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary> Starts the step on the UI thread without waiting for it. </summary>
        public static IAsyncResult Begin(Action step)
        {
            return App.Form.BeginInvoke(step);
        }

        /// <summary> Waits for the step started by Begin to return. </summary>
        public static void End(IAsyncResult step)
        {
            MainForm.Instance.EndInvoke(step);
        }

        /// <summary> Waits for a modal form other than those given to show, and returns it. </summary>
        public static Form Next(params Form[] besides)
        {
            Form found = null;
            App.Wait(() => (found = App.Run(() => Application.OpenForms.Cast<Form>()
                .LastOrDefault(f => f.Modal && f.Visible && f.IsHandleCreated && !besides.Contains(f)))) != null, 15000);
            // a user takes a moment to answer, and the player's timer ticks meanwhile
            Thread.Sleep(150);
            return found;
        }

        /// <summary> The text of a MessageBox. </summary>
        public static string Text(Form box)
        {
            return App.Run(() => (string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
        }

        /// <summary> Waits for a MessageBox, returns its text and presses its button (OK, Yes...). </summary>
        public static string Answer(Form over = null, string button = "OK")
        {
            var box = over == null ? Next() : Next(over);
            string text = Text(box);
            Click(box, button);
            return text;
        }

        /// <summary> Presses a button without waiting, since the click may open another modal dialog. </summary>
        public static void Click(Form form, string buttonText)
        {
            var button = App.Run(() => All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == buttonText));
            Begin(() => button.PerformClick());
        }

        /// <summary> Types a file name into a file dialog and presses its Save/Open button. </summary>
        public static void File(Form dialogForm, string path)
        {
            App.Run(() =>
            {
                object dialog = Owner(dialogForm);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = path;
                var save = (Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dialog);
                Begin(() => save.PerformClick());
            });
        }

        /// <summary> Picks a folder in a FolderBrowserDialog and presses OK. </summary>
        public static void Folder(Form dialogForm, string path)
        {
            App.Run(() =>
            {
                typeof(FolderBrowserDialog).GetField("selectedPath", Any).SetValue(Owner(dialogForm), path);
                dialogForm.DialogResult = DialogResult.OK;
            });
        }

        public static void Cancel(Form form)
        {
            App.Run(() => form.DialogResult = DialogResult.Cancel);
        }

        static object Owner(Form dialogForm)
        {
            return dialogForm.GetType().GetField("owner", Any).GetValue(dialogForm);
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (var d in All(child))
                    yield return d;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MPlayer_FormVer.Tests
{
    /// <summary>
    /// Every test class joins this collection, so the program is closed (as a user closes it) once
    /// they have all run, and the runner can exit.
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppCollection.Closer>
    {
        public class Closer : IDisposable
        {
            public void Dispose()
            {
                App.Stop();
                try { System.IO.Directory.Delete(Media.Root, true); } catch (System.IO.IOException) { }
            }
        }
    }

    /// <summary>
    /// The program started once, as Program.Main starts it, on its own UI thread. Tests run their
    /// steps on that thread and answer its modal dialogs through Dialogs.
    /// </summary>
    public static class App
    {
        static Thread uiThread;

        public static MainForm Form { get { Start(); return MainForm.Instance; } }

        public static void Start()
        {
            if (uiThread != null)
                return;
            uiThread = new Thread(() =>
            {
                // Mono posts to the sync context through one control made on the first UI thread;
                // a program started again in this process needs one on its own thread.
                var invoker = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic);
                if (invoker != null && invoker.GetValue(null) != null)
                {
                    var control = new Control();
                    control.CreateControl();
                    invoker.SetValue(null, control);
                }
                Program.Main(new[] { "en-US" });
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.IsBackground = true;
            uiThread.Start();
            Wait(() => MainForm.Instance != null && MainForm.Instance.IsHandleCreated && Run(() => MainForm.Instance.Visible), 30000);
        }

        /// <summary> Closes the main window and waits for Program.Main to return. </summary>
        public static void Stop()
        {
            if (uiThread == null)
                return;
            MainForm.Instance.BeginInvoke(new Action(() => MainForm.Instance.Close()));
            bool ended = uiThread.Join(30000);
            uiThread = null;
            if (!ended)
                throw new TimeoutException("the program did not close");
        }

        /// <summary> Runs f on the UI thread and returns its result. </summary>
        public static T Run<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        public static void Run(Action a)
        {
            Form.Invoke(a);
        }

        /// <summary> Waits (off the UI thread) until the condition holds, or fails. </summary>
        public static void Wait(Func<bool> condition, int timeoutMs = 10000)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > timeoutMs)
                    throw new TimeoutException("condition not met in " + timeoutMs + " ms");
                Thread.Sleep(50);
            }
        }

        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }
    }
}

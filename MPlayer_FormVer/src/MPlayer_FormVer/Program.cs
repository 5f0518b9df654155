/*
 * Entry point that waits for any other running process with the same name to exit, then runs
 * MainForm with the first command-line argument or null.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

namespace MPlayer_FormVer
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //自分のプロセス名が２つ以上存在しているか
            int LifeSpan = ConstClass.MULTIPLE_LAUNCH_CHECK_TIMES;
            var localname = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            // The count includes this process, hence more than one. With
            // MULTIPLE_LAUNCH_CHECK_TIMES of 3, the third failed check shows the message, so at
            // most two intervals are slept.
            while (Process.GetProcessesByName(localname).Length > 1)
            {
                LifeSpan--;
                if (LifeSpan == 0)
                {
                    MessageBox.Show(Properties.Resources.STRING_ALREADY_LAUNCHED);
                    return;
                }
                Thread.Sleep(ConstClass.MULTIPLE_LAUNCH_CHECK_INTERVAL);
            }

            if (args.Length == 0)
            {
                Application.Run(new MainForm(null));
            }
            else
            {
                Application.Run(new MainForm(args[0]));
            }
        }
    }
}

/*
 * Writes timestamped log lines to the debug output, the console or a file, chosen once at
 * construction. For the file target, lines collect in a StringBuilder and are handed to Flush
 * either on every Write or once the buffer grows past BuffSize characters, depending on AutoFlush.
 * The formatting overloads all funnel into Write(string).
 */
using System;
using System.IO;
using System.Diagnostics;

public class LogWriter
{
    public enum OUTPUT_DEST
    {
        DEBUG_CONSOLE = 0,
        CONSOLE,
        LOGFILE,
    } 
    
    private LogWriter.OUTPUT_DEST outDest;
    private StreamWriter sw;
    private int buffSize = 2048;
    private System.Text.StringBuilder strB = new System.Text.StringBuilder();
    private bool autoFlush = true;

    /// <summary>
    /// logPath_ is used only for LOGFILE. The file is opened for appending, so existing content is
    /// kept.
    /// </summary>
    public LogWriter(LogWriter.OUTPUT_DEST outdest_, string logPath_)
    {
        this.outDest = outdest_;
        if (this.outDest == OUTPUT_DEST.LOGFILE)
        {
            if (sw == null)
            {
                this.sw = new StreamWriter(logPath_, true);
                this.sw.AutoFlush = true;
                this.strB = new System.Text.StringBuilder();
            }
        }
    }

    public bool AutoFlush
    {
        get { return this.autoFlush; }
        set { this.autoFlush = value; }
    }

    public int BuffSize
    {
        get { return this.buffSize; }
        set { this.buffSize = value; }
    }

    /// <summary>
    /// Each line is prefixed with month/day and the time to milliseconds, with no year. With
    /// AutoFlush off and the default size of 2048, the buffer is written once its length reaches
    /// 2049 characters; until then, or until Flush is called, lines stay in memory.
    /// </summary>
    public void Write(string str_)
    {
        switch (this.outDest)
        {
            case OUTPUT_DEST.DEBUG_CONSOLE:
                Debug.WriteLine(DateTime.Now.ToString("MM/dd HH:mm:ss.fff") + " : " + str_);
                break;
            case OUTPUT_DEST.CONSOLE:
                Console.WriteLine(DateTime.Now.ToString("MM/dd HH:mm:ss.fff") + " : " + str_);
                break;
            case OUTPUT_DEST.LOGFILE:
                strB.AppendLine(DateTime.Now.ToString("MM/dd HH:mm:ss.fff") + " : " + str_);

                if (this.autoFlush || (buffSize < this.strB.Length))
                {
                    this.Flush();
                }
                break;
            default:
                break;
        }
    }

    public void Write(string fmt_, object arg0_)
    {
        Write(string.Format(fmt_, arg0_));
    }

    public void Write(string fmt_, object arg0_, object arg1_)
    {
        Write(string.Format(fmt_, arg0_, arg1_));
    }

    public void Write(string fmt_, object arg0_, object arg1_, object arg2_)
    {
        Write(string.Format(fmt_, arg0_, arg1_, arg2_));
    }

    public void Write(string fmt_, object[] args_)
    {
        Write(string.Format(fmt_, args_));
    }

    /// <summary>
    /// Does nothing for non-file targets or when the buffer is empty.
    /// </summary>
    public void Flush()
    {
        if (this.outDest == OUTPUT_DEST.LOGFILE)
        {
            if (this.strB.Length > 0)
            {
                this.sw.Write(this.strB.ToString());
                this.sw.Flush();
                this.strB.Clear();
            }
        }
    }
}

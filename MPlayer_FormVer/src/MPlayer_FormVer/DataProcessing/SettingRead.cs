/*
 * Reads the recorder's time zone and summer-time flag from a settings file under the card's base
 * folder, preferring the old file and falling back to the other. Read resets both properties
 * first, so afterwards they reflect only that call. Its result separates a missing file, a read
 * failure and a file without a usable time zone.
 */
using System;
using System.IO;

namespace MPlayer_FormVer.DataProcessing
{
    /// <summary>
    /// ドライブレコーダーの設定ファイル(SYSTEM\settings.old、なければ SYSTEM\settings.bin)を読む。
    /// 設定は「名前=値」の行で、TIMEZONE(UTCからの分)とDST(1/0)を使う
    /// </summary>
    public class SettingRead
    {
        public enum ReadResult
        {
            OK,
            FILE_NOT_FOUND,
            READ_ERROR,
            NO_TIMEZONE,
        }

        /// <summary> タイムゾーン(分)。未設定は ConstClass.INVALID_TIMEZONE_VALUE </summary>
        public short TimeZone { get; private set; } = ConstClass.INVALID_TIMEZONE_VALUE;

        /// <summary> サマータイム。設定がなければnull </summary>
        public bool? Dst { get; private set; }

        public ReadResult Read(string baseFolder_)
        {
            TimeZone = ConstClass.INVALID_TIMEZONE_VALUE;
            Dst = null;
            if (string.IsNullOrEmpty(baseFolder_))
                return ReadResult.FILE_NOT_FOUND;

            string path = Path.Combine(baseFolder_, ConstClass.SETTING_LOCATION, ConstClass.SETTING_FILE_OLD);
            if (!File.Exists(path))
                path = Path.Combine(baseFolder_, ConstClass.SETTING_LOCATION, ConstClass.SETTING_FILE);
            if (!File.Exists(path))
                return ReadResult.FILE_NOT_FOUND;

            try
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    // Lines without exactly one '=' are skipped, as are unknown names. Names match
                    // case-insensitively, and a later line overrides an earlier one.
                    string[] pair = line.Split('=');
                    if (pair.Length != 2)
                        continue;
                    short timeZone;
                    int dst;
                    switch (pair[0].Trim().ToUpperInvariant())
                    {
                        case "TIMEZONE":
                            // An unparsable TIMEZONE keeps whatever value was there before, so the
                            // result may still be NO_TIMEZONE.
                            if (short.TryParse(pair[1].Trim(), out timeZone))
                                TimeZone = timeZone;
                            break;
                        case "DST":
                            if (StrParse.TryInt32(pair[1].Trim(), out dst))
                                Dst = (dst != 0);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Write("SettingRead: {0}", e);
                return ReadResult.READ_ERROR;
            }
            return (TimeZone == ConstClass.INVALID_TIMEZONE_VALUE) ? ReadResult.NO_TIMEZONE : ReadResult.OK;
        }
    }
}

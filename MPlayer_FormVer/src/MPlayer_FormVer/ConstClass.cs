/*
 * Holds compile-time constants shared by the player. They cover model and launch-check settings,
 * Win32 message and key codes, speed ratios, remote and local file locations, thumbnail size, and
 * regex fragments joined into file and folder name patterns. Because these are const, any callers
 * compiled in other assemblies keep the old values until they are rebuilt.
 */
using System;

namespace MPlayer_FormVer
{
    public static class ConstClass
    {
        /// <summary>
        /// ドラレコの機種コード
        /// 機種コードに切り替えたら変更すること
        /// ※KDR1_JからKDR2_J
        /// </summary>
        public const string MODEL_CODE = "KDR2_J";

        /// <summary>
        /// 重複起動チェック実施回数
        /// </summary>
        public const int MULTIPLE_LAUNCH_CHECK_TIMES = 20;

        /// <summary>
        /// 重複起動チェックチェック間隔
        /// （ミリ秒）
        /// </summary>
        public const int MULTIPLE_LAUNCH_CHECK_INTERVAL = 250;
        
        /// <summary>
        /// These match the standard Win32 window-message identifiers, so they can be compared with
        /// a Windows message's Msg field.
        /// </summary>
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONDBLCLK = 0x0203;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_RBUTTONUP = 0x0205;
        public const int WM_RBUTTONDBLCLK = 0x0206;

        /// <summary>
        /// These are the standard Win32 virtual-key codes for Escape, Space and Enter.
        /// </summary>
        public const int VK_ESCAPE      = 0x1b;
        public const int VK_SPACE       = 0x20;
        public const int VK_RETURN      = 0x0D;

        /// <summary>
        /// Multiplying by a ratio converts the left unit to the right one, for example 10 kn times
        /// 1.852 gives 18.52 km/h.
        /// </summary>
        public const double KNOT_KMH_RATIO = 1.852;      // 1kn == 1.852kmh
        public const double KNOT_MPH_RATIO = 1.15103;   // 1kn == 1.15103mph
        /// <summary>
        /// The km/h and mph ratios are near reciprocals, since 0.621371 times 1.60934 is about 1.
        /// </summary>
        public const double KMH_MPH_RATIO = 0.621371;   // 1kmh == 0.621371mph
        public const double MPH_KMH_RATIO = 1.60934;   // 1mph == 1.60934kmh

        public const int MAX_THUMB_CACHE = 5000;

        /// <summary>
        /// Zalnodor間接参照ファイル取得先URL
        /// </summary>
        public const string INDIRECT_FILE_URL = @"https://www.drive-reviewer.example/support/car/pcdrinfomapref.txt";
        /// <summary>
        /// Zalnodorバージョンチェック取得先URL
        /// </summary>
        public const string VERSION_CHECK_URL = @"https://www.drive-reviewer.example/support/car/pcdrinfover.xml";

        public const double MAP_INIT_X = 139.754813;
        public const double MAP_INIT_Y = 35.67773;
        public const int MAP_INIT_ZOOM = 13;
        public const int SPEED_IS_MILE = 0;
        public const Int16 INVALID_TIMEZONE_VALUE = 0x3840;

        public const int INTERPORATE_SPEED_LIMIT = 150;

        /// <summary>
        /// dat/ceCode最終分析処理の総データ登録間隔
        /// （単位：ミリ秒）
        /// </summary>
        public const double DATA_ENTRY_INTERVAL = 100;
        public const int TIMER_SLIDER_INTERVAL = 200;

        /// <summary>
        /// This placeholder keeps the same character layout as a year/month/day hour:minute:second
        /// stamp.
        /// </summary>
        public const string TIMECOUNT_NO_MEDIA = "----/--/-- --:--:--";
        

        /// <summary>
        /// 設定ファイルの出力・ID情報ファイルの参照先フォルダ
        /// </summary>
        public const string PATH_APPDATA = @"TorraNix_J";

        public const string PATH_THUMBS = @"thumbs";

        /// <summary>
        /// 実行ファイル名
        /// </summary>
        public const string EXEC_FFMPEG        = @"ffmpeg.exe";
        public const string EXEC_THUMBCREATE   = @"ThumCreate.exe";

        



        /// <summary>
        /// 設定ファイルの保存場所
        /// </summary>
        public const string SETTING_LOCATION = @".\SYSTEM";
        /// <summary>
        /// 設定ファイルの名称
        /// </summary>
        public const string SETTING_FILE = @"settings.bin";
        /// <summary>
        /// 古い設定ファイルの名称
        /// </summary>
        public const string SETTING_FILE_OLD = @"settings.old";
        /// <summary>
        /// ID情報ファイルを参照するフォルダ（４００番帯）
        /// </summary>
        public const string DIRECTORY_INFO_FILE_400 = @"..\SYSTEM\NMEA\";
        /// <summary>
        /// ID情報ファイルを参照するフォルダ（１００番帯）
        /// </summary>
        public const string DIRECTORY_INFO_FILE = @"..\..\PRIVATE\TORDEVIA\CLPEXT\";


        /// <summary>
        /// A 192 by 108 thumbnail has a 16:9 aspect ratio.
        /// </summary>
        public const int THUMB_WIDTH = 192;
        public const int THUMB_HEIGHT = 108;
        public const string INVALID_DATE = "1900/1/1 0:0:0";

        public const string PIC_FILE_EXT = @".JPG";
        public const string INFO_FILE_EXT_400 = @".NMEA";
        public const string INFO_FILE_EXT = @".CED";

        /// <summary>
        /// With string.Format, the arguments 100 and 7 produce "100_0007.CED".
        /// </summary>
        public const string INFO_FILE_FORMAT = "{0:D3}_{1:D4}" + INFO_FILE_EXT;
        /// <summary>
        /// The pattern takes any four characters followed by a number from 0001 to 9999, so
        /// "ABCD0001" matches while "ABCD0000" does not.
        /// </summary>
        public const string REG_DCF_FILE = @".{4}" + REG_0001_9999;
        /// <summary>
        /// The stamp is six two-digit fields: any year, month 01-12, day 01-31, hour 00-23, then
        /// minute and second 00-59. A month of 13 fails to match.
        /// </summary>
        public const string REG_DR400_FILE = REG_00_99 + REG_01_12 + REG_01_31 + REG_00_23 + REG_00_59 + REG_00_59;
        public const string REG_DR400_FOLDER = "(NORMAL|MANUAL|EVENT|PARKING|PICTURE)";
        public const string REG_DR400_FILE_VIDEO = REG_00_99 + REG_01_12 + REG_01_31 + REG_00_23 + REG_00_59 + REG_00_59 + @".(mp4|MP4|mov|MOV)";
        public const string REG_DR400_FILE_PIC = REG_00_99 + REG_01_12 + REG_01_31 + REG_00_23 + REG_00_59 + REG_00_59 + @".(jpg|JPG)";
        /// <summary>
        /// A folder name is a number from 100 to 999 followed by any five characters, such as
        /// "100ABCDE".
        /// </summary>
        public const string REG_DCF_FOLDER = REG_100_999 + @".{5}";
        /// <summary>
        /// In the DCF video and picture patterns, the dot before the extension is escaped so that
        /// it matches only a literal dot.
        /// </summary>
        public const string REG_DCF_FILE_VIDEO = REG_DCF_FILE + @"\.(mp4|MP4|mov|MOV)";
        public const string REG_DCF_FILE_PIC = REG_DCF_FILE + @"\.(jpg|JPG)";

        /// <summary>
        /// A const may be referenced above its declaration, because C# resolves constants
        /// regardless of order as long as no cycle exists.
        /// </summary>
        private const string REG_1000_9999 = "([1-9][\\d][\\d][\\d])";
        private const string REG_0100_0999 = "(0[1-9][\\d][\\d])";
        private const string REG_0010_0099 = "((00[1-9][\\d]))";
        private const string REG_0001_0009 = "(000[1-9])";
        /// <summary>
        /// Leading zeros are required to reach four digits, so "0000" and three-digit values never
        /// match.
        /// </summary>
        private const string REG_0001_9999 = "((000[1-9])|((00[1-9][\\d]))|(0[1-9][\\d][\\d])|([1-9][\\d][\\d][\\d]))";
        /// <summary>
        /// This piece has no group, so it joins directly onto what follows it.
        /// </summary>
        private const string REG_100_999 = "[1-9][\\d][\\d]";
        private const string REG_00_99 = "([\\d][\\d])";
        private const string REG_01_12 = "(0[1-9]|1[0-2])";
        private const string REG_01_31 = "(0[1-9]|[1-2][\\d]|3[0-1])";
        private const string REG_00_23 = "([0-1][\\d]|2[0-3])";
        private const string REG_00_59 = "([0-5][\\d])";


    }
}

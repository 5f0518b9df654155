/*
 * Main window of a viewer for recorder folders. It loads front and rear video and picture lists
 * from a chosen folder, removable drive or dropped folder, takes location, acceleration, speed and
 * ADAS rows from each video's info file, and keeps a chart, speed meter, map and status labels in
 * step with playback. Per-camera state lives in two-element arrays indexed by (int)WPlayer.SCREEN;
 * RefreshPlayList fills them and ResetDatas empties them. A WinForms timer copies the player
 * position into the track bar, and the track bar's ValueChanged handler maps that millisecond
 * position to a data row and redraws the map centre, chart cursor, labels and meter. Player events
 * load the current file's rows and update buttons and labels, while language, unit and player-mode
 * changes save the settings and restart the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.DataProcessing;

namespace MPlayer_FormVer
{
    [ComVisible(true)]
    public partial class MainForm : Form, IMessageFilter
    {
        /// <summary>
        /// Backing field for Instance. The constructor assigns it, so it refers to the most
        /// recently constructed window.
        /// </summary>
        static MainForm mainForm;

        /// <summary>
        /// Filled from the XML settings file by the constructor through a ref call. It is written
        /// back by MainForm_FormClosing and by RestartApp.
        /// </summary>
        XmlParser.Settings settings = new XmlParser.Settings();
        GUISetting gui = new GUISetting();
        FileTreat fileTreat = new FileTreat();
        DataCreate dataCreate = new DataCreate();

        /// <summary>
        /// Created in the constructor because its output destination comes from the settings, so
        /// Log returns null until the first MainForm has been built.
        /// </summary>
        static LogWriter log;

        /// <summary>
        /// One player serves both cameras: PlayerScrn selects which of its two DirectShow playlists
        /// is shown, and both playlist windows drive the same object.
        /// </summary>
        WPlayer player;
        /// <summary>
        /// Set by the playback button handlers and cleared in Application_Idle. A second click that
        /// arrives before the message queue next goes idle is therefore dropped instead of queuing
        /// another player command.
        /// </summary>
        bool buttonBusy;

        /// <summary>
        /// Index 0 and 1 follow (int)WPlayer.SCREEN. Keys are media file paths, as the lookups with
        /// player.FilePath show. RefreshPlayList replaces each dictionary with a fresh one from
        /// FileTreat.
        /// </summary>
        Dictionary<string, DCFInfo>[] videoLists = { new Dictionary<string, DCFInfo>(), new Dictionary<string, DCFInfo>() };
        Dictionary<string, DCFInfo>[] pictureLists = { new Dictionary<string, DCFInfo>(), new Dictionary<string, DCFInfo>() };

        /// <summary>
        /// [2023/01/16]イベントフォルダファイル対応
        /// </summary>
        List<EventData>[] eventDatas = { new List<EventData>(), new List<EventData>() };

        /// <summary>
        /// All four per-camera lists are out parameters of DataCreate.GetDatasFromAllCed.
        /// initLocationDatas feeds the map layers and the KML export; the other lists hold one data
        /// set per info file, found later by matching its Path.
        /// </summary>
        List<LocationDataSet>[] initLocationDatas = { new List<LocationDataSet>(), new List<LocationDataSet>() };
        List<LocationDataSet>[] locationDataList = { new List<LocationDataSet>(), new List<LocationDataSet>() };
        List<EventData>[] startFileDatas = { new List<EventData>(), new List<EventData>() };
        List<ChartDataSet>[] chartDataList = { new List<ChartDataSet>(), new List<ChartDataSet>() };
        List<ADASDataSet>[] adasDataList = { new List<ADASDataSet>(), new List<ADASDataSet>() };

        // カレントのｃｅｄデータの位置情報
        LocationData[] locationData = new LocationData[0];
        // カレントのｃｅｄデータチャートデータ
        ChartData[] chartData = new ChartData[0];
        // カレントのcedデータADASデータ
        ADASData[] adasData = new ADASData[0];

        #region ---定義フィールド---
        /// <summary>
        /// Stored as a double but always set from an int cast in SetMediaPlayerMultiply, so it only
        /// takes whole zoom factors such as 1 or 2.
        /// </summary>
        double multiply = 1; //拡大倍率
        /// <summary>
        /// Fractions of the frame width and height, clamped by SetMediaPlayerViewPoint so the
        /// zoomed view never leaves the frame.
        /// </summary>
        double centerRateX = 0.5; //拡大画像の中心位置
        double centerRateY = 0.5;
        /// <summary>
        /// While false, Slider_Tick stops writing the player position into the track bar, so a drag
        /// or a view change is not overwritten by the timer.
        /// </summary>
        bool trackBarIsAuto = true; //トラックバーの表示を動画の再生位置と同期させる
        /// <summary>
        /// Cycled by ButtonSpeed_Click through 0.5, 1, 2, 4, 8 and 16, and reapplied in
        /// WMP_MediaChange because a new file starts at the player's default rate.
        /// </summary>
        double playbackSpeed = 1; //WMPの再生速度

        /// <summary>
        /// Created on first use by ShowMapPanel; null means no map exists yet, and many methods
        /// test for that before touching the browser.
        /// </summary>
        ChildForms.MapWindow mapWindow;
        ChildForms.PlayListWindow playlistWindow; //動画リストのフォームを表示する
        ChildForms.PlayListWindow playlistWindow_Rear; //動画リストのフォームを表示する
        ChildForms.VolumeCtrl vCtrl; //VolumeControl
        ChildForms.ZoomWindow zWindow;
        ChildForms.PictureWindow picWindow;

        /// <summary>
        /// Starts as ALL, the first enum member, and is changed only inside ChangeScreenSetting
        /// before ApplyScreenPosition reads it.
        /// </summary>
        ScreenState screenState;

        /// <summary>
        /// Element 0 is the front folder and element 1 the rear folder, both after UNC resolution.
        /// An empty or null entry means no folder is loaded for that camera.
        /// </summary>
        string[] baseFolder = new string[2];
        /// <summary>
        /// Passed to ImageProcess.GetScopeImage as the scale limit for the ADAS scope picture.
        /// </summary>
        double scopeMaxValue = 0.5;
        #endregion
        #region ---バッファ的フィールド---
        /// <summary>
        /// Current media length in seconds. The track bar works in milliseconds, so GetMediaLength
        /// sets its maximum to this value times 1000.
        /// </summary>
        double mediaLength = 0;
        Bitmap speedNeedleBmp;
        /// <summary>
        /// Meter backgrounds already scaled to the speed meter box, so drawing needs no resize.
        /// DrawSpeedMeter chooses one by casting the settings' SPEED_UNIT enum, and the constructor
        /// must fill the array in that order.
        /// </summary>
        Bitmap[] speedMeterBmps = new Bitmap[2];
        FileVersionInfo version = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);

        /// <summary>
        /// Set by RefreshPlayList from the recorder settings file. When that file cannot be read
        /// they return to non-UTC, INVALID_TIMEZONE_VALUE and null.
        /// </summary>
        bool isFileUtc = false;
        short timeZone = ConstClass.INVALID_TIMEZONE_VALUE;
        bool? dst = null;
        #endregion

        /// <summary>
        /// Images for playback speeds 0.5, 1, 2, 4, 8 and 16, in that order. ButtonSpeed_MouseUp
        /// picks entry i as the first one where speed is below 0.5 * 2^(i+1).
        /// </summary>
        Image[] btSpeed = new Image[]{
            MPlayer_FormVer.Properties.Resources.bt_X1_2,
            MPlayer_FormVer.Properties.Resources.bt_X1,
            MPlayer_FormVer.Properties.Resources.bt_X2,
            MPlayer_FormVer.Properties.Resources.bt_X4,
            MPlayer_FormVer.Properties.Resources.bt_X8,
            MPlayer_FormVer.Properties.Resources.bt_X16
        };

        /// <summary>
        /// Pressed-state images in the same order as btSpeed, so one index serves both arrays.
        /// </summary>
        Image[] btSpeed_Press = new Image[]{
            MPlayer_FormVer.Properties.Resources.bt_X1_2_press,
            MPlayer_FormVer.Properties.Resources.bt_X1_press,
            MPlayer_FormVer.Properties.Resources.bt_X2_press,
            MPlayer_FormVer.Properties.Resources.bt_X4_press,
            MPlayer_FormVer.Properties.Resources.bt_X8_press,
            MPlayer_FormVer.Properties.Resources.bt_X16_press
        };

        /// <summary>
        /// Path of the file whose info data is loaded. WMP_MediaChange skips reloading when the
        /// player reports the same path again, and ResetDatas clears it so the next file always
        /// loads.
        /// </summary>
        string previousFilePath = string.Empty;

        /// <summary>
        /// Drives Slider_Tick. It is wired by RegistTimer and started at the end of the
        /// constructor, and nothing in this class stops it.
        /// </summary>
        System.Windows.Forms.Timer sliderTimer = new System.Windows.Forms.Timer() { Interval = ConstClass.TIMER_SLIDER_INTERVAL };

        /// <summary>
        /// Built in MainForm_Load and disposed by the using block in UpdateCheckCompleted once its
        /// single check finishes.
        /// </summary>
        UpdateChecker updateChecker;

        /// <summary>
        /// A null or empty locale starts the UI in ja-JP. RestartApp passes the saved culture name
        /// here, which is how a language change takes effect. The order matters: the settings are
        /// read before the log is created because the log destination is one of them.
        /// </summary>
        public MainForm(string locale=null)
        {
            InitializeComponent();
            // Hidden while being built; MainForm_Load makes it visible again after the playlists
            // are docked.
            this.Visible = false;

            // Reading Handle creates the window handle here, which RegisterChangeNotify needs
            // later. At 120 DPI the factor is 96 / 120 = 0.8, so a 9.5 pt menu font becomes 7.6
            // pt. This keeps text the same pixel size because AutoScaleMode is None.
            FontMulti = 96.0f/Graphics.FromHwnd(this.Handle).DpiX;
            foreach (ToolStripMenuItem item in menuStrip.Items)
                item.Font = new Font(item.Font.Name, item.Font.Size *  FontMulti);

            // Controls whose fonts get the same DPI factor as the menu. Other controls keep the
            // sizes given in InitializeComponent.
            List<Control> scaledControls = new List<Control>();
            scaledControls.Add(comboBox_Drives);
            scaledControls.Add(buttonShowMap);
            scaledControls.Add(label_PlayState);
            scaledControls.Add(labelGXInfo);
            scaledControls.Add(labelGYInfo);
            scaledControls.Add(labelGZInfo);
            scaledControls.Add(labelSpeedInfo);
            scaledControls.Add(labelTimeDisplay);
            foreach (Control item in scaledControls)
                item.Font = new Font(item.Font.Name, item.Font.Size * FontMulti);
            foreach (ToolStripStatusLabel item in statusStrip1.Items)
                item.Font = new Font(item.Font.Name, item.Font.Size * FontMulti);


            DoubleBuffered = true;
            // Set before the child windows are created, since they and the marker callbacks reach
            // the form through Instance.
            MainForm.Instance = this;

            // Created before the settings and the log are touched, because the log file and the
            // thumbnail cache live under this folder.
            this.AppFilesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ConstClass.PATH_APPDATA);
            Directory.CreateDirectory(AppFilesPath);

            // Overwrites the defaults in settings with the stored values.
            new XmlParser().ReadXml(ref settings);

            log = new LogWriter((LogWriter.OUTPUT_DEST)settings.DebugOut, Path.Combine(AppFilesPath, "DSP.log"));

            // 言語切り替え処理
            CultureInfo culture = string.IsNullOrEmpty(locale) ? new CultureInfo("ja-JP", false) : new CultureInfo(locale, false);
            // The UI culture chooses which Properties.Resources strings are loaded below. Copying
            // its LCID into the settings means it is saved on exit.
            Thread.CurrentThread.CurrentUICulture = culture;
            settings.LCID = Thread.CurrentThread.CurrentUICulture.LCID;

            // These three menus stay hidden, so language, unit and recorder settings cannot be
            // changed from the menu bar.
            languageMenuItem.Visible = false;
            speedUnitMenuItem.Visible = false;
            settingMenuItem.Visible = false;

            // スレッド開始
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadEx);
            // Clears buttonBusy whenever the message queue empties, which ends the click debounce.
            Application.Idle += new EventHandler(Application_Idle);
            // PreFilterMessage always returns false, so the filter passes every message on.
            Application.AddMessageFilter(this);
            // Uses the form's Handle, so the shell posts WM_SHNOTIFY messages to this window and
            // WndProc handles them.
            RegisterChangeNotify();

            // Hosts the drive combo box inside the menu strip, right after the File menu.
            ToolStripControlHost driveComboHost = new ToolStripControlHost(comboBox_Drives);
            menuStrip.Items.Insert(1, driveComboHost);

            // Gives GUISetting the menu strip; the string assignments that follow set the
            // localized texts.
            gui.Menu.SetMenu(menuStrip);
            //----------表示文字を変更 -必須ではないもの-----------
            Text = Properties.Resources.STRING_APPNAME;
            fileMenuItem.Text = Properties.Resources.STRING_MENU_FILE;
            settingMenuItem.Text = Properties.Resources.STRING_MENU_SETTING;
            recorderSettingMenuItem.Text = Properties.Resources.STRING_MENU_DRV_SETTING;
            languageMenuItem.Text = Properties.Resources.STRING_MENU_LANGUAGE;
            speedUnitMenuItem.Text = Properties.Resources.STRING_SP_UNIT;
            helpMenuItem.Text = Properties.Resources.STRING_MENU_HELP;
            seleDirMenuItem.Text = Properties.Resources.STRING_MENU_BROWSE_FOLDER;
            backupMenuItem.Text = Properties.Resources.STRING_MENU_BACKUP;
            exportKmzMenuItem.Text = Properties.Resources.STRING_MENU_EXPORTTOKMZ;
            exitAppMenuItem.Text = Properties.Resources.STRING_MENU_EXIT_APP;
            kmhMenuItem.Text = Properties.Resources.STRING_SP_KMH;
            mphMenuItem.Text = Properties.Resources.STRING_SP_MPH;
            versionMenuItem.Text = Properties.Resources.STRING_MENU_ABOUT_APP;
            videoPlayerModeMenuItem.Text = Properties.Resources.STRING_MENU_VIDEO_PLAYER_MODE;
            wmpMenuItem.Text = Properties.Resources.STRING_MENU_VIDEO_PLAYER_MODE_WMP;
            dspMenuItem.Text = Properties.Resources.STRING_MENU_VIDEO_PLAYER_MODE_DSP;

            // chart
            gui.Chart.SetChart(ref chartAccel,
                new List<string>() { Properties.Resources.STRING_G,
                (settings.SpeedUnit ? Properties.Resources.STRING_SP_MILE : Properties.Resources.STRING_SP) },
                new List<Label>() { labelGXInfo, labelGYInfo, labelGZInfo, labelSpeedInfo }, lineOnChart);
            // markers
            CurrentMarkers = new List<string>();
            CurrentMarker_Disable = new List<string>();
            // Both marker bitmaps use the size of the normal marker image, so the disabled marker
            // is stretched to match it.
            Size size = new Size(Properties.Resources.CurrentPos.Size.Width, Properties.Resources.CurrentPos.Size.Height);
            using (var image_normal = new Bitmap(size.Width, size.Height))
            {
                using (var image_disable = new Bitmap(size.Width, size.Height))
                {
                    using (var grap_normal = Graphics.FromImage(image_normal))
                    {
                        using (var grap_disable = Graphics.FromImage(image_disable))
                        {
                            grap_normal.DrawImage(Properties.Resources.CurrentPos,
                                new Rectangle(0, 0, image_normal.Width, image_normal.Height));
                            grap_disable.DrawImage(Properties.Resources.CurrentPos_Disable,
                                new Rectangle(0, 0, image_normal.Width, image_normal.Height));

                            // 72 steps of 360 / 72 = 5 degrees; list entry i holds the marker
                            // rotated by i * 5 degrees, so entry 18 is turned 90 degrees. Both
                            // lists are Base64 PNGs, ready for Maps.LoadCurrentMarker.
                            int rotationSteps = 72;
                            for (int i = 0; i < rotationSteps; i++)
                            {
                                CurrentMarkers.Add(ImageProcess.GetBase64FromImage(
                                    ImageProcess.RotateBmp(image_normal, i * (360.0f / rotationSteps)), ImageFormat.Png));
                                CurrentMarker_Disable.Add(ImageProcess.GetBase64FromImage(
                                    ImageProcess.RotateBmp(image_disable, i * (360.0f / rotationSteps)), ImageFormat.Png));
                            }
                        }
                    }
                }
            }
            // Passing null as the format leaves the encoding choice to
            // ImageProcess.GetBase64FromImage.
            FileStartMarkerB64 = ImageProcess.GetBase64FromImage(MPlayer_FormVer.Properties.Resources.fileStartMarker, null);

            // Index 0 holds an empty string, so the manual, accident and parking images sit at
            // indexes 1, 2 and 3.
            EventMarkerB64 = new List<string>();
            EventMarkerB64.Add(string.Empty);
            EventMarkerB64.Add(ImageProcess.GetBase64FromImage(MPlayer_FormVer.Properties.Resources.manual, null));
            EventMarkerB64.Add(ImageProcess.GetBase64FromImage(MPlayer_FormVer.Properties.Resources.Accident, null));
            EventMarkerB64.Add(ImageProcess.GetBase64FromImage(MPlayer_FormVer.Properties.Resources.Parking, null));

            GlobeMarkerB64 = ImageProcess.GetBase64FromImage(MPlayer_FormVer.Properties.Resources.zoomGlobe, null);
            //SpeedMeter
            Bitmap[] meters = new Bitmap[] { MPlayer_FormVer.Properties.Resources.meter, MPlayer_FormVer.Properties.Resources.meter_mile };
            // Scales the km/h and mile meter backgrounds once, so each meter redraw only overlays
            // the needle and the number.
            for (int i = 0; i < meters.Length; i++)
                speedMeterBmps[i] = ImageProcess.Resource2Bitmap(meters[i], picBoxSpeedMeter.Size);
            // The needle is scaled to the same box as the meter, so DrawSpeedMeter can rotate it
            // and overlay it without further scaling.
            speedNeedleBmp = ImageProcess.Resource2Bitmap(Properties.Resources.needle, picBoxSpeedMeter.Size);

            flipMenuItem.Visible = true;

            // メニューに区切りを配置
            PictureBox verticalLine = new PictureBox();
            // A 2-pixel-wide image one pixel shorter than the menu bar, filled below from the
            // separator resource.
            verticalLine.Image = new Bitmap(2, menuStrip.Height - 1);

            ToolStripControlHost s = new ToolStripControlHost(verticalLine);
            s.Margin = new Padding(3, 0, 5, 0);
            // Inserted before the last item, which at this point is flipMenuItem, so the separator
            // sits between the zoom presets and the flip toggle.
            menuStrip.Items.Insert(menuStrip.Items.Count - 1, s);
            using (Graphics g = Graphics.FromImage(verticalLine.Image))
            {
                using (Bitmap b = (Bitmap)Properties.Resources.separator.Clone())
                {
                    g.DrawImage(b, 0, 0, verticalLine.Width, verticalLine.Height);
                }
            }

            // ロゴをメニューの右に配置
            PictureBox logo = new PictureBox();
            // A 92x18 canvas that receives the region of the logo resource starting at (7, 6); the
            // right alignment pins it to the far end of the menu bar.
            logo.Image = new Bitmap(92, 18);
            ToolStripControlHost h = new ToolStripControlHost(logo);
            h.Alignment = ToolStripItemAlignment.Right;
            menuStrip.Items.Add(h);
            using (Graphics g = Graphics.FromImage(logo.Image))
            {
                using (Bitmap b = Properties.Resources.logo.Clone(
                    new Rectangle(7, 6, 92, 18), Properties.Resources.logo.PixelFormat))
                {
                    g.DrawImage(b, new Rectangle(0, 0, logo.Image.Width, logo.Image.Height));
                }
            }

            //-----ボタンアイコンを設置-------
            panelScope.Visible = false;
            // Starts with the map panel hidden and the MAP button shown; the map window is created
            // only when that button is pressed.
            HideMapPanel();

            // The picture viewer is docked over the video panel and hidden;
            // AttachPictureboxToWindow(false) sets its size, anchors and draw position.
            picWindow = new PictureWindow();
            AttachPictureboxToWindow(false);

            //mode
            WPlayer.PLAYER_MODE mode = WPlayer.PLAYER_MODE.DSP;
            // The player mode is fixed to DSP here, and the mode chooser is taken out of the Help
            // menu.
            helpMenuItem.DropDownItems.Remove(videoPlayerModeMenuItem);
            player = new WPlayer(mode, panel_MediaPlayer, 0);
            // As a non-top-level form the player can be placed inside panel_MediaPlayer like a
            // control.
            player.TopLevel = false;
            // Parented before Show(): under Mono a parentless child form gets no handle, so Load
            // would never run and its player forms would become separate top-level windows.
            panel_MediaPlayer.Controls.Add(player);
            // Restores the saved volume; SetMediaPlayerVolume keeps the setting in step from then
            // on.
            player.Volume = settings.Volume;
            player.VRenderMode = settings.VRender;
            player.Show();
            // These four handlers tie player events to the form: a media change loads the file's
            // info data, and a status change updates labels and the play button.
            player.MediaChanged += new System.EventHandler(WMP_MediaChange);
            player.StatusChanged += new System.EventHandler(WMP_StatusChange);
            player.MediaErrorOccured += new System.EventHandler(this.MediaErrorOccured);
            player.DoubleClicked += new System.EventHandler(WMP_DoubleClicked);

            // Two playlist windows share the one player. MainForm_Load stacks them in the same
            // panel, and SwitchPlayer brings the active camera's window to the front.
            playlistWindow = new PlayListWindow(player, this);
            playlistWindow.Show();
            playlistWindow_Rear = new PlayListWindow(player, this);
            playlistWindow_Rear.Show();

            // Starts on the front camera with the rear button disabled; RefreshPlayList enables
            // the rear button once rear files exist.
            SwitchPlayer(WPlayer.SCREEN.FRONT);
            btCamRear.Enabled = false;
            // Zero until GetMediaLength sets the real length in milliseconds.
            trackBarPlayPosition.Maximum = 0;

            // The Tick handler is attached before the timer starts, so the first tick already
            // updates the slider.
            RegistTimer();
            CtrlTimer(TimerActions.TIMER_START);

            // Lets the player react to the start and end of a window resize or move.
            ResizeBegin += new EventHandler((sender, e) =>
            {
                player.MoveBegin(this);
            });
            ResizeEnd += new EventHandler((sender, e) =>
            {
                player.MoveEnd(this);
            });
        }

        #region ---Property---
        /// <summary> メインウィンドウ </summary>
        public static MainForm Instance
        {
            // Static so child windows and marker callbacks can reach the form without holding a
            // reference.
            get { return mainForm; }
            set { mainForm = value; }
        }

        /// <summary> ログ保存オブジェクト </summary>
        public static LogWriter Log
        {
            get { return log; }
        }

        /// <summary> CEDファイルがUTC時間か </summary>
        public bool IsFileUtc
        {
            get { return isFileUtc; }
        }

        /// <summary> タイムゾーンオフセット(分) </summary>
        public short TimeZone
        {
            get { return timeZone; }
        }

        /// <summary> サマータイムを適用しているか </summary>
        public bool? DST
        {
            get { return dst; }
        }

        /// <summary> GUI設定クラス </summary>
        public GUISetting GUI
        {
            get { return gui; }
        }

        /// <summary> 静止画ビューワ </summary>
        public PictureWindow PicWindow
        {
            get { return picWindow; }
            set { picWindow = value; }
        }

        /// <summary>
        /// (MapWindowからの)WebBrowserのプロパティ
        /// </summary>
        public WebBrowser MapBrowser
        {
            get
            {
                // Null whenever no map window exists, so callers must check the result.
                if (mapWindow != null)
                    return mapWindow.Browser;
                else
                    return null;
            }
        }

        /// <summary> 動画プレーヤー </summary>
        public WPlayer Player
        {
            get { return player; }
        }

        public DateTime UnixEpoch
        {
            // Returns a new UTC value on each call, for converting Unix-time fields.
            get { return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); }
        }

        public FileVersionInfo Version
        {
            get { return version; }
        }

        public CultureInfo Culture
        {
            // Returns the formatting culture, not the UI culture the constructor sets from the
            // locale argument.
            get { return CultureInfo.CurrentCulture; }
        }

        /// <summary>
        /// Per-user folder under the roaming application data folder. It holds the log file and the
        /// thumbnail cache.
        /// </summary>
        public string AppFilesPath { get; set; }

        /// <summary> ドライブ名(x:) </summary>
        public string BaseFolder
        {
            // Always the front folder, even while the rear view is shown.
            get { return baseFolder[(int)WPlayer.SCREEN.FRONT]; }
        }
        /// <summary> 現在位置マーカー </summary>
        public List<string> CurrentMarkers { get; set; }

        /// <summary> 現在位置マーカー（ディセーブル用） </summary>
        public List<string> CurrentMarker_Disable { get; set; }

        /// <summary> 開始点マーカー </summary>
        public string FileStartMarkerB64 { get; set; }

        /// <summary> イベント </summary>
        public List<string> EventMarkerB64 { get; set; }

        /// <summary> 地球儀マーカー</summary>
        public string GlobeMarkerB64 { get; set; }

        public XmlParser.Settings Settings
        {
            get { return settings; }
        }

        /// <summary> MainFormのゲーム間サイズに対するフォントのサイズ倍数(1.25 → 125%)</summary>
        public float FontMulti { get; set; }

        /// <summary> XMLから読み込み予定のMapの地図タイルのURL </summary>
        public string MapApiUrl { get; set; }

        /// <summary>
        /// Filled by ShowMapPanel from the server reply or, when that fails, from the settings; it
        /// stays null while no network is available.
        /// </summary>
        public string MapTileUrl { get; set; }

        /// <summary>
        /// Empty when the server gives no text or the settings fallback is used.
        /// </summary>
        public string CopyRightText { get; set; }

        #endregion

        #region ---Event---
        /// <summary>
        /// Letting every message through keeps the filter from changing normal message handling.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            return false;
        }

        /// <summary>
        /// Any unhandled exception on the UI thread is shown to the user and written to the log,
        /// and the application keeps running.
        /// </summary>
        private static void Application_ThreadEx(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message + Environment.NewLine + e.Exception.StackTrace);
            Log.Write(e.Exception.Message + Environment.NewLine + e.Exception.StackTrace);
        }

        /// <summary>
        /// Runs when the message queue empties, which ends the click debounce used by the playback
        /// buttons.
        /// </summary>
        void Application_Idle(object sender, EventArgs e)
        {
            buttonBusy = false;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Fills the drive combo before the form is shown. Its handler is detached meanwhile,
            // so nothing is loaded automatically.
            GetRemovalDrives();
            label_PlayState.Text = Properties.Resources.STRING_MEDIA_UNLOAD;
            // Aligns the chart, ADAS scope and speed meter along the top of the bottom region.
            panelChart.Top = picboxADAS.Top = panelSpeedMeter.Top = 0;

            // Both playlist windows fill panelTitlelist on top of each other. Only the one
            // SwitchPlayer last brought to the front is visible.
            panelTitlelist.Controls.Add(playlistWindow);
            panelTitlelist.Controls.Add(playlistWindow_Rear);
            playlistWindow.Location = playlistWindow_Rear.Location = new Point(0, 0);
            playlistWindow.Size = playlistWindow_Rear.Size = panelTitlelist.Size;
            playlistWindow.Dock = playlistWindow_Rear.Dock = DockStyle.Fill;
            // Each window copies its tab index to the other, so switching cameras keeps the same
            // tab open.
            playlistWindow.SelectedTabIndexChanged += new EventHandler(PlaylistWindow_SelectedTabChanged);
            playlistWindow_Rear.SelectedTabIndexChanged += new EventHandler(PlaylistWindowRear_SelectedTabChanged);
            panel_LeftRegion.Resize += new EventHandler(Panel_LeftRegion_Resize);
            this.Visible = true;

            // 更新確認
            updateChecker = new UpdateChecker();
            // The check runs in the background; UpdateCheckCompleted reports the result on
            // completion.
            updateChecker.CheckCompleted += new RunWorkerCompletedEventHandler(UpdateCheckCompleted);
            // A blank UpdUrl setting falls back to the built-in address.
            string updateUrl = string.IsNullOrEmpty(settings.UpdUrl) ?
                "https://www.vendor.example/support/car/pcdrinfover.xml" : settings.UpdUrl;
            // Called last, so the form is already visible when any new-version message box
            // appears.
            updateChecker.Checkupdate(updateUrl, ConstClass.MODEL_CODE);
        }

        /// <summary>
        /// e.Result is read as a bool that is true when a newer version exists. With a support URL
        /// the user may open that page; otherwise only the version is shown.
        /// </summary>
        private void UpdateCheckCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Guards against a completion that arrives with no checker stored in the field.
            if (updateChecker == null)
                return;
            // The using block disposes the checker whichever branch returns.
            using (updateChecker)
            {
                if (!(bool)e.Result)
                    return;
                if (updateChecker.HasSupportUrl)
                {
                    string message = string.Format(Properties.Resources.STRING_NEW_VER_FOUND_WITH_URL, updateChecker.Ver);
                    if (MessageBox.Show(this, message, Properties.Resources.STRING_COMFIRM, MessageBoxButtons.OKCancel) == DialogResult.OK)
                        Process.Start(updateChecker.SupportUrl);
                }
                else
                    MessageBox.Show(string.Format(Properties.Resources.STRING_NEW_VER_FOUND_WITHOUT_URL, updateChecker.Ver));
            }
        }

        /// <summary>
        /// Keeps the rear window on the same tab as the front one.
        /// </summary>
        private void PlaylistWindow_SelectedTabChanged(object sender, EventArgs e)
        {
            playlistWindow_Rear.SelectedTabIndex = playlistWindow.SelectedTabIndex;
        }

        private void PlaylistWindowRear_SelectedTabChanged(object sender, EventArgs e)
        {
            playlistWindow.SelectedTabIndex = playlistWindow_Rear.SelectedTabIndex;
        }

        /// <summary>
        /// Shows the rear screen once and then returns to the front before anything is loaded. It
        /// then draws the meter at 0 and a chart from one default row, so those views are not blank
        /// at start.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Under Mono the rear player's forms get their parent windows only once its panel has
            // been shown, so the rear panel is shown once before anything is loaded.
            player.PlayerScrn = WPlayer.SCREEN.REAR;
            player.PlayerScrn = WPlayer.SCREEN.FRONT;
            DrawSpeedMeter(0);
            ChartData[] initialDatas = new ChartData[] { new ChartData() };
            DrawChart(initialDatas);
            SetLabelInfo(initialDatas.First());
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Trims the thumbnail cache before the settings are saved and child windows are
            // released.
            DeleteExtraThumbs();
            // A failed save is reported once, not again when Application.Exit below re-enters.
            if (!new XmlParser().WriteXml(Settings) && e.CloseReason != CloseReason.ApplicationExitCall)
                MessageBox.Show(Properties.Resources.STRING_SET_NONWRITE);
            // Owned windows such as the zoom and volume controls are detached and disposed
            // explicitly before the application exits.
            foreach (Form owned in OwnedForms)
            {
                RemoveOwnedForm(owned);
                owned.Dispose();
            }
            // Application.Exit closes every form again; under Mono that re-enters this handler, so
            // it is called only when the exit is not already under way.
            if (e.CloseReason != CloseReason.ApplicationExitCall)
                Application.Exit();
        }

        /// <summary>
        /// 上限を超えたサムネイルを古い順に削除
        /// </summary>
        private void DeleteExtraThumbs()
        {
            // Nothing to trim when the cache folder has never been created.
            string thumbFolder = Path.Combine(AppFilesPath, ConstClass.PATH_THUMBS);
            if (!Directory.Exists(thumbFolder))
                return;
            DirectoryInfo folderInfo = new DirectoryInfo(thumbFolder);
            List<FileInfo> thumbs = folderInfo.GetFiles("*.jpg").ToList();
            // Example: with 105 thumbnails and MaxThumbCache 100, the five oldest by creation time
            // are deleted.
            if (thumbs.Count > Settings.MaxThumbCache)
            {
                thumbs.Sort((a, b) => a.CreationTime.CompareTo(b.CreationTime));
                while (thumbs.Count() > Settings.MaxThumbCache)
                {
                    try
                    {
                        // Each file leaves the list before its delete is tried, so a file that
                        // cannot be deleted still ends the loop rather than repeating it.
                        string oldest = thumbs.First().FullName;
                        thumbs.Remove(thumbs.First());
                        File.Delete(oldest);
                    }
                    catch (Exception) { }
                }
            }
        }

        private void Panel_DragEnter(object sender, DragEventArgs e)
        {
            // Only file-drop data is accepted; other drag formats show the no-drop cursor.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void Panel_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped item is used, and only when it is an existing folder; dropped
            // files are ignored.
            string[] dropped = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (dropped.Count() == 0)
                return;
            if (!Directory.Exists(dropped[0]))
                return;
            // Dropping a DCIM folder loads its parent instead, so the card root and its DCIM
            // folder give the same result.
            if (Path.GetFileName(dropped[0]) == "DCIM")
                dropped[0] = Path.GetDirectoryName(dropped[0]);
            RefreshPlayList(dropped[0], null);
        }

        private void MainForm_Move_or_Resize(object sender, EventArgs e)
        {
        }

        private void Panel_LeftRegion_Resize(object sender, EventArgs e)
        {
        }

        private void Panel_MediaPlayer_SizeChanged(object sender, EventArgs e)
        {
        }

        private void TabControl_SelectedChanged(object sender, EventArgs e)
        {
        }

        private void TabDoubleClicked(object sender, EventArgs e)
        {
        }

        private void MediaErrorOccured(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The index arrives as text. Non-numeric input does nothing, and a valid index switches to
        /// the front camera first because the index refers to the front playlist's events.
        /// </summary>
        public void OnEventMarkerClick(string value)
        {
            int _index;
            if (StrParse.TryInt32(value, out _index))
            {
                if (player.PlayerScrn == WPlayer.SCREEN.REAR)
                    SwitchPlayer(WPlayer.SCREEN.FRONT);
                playlistWindow.PlayItem(_index, PlayListWindow.PLAY_TARGET.EVENT);
            }
        }

        /// <summary>
        /// Same flow as OnEventMarkerClick, but the index selects a file in the front playlist.
        /// </summary>
        public void OnFileMarkerClick(string value)
        {
            int _index;
            if (StrParse.TryInt32(value, out _index))
            {
                if (player.PlayerScrn == WPlayer.SCREEN.REAR)
                    SwitchPlayer(WPlayer.SCREEN.FRONT);
                playlistWindow.PlayItem(_index, PlayListWindow.PLAY_TARGET.FILE);
            }
        }

        /// <summary>
        /// Same flow again, selecting a still picture in the front playlist.
        /// </summary>
        public void OnPictureMarkerClick(string value)
        {
            int index;
            if (StrParse.TryInt32(value, out index))
            {
                if (player.PlayerScrn == WPlayer.SCREEN.REAR)
                    SwitchPlayer(WPlayer.SCREEN.FRONT);
                playlistWindow.PlayItem(index, PlayListWindow.PLAY_TARGET.PICTURE);
            }
        }

        /// <summary>
        /// The first call, or a call after the map window was disposed, builds the window, resolves
        /// the map URLs and loads a new page. Later calls only swap the MAP button for the map
        /// panel.
        /// </summary>
        public void ShowMapPanel()
        {
            if((mapWindow == null) || (mapWindow.IsDisposed))
            {
                mapWindow = new MapWindow();
                mapWindow.TopLevel = false; //子オブジェクト
                this.panelMap.Controls.Add(mapWindow);
                mapWindow.FormBorderStyle = FormBorderStyle.None;
                mapWindow.Dock = DockStyle.Fill;

                // Without a network the URL properties keep their previous values, and LoadPage
                // shows a blank page.
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    string apiUrl, tileUrl, cpText;
                    if (Maps.GetUrlFromServer((string.IsNullOrEmpty(Instance.settings.IndirectFileURL) ?
                        "https://www.vendor.example/support/car/pcdrinfomapref.txt" : Instance.settings.IndirectFileURL), out apiUrl, out tileUrl, out cpText))
                    {
                        Instance.MapApiUrl = apiUrl;
                        Instance.MapTileUrl = tileUrl;
                        Instance.CopyRightText = string.IsNullOrEmpty(cpText) ? string.Empty : cpText;
                    }
                    else
                    {
                        // When the server lookup fails, the URLs come from the settings, with
                        // empty strings for blank entries.
                        Instance.MapApiUrl = string.IsNullOrEmpty(Instance.settings.MapURL) ? string.Empty : Instance.settings.MapURL;
                        Instance.MapTileUrl = string.IsNullOrEmpty(Instance.settings.OpenLayersTileURL) ? string.Empty : Instance.settings.OpenLayersTileURL;
                        Instance.CopyRightText = string.Empty;
                    }
                }

                mapWindow.Show();
                mapWindow.BringToFront();
                panelMap.Visible = splitterMap.Visible = true;
                panelButtonMap.Visible = splitterButtonMap.Visible = false;
                // Mode 1 writes a fresh OpenLayers page around the default position and then adds
                // the layers of the current camera's data.
                LoadPage(1);
            }
            else
            {
                panelMap.Visible = splitterMap.Visible = true;
                panelButtonMap.Visible = splitterButtonMap.Visible = false;
            }
        }

        /// <summary>
        /// Hides the map area and shows the MAP button in its place; the map window itself is kept.
        /// </summary>
        public void HideMapPanel()
        {
            panelMap.Visible = splitterMap.Visible = false;
            panelButtonMap.Visible = splitterButtonMap.Visible = true;
        }

        public void AttachMapWindow()
        {
            if ((mapWindow == null) || (mapWindow.IsDisposed))
                return;
            // Remembers the floating size so a later detach can restore it.
            mapWindow.PreviousSize = mapWindow.Size;
            mapWindow.TopLevel = false; //子オブジェクト
            this.panelMap.Controls.Add(mapWindow);
            mapWindow.FormBorderStyle = FormBorderStyle.None;
            mapWindow.Dock = DockStyle.Fill;
            mapWindow.BringToFront();
            // Nudging the height up and back makes the panel lay out the newly docked window
            // again.
            panelMap.Height++;
            panelMap.Height--;
            ShowMapPanel();
        }

        public void DetachMapWindow()
        {
            if ((mapWindow == null) || (mapWindow.IsDisposed))
                return;
            panelMap.Controls.Remove(mapWindow);
            panelMap.Visible = splitterMap.Visible = false;
            mapWindow.TopLevel = true; //親オブジェクト
            mapWindow.WindowState = FormWindowState.Normal;
            mapWindow.FormBorderStyle = FormBorderStyle.Sizable;
            // A (0, 0) PreviousSize means the window was never attached with a size, so it takes
            // the playlist window's size instead.
            mapWindow.Size = (mapWindow.PreviousSize == new Size(0, 0) ? playlistWindow.Size : mapWindow.PreviousSize);
        }

        public void AttachPictureboxToWindow(bool windowVisible)
        {
            if (picWindow == null)
                return;
            // Docks the viewer over the video panel at full panel size; windowVisible decides
            // whether it shows at once.
            picWindow.TopLevel = false; //子オブジェクト
            this.panel_MediaPlayer.Controls.Add(picWindow);
            picWindow.WindowState = FormWindowState.Normal;
            picWindow.Location = new Point(0, 0);
            picWindow.Size = panel_MediaPlayer.Size;
            picWindow.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right;
            picWindow.SetDrawPosition();
            picWindow.BringToFront();
            picWindow.Visible = windowVisible;
            picWindow.FullScreen = false;
        }

        public void DetachPictureboxFromWindow()
        {
            if (picWindow == null)
                return;

            // Turns the viewer into a borderless top-most window covering the whole screen that
            // holds the main form.
            panel_MediaPlayer.Controls.Remove(picWindow);
            picWindow.ControlBox = false;
            picWindow.Parent = null;
            picWindow.TopLevel = true; //親オブジェクト
            picWindow.TopMost = true;
            picWindow.StartPosition = FormStartPosition.Manual;
            Screen targetScreen = Screen.FromControl(this);
            picWindow.Location = targetScreen.Bounds.Location;
            picWindow.Size = targetScreen.Bounds.Size;
            picWindow.BringToFront();
            // Uses the same multiplier and centre values as the ALL preset before showing the
            // full-screen view.
            picWindow.TrimImage(1, 0.5, 0.5);
            picWindow.Show();
            picWindow.Focus();
            picWindow.FullScreen = true;
        }

        /// <summary>
        /// 地図情報Urlを強制更新
        /// </summary>
        public void RefreshPage()
        {
            // If the browser holds a written document longer than the blank page, it is refreshed
            // in place (mode 0); otherwise a new page is built (mode 1).
            if (this.mapWindow.Browser.Url.ToString() == "about:blank"
                && mapWindow.Browser.DocumentText.Length > Maps.CreateBlank().Length)
            {
                LoadPage(0);
            }
            else
            {
                LoadPage(1);
            }
        }

        /// <summary>
        /// 地図の読み込み
        /// </summary>
        /// <param name="loadNew">リロードしない(0)/した(1)/何かのパラメタが設定されている(-1)</param>
        public void LoadPage(int loadNew, double lon_ = -999, double lat_ = -999, int zoom_ = -1)
        {
            // loadNew 0 refreshes the current document, 1 writes a new OpenLayers page, and -1
            // keeps the document. In every case it then waits for the browser and rebuilds the
            // data layers.
            if (mapWindow == null)
                return;
            // With no network a blank page replaces the map unless the caller asked to keep the
            // document (-1).
            if (!NetworkInterface.GetIsNetworkAvailable() && loadNew != -1)
            {
                this.mapWindow.Browser.DocumentText = Maps.CreateBlank();
                return;
            }

            // -999 and below mean no position was given, so the defaults from ConstClass are used;
            // a zoom of -1 means the saved zoom level.
            double lon = (lon_ <= -999 ? ConstClass.MAP_INIT_X : lon_); // 東京駅
            double lat = (lat_ <= -999 ? ConstClass.MAP_INIT_Y : lat_);
            int zm = (zoom_ == -1 ? Instance.settings.MapZoomLv : zoom_);

            switch (loadNew)
            {
                case 0:
                    mapWindow.Browser.Refresh();
                    break;
                case 1:
                    mapWindow.Browser.DocumentText = Maps.CreateOpenLayers(
                        new LocationData(DateTime.Now, lon, lat, string.Empty, 0, 0, true, true, 0x63, 0), zm);
                    break;
                default:
                    break;
            }
            try
            {
                // Pumps messages until the browser finishes, so other event handlers can run
                // during this wait. Any exception thrown while waiting is ignored and layer setup
                // goes ahead.
                do
                    Application.DoEvents();
                while (this.mapWindow.Browser.IsBusy || this.mapWindow.Browser.ReadyState != WebBrowserReadyState.Complete);
            }
            catch (Exception) { }
            // Old layers are removed before the position layers and the rotated current-position
            // markers are added again.
            Maps.RemoveLayers(mapWindow.Browser);
            Maps.CreatePositionLayers(mapWindow.Browser);
            Maps.LoadCurrentMarker(CurrentMarkers, CurrentMarker_Disable, mapWindow.Browser);

            // Only the camera on screen is drawn. Its first location row centres the map, then its
            // tracks, events and file-start markers are added.
            int index = (int)player.PlayerScrn;
            if (initLocationDatas[index].Count > 0)
            {
                if (initLocationDatas[index][0].Datas.Count > 0)
                    Maps.SetMapCenter(initLocationDatas[index][0].Datas[0], mapWindow.Browser);
                Maps.AddLayersToMap(initLocationDatas[index], eventDatas[index], startFileDatas[index],
                    mapWindow.Browser);
            }
        }

        /// <summary>
        /// プレイリストを表示
        /// </summary>
        /// <param name="baseFolder_"></param>
        public void RefreshPlayList(string baseFolder_, string rearFolder_ = null)
        {
            // Stops the player and clears every list before the new folders are read, so data from
            // the previous folder cannot mix in.
            ResetDatas();

            try
            {
                // Mapped network drive letters are turned into UNC paths; a null rear folder stays
                // null.
                baseFolder[(int)WPlayer.SCREEN.FRONT] = GetUNCPath(baseFolder_);
                baseFolder[(int)WPlayer.SCREEN.REAR] = GetUNCPath(rearFolder_);

                SettingRead setting = new SettingRead();
                // Only the front folder's recorder settings decide the time zone and DST for both
                // cameras.
                SettingRead.ReadResult result = setting.Read(baseFolder[(int)WPlayer.SCREEN.FRONT]);
                // Time zone and DST come from the recorder settings file when it can be read.
                // Otherwise the files are treated as non-UTC with the time zone unset.
                if (result == SettingRead.ReadResult.OK)
                {
                    isFileUtc = true;
                    timeZone = setting.TimeZone;
                    dst = setting.Dst;
                }
                else
                {
                    isFileUtc = false;
                    timeZone = ConstClass.INVALID_TIMEZONE_VALUE;
                    dst = null;
                }

                // If an exception occurs partway through, the catch below keeps whatever
                // dictionaries were already filled.
                for (int i = 0; i < videoLists.Length; i++)
                    videoLists[i] = fileTreat.GetFileDictionary(baseFolder[i], FileTreat.LIST_TARGET.VIDEO);

                for (int i = 0; i < pictureLists.Length; i++)
                    pictureLists[i] = fileTreat.GetFileDictionary(baseFolder[i], FileTreat.LIST_TARGET.PICTURE);
            }
            catch (Exception) { }


            // With no front media at all, the rear lists move into the front slot, so a folder
            // holding only rear files still plays as the main view.
            if ((videoLists[(int)WPlayer.SCREEN.FRONT].Count == 0) && (pictureLists[(int)WPlayer.SCREEN.FRONT].Count == 0))
            {
                foreach (var item in videoLists[(int)WPlayer.SCREEN.REAR])
                    videoLists[(int)WPlayer.SCREEN.FRONT].Add(item.Key, item.Value);
                foreach (var item in pictureLists[(int)WPlayer.SCREEN.REAR])
                    pictureLists[(int)WPlayer.SCREEN.FRONT].Add(item.Key, item.Value);

                videoLists[(int)WPlayer.SCREEN.REAR].Clear();
                pictureLists[(int)WPlayer.SCREEN.REAR].Clear();
            }

            // Parses every info file once per camera. Later lookups in GetDataOfCurrentCED only
            // search these lists.
            for (int i = 0; i < videoLists.Length; i++)
            {
                dataCreate.GetDatasFromAllCed(ref videoLists[i],
                    out initLocationDatas[i], out locationDataList[i], out chartDataList[i], out adasDataList[i],
                    out eventDatas[i], out startFileDatas[i]);
            }
            

            try
            {
                // Loads both playlists into the player before the playlist windows show them.
                fileTreat.AddPlayList_FR(ref player, ref videoLists[(int)WPlayer.SCREEN.FRONT], ref videoLists[(int)WPlayer.SCREEN.REAR]);

                playlistWindow.LoadFiles(videoLists[(int)WPlayer.SCREEN.FRONT]);
                playlistWindow.LoadPictures(pictureLists[(int)WPlayer.SCREEN.FRONT]);
                playlistWindow.LoadEvents(eventDatas[(int)WPlayer.SCREEN.FRONT]);

                playlistWindow_Rear.LoadFiles(videoLists[(int)WPlayer.SCREEN.REAR]);
                playlistWindow_Rear.LoadPictures(pictureLists[(int)WPlayer.SCREEN.REAR]);
                playlistWindow_Rear.LoadEvents(eventDatas[(int)WPlayer.SCREEN.REAR]);
            }
            catch (Exception) { }

            // An open map is refreshed so its layers show the new data.
            if ((mapWindow != null) && (!mapWindow.IsDisposed))
            {
                LoadPage(0);
            }

            // The rear button is enabled only when the rear slot holds at least one video or
            // picture.
            this.btCamRear.Enabled = ((videoLists[(int)WPlayer.SCREEN.REAR].Count >= 1) || (pictureLists[(int)WPlayer.SCREEN.REAR].Count >= 1));
            SwitchPlayer(WPlayer.SCREEN.FRONT);

            // Starts the first non-empty entry of the front playlist; an empty playlist leaves the
            // player idle.
            List<string> videoFiles = player.DsPlayer[(int)WPlayer.SCREEN.FRONT].PlayList;
            for (int i = 0; i < videoFiles.Count; i++)
            {
                if (!(string.IsNullOrEmpty(videoFiles[i])))
                {
                    player.Play(i);
                    break;
                }
            }
        }

        /// <summary>
        /// ネットワークドライブの場合はUNCパスに変換して戻す
        /// </summary>
        /// <param name="baseFolder_"></param>
        /// <returns></returns>
        private string GetUNCPath(string baseFolder_)
        {
            // Null or empty input is returned as it is.
            if (string.IsNullOrEmpty(baseFolder_))
                return baseFolder_;
            // Only paths like X:\... are checked. For example, Z:\DCIM on a drive mapped to
            // \\srv\share becomes \\srv\share\DCIM, and a result other than 0 from
            // WNetGetConnection (not a mapped drive) keeps the path unchanged.
            if (baseFolder_.Length > 2 && baseFolder_[1] == ':')
            {
                StringBuilder sb = new StringBuilder(2048);
                int size = sb.Capacity;
                if (WNetGetConnection(baseFolder_.Substring(0, 2), sb, ref size) == 0)
                {
                    string path = Path.GetFullPath(baseFolder_);
                    string root = Path.GetPathRoot(baseFolder_);
                    string remaining = path.Substring(root.Length);
                    return Path.Combine(sb.ToString().TrimEnd(), remaining);
                }
                else
                    return baseFolder_;
            }
            return baseFolder_;
        }

        /// <summary>
        /// Stops the player only when something is loaded. It then clears both playlists, the
        /// current info rows, the chart, meter, scope and labels.
        /// </summary>
        private void ResetDatas()
        {
            if (player.PlayState != WPlayer.PLAYSTATE.UNLOAD)
                player.Stop();
            player.ClearPlayList(WPlayer.SCREEN.FRONT);
            player.ClearPlayList(WPlayer.SCREEN.REAR);

            previousFilePath = string.Empty;

            chartData = new ChartData[0];
            locationData = new LocationData[0];

            for (int i = 0; i < 2; i++)
            {
                videoLists[i].Clear();
                initLocationDatas[i].Clear();
                locationDataList[i].Clear();
                startFileDatas[i].Clear();
                eventDatas[i].Clear();
                chartDataList[i].Clear();
            }
            ClearChart();
            lineOnChart.Visible = false;
            picBoxSpeedMeter.Image = null;
            picboxADAS.Image = null;
            SetLabelInfo(null);
        }

        /// <summary>
        /// メインビューをフロントカメラ／リアカメラで切り替える
        /// </summary>
        /// <param name="scrn_"></param>
        private void SwitchPlayer(WPlayer.SCREEN scrn_)
        {
            // The playlist window and the camera button states change even when scrn_ is already
            // shown; the rest runs only on a real switch.
            PlayListWindow currentPlayList = (scrn_ == WPlayer.SCREEN.FRONT) ? playlistWindow : playlistWindow_Rear;
            currentPlayList.BringToFront();
            btCamFront.ButtonHeld = btCamFront.Pressed = (scrn_ == WPlayer.SCREEN.FRONT);
            btCamRear.ButtonHeld = btCamRear.Pressed = (scrn_ == WPlayer.SCREEN.REAR);

            if (player.PlayerScrn != scrn_)
            {
                // Read before PlayerScrn changes, because the switch can hide the picture viewer.
                bool isPictureVisible = ((picWindow != null) && (picWindow.Visible));
                player.PlayerScrn = scrn_;
                if (isPictureVisible)
                {
                    // Refreshes the state labels and button for the new screen, then reopens the
                    // picture with the same file name in the other camera's list. Finding one
                    // returns early, so the map is not reloaded.
                    WMP_StatusChange(null, null);
                    string currentFile = picWindow.Path; //前面の静止画ビューワで表示していたファイル
                    for (int i = 0; i < currentPlayList.PicturePaths.Count; i++)
                    {
                        if (Path.GetFileName(currentPlayList.PicturePaths[i]) == Path.GetFileName(currentFile))
                        {
                            currentPlayList.PlayItem(i, PlayListWindow.PLAY_TARGET.PICTURE);
                            return;
                        }
                    }
                }

                // The current zoom and centre are read from the page so the rebuilt page for the
                // other camera opens at the same view.
                if (mapWindow != null)
                {
                    Maps.GetZoomLevel(mapWindow.Browser);
                    Maps.GetCurrentCenter(mapWindow.Browser);
                    LoadPage(1, mapWindow.Lon, mapWindow.Lat, mapWindow.ZoomLevel);
                }
            }
        }

        /// <summary>
        /// Does nothing for a path that is not in the current camera's video list. Otherwise it
        /// swaps in that file's location, chart and ADAS rows and redraws the chart.
        /// </summary>
        private void GetDataOfCurrentCED(string fileName_)
        {
            string infoPath;
            if (videoLists[(int)player.PlayerScrn].ContainsKey(fileName_))
                infoPath = videoLists[(int)player.PlayerScrn][fileName_].InfoFilePath;
            else
                return;

            locationData = new LocationData[0];
            chartData = new ChartData[0];
            adasData = new ADASData[0];

            ClearChart();

            if (File.Exists(infoPath))
            {
                labelDCFNo.Text = Path.GetFileName(infoPath) + " Found";
                // Rows are matched by info-file path. A missing data set leaves the empty array
                // set above.
                LocationDataSet currentLoc = locationDataList[(int)player.PlayerScrn].FirstOrDefault(dat => dat.Path == infoPath);
                if (currentLoc != null) locationData = currentLoc.Datas.ToArray();

                ChartDataSet currentChart = chartDataList[(int)player.PlayerScrn].FirstOrDefault(dat => dat.Path == infoPath);
                // Chart rows go through DataCreate.RebuildChartDatas before they are shown.
                if (currentChart != null) chartData = dataCreate.RebuildChartDatas(currentChart.Datas).ToArray();

                ADASDataSet currentAdas = adasDataList[(int)player.PlayerScrn].FirstOrDefault(dat => dat.InfoPath == infoPath);
                if (currentAdas != null) adasData = currentAdas.Datas.ToArray();

                if (chartData.Count() > 0)
                {
                    DrawChart(chartData);
                }
            }
            else
                labelDCFNo.Text = Path.GetFileName(infoPath) + " Not Found";
        }

        /// <summary>
        ///  グラフを描く
        /// </summary>
        /// <param name="chDatas"></param>
        private void DrawChart(ChartData[] chDatas)
        {
            // The starting values sit at the opposite ends of ±5, so the first row replaces them;
            // with no rows the largest magnitude comes out as 5.
            double maxX = -5.0, maxY = -5.0, maxZ = -5.0, minX = 5, minY = 5, minZ = 5;
            double spMax = -10;

            foreach (ChartData item in chDatas)
            {
                if (item.XValue > maxX)
                    maxX = item.XValue;
                if (item.XValue < minX)
                    minX = item.XValue;
                if (item.YValue > maxY)
                    maxY = item.YValue;
                if (item.YValue < minY)
                    minY = item.YValue;
                if (item.ZValue > maxZ)
                    maxZ = item.ZValue;
                if (item.ZValue < minZ)
                    minZ = item.ZValue;
                if (item.Speed > spMax)
                    spMax = item.Speed;

                // Every row is added with X 0, so the points are placed by order;
                // MoveLineOnChartPosition depends on that.
                chartAccel.Series[(int)GUISetting.CHART.ChartType.X_Axis].Points.Add(new DataPoint(0, item.XValue));
                chartAccel.Series[(int)GUISetting.CHART.ChartType.Y_Axis].Points.Add(new DataPoint(0, item.YValue));
                chartAccel.Series[(int)GUISetting.CHART.ChartType.Z_Axis].Points.Add(new DataPoint(0, item.ZValue));
                chartAccel.Series[(int)GUISetting.CHART.ChartType.Speed].Points.Add(new DataPoint(0, item.Speed));
            }

            // The largest acceleration magnitude on any axis sets the symmetric range of the
            // primary Y axis.
            double maxVal = new List<double>() { maxX, maxY, maxZ, Math.Abs(minX), Math.Abs(minY), Math.Abs(minZ) }.Max();

            // Called with 4, 3, 2 and 1 in turn, so the smallest limit that still fits wins. For
            // maxVal 1.7 the calls with 4, 3 and 2 apply and 1 does not, giving ±2 with interval
            // 1. Above 4 nothing applies and the axis keeps its current range.
            Action<double> replaceYMax = (d) =>
            {
                if (maxVal <= d)
                {
                    chartAccel.ChartAreas[0].AxisY.Maximum = d;
                    chartAccel.ChartAreas[0].AxisY.Interval = d / 2;
                    chartAccel.ChartAreas[0].AxisY.Minimum = -d;
                }
            };

            // The speed axis works the same way with 240, 180 and 120: a top speed of 150 ends at
            // 180 with interval 45.
            Action<double> replaceYSpMax = (d) =>
            {
                if (spMax <= d)
                {
                    chartAccel.ChartAreas[0].AxisY2.Maximum = d;
                    chartAccel.ChartAreas[0].AxisY2.Interval = d / 4;
                }
            };

            replaceYMax(4);
            replaceYMax(3);
            replaceYMax(2);
            replaceYMax(1);

            replaceYSpMax(240);
            replaceYSpMax(180);
            replaceYSpMax(120);

            //chart背景表示
            chartAccel.ChartAreas[0].BackColor = Color.FromArgb(0x33, 0xBF, 0xDC, 0xFF);
            chartAccel.ChartAreas[0].BackSecondaryColor = Color.FromArgb(25, 0x00, 0x00, 0x00);
            chartAccel.ChartAreas[0].BackGradientStyle = GradientStyle.LeftRight;

            //インジゲータ表示
            if (chartAccel.Series[(int)GUISetting.CHART.ChartType.X_Axis].Points.Count > 0)
            {
                try
                {
                    // The form is updated first so the axis has a layout before a pixel position
                    // is read from it.
                    this.Update();
                    lineOnChart.Left = (int)(chartAccel.ChartAreas[0].AxisX.ValueToPixelPosition(0));
                    lineOnChart.Visible = true;
                }
                //チャートがランダムで落ちるのでその例外
                catch (Exception) { }
            }
        }

        /// <summary>
        /// チャートのクリア
        /// </summary>
        private void ClearChart()
        {
            // Empties every series and switches to a flat grey background with the cursor line
            // hidden, which marks the chart as holding no data.
            foreach (var series in chartAccel.Series)
                series.Points.Clear();
            chartAccel.ChartAreas[0].BackColor = chartAccel.ChartAreas[0].BackSecondaryColor = Color.FromArgb(0x42, 0x42, 0x42);
            chartAccel.ChartAreas[0].BackGradientStyle = GradientStyle.None;

            lineOnChart.Visible = false;
        }

        /// <summary>
        /// チャート上のカーソルを移動
        /// </summary>
        /// <param name="index"></param>
        private void MoveLineOnChartPosition(int index)
        {
            // Row index i is drawn at axis value i + 1 because points are placed by order. A
            // negative index, meaning no row, hides the line.
            if (index >= 0)
            {
                lineOnChart.Left = (int)(chartAccel.ChartAreas[0].AxisX.ValueToPixelPosition(index + 1));
                lineOnChart.Visible = true;
            }
            else
                lineOnChart.Visible = false;
        }

        /// <summary>
        /// 再生位置/ムービー全体の長さを時刻表示で提示
        /// </summary>
        /// <param name="playPosition_"></param>
        /// <param name="mediaLength_"></param>
        private void SetTimeDisplay(double playPosition_, double mediaLength_)
        {
            // playPosition_ is in milliseconds and mediaLength_ in seconds, so only the first is
            // divided: 61500 ms and 120 s give the texts for 61.5 s and 120 s. A zero length shows
            // the no-media text.
            labelTimeDisplay.Text = (mediaLength_ > 0) ?
                DataTrans.ToTimeString(playPosition_ / 1000) + "/" + DataTrans.ToTimeString(mediaLength_) : ConstClass.TIMECOUNT_NO_MEDIA;
            labelTimeDisplay.Refresh();
        }

        /// <summary>
        /// チャートの値を表示
        /// </summary>
        /// <param name="chData"></param>
        private void SetLabelInfo(ChartData chData)
        {
            // AutoSize must be on before the texts change, because the labels are then placed one
            // after another by their new widths.
            labelGXInfo.AutoSize = labelGYInfo.AutoSize = labelGZInfo.AutoSize = labelSpeedInfo.AutoSize = true;

            // Null clears all four labels, used when data is reset.
            if (chData == null)
            {
                labelGXInfo.Text = labelGYInfo.Text = labelGZInfo.Text = labelSpeedInfo.Text = string.Empty;
                return;
            }
            labelGXInfo.Text = string.Format("GX: {0:f4}", chData.XValue);
            labelGYInfo.Text = string.Format("GY: {0:f4}", chData.YValue);
            labelGZInfo.Text = string.Format("GZ: {0:f4}", chData.ZValue);
            labelSpeedInfo.Text = string.Format("Speed: {0:f1}", chData.Speed);
            // Chains the labels left to right from GX on one row, so wider numbers push the later
            // labels along.
            labelGZInfo.Top = labelSpeedInfo.Top = labelGYInfo.Top = labelGXInfo.Top;
            labelGYInfo.Left = labelGXInfo.Right;
            labelGZInfo.Left = labelGYInfo.Right;
            labelSpeedInfo.Left = labelGZInfo.Right;
        }

        /// <summary>
        /// スピードメーターの表示を更新
        /// </summary>
        /// <param name="speed"></param>
        private void DrawSpeedMeter(double speed)
        {
            // SpeedUnit true means mph, which selects the mile meter background.
            Bitmap mainBmp = Settings.SpeedUnit ? speedMeterBmps[(int)XmlParser.Settings.SPEED_UNIT.MILE_PER_HOUR_MPH] : speedMeterBmps[(int)XmlParser.Settings.SPEED_UNIT.KILO_METER_PER_HOUR_KM];

            // The needle angle is (speed - 90) / 180 * 270 degrees, capped at 270. A speed of 0
            // gives -135, 60 gives -45, 90 gives 0, 180 gives 135, and 300 would give 315 but is
            // capped.
            using (Bitmap rotatedBmp = ImageProcess.RotateBmp(speedNeedleBmp, Math.Min(270.0f, (float)(speed - 90.0) / 180.0f * 270.0f)))
            {
                using (Bitmap txtBmp = new Bitmap(mainBmp.Width, mainBmp.Height))
                {
                    using (Graphics txtGrp = Graphics.FromImage(txtBmp))
                    {
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            using (Font arial = new Font("Arial", 21.24f, FontStyle.Regular))
                            {
                                using (Pen darkBluePen = new Pen(Brushes.DarkBlue, 2))
                                {
                                    // The whole-number speed is centred on a transparent layer,
                                    // one pixel below the exact middle.
                                    SizeF measureSize = txtGrp.MeasureString(((int)speed).ToString(), arial);
                                    txtGrp.DrawString(((int)speed).ToString(), arial, Brushes.White,
                                        new Point((int)((txtBmp.Width - measureSize.Width) / 2), (int)(((txtBmp.Height - measureSize.Height) / 2) + 1)));
                                    
                                    // The previous meter image is disposed before it is replaced,
                                    // so each redraw does not leave a bitmap behind.
                                    picBoxSpeedMeter.Image?.Dispose();
                                    picBoxSpeedMeter.Image = ImageProcess.OverlayBmp(mainBmp, new Bitmap[] { rotatedBmp, txtBmp });
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 走行支援のスコープを描く
        /// </summary>
        /// <param name="index"></param>
        private void DrawScope(int index)
        {
            // Draws the scope from the current chart rows at the given row index.
            picboxADAS.Image = ImageProcess.GetScopeImage(chartData, index, scopeMaxValue, picboxADAS.Size);
        }

        //---------動画リスト指定---------
        private void ShowFolderDialog()
        {
            // SelectWnd returns separate front and rear folders; the dialog opens at the main
            // window's top-left corner.
            using (SelectWnd wnd = new SelectWnd(null, null))
            {
                wnd.StartPosition = FormStartPosition.Manual;
                wnd.Location = this.Location;

                DialogResult result = wnd.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // Clearing the drive selection first makes its change handler return at once,
                    // so only the chosen folders are loaded.
                    comboBox_Drives.SelectedIndex = -1;
                    RefreshPlayList(wnd.FrontPath, wnd.RearPath);
                }
            }
        }

        /// <summary>
        /// ファイルのバックアップ
        /// </summary>
        private void ShowBackupWindow()
        {
            // Backup works on the front slot and is refused while the rear slot holds any file.
            int index_Base = (int)WPlayer.SCREEN.FRONT;
            int index_Other = (index_Base == (int)WPlayer.SCREEN.FRONT) ? (int)WPlayer.SCREEN.REAR : (int)WPlayer.SCREEN.FRONT;
            // どちらも空
            if (videoLists[index_Base].Count() == 0 && pictureLists[index_Base].Count() == 0)
            {
                MessageBox.Show(Properties.Resources.STRING_ERROR_NO_DATA_LOADED);
                return;
            }
            // 副カメラにファイルがあったら処理しない
            if (videoLists[index_Other].Count() > 0 || pictureLists[index_Other].Count() > 0)
            {
                MessageBox.Show(Properties.Resources.STRING_ERROR_CANNOT_BACKUP_FR);
                return;
            }

            // Playback stops before the backup window copies the files.
            player.Stop();

            List<DCFInfo> ceds = new List<DCFInfo>(videoLists[index_Base].Values);
            List<DCFInfo> pics = new List<DCFInfo>(pictureLists[index_Base].Values);
            using (BackupWindow w = new BackupWindow(ceds, pics, baseFolder[index_Base]))
            {
                w.ShowDialog();
            }
        }

        /// <summary>
        /// KMLファイルの出力
        /// </summary>
        private void ExportToKmz()
        {
            // Export also works only on the front slot and is refused while rear videos are
            // loaded.
            int index_Base = (int)WPlayer.SCREEN.FRONT;
            int index_Other = (index_Base == (int)WPlayer.SCREEN.FRONT) ? (int)WPlayer.SCREEN.REAR : (int)WPlayer.SCREEN.FRONT;

            // どちらも空
            if (videoLists[index_Base].Count() == 0)
            {
                MessageBox.Show(Properties.Resources.STRING_ERROR_NO_DATA_LOADED);
                return;
            }
            // 両方にファイルがあったら処理しない
            if (videoLists[index_Other].Count() > 0)
            {
                MessageBox.Show(Properties.Resources.STRING_ERROR_CANNOT_EXPORT_FR);
                return;
            }
            player.Stop();
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = Properties.Resources.STRING_KMZ_FILTER;
                dlg.DefaultExt = ".kmz";
                dlg.OverwritePrompt = true;
                dlg.AddExtension = true;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                    return;
                KmlCreate kmlCreate = new KmlCreate();
                // A .kmz name asks KmlCreate for the packed format; any other extension produces
                // plain KML.
                bool exportKmz = (Path.GetExtension(dlg.FileName) == ".kmz");
                if (kmlCreate.CreateKml(dlg.FileName, initLocationDatas[index_Base], eventDatas[index_Base], exportKmz))
                    MessageBox.Show(Properties.Resources.STRING_KML_CREATED);
            }
        }

        /// <summary>
        /// 言語の切り替え
        /// </summary>
        /// <returns></returns>
        private bool SetLanguage(string locale)
        {
            // Returns true only when the culture name is valid and differs from the current UI
            // culture. Only then is the new LCID stored, and the caller restarts.
            try
            {
                //言語切り替え処理
                int oldLCID = Thread.CurrentThread.CurrentUICulture.LCID;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(locale, false);
                if (oldLCID == Thread.CurrentThread.CurrentUICulture.LCID)
                    return false;
                Settings.LCID = Thread.CurrentThread.CurrentUICulture.LCID;
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// スピードメーターの単位
        /// </summary>
        private bool SetSpeedUnit(int value)
        {
            // Any non-zero value means mph; the result is stored without a restart.
            try
            {
                Settings.SpeedUnit = Convert.ToBoolean(value);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// 設定変更後の再起動
        /// </summary>
        private void RestartApp()
        {
            // Settings are saved before the new process starts so it reads the changed values. The
            // new culture name is passed as its locale argument, and this window then closes.
            new XmlParser().WriteXml(Settings);
            using (Process restartProcess = new Process())
            {
                restartProcess.StartInfo.FileName = Application.ExecutablePath;
                restartProcess.StartInfo.Arguments = new CultureInfo(Settings.LCID, false).Name;
                restartProcess.Start();
            }
            Close();
        }
        #endregion

        #region ---上部バーのイベント---
        /// <summary>
        /// 外部メディアのドロップリスト選択時
        /// </summary>
        private void ComboBox_Drives_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores a cleared selection or an empty list. An item such as "E: LABEL" loads the
            // root E:\.
            if (comboBox_Drives.Items.Count <= 0 || comboBox_Drives.SelectedIndex < 0 || comboBox_Drives.Text.Length < 2)
                return;
            RefreshPlayList(comboBox_Drives.Text.Substring(0, 2) + "\\");
        }

        /// <summary>
        /// フォルダ選択ダイアログ表示click
        /// </summary>
        private void SelectDirMenuItem_Click(object sender, EventArgs e)
        {
            ShowFolderDialog();
        }

        /// <summary>
        /// バックアップウィンドウ表示
        /// </summary>
        private void BackupMenuItem_Click(object sender, EventArgs e)
        {
            ShowBackupWindow();
        }

        /// <summary>
        /// kml出力
        /// </summary>
        private void ExportKmzMenuItem_Click(object sender, EventArgs e)
        {
            ExportToKmz();
        }

        /// <summary>
        /// アプリの終了
        /// </summary>
        private void ExitAppMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// アプリの情報表示
        /// </summary>
        private void VersionMenuItem_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once it closes.
            using (VersionDialog w = new VersionDialog(this))
            {
                w.ShowDialog();
            }
        }

        /// <summary>
        /// Ticks the menu item that matches the stored player mode.
        /// </summary>
        private void VideoPlayerModeMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            dspMenuItem.Checked = settings.PlayerMode == XmlParser.Settings.PLAYERMODE.DSP;
            wmpMenuItem.Checked = settings.PlayerMode == XmlParser.Settings.PLAYERMODE.WMP;
        }

        /// <summary>
        /// Asks for confirmation, stores the new mode and restarts, since the player type is chosen
        /// when the window is built.
        /// </summary>
        private void WmpMenuItem_Click(object sender, EventArgs e)
        {
            if (settings.PlayerMode == XmlParser.Settings.PLAYERMODE.WMP)
                return;
            if (MessageBox.Show(this, Properties.Resources.STRING_MESSAGE_CHANGE_PLAYER, Properties.Resources.STRING_COMFIRM, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                settings.PlayerMode = XmlParser.Settings.PLAYERMODE.WMP;
                RestartApp();
            }
        }

        /// <summary>
        /// Same flow as WmpMenuItem_Click, switching back to DirectShow.
        /// </summary>
        private void DspMenuItem_Click(object sender, EventArgs e)
        {
            if (settings.PlayerMode == XmlParser.Settings.PLAYERMODE.DSP)
                return;
            if (MessageBox.Show(this, Properties.Resources.STRING_MESSAGE_REVERT_PLAYER, Properties.Resources.STRING_COMFIRM, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                settings.PlayerMode = XmlParser.Settings.PLAYERMODE.DSP;
                RestartApp();
            }
        }


        /// <summary>
        /// ズーム設定メニュー
        /// </summary>
        private void PosALLMenuItem_Click(object sender, EventArgs e)
        {
            // Each preset applies its fixed zoom and then closes the manual zoom window if one is
            // open.
            ChangeScreenSetting(sender as ToolStripMenuItem);
            DeleteZoomWindow();
        }

        private void PosCenterMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender as ToolStripMenuItem);
            DeleteZoomWindow();
        }

        private void PosTLMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender as ToolStripMenuItem);
            DeleteZoomWindow();
        }

        private void PosTRMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender as ToolStripMenuItem);
            DeleteZoomWindow();
        }

        private void PosBLMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender as ToolStripMenuItem);
            DeleteZoomWindow();
        }

        private void PosBRMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender as ToolStripMenuItem);
            DeleteZoomWindow();
        }

        /// <summary>
        /// Manual mode reapplies the stored zoom and centre and opens the zoom window to change
        /// them.
        /// </summary>
        private void PosManualMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender as ToolStripMenuItem);
            ShowZoomWindow();
        }

        /// <summary>
        /// ズーム設定ウィンドウを追加
        /// </summary>
        private void ShowZoomWindow()
        {
            //------------手動設定の場合---------------
            if (zWindow == null || zWindow.IsDisposed)
            {
                // The zoom window starts from the current multiplier and centre and opens beside
                // the video region. As an owned form it stays above the main window.
                zWindow = new ZoomWindow();
                zWindow.SetMulti((int)multiply);
                zWindow.SetCenter(centerRateX, centerRateY);
                AddOwnedForm(zWindow);
                zWindow.StartPosition = FormStartPosition.Manual;
                zWindow.Location = this.PointToScreen(new Point(panel_LeftRegion.Left + panel_LeftRegion.Width, panel_LeftRegion.Top));
                zWindow.Show();
            }
        }

        /// <summary>
        /// Removes ownership before closing, then drops the reference so ShowZoomWindow builds a
        /// new window next time.
        /// </summary>
        void DeleteZoomWindow()
        {
            if ((zWindow != null) && (!zWindow.IsDisposed))
            {
                RemoveOwnedForm(zWindow);
                zWindow.Close();
                zWindow = null;
            }
        }
        #endregion
        #region ---multi言語対応---

        /// <summary> 表示言語を切り替えた時のラジオボタンの有効無効化 </summary>
        private void LanguageMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // The culture names must match the order of the items in the language menu, because
            // item i is ticked when its culture's LCID equals the stored one.
            List<string> cultureList = new List<string> { "ja-JP", "en-US", "de-DE", "fr-FR", "es-ES", "nl-NL", "pt-PT", "it-IT", "ru-RU", "hu-HU", "pl-PL", "cs-CZ", "sv-SE", "fi-FI", "nb-NO" };
            for (int i = 0; i < cultureList.Count; i++)
                (languageMenuItem.DropDownItems[i] as ToolStripMenuItem).Checked = (Settings.LCID == new CultureInfo(cultureList[i], false).LCID);
        }

        private void EnMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("en-US"))
                RestartApp();
        }

        private void JpMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("ja-JP"))
                RestartApp();
        }

        private void DeMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("de-DE"))
                RestartApp();
        }

        private void FrMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("fr-FR"))
                RestartApp();
        }

        private void EsMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("es-ES"))
                RestartApp();
        }

        private void NeMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("nl-NL"))
                RestartApp();
        }

        private void PtMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("pt-PT"))
                RestartApp();
        }

        private void ItMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("it-IT"))
                RestartApp();
        }

        private void RuMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("ru-RU"))
                RestartApp();
        }

        private void HuMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("hu-HU"))
                RestartApp();
        }

        private void PlMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("pl-PL"))
                RestartApp();
        }

        private void CzMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("cs-CZ"))
                RestartApp();
        }

        private void SvMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("sv-SE"))
                RestartApp();
        }

        private void FiMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("fi-FI"))
                RestartApp();
        }

        private void NbMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("nb-NO"))
                RestartApp();
        }

        #endregion

        #region ---SpeedMeter---
        /// <summary>
        /// SpeedUnit true means mph, so exactly one of the two items is ticked.
        /// </summary>
        private void SpeedUnitMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            kmhMenuItem.Checked = !settings.SpeedUnit;
            mphMenuItem.Checked = settings.SpeedUnit;
        }

        /// <summary>
        /// Only acts when the unit actually changes: it flips the flag and restarts so the chart
        /// labels and meter are rebuilt.
        /// </summary>
        private void KmhMenuItem_Click(object sender, EventArgs e)
        {
            if (settings.SpeedUnit)
            {
                settings.SpeedUnit = !settings.SpeedUnit;
                RestartApp();
            }
        }

        /// <summary>
        /// The mph counterpart of KmhMenuItem_Click.
        /// </summary>
        private void MphMenuItem_Click(object sender, EventArgs e)
        {
            if (!settings.SpeedUnit)
            {
                settings.SpeedUnit = !settings.SpeedUnit;
                RestartApp();
            }
        }
        #endregion

        #region ---ドライブ設定ウィンドウ---
        /// <summary>
        /// The user first picks a drive or folder; the setting window then opens for that
        /// selection, and a cancelled pick stops here.
        /// </summary>
        private void RecorderSettingMenuItem_Click(object sender, EventArgs e)
        {
            using (SelectFolderWindow w = new SelectFolderWindow(string.Empty, SelectFolderWindow.Usages.DriveSelect))
            {
                w.StartPosition = FormStartPosition.Manual;
                w.Location = panel_LeftRegion.PointToScreen(new Point(0, 0));
                if (w.ShowDialog() == DialogResult.Cancel)
                    return;

                using (SettingWindow setWnd = new SettingWindow(w.SelectedFolder))
                {
                    setWnd.StartPosition = FormStartPosition.CenterParent;
                    setWnd.ShowDialog();
                }
            }
        }
        #endregion

        /// <summary>
        /// Mirrors both the video and the picture viewer together, with the track bar kept from
        /// following the player meanwhile. The icon shows the new state.
        /// </summary>
        private void FlipMenuItem_Click(object sender, EventArgs e)
        {
            trackBarIsAuto = false;
            player.Reversed = !player.Reversed;
            picWindow.Reversed = player.Reversed;
            flipMenuItem.Image = player.Reversed ? MPlayer_FormVer.Properties.Resources.FlipHorizontal : MPlayer_FormVer.Properties.Resources.FlipHOrizontal_off;
            trackBarIsAuto = true;
        }

        #region ---Player---
        public Panel Panel_mediaPlayer{ get { return panel_MediaPlayer; } }

        /// <summary>
        /// Applies the volume and stores it so it is saved on exit.
        /// </summary>
        public void SetMediaPlayerVolume(int volume)
        {
            player.Volume = volume;
            settings.Volume = volume;
        }

        public int GetMediaPlayerVolume()
        {
            return (int)player.Volume;
        }

        /// <summary>
        /// The multiplier is cast to int, so 1.5 becomes 1. The same value goes to the player, the
        /// picture viewer and the stored field before both redraw.
        /// </summary>
        public void SetMediaPlayerMultiply(double multi)
        {
            player.Multi = multiply = picWindow.Multi = (int)multi;
            player.SetDrawPosition();
            picWindow.SetDrawPosition();
        }

        /// <summary>
        /// The centre is clamped to [0.5 / m, 1 - 0.5 / m]. At m = 2 that is [0.25, 0.75], so the
        /// corner presets sit at the limits; at m = 1 both ends are 0.5 and the view is always
        /// centred. The interval argument is not read.
        /// </summary>
        public void SetMediaPlayerViewPoint(double rateX, double rateY, int interval = 1)
        {
            double new_rateX = DataTrans.UlBound(rateX, 0.5 / multiply, 1 - 0.5 / multiply);
            double new_rateY = DataTrans.UlBound(rateY, 0.5 / multiply, 1 - 0.5 / multiply);

            player.CenterX = picWindow.CenterRateX = centerRateX = new_rateX;
            player.CenterY = picWindow.CenterRateY = centerRateY = new_rateY;
            player.SetDrawPosition();
            picWindow.SetDrawPosition();
        }

        //無操作時間の経過に伴い、動画プレーヤーの描画の乱れを修正
        public void UpdateMediaPlayer(int interval, double playPosition_)
        {
            // Only the WMP mode needs this. The player is hidden, moved to the given position when
            // that is not negative, paused for interval milliseconds, then redrawn and shown.
            if (player.PlayerMode == WPlayer.PLAYER_MODE.DSP)
                return;
            player.Visible = false;
            if (playPosition_ >= 0)
                player.PlayPosition = playPosition_;
            Thread.Sleep(interval);
            player.Refresh();
            player.Visible = true;
        }

        /// <summary>
        /// [ズーム設定]-[ALL] に戻す
        /// </summary>
        public void ResetMediaPlayerViewPoint()
        {
            // Goes through ChangeScreenSetting so the menu icons and screenState match the reset
            // view.
            ChangeScreenSetting(PosALLMenuItem);
        }
        #endregion
        #region ---ボタンイベント---

        /// <summary>
        /// 次の動画に移る
        /// </summary>
        private bool PlayNext()
        {
            // Both helpers always report success; the player handles the ends of its list itself.
            player.Next();
            return true;
        }

        /// <summary>
        /// 前の動画に移る
        /// </summary>
        private bool PlayPrev()
        {
            player.Prev();
            return true;
        }

        private void ChangeScreenSetting(ToolStripMenuItem stripMenuItem)
        {
            // Gives the clicked item (matched by Name) its on icon and its screen state, and gives
            // every other preset its off icon.
            Action<ToolStripMenuItem, ScreenState, Image, Image> showIcon =
                  (menu, ss, onIcon, offIcon) =>
                  {
                      if (menu.Name == stripMenuItem.Name)
                      {
                          menu.Image = onIcon;
                          screenState = ss;
                      }
                      else
                          menu.Image = offIcon;
                  };
            showIcon(PosALLMenuItem, ScreenState.ALL,
                Properties.Resources.Position_ALL_on, Properties.Resources.Position_ALL_off);
            showIcon(PosCenterMenuItem, ScreenState.CENTER,
                Properties.Resources.Position_Center, Properties.Resources.Position_Center_off);
            showIcon(PosTLMenuItem, ScreenState.TL,
                Properties.Resources.Position_TL_on, Properties.Resources.Position_TL_off);
            showIcon(PosTRMenuItem, ScreenState.TR,
                Properties.Resources.Position_TR_on, Properties.Resources.Position_TR_off);
            showIcon(PosBLMenuItem, ScreenState.BL,
                Properties.Resources.Position_BL_on, Properties.Resources.Position_BL_off);
            showIcon(PosBRMenuItem, ScreenState.BR,
                Properties.Resources.Position_BR_on, Properties.Resources.Position_BR_off);
            showIcon(PosManualMenuItem, ScreenState.MANUAL,
                Properties.Resources.Position_Manual_on, Properties.Resources.Position_Manual_off);

            // The state chosen above is applied to the player and the picture viewer.
            ApplyScreenPosition();
        }

        private void ApplyScreenPosition()
        {
            // In WMP mode the position is saved first so UpdateMediaPlayer can return to it after
            // the redraw; -1 means no position to restore.
            double currentPosition = -1;
            if (player.PlayerMode == WPlayer.PLAYER_MODE.WMP)
                currentPosition = player.PlayPosition;

            // ALL shows the full frame. CENTER and the four corners use double zoom centred on the
            // middle or on a quarter point. MANUAL reapplies the values stored from the zoom
            // window.
            switch (screenState)
            {
                case ScreenState.ALL:
                    SetMediaPlayerMultiply(1);
                    SetMediaPlayerViewPoint(0.5, 0.5, 50);
                    break;
                case ScreenState.CENTER:
                    SetMediaPlayerMultiply(2);
                    SetMediaPlayerViewPoint(0.5, 0.5, 50);
                    break;
                case ScreenState.TL:
                    SetMediaPlayerMultiply(2);
                    SetMediaPlayerViewPoint(0.25, 0.25, 50);
                    break;
                case ScreenState.TR:
                    SetMediaPlayerMultiply(2);
                    SetMediaPlayerViewPoint(0.75, 0.25, 50);
                    break;
                case ScreenState.BL:
                    SetMediaPlayerMultiply(2);
                    SetMediaPlayerViewPoint(0.25, 0.75, 50);
                    break;
                case ScreenState.BR:
                    SetMediaPlayerMultiply(2);
                    SetMediaPlayerViewPoint(0.75, 0.75, 50);
                    break;
                case ScreenState.MANUAL:
                    SetMediaPlayerMultiply(multiply);
                    SetMediaPlayerViewPoint(centerRateX, centerRateY, 1);
                    break;
                default:
                    break;
            }
            if (player.PlayerMode == WPlayer.PLAYER_MODE.WMP)
                UpdateMediaPlayer(10, currentPosition);
        }

        /// <summary>
        /// The stored speed and the player's rate are set together, so WMP_MediaChange can reapply
        /// it to the next file.
        /// </summary>
        private void ChangePlaySpeedSetting(double speed)
        {
            playbackSpeed = player.Rate = speed;
        }

        /// <summary>
        /// ビューワ画面のキャプチャ  Captureボタンが押された時の処理
        /// </summary>
        private bool CaptureImage()
        {
            // Nothing is captured when no frame is loaded. A playing video is paused so the saved
            // frame matches the one on screen.
            WPlayer.PLAYSTATE currentState = player.PlayState;
            switch (currentState)
            {
                case WPlayer.PLAYSTATE.STOPPED:
                case WPlayer.PLAYSTATE.UNLOAD:
                    return false;
                case WPlayer.PLAYSTATE.PLAYING:
                    player.Pause();
                    break;
            }
            // Placeholder until the scaled frame replaces it.
            Bitmap bmp = new Bitmap(1, 1);
            // player->panelで再描画
            using (Image displayedImage = player.GetPicture())
            {
                if (displayedImage == null)
                    return false;
                // The frame is fitted to the panel while keeping its aspect ratio. Panel 588x347
                // with a 1920x1080 frame gives min(588, 616) = 588 and min(347, 330) = 330, so the
                // output is 588x330.
                int width = Math.Min(panel_MediaPlayer.Width, panel_MediaPlayer.Height * displayedImage.Width / displayedImage.Height);
                int height = Math.Min(panel_MediaPlayer.Height, panel_MediaPlayer.Width * displayedImage.Height / displayedImage.Width);

                bmp = new Bitmap(width, height);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.DrawImage(displayedImage, new Rectangle(0, 0, width, height),
                        new Rectangle(0, 0, displayedImage.Width, displayedImage.Height), GraphicsUnit.Pixel);
                }
            }

            // 保存処理
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                // This start folder is replaced below by the current file's path.
                dlg.InitialDirectory = Application.StartupPath;
                dlg.Filter = Properties.Resources.STRING_SAVE_DIALOG_FILTER;
                dlg.DefaultExt = ".jpg";
                dlg.AddExtension = true;
                dlg.OverwritePrompt = true;

                //save dir
                dlg.InitialDirectory = player.FilePath;
                //file name init
                double trackBarValue = (double)trackBarPlayPosition.Value;
                DateTime displayedTime;

                // Files not in the current camera's list get their start time from the file's last
                // write time minus the media length. Listed files use the date their DCFInfo
                // stores. The playback position is then added to give the capture time.
                if (!videoLists[(int)player.PlayerScrn].ContainsKey(player.FilePath))
                {
                    DateTime fileCreatedDate = File.GetLastWriteTime(player.FilePath).AddSeconds(-player.MediaLength);
                    displayedTime = fileCreatedDate.AddSeconds(player.PlayPosition);
                }
                else
                {
                    DateTime fileCreatedDate = videoLists[(int)player.PlayerScrn][player.FilePath].FileDate;
                    displayedTime = fileCreatedDate.AddSeconds(player.PlayPosition);
                }
                // The time is formatted with a resource pattern, and any character not allowed in
                // a file name becomes an underscore.
                string fileName = displayedTime.ToString(Properties.Resources.FORMAT_DATETIME_FILE, CultureInfo.CurrentUICulture);
                foreach (char invalidChar in Path.GetInvalidFileNameChars())
                    fileName = fileName.Replace(invalidChar, '_');
                dlg.FileName = fileName;

                if (dlg.ShowDialog() == DialogResult.Cancel)
                {
                    bmp.Dispose();
                    if (currentState == WPlayer.PLAYSTATE.PLAYING)
                        player.Pause();
                    return false;
                }

                /* Exif part */
                PropertyItem PropItem;
                // PropertyItem has no public constructor, so one is taken from a 1x1 JPEG saved
                // and read back, then reused for every tag. Where that JPEG carries no property
                // item (libgdiplus), an empty one is made instead.
                using (var _psImg = new Bitmap(1, 1))
                {
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                    {
                        _psImg.Save(ms, ImageFormat.Jpeg);
                        ms.Seek(0, System.IO.SeekOrigin.Begin);
                        PropItem = Image.FromStream(ms).PropertyItems.FirstOrDefault()
                            ?? (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PropertyItem));
                    }
                }


                // -360 marks a value as missing; the checks below leave out the matching EXIF
                // tags.
                int geoIndex = 0;
                int spIndex = 0;
                double createLon = -360, createLat = -360;
                double createDir = -360;
                double createSpeed = -360;

                // The row index comes from the track bar value in milliseconds divided by the row
                // interval. At 100 ms per row, 12345 ms gives row 123; an index past the end
                // leaves the values at -360.
                if (locationData.Count() > 0)
                    geoIndex = (int)(trackBarValue / GetCEDInterval(mediaLength, locationData.Count()));
                if (locationData.Count() > geoIndex)
                {
                    createLon = locationData[geoIndex].Lon;
                    createLat = locationData[geoIndex].Lat;
                    createDir = locationData[geoIndex].Dir;
                }

                if (chartData.Count() > 0)
                    spIndex = (int)(trackBarValue / GetCEDInterval(mediaLength, chartData.Count()));
                if (chartData.Count() > spIndex)
                    createSpeed = chartData[spIndex].Speed;


                // EXIF text tags are ASCII and end with a null character, as written here.
                Encoding enc = Encoding.ASCII;
                Exif.AddTag(bmp, PropItem, Exif.ID.MANUFACTURER, enc.GetBytes("DormeLia\0"));
                Exif.AddTag(bmp, PropItem, Exif.ID.SOFTWARE, enc.GetBytes(Properties.Resources.STRING_APPNAME + "\0"));
                Exif.AddTag(bmp, PropItem, Exif.ID.EXIF_VER, enc.GetBytes("0210"));
                // EXIF expects dates in the colon-separated "yyyy:MM:dd HH:mm:ss" form.
                Exif.AddTag(bmp, PropItem, Exif.ID.RECORD_DATE, enc.GetBytes(displayedTime.ToString("yyyy:MM:dd HH:mm:ss") + "\0"));

                // GPS Version
                Exif.AddTag(bmp, PropItem, Exif.ID.GPS_VER, new byte[] { 0x02, 0x00, 0x00, 0x00 });

                // Latitude(N/S) and Longitude(W/E)
                if (Maps.IsInRange(createLon, createLat))
                {
                    // The hemisphere letter goes in its own tag, and the latitude and longitude
                    // values are written as degree-minute-second rationals.
                    Exif.AddTag(bmp, PropItem, Exif.ID.LAT_NorS, (createLat >= 0) ? enc.GetBytes("N\0") : enc.GetBytes("S\0"));
                    Exif.AddTag(bmp, PropItem, Exif.ID.LATITUDE, DataTrans.Degree2DmsRational(createLat));
                    Exif.AddTag(bmp, PropItem, Exif.ID.LNG_EorW, (createLon >= 0) ? enc.GetBytes("E\0") : enc.GetBytes("W\0"));
                    Exif.AddTag(bmp, PropItem, Exif.ID.LONGITUDE, DataTrans.Degree2DmsRational(createLon));
                }
                // Speed
                if (createSpeed >= 0)
                {
                    // The unit letter K marks the EXIF GPS speed as kilometres per hour, matching
                    // the recorded speed.
                    Exif.AddTag(bmp, PropItem, Exif.ID.SPEED_UNIT, enc.GetBytes("K\0"));
                    Exif.AddTag(bmp, PropItem, Exif.ID.SPEED, DataTrans.GetRational(createSpeed, 0));
                }
                // Direction
                if (0 <= createDir && createDir < 360)
                {
                    // T marks the direction as relative to true north; only values from 0 up to
                    // 360 are written.
                    Exif.AddTag(bmp, PropItem, Exif.ID.DIR_UNIT, enc.GetBytes("T\0"));
                    Exif.AddTag(bmp, PropItem, Exif.ID.DIR, DataTrans.GetRational(createDir, 0));
                }
                // GPS Type
                Exif.AddTag(bmp, PropItem, Exif.ID.GPSTYPE, enc.GetBytes("WGS84\0"));

                if (currentState == WPlayer.PLAYSTATE.PLAYING)
                    player.Pause();

                // The file extension picks the encoder; an extension outside JPG, PNG and BMP
                // saves nothing and returns false.
                try
                {
                    switch (Path.GetExtension(dlg.FileName.ToUpper()))
                    {
                        case ".JPG":
                            return ImageProcess.SaveFile(bmp, dlg.FileName, ImageFormat.Jpeg, 90);
                        case ".PNG":
                            return ImageProcess.SaveFile(bmp, dlg.FileName, ImageFormat.Png, 90);
                        case ".BMP":
                            return ImageProcess.SaveFile(bmp, dlg.FileName, ImageFormat.Bmp, 90);
                        default:
                            return false;
                    }
                }
                finally
                {
                    // The finally block disposes the capture bitmap whichever branch returns.
                    if (bmp != null)
                    {
                        bmp.Dispose();
                        bmp = null;
                    }
                }
            }
        }

        /// <summary>
        /// [CED一行分のデータのインターバル(ms)]=[動画全体の長さ(ms)]/[行数]
        /// </summary>
        private double GetCEDInterval(double totalLength, int entryCount)
        {
            // An unknown length or an empty row list gives the default interval from ConstClass.
            if ((totalLength <= 0) || entryCount == 0)
                return ConstClass.DATA_ENTRY_INTERVAL;
            // Row interval in ms = length (s) * 1000 / rows, capped at 200, the interval of an NMEA
            // log (five rows a second). For 60 s: 600 rows gives 100, 1200 rows gives 50, 300 rows
            // gives 200, and 200 rows gives 300, which is capped to 200.
            return Math.Min(200, (totalLength * 1000) / entryCount);
        }

        private delegate void D_GetMediaLength();
        /// <summary>
        /// Besides returning the length, it sets the track bar maximum in milliseconds: 60.5 s
        /// gives 60500.
        /// </summary>
        private double GetMediaLength()
        {
            mediaLength = player.MediaLength;
            trackBarPlayPosition.Maximum = (int)(mediaLength * 1000);
            return mediaLength;
        }

        private delegate void D_UpdateMediaPlayer(int interval);

        /// <summary>
        /// Double-clicking the video toggles full screen.
        /// </summary>
        void WMP_DoubleClicked(object sender, EventArgs e)
        {
            player.FullScreen = !player.FullScreen;
        }

        /// <summary>
        /// The rate and the file-name label are set for every change. The info data is reloaded
        /// only when the path differs from the previous one.
        /// </summary>
        void WMP_MediaChange(object sender, EventArgs e)
        {
            GetMediaLength();
            player.Rate = playbackSpeed;
            string currentFilePath = labelFileName.Text = player.FilePath;

            Log.Write("WMP_MediaChanged. Changed to {0}", currentFilePath);
            if (previousFilePath == currentFilePath)
                return;
            previousFilePath = currentFilePath;
            GetDataOfCurrentCED(currentFilePath);

            // Highlights the new file in the playlist of the camera being shown.
            PlayListWindow w = (player.PlayerScrn == WPlayer.SCREEN.FRONT) ? playlistWindow : playlistWindow_Rear;
            if (w != null)
                w.ChangeVideoSelection(currentFilePath);
        }

        void WMP_StatusChange(object sender, EventArgs e)
        {
            // Draw position is reapplied first, since a state change can follow a new file or
            // screen.
            player.SetDrawPosition();
            PlayListWindow currentPlayList = (player.PlayerScrn == WPlayer.SCREEN.FRONT) ? playlistWindow : playlistWindow_Rear;
            WPlayer.PLAYSTATE playState = player.PlayState;

            switch (playState)
            {
                case WPlayer.PLAYSTATE.PLAYING:
                    // Playing or pausing a video hides the picture viewer, so the video is visible
                    // again.
                    picWindow.Visible = false;
                    label_PlayState.Text = Properties.Resources.STRING_MEDIA_PLAYING;
                    button_Play.NormalBackGroundImage = MPlayer_FormVer.Properties.Resources.bt_pause;
                    button_Play.PressedBackGroundImage = MPlayer_FormVer.Properties.Resources.bt_pause_press;
                    button_Play.BackgroundImage = MPlayer_FormVer.Properties.Resources.bt_pause;
                    button_Play.Refresh();

                    // A negative CurrentIndex means no playlist entry is active, so the file and
                    // info labels stay as they were.
                    if (player.CurrentIndex >= 0)
                    {
                        string currentFile = labelFileName.Text = player.FilePath;

                        if (currentPlayList != null)
                            currentPlayList.ChangeVideoSelection(currentFile);

                        // Reports whether the info file listed for this video exists on disk.
                        if (videoLists[(int)player.PlayerScrn].ContainsKey(player.FilePath))
                        {
                            string infoFilePath = videoLists[(int)player.PlayerScrn][player.FilePath].InfoFilePath;
                            if (File.Exists(infoFilePath))
                                labelDCFNo.Text = Path.GetFileName(infoFilePath) + " Found";
                            else
                                labelDCFNo.Text = Path.GetFileName(infoFilePath) + " Not Found";
                        }
                    }
                    break;

                case WPlayer.PLAYSTATE.PAUSED:
                    picWindow.Visible = false;
                    label_PlayState.Text = Properties.Resources.STRING_MEDIA_PAUSE;
                    break;

                case WPlayer.PLAYSTATE.UNLOAD:
                    label_PlayState.Text = Properties.Resources.STRING_MEDIA_UNLOAD;
                    labelDCFNo.Text = string.Empty;
                    labelFileName.Text = string.Empty;
                    break;

                case WPlayer.PLAYSTATE.STOPPED:
                    label_PlayState.Text = Properties.Resources.STRING_MEDIA_STOP;
                    labelDCFNo.Text = string.Empty;
                    labelFileName.Text = string.Empty;
                    break;
                default:
                    break;
            }

            // Every state other than playing puts the play image back on the button.
            if (playState != WPlayer.PLAYSTATE.PLAYING)
            {
                button_Play.NormalBackGroundImage = MPlayer_FormVer.Properties.Resources.bt_play;
                button_Play.PressedBackGroundImage = MPlayer_FormVer.Properties.Resources.bt_play_press;
                button_Play.BackgroundImage = MPlayer_FormVer.Properties.Resources.bt_play;
                button_Play.Refresh();
            }

            // Refreshes the length and the track bar maximum before the time text is redrawn.
            mediaLength = GetMediaLength();
            SetTimeDisplay(trackBarPlayPosition.Value, mediaLength);
        }
        #endregion

        #region ---トラックバー---
        /// <summary>
        /// トラックバー操作時 マップアイコン表示も行う
        /// </summary>
        private void TrackBar_ValueChanged(object sender, EventArgs e)
        {
            // While a still picture is shown, track bar changes do not touch the video data views.
            if (picWindow.Visible)
                return;

            // Usually set by Slider_Tick or by a drag. The value maps to a location row and a
            // chart row, which move the map centre, the chart cursor, the labels and the meter.
            int value = trackBarPlayPosition.Value;
            double mediaLength = GetMediaLength();
            SetTimeDisplay(value, mediaLength);
            int currentLocationIndex = -1;

            // The map is moved only when a map window exists and the position falls on a location
            // row.
            if (mapWindow != null && !mapWindow.IsDisposed)
            {
                currentLocationIndex = GetCurrentDataIndex(value, mediaLength, locationData.Count());
                if (currentLocationIndex >= 0)
                {
                    Maps.SetMapCenter(locationData[currentLocationIndex], mapWindow.Browser);
                }
            }

            // Labels and meter change only for a valid row; otherwise just the cursor line is
            // hidden.
            int currentChartIndex = GetCurrentDataIndex(value, mediaLength, chartData.Count());
            MoveLineOnChartPosition(currentChartIndex);
            if (currentChartIndex >= 0)
            {
                SetLabelInfo(chartData[currentChartIndex]);
                if (panelSpeedMeter.Visible)
                    DrawSpeedMeter(chartData[currentChartIndex].Speed);
            }
        }

        /// <summary>
        /// Returns -1 when there are no rows or the position falls past the last row. At 100 ms per
        /// row, 5000 ms gives row 50, and 5000 ms with 40 rows gives -1.
        /// </summary>
        private int GetCurrentDataIndex(double currentPos_, double mediaLength_, int dataEntryCount_)
        {
            int nearestIndex = -1;
            if (dataEntryCount_ > 0)
            {
                try
                {
                    nearestIndex = (int)(currentPos_ / GetCEDInterval(mediaLength, dataEntryCount_));
                }
                catch (Exception)
                {
                    nearestIndex = -1;
                }
                if (nearestIndex >= dataEntryCount_)
                    nearestIndex = -1;
            }
            return nearestIndex;
        }

        /// <summary>
        /// トラックバーマウスクリック
        /// </summary>
        private void TrackBar_MouseDown(object sender, MouseEventArgs e)
        {
            // The right button is ignored. A left press stops the timer moving the thumb until the
            // button is released.
            if (e.Button == MouseButtons.Right)
                return;
            trackBarIsAuto = false;
        }

        /// <summary>
        /// トラックバーマウスクリック終了
        /// </summary>
        private void TrackBar_MouseUp(object sender, MouseEventArgs e)
        {
            // On release the dragged value, in milliseconds, is sent to the player as seconds.
            if (e.Button == MouseButtons.Right)
                return;
            //ドラッグによるPlayPositionの変更処理
            trackBarIsAuto = true;
            player.PlayPosition = (double)trackBarPlayPosition.Value / 1000;
        }

        /// <summary>
        /// 外部メディアの認識・脱着を感知して反映
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // While a video is playing or paused, screen saver and monitor power requests are
            // dropped by returning before base.WndProc.
            if (m.Msg == (int)WM.WM_SYSCOMMAND)
            {
                //--- スクリーンセーバー, モニタパワー を停止する処理---
                switch (player.PlayState)
                {
                    case WPlayer.PLAYSTATE.PAUSED:
                    case WPlayer.PLAYSTATE.PLAYING:
                        switch (m.WParam.ToInt32())
                        {
                            case SC_SCREENSAVE:
                            case SC_MONITORPOWER:
                                return;
                        }
                        break;
                    default:
                        break;
                }
            }
            //---外部メディアの認識状態に応じて更新処理---
            if (m.Msg == (int)WM.WM_SHNOTIFY)
            {
                // The notification code arrives in LParam; WParam points to a pair of item ID
                // lists, the first of which names the affected path.
                switch ((SHCNE)(uint)(int)m.LParam)
                {
                    case SHCNE.SHCNE_MEDIAINSERTED:
                    case SHCNE.SHCNE_MEDIAREMOVED:
                        // If the loaded front folder is gone or can no longer be listed, the lists
                        // are reloaded with an empty path, which clears the view.
                        if (!Directory.Exists(baseFolder[(int)WPlayer.SCREEN.FRONT]))
                            RefreshPlayList(string.Empty);
                        else
                        {
                            try
                            {
                                DirectoryInfo info = new DirectoryInfo(baseFolder[(int)WPlayer.SCREEN.FRONT]);
                                info.GetDirectories();
                            }
                            catch (Exception)
                            {
                                RefreshPlayList(string.Empty);
                            }
                        }

                        // The first item is turned into a path, and its first two characters find
                        // the drive's combo entry to relabel.
                        SHNOTIFYSTRUCT shNotify1 = (SHNOTIFYSTRUCT)Marshal.PtrToStructure(m.WParam, typeof(SHNOTIFYSTRUCT));
                        StringBuilder path = new StringBuilder(string.Empty);
                        SHGetPathFromIDList(shNotify1.DwItem1, path);
                        DriveInfo drive = new DriveInfo(path.ToString());
                        int index = ReturnComboboxIndex(comboBox_Drives, path.ToString().Substring(0, 2));

                        if (index != -1)
                        {
                            try
                            {
                                // If the volume label cannot be read, the entry shows just the
                                // drive letter.
                                comboBox_Drives.Items[index] = path.ToString().Substring(0, 2) + " " + drive.VolumeLabel;
                            }
                            catch (Exception)
                            {
                                comboBox_Drives.Items[index] = path.ToString().Substring(0, 2);
                            }
                        }
                        return;
                   
                    // Drive add or removal rebuilds the whole drive list. The view is cleared
                    // first if the loaded folder has disappeared.
                    case SHCNE.SHCNE_DRIVEREMOVED:
                    case SHCNE.SHCNE_DRIVEADD:
                        if (!Directory.Exists(baseFolder[(int)WPlayer.SCREEN.FRONT]))
                            RefreshPlayList(string.Empty);
                        GetRemovalDrives();
                        return;
                }
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Registers this window for media insert or remove and drive add or remove events. They
        /// arrive as WM_SHNOTIFY, a private message number above WM_USER.
        /// </summary>
        private uint RegisterChangeNotify()
        {
            //ShellChangeNotifyregister Flags
            SHCNF flags = SHCNF.SHCNF_TYPE;

            //ShellChangeNotifyregister Events
            SHCNE events = SHCNE.SHCNE_MEDIAINSERTED | SHCNE.SHCNE_MEDIAREMOVED
                | SHCNE.SHCNE_DRIVEREMOVED | SHCNE.SHCNE_DRIVEADD;

            // A null item list is passed with Recursively set.
            SHChangeNotifyEntry shCNE = new SHChangeNotifyEntry();
            shCNE.PIdl = IntPtr.Zero;
            //receive notifications from the child folders
            shCNE.Recursively = true;

            return SHChangeNotifyRegister(Handle, flags, events, (uint)WM.WM_SHNOTIFY, 1, ref shCNE);
        }

        /// <summary>
        /// Returns the first item whose text contains searchParam, such as the drive letter "E:",
        /// or -1.
        /// </summary>
        private int ReturnComboboxIndex(ComboBox cmb, string searchParam)
        {
            for (int s = 0; s < cmb.Items.Count; s++)
            {
                if (cmb.Items[s].ToString().IndexOf(searchParam) >= 0)
                    return s;
            }
            return -1;
        }

        private void GetRemovalDrives()
        {
            // The change handler is detached while the list is rebuilt, so restoring the selection
            // does not reload anything.
            comboBox_Drives.SelectedIndexChanged -= ComboBox_Drives_SelectedIndexChanged;
            string recentlySelectedDrive = null;
            // Remembers the drive letter of the current entry so it can be selected again after
            // the rebuild.
            if (comboBox_Drives.Items != null && comboBox_Drives.Items.Count > 0 && comboBox_Drives.Text.Length >= 2)
                recentlySelectedDrive = comboBox_Drives.Text.Substring(0, 2);

            comboBox_Drives.Items.Clear();

            // Only removable drives are listed. A drive whose label cannot be read is shown by its
            // letter alone.
            foreach (DriveInfo drive in DriveInfo.GetDrives().Where(di => di.DriveType == DriveType.Removable))
            {
                string letter = drive.Name.Substring(0, 2);
                string label;
                try
                {
                    label = drive.VolumeLabel;
                }
                catch (Exception)
                {
                    label = string.Empty;
                }
                comboBox_Drives.Items.Add((label == string.Empty ? letter : letter + " " + label));
            }

            if (comboBox_Drives.Items.Count > 0)
            {
                comboBox_Drives.Enabled = true;
                // The remembered drive is selected again, or the first entry when it has gone;
                // with nothing remembered, no entry is selected.
                if (recentlySelectedDrive != null)
                {
                    comboBox_Drives.SelectedIndex =
                        ReturnComboboxIndex(comboBox_Drives, recentlySelectedDrive) == -1 ? 0 : ReturnComboboxIndex(comboBox_Drives, recentlySelectedDrive);
                }
            }
            else
                comboBox_Drives.Enabled = false;

            // Reattached so later user picks load the drive.
            comboBox_Drives.SelectedIndexChanged += ComboBox_Drives_SelectedIndexChanged;
        }

        /// <summary>
        /// Returns 0 and fills remoteName when the drive letter is a mapped network connection.
        /// </summary>
        [DllImport("mpr.dll", EntryPoint = "WNetGetConnection", CharSet = CharSet.Auto)]
        private static extern int WNetGetConnection([MarshalAs(UnmanagedType.LPTStr)] string localName,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName, ref int length);

        /// <summary>
        /// Imported shell functions used by RegisterChangeNotify and WndProc.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHChangeNotifyRegister", CharSet = CharSet.Auto)]
        private static extern uint SHChangeNotifyRegister(IntPtr hWnd, SHCNF fSrc, SHCNE fEvent, uint wMsg, int cEnt, ref SHChangeNotifyEntry pFsne);

        [DllImport("shell32.dll", EntryPoint = "SHGetPathFromIDList", CharSet = CharSet.Auto)]
        private static extern int SHGetPathFromIDList(IntPtr pidl, StringBuilder path);

        #endregion

        #region ---ボタン設置---
        /// <summary>
        /// リアor網スカメラ切り替えボタンは動画の数に対して可変に設定
        /// </summary>
        private void ButtonCamFront_Click(object sender, EventArgs e)
        {
            // The track bar is kept from following the player during the switch, so the view
            // change does not move the position.
            trackBarIsAuto = false; //表示拡大縮小でジャンプしない様に
            SwitchPlayer(WPlayer.SCREEN.FRONT);
            trackBarIsAuto = true;
        }

        private void ButtonCamRear_Click(object sender, EventArgs e)
        {
            trackBarIsAuto = false; //表示拡大縮小でジャンプしない様に
            SwitchPlayer(WPlayer.SCREEN.REAR);
            trackBarIsAuto = true;
        }

        /// <summary>
        /// Stopボタン
        /// </summary>
        private void Button_Stop_Click(object sender, EventArgs e)
        {
            // A shown picture is simply hidden; only otherwise is the video stopped.
            if (buttonBusy) return;
            buttonBusy = true;
            if (picWindow.Visible)
            {
                picWindow.Visible = false;
                return;
            }
            player.Stop();
        }

        /// <summary>
        /// →動画/静止画リストの前の動画/静止画に移る
        /// </summary>
        private void Button_Prev_Click(object sender, EventArgs e)
        {
            // In picture mode it opens the previous front-list picture instead of the previous
            // video.
            if (buttonBusy) return;
            buttonBusy = true;
            if (picWindow.Visible)
            {
                int index = playlistWindow.GetCurrentIndex(PlayListWindow.PLAY_TARGET.PICTURE);
                playlistWindow.PlayItem(index - 1, PlayListWindow.PLAY_TARGET.PICTURE);
                return;
            }
            PlayPrev();
        }

        /// <summary>
        /// →動画/静止画リストの次の動画/静止画に移る
        /// </summary>
        private void Button_Next_Click(object sender, EventArgs e)
        {
            // The picture-mode counterpart for the next item.
            if (buttonBusy) return;
            buttonBusy = true;
            if (picWindow.Visible)
            {
                int index = playlistWindow.GetCurrentIndex(PlayListWindow.PLAY_TARGET.PICTURE);
                playlistWindow.PlayItem(index + 1, PlayListWindow.PLAY_TARGET.PICTURE);
                return;
            }
            PlayNext();
        }

        /// <summary>
        /// 再生
        /// </summary>
        private void Button_Play_Click(object sender, EventArgs e)
        {
            // Ignored while a picture is shown; otherwise it plays when idle, stopped or paused,
            // and pauses while playing.
            if (buttonBusy) return;
            buttonBusy = true;
            if (picWindow.Visible)
                return;
            TogglePlayPause(player.PlayState);
        }

        /// <summary>
        /// Decides on the player's current state, not on the argument.
        /// </summary>
        private void TogglePlayPause(WPlayer.PLAYSTATE playState_)
        {
            switch (player.PlayState)
            {
                case WPlayer.PLAYSTATE.UNLOAD:
                case WPlayer.PLAYSTATE.STOPPED:
                case WPlayer.PLAYSTATE.PAUSED:
                    player.Play();
                    break;
                case WPlayer.PLAYSTATE.PLAYING:
                    player.Pause();
                    break;
            }
        }

        /// <summary>
        /// キャプチャボタン
        /// </summary>
        private void Button_Capt_Click(object sender, EventArgs e)
        {
            CaptureImage();
        }

        /// <summary>
        /// ボリューム調節
        /// </summary>
        private void Button_Vol_Click(object sender, EventArgs e)
        {
            ShowHideVolumeControl();
        }

        /// <summary>
        /// VolumeControlのウィンドウからボリュームバー上下でボリューム調節
        /// </summary>
        private void ShowHideVolumeControl()
        {
            // Each call either opens the volume bar or closes the open one.
            if ((vCtrl == null) || (vCtrl.IsDisposed))
            {
                Size volBarSize = new Size(40, 120);
                vCtrl = new VolumeCtrl();
                vCtrl.StartPosition = FormStartPosition.Manual;
                AddOwnedForm(vCtrl);
                Point outPoint = button_Vol.PointToScreen(new Point(0, 0));
                // Centres the 40x120 bar over the button and places it just above: for a 60-pixel
                // button the bar starts 10 pixels in from its left edge and 120 pixels above its
                // top.
                vCtrl.SetDesktopLocation(outPoint.X + (button_Vol.Width - volBarSize.Width) / 2, outPoint.Y - volBarSize.Height);
                vCtrl.Show();
                vCtrl.Size = volBarSize;
            }
            else
            {
                RemoveOwnedForm(vCtrl);
                vCtrl.Close();
            }
        }

        /// <summary>
        /// 再生速度変更
        /// </summary>
        private void ButtonSpeed_Click(object sender, EventArgs e)
        {
            // Doubles the rate each click and wraps from 16 back to 0.5.
            if (playbackSpeed >= 16)
                playbackSpeed = 0.5;
            else
                playbackSpeed = playbackSpeed * 2;
            player.Rate = playbackSpeed;
        }

        /// <summary>
        /// 再生速度ボタンのクリック時の表示変更
        /// </summary>
        private void ButtonSpeed_MouseDown(object sender, MouseEventArgs e)
        {
            // Chooses the image index by comparing the speed with 1, 2, 4, 8, 16 and 32: speed 1
            // gives index 1 and speed 16 gives index 5.
            for (int i = 0; i < btSpeed_Press.Length; i++)
            {
                if (playbackSpeed < 0.5 * Math.Pow(2, i + 1))
                {
                    buttonSpeed.PressedBackGroundImage = buttonSpeed.BackgroundImage = btSpeed_Press[i];
                    break;
                }
            }
        }

        private void ButtonSpeed_MouseUp(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < btSpeed.Length; i++)
            {
                if (playbackSpeed < 0.5 * Math.Pow(2, i + 1))
                {
                    buttonSpeed.NormalBackGroundImage = buttonSpeed.BackgroundImage = btSpeed[i];
                    break;
                }
            }
        }

        /// <summary>
        /// （動画の）30s（進む／戻る）ボタンが押された時の処理
        /// </summary>
        private void ButtonBwd_Click(object sender, EventArgs e)
        {
            // Both skip buttons are ignored while a picture is shown; the player decides the skip
            // length.
            if (buttonBusy) return;
            buttonBusy = true;
            if (picWindow.Visible)
                return;
            player.Bwd();
        }

        private void ButtonFwd_Click(object sender, EventArgs e)
        {
            if (buttonBusy) return;
            buttonBusy = true;
            if (picWindow.Visible)
                return;
            player.Fwd();
        }

        private void ButtonScale_Click(object sender, EventArgs e)
        {
        }

        //----Map----
        private void ButtonShowMap_Click(object sender, EventArgs e)
        {
            ShowMapPanel();
        }
        #endregion

        #region ---Timer---
        /// <summary>
        /// Zoom presets selected from the menu; ApplyScreenPosition maps each one to a multiplier
        /// and a centre.
        /// </summary>
        private enum ScreenState
        {
            ALL,
            CENTER,
            TL,
            TR,
            BL,
            BR,
            MANUAL
        }

        // ----ドライブ認識---
        private enum WM : uint
        {
            /// <summary>
            /// WM_SHNOTIFY is the message number given to SHChangeNotifyRegister, so WndProc
            /// recognises shell notifications by it.
            /// </summary>
            WM_DEVICECHANGE = 0x0219,
            WM_SHNOTIFY = 0x0401,
            WM_SYSCOMMAND = 0x0112
        }
        // ----SHChangeNotifyregister SHCNF hwndFlags ----
        private enum SHCNF
        {
            SHCNF_IDLIST = 0x0000,
            SHCNF_TYPE = 0x00ff,
        }
        // ---SHNOTIFYSTRUCT ---
        private struct SHNOTIFYSTRUCT
        {
            /// <summary>
            /// Matches the block that WParam points to in a shell notification: two item ID list
            /// pointers.
            /// </summary>
            public IntPtr DwItem1;
            public IntPtr DwItem2;
        }

        // ---SHChangeNotifyregister SHCNE HwndEvents---
        private enum SHCNE : uint
        {
            /// <summary>
            /// Only these four shell events are requested and handled.
            /// </summary>
            SHCNE_MEDIAINSERTED = 0x00000020,
            SHCNE_MEDIAREMOVED = 0x00000040,
            SHCNE_DRIVEREMOVED = 0x00000080,
            SHCNE_DRIVEADD = 0x00000100,
        }
        //---SHChangeNotifyregister hwndEntries---
        private struct SHChangeNotifyEntry
        {
            public IntPtr PIdl;
            /// <summary>
            /// Marshalled as a 4-byte Win32 BOOL to fit the native entry layout.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool Recursively;
        }

        // ---screen protect---
        private const int SC_SCREENSAVE = 0xF140;
        /// <summary>
        /// System command codes that WndProc swallows while media is loaded, together with
        /// SC_SCREENSAVE.
        /// </summary>
        private const int SC_MONITORPOWER = 0xF170;

        #endregion

        /// <summary>
        /// Requests accepted by CtrlTimer; RESTART stops and starts the timer again.
        /// </summary>
        public enum TimerActions
        {
            TIMER_DO_NOTHING,
            TIMER_START,
            TIMER_STOP,
            TIMER_RESTART,
        }

        /// <summary>
        /// Must run before the timer starts, which the constructor ensures.
        /// </summary>
        void RegistTimer()
        {
            sliderTimer.Tick += new EventHandler(Slider_Tick);
        }

        /// <summary>
        /// スライダーを更新
        /// </summary>
        void Slider_Tick(object sender, EventArgs e)
        {
            // The player reports seconds while the track bar holds milliseconds: 12.345 s becomes
            // 12345.
            double currentPosition = player.PlayPosition;
            if (trackBarIsAuto)
            {
                // Positions outside 0 to mediaLength are skipped; setting Value raises
                // ValueChanged, which updates the map, chart and meter.
                if (0 <= currentPosition && currentPosition <= mediaLength)
                    trackBarPlayPosition.Value = (int)(currentPosition * 1000);
            }

            // When not playing, the chart cursor is moved here as well, so it follows the track
            // bar after a stop or pause.
            if (player.PlayState != WPlayer.PLAYSTATE.PLAYING)
                MoveLineOnChartPosition(GetCurrentDataIndex(trackBarPlayPosition.Value, mediaLength, chartData.Count()));
        }

        /// <summary>
        /// Mainのsliderを制御するタイマー
        /// </summary>
        private void CtrlTimer(TimerActions timerAction_ = TimerActions.TIMER_DO_NOTHING)
        {
            // The default request does nothing, so the method can be called without changing the
            // timer.
            switch (timerAction_)
            {
                case TimerActions.TIMER_DO_NOTHING:
                    break;
                case TimerActions.TIMER_START:
                    sliderTimer.Start();
                    break;
                case TimerActions.TIMER_STOP:
                    sliderTimer.Stop();
                    break;
                case TimerActions.TIMER_RESTART:
                    sliderTimer.Stop();
                    sliderTimer.Start();
                    break;
                default:
                    break;
            }
        }
    }
}

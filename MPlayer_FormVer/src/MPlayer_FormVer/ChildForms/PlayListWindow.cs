/*
 * Shows three virtual-mode grids (video files, events and pictures) on a custom tab control and
 * fills their thumbnails in the background. The Load methods fill parallel lists and an ImageList
 * of placeholder images, then set each grid's RowCount; the CellValueNeeded handlers read those
 * lists by row index. LoadFiles starts a chain of background workers: the file worker's completion
 * starts the event worker, and that one's completion starts the picture worker. Video thumbnails
 * are cached as JPEG files under ThumbSearchPath, named by CreateThumbFileName. Each ImageList is
 * locked while a worker writes to it or a grid reads from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer.ChildForms
{
    public partial class PlayListWindow : UserControl
    {
        /// <summary>
        /// The player that PlayItem stops and PlayFile asks for its playlist and starts.
        /// </summary>
        WPlayer mediaPlayer;
        MainForm mainForm;
        /// <summary>
        /// Placeholder thumbnail of thumSize, filled with the grid's normal color; every new row
        /// gets a clone of it until a worker replaces it. It is disposed in Dispose.
        /// </summary>
        Image nullImg;
        /// <summary>
        /// Each Get*Thumbs call replaces these three fields with a new worker, so they always refer
        /// to the latest run of each kind.
        /// </summary>
        BackgroundWorker bgWorkerFile;
        BackgroundWorker bgWorkerEvent;
        BackgroundWorker bgWorkerPicture;
        public PlayListWindow(WPlayer mediaPlayer_, MainForm mainForm_)
        {
            // UIメソッド
            InitializeComponent();
            // Scales each page's designer font by MainForm.Instance.FontMulti; a new Font is built
            // because Font size is read-only.
            var TabPages = new List<Control>
            {
                tabPageFiles,
                tabPageEvents,
                tabPagePicture,
            };
            foreach (var tabPage in TabPages)
                tabPage.Font = new System.Drawing.Font(tabPage.Font.Name, tabPage.Font.Size * MainForm.Instance.FontMulti);

            // The grid cell fonts are scaled the same way, so row text keeps step with the tab
            // text.
            var DataGridViewStyles = new List<DataGridViewCellStyle>
            {
                dGridFile.DefaultCellStyle,
                dGridEvent.DefaultCellStyle,
                dGridPicture.DefaultCellStyle,
            };
            foreach (var DataGridViewStyle in DataGridViewStyles)
                DataGridViewStyle.Font = new System.Drawing.Font(
                    DataGridViewStyle.Font.Name,
                    DataGridViewStyle.Font.Size * MainForm.Instance.FontMulti);

            mediaPlayer = mediaPlayer_;
            mainForm = mainForm_;
            Text = Resources.STRING_TITLE_LISTWINDOW;

            // Built after InitializeComponent and before any Load call, because AddItem clones it
            // for every row.
            nullImg = new Bitmap(thumSize.Width, thumSize.Height);
            using (var g = Graphics.FromImage(nullImg))
            {
                g.FillRectangle(
                    new SolidBrush(mainForm.GUI.DataGridView.NormalColor),
                    0,
                    0,
                    nullImg.Width,
                    nullImg.Height);
            }
            
            // Replaces the designer tab captions with the resource strings, in page order: files,
            // events, pictures.
            mainForm.GUI.Tab.SetTab(
                tabPlaylist,
                new List<string>
                {
                    Resources.STRING_FILES,
                    Resources.STRING_EVENTS,
                    Resources.STRING_PICTURE,
                });
            // The three grids are styled before the column widths below are worked out.
            mainForm.GUI.DataGridView.SetDGV(dGridFile);
            mainForm.GUI.DataGridView.SetDGV(dGridEvent);
            mainForm.GUI.DataGridView.SetDGV(dGridPicture);

            int w;
            // Thumbnail columns get a 16:9 width from the row height: a height of 21 gives 21 / 9
            // * 16 = 37.33, cast to 37. The chained assignment also gives pictureThumb and w the
            // same value.
            Thumb.Width = w = pictureThumb.Width = (int)(dGridFile.RowTemplate.Height / 9.0 * 16.0);
            EventThumb.Width = w;
            // The text column takes the line width minus the thumbnail, a default vertical
            // scrollbar width and the GUI margin, so a row fits without a horizontal scrollbar.
            // The same width goes to all three text columns.
            InfoText.Width = w = pictureInfoText.Width = mainForm.GUI.DataGridView.LineWidth - Thumb.Width - new VScrollBar().Width - mainForm.GUI.DataGridView.LineMargin;
            EventInfoText.Width = w;
            // Folder where CreateThumbFileName's video thumbnails are cached; GetFileThumbs and
            // GetEventThumbs create it when it is missing.
            ThumbSearchPath = Path.Combine(MainForm.Instance.AppFilesPath, ConstClass.PATH_THUMBS);

            // Subscribed through the TabControl property, so it attaches to whatever tabPlaylist
            // holds at this point.
            TabControl.SelectedIndexChanged += TabSelectedIndexChanged;
        }

        /// <summary>
        /// Raised by TabSelectedIndexChanged with the tab control as sender.
        /// </summary>
        public event EventHandler SelectedTabIndexChanged;

        #region PublicProperties
        /// <summary>
        /// The setters replace the grid fields that the handlers and Load methods use.
        /// </summary>
        public DataGridView FileList { get { return dGridFile; } set { dGridFile = value; } }
        public DataGridView EventList { get { return dGridEvent; } set { dGridEvent = value; } }
        public DataGridView PictureList { get { return dGridPicture; } set { dGridPicture = value; } }
        /// <summary>プレイリストのタブ</summary>
        public OriginalTabControl TabControl { get { return tabPlaylist; } set { tabPlaylist = value; } }
        /// <summary>csvのファイル一覧</summary>
        public List<string> FilePaths { get { return files.Paths; } set { files.Paths = value; } }
        /// <summary>イベント一覧</summary>
        public List<string> EventPaths { get { return events.Event.Select(d => d.Path).ToList(); } }
        /// <summary>画像一覧</summary>
        public List<string> PicturePaths { get { return pictures.Paths; } set { pictures.Paths = value; } }
        /// <summary>
        /// Set once in the constructor from MainForm.Instance.AppFilesPath.
        /// </summary>
        public string ThumbSearchPath { get; set; }
        /// <summary>Selected タブ</summary>
        public int SelectedTabIndex { get { return TabControl.SelectedIndex; } set { TabControl.SelectedIndex = value; } }
        #endregion

        #region StatusValues

        /// <summary>
        /// Size of every thumbnail: the placeholder, the ImageLists and the picture thumbnails.
        /// </summary>
        Size thumSize = new Size(ConstClass.THUMB_WIDTH, ConstClass.THUMB_HEIGHT);

        #region File

        /// <summary>
        /// Row data for one grid kept as parallel lists, where index i of each list and of Thumbs
        /// belongs to grid row i. Count follows Paths only.
        /// </summary>
        public class FileDatas
        {
            Size thumSize = new Size(ConstClass.THUMB_WIDTH, ConstClass.THUMB_HEIGHT);

            public FileDatas()
            {
                Paths = new List<string>();
                Parents = new List<string>();
                Names = new List<string>();
                Dates = new List<DateTime>();
                // A 32-bit ImageList of thumSize; images added or replaced are stored at that
                // size.
                Thumbs = new ImageList();
                Thumbs.ImageSize = thumSize;
                Thumbs.ColorDepth = ColorDepth.Depth32Bit;
            }

            #region Properties
            public List<string> Paths { get; set; }
            public List<string> Parents { get; set; }
            public List<string> Names { get; set; }
            public List<DateTime> Dates { get; set; }
            public ImageList Thumbs { get; set; }
            #endregion
            public int Count { get { return Paths.Count; } }

            #region Methods
            /// <summary>
            /// Empties every parallel list together so that the indexes stay aligned.
            /// </summary>
            public void ClearItems()
            {
                Paths.Clear();
                Parents.Clear();
                Names.Clear();
                Dates.Clear();
                Thumbs.Images.Clear();
            }
            /// <summary>
            /// Derives the parent folder name and file name from the path, e.g. "C:\A\B\x.mp4"
            /// gives "B" and "x.mp4". The thumbnail is cloned, so each row owns its own image and
            /// the shared placeholder is never the stored one.
            /// </summary>
            public void AddItem(string path_, DateTime date_, Image thumb)
            {
                Paths.Add(path_);
                Parents.Add(System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(path_)));
                Names.Add(System.IO.Path.GetFileName(path_));
                Dates.Add(date_);
                Thumbs.Images.Add((Image)thumb.Clone());
            }
            #endregion
        }
        /// <summary>
        /// Backs the Files grid; LoadFiles fills it and BGFileDoWork writes its thumbnails.
        /// </summary>
        FileDatas files = new FileDatas();

        #endregion

        #region Event

        /// <summary>
        /// Event rows: the EventData objects and a matching ImageList, indexed by grid row in the
        /// same way as FileDatas.
        /// </summary>
        public class EventDatas
        {
            Size thumSize = new Size(ConstClass.THUMB_WIDTH, ConstClass.THUMB_HEIGHT);

            public EventDatas()
            {
                Event = new List<EventData>();
                Thumbs = new ImageList();
                Thumbs.ImageSize = thumSize;
                Thumbs.ColorDepth = ColorDepth.Depth32Bit;
            }

            #region Properties
            public List<EventData> Event { get; set; }
            public ImageList Thumbs { get; set; }
            #endregion
            public int Count { get { return Event.Count; } }

            #region Methods
            public void ClearItems()
            {
                Event.Clear();
                Thumbs.Images.Clear();
            }
            public void AddItem(EventData ev_, Image thumb_)
            {
                Event.Add(ev_);
                Thumbs.Images.Add((Image)thumb_.Clone());
            }
            #endregion
        }
        /// <summary>
        /// Backs the Events grid; LoadEvents fills it and BGEventDoWork writes its thumbnails.
        /// </summary>
        EventDatas events = new EventDatas();

        #endregion

        #region Picture

        /// <summary>
        /// Reuses FileDatas for the Photo grid; its thumbnails are made in memory and never cached
        /// on disk.
        /// </summary>
        FileDatas pictures = new FileDatas();

        #endregion

        #endregion

        /// <summary>
        /// Builds a cache name that changes when a file's folder name, base name, size, write time
        /// or sampled content changes. Example: "C:\A\B\x.mp4" of 1000 bytes gives "B" + "x" +
        /// "0000001000" + 14 time digits + 20 hex digits + ".jpg". The name has no directory part;
        /// callers combine it with ThumbSearchPath.
        /// </summary>
        public static string CreateThumbFileName(string fileName_)
        {
            string dir = GetDirName(fileName_);
            string baseName = Path.GetFileNameWithoutExtension(fileName_);
            try
            {
                FileInfo fileInfo = new FileInfo(fileName_);
                // Zero-padded to 10 digits so the size part has a fixed width for files under ten
                // billion bytes.
                string strFileSize = string.Format("{0:D10}", fileInfo.Length);
                // "HH" is the 24-hour clock, so two write times twelve hours apart on the same day
                // give different text.
                string time = fileInfo.LastWriteTime.ToString("yyyyMMddHHmmss");
                // A zero-length file keeps this fixed id, because there is nothing to sample.
                string fileId = "FFFFFFFFFFFFFFFFFFFF";
                if (fileInfo.Length > 0)
                {
                    int pointCount = 5;
                    int readLength = 2;
                    // Samples 2 bytes at 5 points. For 1000 bytes the offset is 200; each read
                    // moves the position by 2 and each seek by 200, so the reads start at 0, 202,
                    // 404, 606 and 808.
                    long offset = fileInfo.Length / pointCount;
                    byte[] buff = new byte[pointCount * readLength],
                            tmpBuff = new byte[readLength];

                    using (FileStream fs = File.OpenRead(fileName_))
                    {
                        for (int i = 0; i < pointCount; i++)
                        {
                            fs.Read(tmpBuff, 0, readLength);
                            fs.Seek(offset, SeekOrigin.Current);

                            Array.Copy(tmpBuff, 0, buff, i * readLength, readLength);
                        }

                        // The 10 sampled bytes become 20 hex characters once the dashes from
                        // BitConverter are removed.
                        fileId = BitConverter.ToString(buff, 0, buff.Length).Replace("-", string.Empty);
                    }
                }
                return dir + baseName + strFileSize + time + fileId + ".jpg";
            }
            catch
            {
                // Any failure, such as a missing or locked file, returns this one fixed name, so
                // every such file maps to the same cache entry.
                return "NORMAL000000000000000000000020000101000000FFFFFFFFFFFFFFFFFFFF.jpg";
            }
        }
        /// <summary>
        /// Returns only the name of the immediate folder, e.g. "C:\A\B\x.mp4" gives "B". An invalid
        /// path gives an empty string.
        /// </summary>
        public static string GetDirName(string filePath_)
        {
            try
            {
                return Path.GetFileName(Path.GetDirectoryName(filePath_));
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns the grandparent folder name, e.g. "C:\A\B\x.mp4" gives "A". For "C:\x.mp4" the
        /// second GetDirectoryName returns null, so the result is empty.
        /// </summary>
        public static string GetParentName(string filePath_)
        {
            try
            {
                var dir = Path.GetDirectoryName(Path.GetDirectoryName(filePath_));
                return (string.IsNullOrEmpty(dir)) ? string.Empty : Path.GetFileName(dir);
            }
            catch
            {
                return string.Empty;
            }
        }

        #region UIMethods
        /// <summary>
        /// Blocks, while still pumping messages, until all three workers have stopped.
        /// </summary>
        public void StopThumb()
        {
            // Thumbの停止待ち
            CancelAndWaitBgWorker();
        }
        /// <summary>Load File paths</summary>
        /// <param name="dic">File paths</param>
        public void LoadFiles(Dictionary<string, DCFInfo> dic)
        {
            // Workers must be stopped before the lists are cleared, because they write into Thumbs
            // by index.
            CancelAndWaitBgWorker();

            // RowCount drops to 0 before the lists are cleared, so the virtual grid never asks for
            // a row whose data is already gone.
            dGridFile.RowCount = 0;
            files.ClearItems();

            // A null dictionary leaves the grid empty and starts no thumbnail run.
            if (dic == null)
                return;

            // Get Infomations
            foreach (var pair in dic)
                files.AddItem(pair.Value.FilePath, pair.Value.FileDate, nullImg);
            // Rows appear at once showing placeholders; GetFileThumbs then starts the chain that
            // also fills the event and picture thumbnails.
            dGridFile.RowCount = files.Count;
            GetFileThumbs();
        }
        /// <summary>
        /// Fills only the text and placeholders; event thumbnails arrive when the file worker's
        /// completion calls GetEventThumbs.
        /// </summary>
        public void LoadEvents(List<EventData> events_)
        {
            dGridEvent.RowCount = 0;
            events.ClearItems();
            foreach (var ev in events_)
                events.AddItem(ev, nullImg);
            dGridEvent.RowCount = events.Count;
        }
        /// <summary>
        /// Like LoadEvents, this starts no worker; picture thumbnails come at the end of the chain.
        /// </summary>
        public void LoadPictures(Dictionary<string, DCFInfo> pics_)
        {
            dGridPicture.RowCount = 0;
            pictures.ClearItems();
            foreach (var pic in pics_)
                pictures.AddItem(pic.Value.FilePath, pic.Value.FileDate, nullImg);
            dGridPicture.RowCount = pictures.Count;
        }

        /// <summary>
        /// Creating Thumbnails are worked in background.
        /// </summary>
        public void GetFileThumbs()
        {
            if (!Directory.Exists(ThumbSearchPath))
                Directory.CreateDirectory(ThumbSearchPath);

            // A running worker is only asked to cancel, not waited on; its completed handler still
            // runs and starts the next link of the chain.
            if (bgWorkerFile != null)
                if (bgWorkerFile.IsBusy)
                    bgWorkerFile.CancelAsync();

            // A fresh worker per run, wired to BGFileDoWork and to BGFileWorkCompleted, which
            // continues the chain.
            bgWorkerFile = new BackgroundWorker();
            bgWorkerFile.WorkerSupportsCancellation = true;
            bgWorkerFile.DoWork += BGFileDoWork;
            bgWorkerFile.RunWorkerCompleted += BGFileWorkCompleted;
            bgWorkerFile.RunWorkerAsync();
        }
        public void GetEventThumbs()
        {
            if (!Directory.Exists(ThumbSearchPath))
                Directory.CreateDirectory(ThumbSearchPath);

            if (bgWorkerEvent != null)
                if (bgWorkerEvent.IsBusy)
                    bgWorkerEvent.CancelAsync();

            bgWorkerEvent = new BackgroundWorker();
            bgWorkerEvent.DoWork += BGEventDoWork;
            bgWorkerEvent.RunWorkerCompleted += BGWorkerEventCompleted;
            bgWorkerEvent.WorkerSupportsCancellation = true;
            bgWorkerEvent.RunWorkerAsync();
        }
        /// <summary>
        /// Creates no directory, because BGPictureDoWork keeps its thumbnails in memory.
        /// </summary>
        public void GetPictureThumbs()
        {
            if (bgWorkerPicture != null)
                if (bgWorkerPicture.IsBusy)
                    bgWorkerPicture.CancelAsync();

            bgWorkerPicture = new BackgroundWorker();
            bgWorkerPicture.DoWork += BGPictureDoWork;
            bgWorkerPicture.RunWorkerCompleted += BGWorkerPictureCompleted;
            bgWorkerPicture.WorkerSupportsCancellation = true;
            bgWorkerPicture.RunWorkerAsync();
        }
        #endregion

        #region Playback

        /// <summary>
        /// Selects which grid and data set PlayItem and GetCurrentIndex work on.
        /// </summary>
        public enum PLAY_TARGET
        {
            FILE,
            EVENT,
            PICTURE,
        }

        /// <summary>Check target DataGridView and call play method.</summary>
        /// <param name="selectedIndex">Selected index</param>
        /// <param name="playTarget">Check target</param>
        public void PlayItem(int selectedIndex, PLAY_TARGET playTarget)
        {
            // Playback is stopped before every target, including pictures.
            mediaPlayer.Stop();
            switch (playTarget)
            {
                case PLAY_TARGET.FILE:
                    PlayFile(selectedIndex);
                    break;
                case PLAY_TARGET.EVENT:
                    PlayEvents(selectedIndex);
                    break;
                case PLAY_TARGET.PICTURE:
                    PlayPictures(selectedIndex);
                    break;
            }
        }

        /// <summary>
        /// Returns the first selected row's index, or -1 when nothing is selected; with MultiSelect
        /// off there is at most one.
        /// </summary>
        public int GetCurrentIndex(PLAY_TARGET playTarget)
        {
            switch (playTarget)
            {
                case PLAY_TARGET.FILE:
                    return (FileList.SelectedRows.Count != 0) ? FileList.SelectedRows[0].Index : -1;
                case PLAY_TARGET.EVENT:
                    return (EventList.SelectedRows.Count != 0) ? EventList.SelectedRows[0].Index : -1;
                case PLAY_TARGET.PICTURE:
                    return (PictureList.SelectedRows.Count != 0) ? PictureList.SelectedRows[0].Index : -1;
                default:
                    return -1;
            }
        }

        /// <summary>Change DGV Selection</summary>
        public void ChangeVideoSelection(string selectFilePath_)
        {
            // Syncs the grids with the playing video: the picture selection is always cleared, and
            // the file and event grids select and scroll to the row for this path.
            var index = FilePaths.IndexOf(selectFilePath_);
            PictureList.ClearSelection();
            // A path not in the file list clears both the file and event selections.
            if (index == -1)
            {
                FileList.ClearSelection();
                EventList.ClearSelection();
                return;
            }

            FileList.Rows[index].Selected = true;
            if (!FileList.Rows[index].Displayed)
                FileList.FirstDisplayedScrollingRowIndex = index;

            // Does the same lookup in the event list; a path with no event row clears the event
            // selection.
            new Action<string, List<string>, DataGridView>((fileName, lists, dgv) =>
            {
                var i = lists.IndexOf(fileName);
                if (i == -1)
                {
                    dgv.ClearSelection();
                    return;
                }

                dgv.Rows[i].Selected = true;
                if (!dgv.Rows[i].Displayed)
                    dgv.FirstDisplayedScrollingRowIndex = i;
            })(selectFilePath_, EventPaths, dGridEvent);
        }
        /// <summary>
        /// The picture counterpart: clears the file and event selections and selects the matching
        /// picture row, or none.
        /// </summary>
        public void ChangeImageSelection(string selectFilePath_)
        {
            FileList.ClearSelection();
            EventList.ClearSelection();
            var index = pictures.Paths.IndexOf(selectFilePath_);
            if (index == -1)
            {
                PictureList.ClearSelection();
                return;
            }

            PictureList.Rows[index].Selected = true;
            if (!PictureList.Rows[index].Displayed)
                PictureList.FirstDisplayedScrollingRowIndex = index;
        }

        void PlayFile(int selectedIndex)
        {
            // Converts a file-grid row into that path's position in the player's playlist for its
            // screen, since the two lists need not share order.
            var path = files.Paths[selectedIndex];
            selectedIndex = mediaPlayer.GetPlayList(mediaPlayer.PlayerScrn).IndexOf(path);
            mediaPlayer.Play(selectedIndex);
        }
        void PlayEvents(int selectedIndex)
        {
            // Selects and scrolls to the clicked event, then plays the file with the same path.
            dGridEvent.Rows[selectedIndex].Selected = true;
            if (!dGridEvent.Rows[selectedIndex].Displayed)
                dGridEvent.FirstDisplayedScrollingRowIndex = selectedIndex;

            var path = events.Event[selectedIndex].Path;

            // PlayFile receives the event path's position in the file list, so an event whose path
            // is not loaded there passes -1.
            selectedIndex = files.Paths.IndexOf(path);
            PlayFile(selectedIndex);
        }
        void PlayPictures(int selectedIndex)
        {
            // Out-of-range indexes are ignored without any action.
            if (0 > selectedIndex || selectedIndex >= pictures.Count)
                return;
            mediaPlayer.Stop();
            // The picture window loads the image by index from this control; the map is then
            // centered on the location the window reports.
            MainForm.Instance.PicWindow.LoadImage(this, selectedIndex);
            Maps.SetMapCenter(MainForm.Instance.PicWindow.Loc, MainForm.Instance.MapBrowser); // 地図
        }

        #endregion

        #region PrivateMethods
        /// <summary>
        /// For each worker, requests cancellation and pumps messages until IsBusy is false. IsBusy
        /// turns false only when RunWorkerCompleted runs on the UI thread, so a wait without
        /// DoEvents would never end.
        /// </summary>
        void CancelAndWaitBgWorker()
        {
            var f = new Action<BackgroundWorker>((bg) =>
           {
               if (bg == null || !bg.IsBusy)
                   return;

               bg.CancelAsync();
               while (bg.IsBusy)
                   Application.DoEvents();
           });

            // The order matters: a cancelled file worker's completion starts a new event worker,
            // which the next call then cancels, and the same happens from events to pictures.
            f(bgWorkerFile);
            f(bgWorkerEvent);
            f(bgWorkerPicture);
        }
        #endregion

        #region EventMethods

        #region Form
        private void PlayListWindow_Load(object sender, EventArgs e)
        {
            // メインウィンドウの最大化，最小化
            if (MainForm.Instance.WindowState == FormWindowState.Normal)
            {
                // In the normal window state this control is placed on the right of the main form
                // and given the same height.
                Location = new Point(mainForm.Left + mainForm.Width, mainForm.Top);
                Height = mainForm.Height;
            }
        }
        private void PlayListWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 閉じる動作を隠す動作にする．
            Hide();
            // Cancelling the close keeps the control and its data alive after Hide.
            e.Cancel = true;
        }
        #endregion

        #region BGWorker
        /// <summary>
        /// Loads or creates a cached thumbnail for each file and writes it into the ImageList slot
        /// with the same index, checking for cancellation before each file.
        /// </summary>
        private void BGFileDoWork(object sender, DoWorkEventArgs e)
        {
            // 何度も更新しないように事前に情報を保持
            var files = this.files.Paths.ToList();
            // The paths and cache names are copied up front; the indexes stay valid because
            // LoadFiles stops the worker before changing the lists.
            var thumbPaths = files.Select(d => System.IO.Path.Combine(ThumbSearchPath, CreateThumbFileName(d))).ToList();
            for (int i = 0; i < files.Count; i++)
            {
                if (bgWorkerFile.CancellationPending)
                    return;
                // At most two passes: create the cache file if it is missing, then load it. If
                // loading throws, the file is deleted and the next pass creates it again. If the
                // delete throws, the loop ends and the row keeps its placeholder.
                for (int tries = 0; tries < 2; tries++)
                {
                    if (!File.Exists(thumbPaths[i]))
                        ImageProcess.CreateThumbVideo(files[i], thumbPaths[i]);

                    try
                    {
                        // Locked while writing, because CellValueNeeded reads the same ImageList
                        // on the UI thread. The stream is closed after the image is assigned.
                        if (File.Exists(thumbPaths[i]))
                            lock (this.files.Thumbs)
                                using (FileStream fs = new FileStream(thumbPaths[i], FileMode.Open, FileAccess.Read))
                                    this.files.Thumbs.Images[i] = Image.FromStream(fs);
                        break;
                    }
                    catch
                    {
                        try
                        {
                            File.Delete(thumbPaths[i]);
                            continue;
                        }
                        catch { }
                    }
                    break;
                }
                // Keeps the index of the last file handled as the worker's result.
                e.Result = i;
            }
        }
        private void BGFileWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            dGridFile.Refresh();
            // Continues the chain: event thumbnails start only after the file run ends, whether it
            // finished or was cancelled.
            GetEventThumbs();
        }

        /// <summary>
        /// Same cache-and-retry steps as BGFileDoWork, applied to each event's video path.
        /// </summary>
        private void BGEventDoWork(object sender, DoWorkEventArgs e)
        {
            // 何度も更新しないようにインデックスを保持
            var events = this.events.Event.Select(d => d.Path).ToList();
            var thumbPaths = events.Select(d => System.IO.Path.Combine(ThumbSearchPath, CreateThumbFileName(d))).ToList();
            for (int i = 0; i < events.Count; i++)
            {
                if (bgWorkerEvent.CancellationPending)
                    return;

                for (int tries = 0; tries < 2; tries++)
                {
                    if (!File.Exists(thumbPaths[i]))
                        ImageProcess.CreateThumbVideo(events[i], thumbPaths[i]);

                    try
                    {
                        if (File.Exists(thumbPaths[i]))
                            lock (this.events.Thumbs)
                                using (FileStream fs = new FileStream(thumbPaths[i], FileMode.Open, FileAccess.Read))
                                    this.events.Thumbs.Images[i] = Image.FromStream(fs);
                        break;
                    }
                    catch
                    {
                        try
                        {
                            File.Delete(thumbPaths[i]);
                            continue;
                        }
                        catch { }
                    }
                    break;
                }
                e.Result = i;
            }
        }
        private void BGWorkerEventCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            dGridEvent.Refresh();
            // Last link but one: starts the picture thumbnails.
            GetPictureThumbs();
        }

        /// <summary>
        /// Makes each picture thumbnail in memory at thumSize; a null result puts nullImg itself
        /// into the slot. Errors while storing are swallowed, so that row keeps its current image.
        /// </summary>
        private void BGPictureDoWork(object sender, DoWorkEventArgs e)
        {
            var files = this.pictures.Paths.ToList();

            for (int i = 0; i < files.Count; i++)
            {
                if (bgWorkerPicture.CancellationPending)
                    return;

                var thumb = ImageProcess.CreateThumbPicture(files[i], thumSize);

                try
                {
                    lock (this.pictures.Thumbs)
                        this.pictures.Thumbs.Images[i] = (thumb != null) ? thumb : nullImg;
                }
                catch (Exception)
                {

                }
                e.Result = i;
            }
        }
        private void BGWorkerPictureCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            dGridPicture.Refresh();
        }
        #endregion

        #region DataGridView
        /// <summary>
        /// Virtual-mode handler: column 0 is the date in the resource format and UI culture, a
        /// blank line, then the "parent\name" path; column 1 is the row's thumbnail.
        /// </summary>
        private void DataGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            switch (e.ColumnIndex)
            {
                case 0:
                    e.Value = files.Dates[e.RowIndex].ToString(Resources.FORMAT_DATETIME, Thread.CurrentThread.CurrentUICulture)
                        + Environment.NewLine
                        + Environment.NewLine
                        + Path.Combine(files.Parents[e.RowIndex],
                        files.Names[e.RowIndex]);
                    break;
                case 1:
                    // Read under the same lock the worker uses to write; the count check skips
                    // rows with no image slot.
                    if (e.RowIndex < files.Thumbs.Images.Count)
                        lock (files.Thumbs)
                            e.Value = files.Thumbs.Images[e.RowIndex];
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Same layout for events, with the event text in place of the path.
        /// </summary>
        private void DataGridEvent_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            switch (e.ColumnIndex)
            {
                case 0:
                    e.Value = events.Event[e.RowIndex].Date.ToString(Resources.FORMAT_DATETIME, Thread.CurrentThread.CurrentUICulture)
                        + Environment.NewLine
                        + Environment.NewLine
                        + events.Event[e.RowIndex].Event;
                    break;
                case 1:
                    if (e.RowIndex < events.Thumbs.Images.Count)
                        lock (events.Thumbs)
                            e.Value = events.Thumbs.Images[e.RowIndex];
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Same layout as the file grid, read from the pictures data.
        /// </summary>
        private void DGridPicture_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            switch (e.ColumnIndex)
            {
                case 0:
                    e.Value = pictures.Dates[e.RowIndex].ToString(Resources.FORMAT_DATETIME, Thread.CurrentThread.CurrentUICulture)
                        + Environment.NewLine
                        + Environment.NewLine
                        + Path.Combine(pictures.Parents[e.RowIndex],
                        pictures.Names[e.RowIndex]);
                    break;
                case 1:
                    if (e.RowIndex < pictures.Thumbs.Images.Count)
                        lock (pictures.Thumbs)
                            e.Value = pictures.Thumbs.Images[e.RowIndex];
                    break;
                default:
                    break;
            }
        }
        private void DGridFile_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a left press plays; RowIndex -1 is the hidden header row.
            if (e.Button != MouseButtons.Left)
                return;

            if (e.RowIndex >= 0)
                PlayItem(e.RowIndex, PLAY_TARGET.FILE);
        }
        private void DGridFile_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // The grid takes focus only when the main form is the active form, then the row gets
            // the hover style.
            if (Form.ActiveForm == MainForm.Instance)
                FileList.Focus();
            mainForm.GUI.DataGridView.SetDGVCell_MouseOver(FileList, e.RowIndex);
        }
        private void DGridFile_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            mainForm.GUI.DataGridView.SetDGVCell_MouseLeave(FileList, e.RowIndex);
        }
        private void DGridEvent_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (e.RowIndex >= 0)
                PlayItem(e.RowIndex, PLAY_TARGET.EVENT);
        }
        private void DGridEvent_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (Form.ActiveForm == MainForm.Instance)
                EventList.Focus();
            mainForm.GUI.DataGridView.SetDGVCell_MouseOver(EventList, e.RowIndex);
        }
        private void DGridEvent_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            mainForm.GUI.DataGridView.SetDGVCell_MouseLeave(EventList, e.RowIndex);
        }
        private void DGridPicture_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (e.RowIndex >= 0)
                PlayItem(e.RowIndex, PLAY_TARGET.PICTURE);
        }
        private void DGridPicture_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (Form.ActiveForm == MainForm.Instance)
                PictureList.Focus();
            mainForm.GUI.DataGridView.SetDGVCell_MouseOver(PictureList, e.RowIndex);
        }
        private void DGridPicture_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            mainForm.GUI.DataGridView.SetDGVCell_MouseLeave(PictureList, e.RowIndex);
        }
        #endregion
        /// <summary>
        /// Re-raises the tab control's change through this control's own event.
        /// </summary>
        private void TabSelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedTabIndexChanged != null)
                SelectedTabIndexChanged(sender, e);
        }
        #endregion
    }
}

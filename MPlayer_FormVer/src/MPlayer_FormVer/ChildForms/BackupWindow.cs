/*
 * Shows a modal list of the given videos and pictures with checkboxes and thumbnails, totals the
 * disk space the checked items need against the free space at a chosen backup root, and copies the
 * checked files into a new folder there on a background worker. The nested info classes record,
 * for each DCFInfo, the media file and its companion info file; `buInfos`, `ceds` and the grid
 * rows are filled in the same order, so one index refers to the same item in all three.
 * `ShowDialog` must run first to fill those lists. A file watcher swaps black placeholder
 * thumbnails for real ones as thumbnail files appear. Execution builds parallel source and
 * destination lists, and `DoBackup` copies them while the UI shows progress and blocks closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.ChildForms
{
    public class BackupWindow : Form
    {

        /// <summary>
        /// Size and existence of the companion info file (`InfoFilePath`) of one item; any failure
        /// while probing counts as a missing file of size 0, so it adds nothing to the space total
        /// and is not copied.
        /// </summary>
        public class BackupCedInfo
        {
            public BackupCedInfo(MPlayer_FormVer.DataClass.DCFInfo dInfo)
            {
                this.FilePath = dInfo.InfoFilePath;
                try
                {
                    if (File.Exists(this.FilePath))
                    {
                        var fi = new FileInfo(this.FilePath);
                        this.FileSize = fi.Length;
                        this.Exists = true;
                    }
                    else
                    {
                        this.FileSize = 0;
                        this.Exists = false;
                    }
                }
                catch
                {
                    this.FileSize = 0;
                    this.Exists = false;
                }
            }

            public string FilePath { get; set; }
            public long FileSize { get; set; }
            public bool Exists { get; set; }
        }

        /// <summary>
        /// Display and size data for one media item. `Parent` is only the name of the folder that
        /// holds the file, not a full path, so `Path.Combine(Parent, FileName)` in the grid yields
        /// a short "folder\file" label.
        /// </summary>
        public class BackupVideoInfo
        {
            public BackupVideoInfo(MPlayer_FormVer.DataClass.DCFInfo dInfo)
            {
                this.FilePath = dInfo.FilePath;
                this.FileName = Path.GetFileName(this.FilePath);
                this.Parent = Path.GetFileName(Path.GetDirectoryName(this.FilePath));
                this.Date = dInfo.FileDate;
                // Name of the cached thumbnail file, resolved later against `thumbSearchPath` in
                // `ShowDialog` and `FsThumbnail_Added`.
                this.Thumb = PlayListWindow.CreateThumbFileName(this.FilePath);
                this.EventName = dInfo.GetEventName();
                // A missing or unreadable media file gives a size of 0 rather than an exception,
                // so the required-space total simply leaves it out.
                try
                {
                    if (File.Exists(dInfo.FilePath))
                    {
                        var fi = new FileInfo(dInfo.FilePath);
                        this.Size = fi.Length;
                    }
                    else
                    {
                        this.Size = 0;
                    }
                }
                catch (Exception ex)
                {
                    MainForm.Log.Write("BackupVideoInfoでファイルの読み取り失敗 : {0}", ex);
                    this.Size = 0;
                }
            }

            public string FilePath { get; set; }
            public string FileName { get; set; }
            public string Parent { get; set; }
            public string CedPath { get; set; }
            public string Thumb { get; set; }
            public DateTime Date { get; set; }
            public long Size { get; set; }
            public string EventName { get; set; }
        }

        /// <summary>
        /// `ceds`, `buInfos` and the grid rows are parallel: index i in each refers to the same
        /// item, which `GetRequiredSpace`, `ButtonExec_Click` and `FsThumbnail_Added` all rely on.
        /// </summary>
        private List<BackupCedInfo> ceds = new List<BackupCedInfo>();
        private List<BackupVideoInfo> buInfos = new List<BackupVideoInfo>();
        private BackgroundWorker bgWorker = new BackgroundWorker();
        private string baseFolder;
        private string backupRootFolder;
        private bool isBackupWorking;
        private long diskFreeValue;
        /// <summary>
        /// Bytes per displayed unit (1024 × 1024), so space values are whole MByte with the
        /// remainder dropped by integer division.
        /// </summary>
        private int dataUnit = 1048576;
        private long diskRequiredValue;
        /// <summary>
        /// Filled by `ButtonExec_Click` and read on the worker thread by `DoBackup`;
        /// `destinations[i]` is the copy target of `sourceFiles[i]`.
        /// </summary>
        private List<string> sourceFiles;
        private List<string> destinations;
        private System.Drawing.Size thumSize = new System.Drawing.Size(ConstClass.THUMB_WIDTH, ConstClass.THUMB_HEIGHT);
        private List<DCFInfo> videos;
        private List<DCFInfo> pictures;
        /// <summary>
        /// One shared black bitmap used for every row still waiting for a thumbnail;
        /// `FsThumbnail_Added` finds those rows by reference comparison against this exact object.
        /// </summary>
        private Image nullImg;
        private string thumbSearchPath;
        private FileSystemWatcher fsWatcher;
        /// <summary>
        /// Set while the cancel confirmation box is open; `DoBackup` waits between files while it
        /// is true.
        /// </summary>
        private bool msgBoxShown = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonCheckAll;
        private System.Windows.Forms.Button buttonUncheckAll;
        private System.Windows.Forms.Label labelDest;
        private System.Windows.Forms.Label labelFolder;
        private System.Windows.Forms.TextBox textBoxFolder;
        private System.Windows.Forms.Button buttonExec;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelDiskFree;
        private System.Windows.Forms.Label labelRequired;
        private System.Windows.Forms.Label diskFree;
        private System.Windows.Forms.Label diskRequired;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.Button buttonChange;
        private System.Windows.Forms.TextBox textBoxBackupRoot;
        private System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.DataGridViewCheckBoxColumn checks;
        private System.Windows.Forms.DataGridViewTextBoxColumn infos;
        private System.Windows.Forms.DataGridViewImageColumn thumbs;
        private System.Windows.Forms.DataGridViewTextBoxColumn events;

        /// <summary>
        /// Scales the listed controls' fonts by `FontMulti`, sizes the grid rows and thumbnail
        /// column to the thumbnail size, builds the black placeholder and sets localized texts. It
        /// only stores the item lists; rows are added later in `ShowDialog`.
        /// </summary>
        public BackupWindow(List<DCFInfo> videoLists_, List<DCFInfo> picLists_, string baseFolder_)
        {

            InitializeComponent();
            foreach (var c in new List<Control> {
                this.textBoxBackupRoot,
                this.textBoxFolder,
                this.labelDest,
                this.labelDiskFree,
                this.labelFolder,
                this.labelProgress,
                this.labelRequired,
                this.diskFree,
                this.diskRequired,
                this.buttonCancel,
                this.buttonChange,
                this.buttonCheckAll,
                this.buttonUncheckAll,
                this.buttonExec
            })
            {
                c.Font = new System.Drawing.Font(c.Font.Name, c.Font.Size * MainForm.Instance.FontMulti);
            }
            Font fo = dataGrid.RowTemplate.DefaultCellStyle.Font;
            dataGrid.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font(fo.Name, fo.Size * MainForm.Instance.FontMulti);
            MainForm.Instance.GUI.DataGridView.SetDGV(this.dataGrid);
            // Each row is exactly one thumbnail high so the image cells show the thumbnails
            // without extra space.
            dataGrid.RowTemplate.Height = thumSize.Height;
            dataGrid.Columns[0].Width = 30;
            dataGrid.Columns[1].Width = 150;
            dataGrid.Columns[2].Width = thumSize.Width;
            // Lets the info cell wrap, since `ShowDialog` puts the date, a blank line and the
            // folder\file name in it.
            dataGrid.Columns[1].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            thumbSearchPath = Path.Combine(MainForm.Instance.AppFilesPath, ConstClass.PATH_THUMBS);
            nullImg = new Bitmap(thumSize.Width, thumSize.Height);
            using (var g = Graphics.FromImage(nullImg))
            {
                g.FillRectangle(Brushes.Black, new Rectangle(0, 0, thumSize.Width, thumSize.Height));
            }
            this.Text = MPlayer_FormVer.Properties.Resources.STRING_BACKUP;
            buttonCheckAll.Text = MPlayer_FormVer.Properties.Resources.STRING_CHECK_ALL;
            buttonUncheckAll.Text = MPlayer_FormVer.Properties.Resources.STRING_UNCHECK_ALL;
            labelDest.Text = MPlayer_FormVer.Properties.Resources.STRING_BACKUP_DESTINATION;
            labelFolder.Text = MPlayer_FormVer.Properties.Resources.STRING_CREATE_FOLDER;
            labelDiskFree.Text = MPlayer_FormVer.Properties.Resources.STRING_DISK_FREE;
            labelRequired.Text = MPlayer_FormVer.Properties.Resources.STRING_DISK_REQUIRED;
            buttonExec.Text = MPlayer_FormVer.Properties.Resources.STRING_EXECUTE;
            buttonCancel.Text = MPlayer_FormVer.Properties.Resources.STRING_CANCEL;
            buttonChange.Text = MPlayer_FormVer.Properties.Resources.STRING_CHANGE;

            baseFolder = baseFolder_;
            videos = videoLists_;
            pictures = picLists_;
            backupRootFolder = MainForm.Instance.Settings.BackupPath;
        }
        /// <summary>
        /// Hides `Form.ShowDialog` so the grid is filled before the window appears. If any video or
        /// picture file is missing, a message is shown and Cancel is returned without displaying
        /// the window, leaving the lists partly filled.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            foreach (var dc in this.videos)
            {
                if (!File.Exists(dc.FilePath))
                {
                    MessageBox.Show(this, MPlayer_FormVer.Properties.Resources.STRING_NO_FILE);
                    return DialogResult.Cancel;
                }
                var bui = new BackupVideoInfo(dc);
                this.buInfos.Add(bui);
                var cedi = new BackupCedInfo(dc);
                this.ceds.Add(cedi);
                // Rows are added one per item in the same order as `buInfos` and `ceds`, which
                // keeps index i in step across all three.
                this.dataGrid.Rows.Add();
                var index = this.dataGrid.Rows.Count - 1;
                // Every item starts checked, so the first space figure covers all items.
                this.dataGrid.Rows[index].Cells[0].Value = true;
                this.dataGrid.Rows[index].Cells[1].Value = bui.Date.ToString(MPlayer_FormVer.Properties.Resources.FORMAT_DATETIME, System.Threading.Thread.CurrentThread.CurrentUICulture) + Environment.NewLine + Environment.NewLine + Path.Combine(bui.Parent, bui.FileName);
                var thumbFile = Path.Combine(thumbSearchPath, bui.Thumb);
                // A video whose thumbnail does not exist yet gets the placeholder so the watcher
                // can fill it later; a thumbnail that exists but fails to decode is only logged
                // and the cell keeps no value.
                if (File.Exists(thumbFile))
                {
                    try
                    {
                        // The image is decoded while the stream is open and copied into a
                        // bitmap of its own, so it can still be drawn after the stream is closed.
                        using (var fs = new FileStream(thumbFile, FileMode.Open, FileAccess.Read))
                        using (var img = Image.FromStream(fs))
                        {
                            this.dataGrid.Rows[index].Cells[2].Value = new Bitmap(img);
                        }
                    }
                    catch (Exception ex)
                    {
                        MainForm.Log.Write("サムネイル{0}デコードエラー : {1}", index, ex);
                    }
                }
                else
                {
                    this.dataGrid.Rows[index].Cells[2].Value = nullImg;
                }
                this.dataGrid.Rows[index].Cells[3].Value = bui.EventName;
            }
            foreach (var dc in this.pictures)
            {
                if (!File.Exists(dc.FilePath))
                {
                    MessageBox.Show(this, MPlayer_FormVer.Properties.Resources.STRING_NO_FILE);
                    return DialogResult.Cancel;
                }
                var bui = new BackupVideoInfo(dc);
                this.buInfos.Add(bui);
                var cedi = new BackupCedInfo(dc);
                this.ceds.Add(cedi);
                this.dataGrid.Rows.Add();
                var index = this.dataGrid.Rows.Count - 1;
                this.dataGrid.Rows[index].Cells[0].Value = true;
                this.dataGrid.Rows[index].Cells[1].Value = bui.Date.ToString(MPlayer_FormVer.Properties.Resources.FORMAT_DATETIME, System.Threading.Thread.CurrentThread.CurrentUICulture) + Environment.NewLine + Environment.NewLine + Path.Combine(bui.Parent, bui.FileName);
                // Pictures are their own thumbnail source: the picture is drawn stretched into a
                // fixed THUMB_WIDTH × THUMB_HEIGHT bitmap, without keeping its aspect ratio, and a
                // decode failure falls back to the placeholder.
                try
                {
                    Image tmpImg = new Bitmap(ConstClass.THUMB_WIDTH, ConstClass.THUMB_HEIGHT);
                    using (var fs = File.OpenRead(dc.FilePath))
                    using (var ti = Image.FromStream(fs))
                    using (var g = Graphics.FromImage(tmpImg))
                    {
                        g.DrawImage(ti, 0, 0, ConstClass.THUMB_WIDTH, ConstClass.THUMB_HEIGHT);
                    }
                    this.dataGrid.Rows[index].Cells[2].Value = tmpImg;
                }
                catch (Exception ex)
                {
                    MainForm.Log.Write("静止画{0}デコードエラー : {1}", index, ex);
                    this.dataGrid.Rows[index].Cells[2].Value = nullImg;
                }
                this.dataGrid.Rows[index].Cells[3].Value = MPlayer_FormVer.Properties.Resources.STRING_PICTURE;
            }
            // The watcher starts only after every row exists, because its handler indexes rows by
            // the `buInfos` index.
            this.StartFsWatcher();
            this.AdjustDisplaySize();
            // The default folder name is the current time in the file-name format, with each
            // character that is invalid in a file name replaced by '_', so a ':' in the formatted
            // time becomes '_'.
            string createName = DateTime.Now.ToString(MPlayer_FormVer.Properties.Resources.FORMAT_DATETIME_FILE, System.Threading.Thread.CurrentThread.CurrentUICulture);
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                createName = createName.Replace(c, '_');
            }
            textBoxFolder.Text = createName;
            textBoxBackupRoot.Text = backupRootFolder;
            UpdateSpace();
            // Both grid handlers are attached after the initial fill, so setting the first cell
            // values does not recompute the space once per cell.
            this.dataGrid.CurrentCellDirtyStateChanged += DataGrid_CurrentCellDirtyStateChanged;
            this.dataGrid.CellValueChanged += DataGrid_CellValueChanged;

            return base.ShowDialog();
        }

        /// <summary>
        /// Setting the value one above the target and then back is a common way to make the
        /// progress bar draw the new position at once rather than animating toward it; the maximum
        /// is raised to 101 only for the moment so that value + 1 is allowed at 100 %.
        /// </summary>
        private void UpdateProgress(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Maximum = 101;
            progressBar.Value = e.ProgressPercentage + 1;
            progressBar.Value = e.ProgressPercentage;
            progressBar.Maximum = 100;
            labelProgress.Text = string.Format("{0} %", e.ProgressPercentage);
        }

        /// <summary>
        /// Lines the text boxes and space values up after the wider of their labels, measured at
        /// load after the font scaling has changed the label sizes. With the designer sizes, the
        /// labels end at 94 and 114, so the boxes start at 117 and are 464 − 117 − 5 = 342 wide,
        /// stopping 5 pixels before the Change button.
        /// </summary>
        private void BackupWindow_Load(object sender, EventArgs e)
        {
            const int marginA = 3;
            const int marginB = 5;
            int maxLabel = this.labelDest.Right > this.labelFolder.Right ? this.labelDest.Right + marginA : this.labelFolder.Right + marginA;
            int maxWidth = this.buttonChange.Left - maxLabel - marginB;
            this.textBoxBackupRoot.Left = this.textBoxFolder.Left = maxLabel;
            this.textBoxBackupRoot.Width = this.textBoxFolder.Width = maxWidth;
            int maxDisk = this.labelDiskFree.Right > this.labelRequired.Right ? this.labelDiskFree.Right + marginA : this.labelRequired.Right + marginA;
            this.diskFree.Left = this.diskRequired.Left = maxDisk;
        }

        /// <summary>
        /// Widens the window to fit the grid content: columns are auto-sized to their cells, each
        /// grows by 30, and the form width becomes the column sum plus the grid's left offset, the
        /// existing space to the right of the grid, and 20 more.
        /// </summary>
        private void AdjustDisplaySize()
        {
            const int dgvMargin = 30;
            const int formMargin = 20;
            this.dataGrid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            var sum = 0;
            foreach (DataGridViewColumn c in this.dataGrid.Columns)
            {
                c.Width += dgvMargin;
                sum += c.Width;
            }
            this.Width = sum + this.dataGrid.Left + (this.Width - this.dataGrid.Left - this.dataGrid.Width) + formMargin;
        }

        /// <summary>
        /// Refuses to close while a backup runs. `ButtonCancel_Click` and `BackupDone` clear
        /// `isBackupWorking` before calling `Close`, so their closes get through.
        /// </summary>
        private void BackupWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.isBackupWorking)
            {
                e.Cancel = true;
                return;
            }
            if (fsWatcher != null)
            {
                fsWatcher.Dispose();
            }
        }

        private void DataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            UpdateSpace();
        }

        /// <summary>
        /// Commits a checkbox click at once, so `CellValueChanged`, and with it the space
        /// recalculation, fires on the click rather than only when the focus leaves the cell.
        /// </summary>
        private void DataGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            this.dataGrid.CommitEdit(DataGridViewDataErrorContexts.LeaveControl);
        }

        /// <summary>
        /// Setting `SynchronizingObject` to the form raises `Created` on the UI thread, which is
        /// why `FsThumbnail_Added` can change grid cells directly.
        /// </summary>
        private void StartFsWatcher()
        {
            fsWatcher = new FileSystemWatcher();
            fsWatcher.Path = thumbSearchPath;
            fsWatcher.SynchronizingObject = this;
            fsWatcher.EnableRaisingEvents = true;
            fsWatcher.Created += FsThumbnail_Added;
        }

        /// <summary>
        /// Runs for any file created in the thumbnail folder and rescans every row: a row is
        /// refreshed only if it still holds the shared placeholder and its own thumbnail file now
        /// exists. An `IOException`, for example while the file is still being written, is retried
        /// after 50 ms; with `retryCount` starting at 10, the tenth failure brings it to 0 and the
        /// loop gives up, so there are at most 10 attempts. Other errors are logged and the row is
        /// skipped.
        /// </summary>
        private void FsThumbnail_Added(object sender, FileSystemEventArgs e)
        {
            for (int i = 0; i < this.buInfos.Count(); i++)
            {
                var retryCount = 10;
                var thumbFile = Path.Combine(thumbSearchPath, buInfos[i].Thumb);
                if (this.dataGrid.Rows[i].Cells[2].Value == this.nullImg && File.Exists(thumbFile))
                {
                    while (true)
                    {
                        try
                        {
                            using (var fs = new FileStream(thumbFile, FileMode.Open, FileAccess.Read))
                            using (var img = Image.FromStream(fs))
                            {
                                lock (this.dataGrid.Rows[i].Cells[2])
                                {
                                    // The bitmap is copied while the stream is open, so the cell
                                    // image stays valid after the file stream is closed.
                                    this.dataGrid.Rows[i].Cells[2].Value = new Bitmap(img);
                                }
                            }
                        }
                        catch (IOException ex)
                        {
                            MainForm.Log.Write("サムネイルファイルがロック状態。リトライ = {0}: " + ex, retryCount);
                            System.Threading.Thread.Sleep(50);
                            retryCount -= 1;
                            if (retryCount > 0)
                            {
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                            MainForm.Log.Write("サムネイル取得でエラー", ex);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// While a backup runs, the space figures and Execute are hidden in favour of the progress
        /// bar and label, and every input is disabled; Cancel stays enabled so the copy can be
        /// stopped.
        /// </summary>
        private void EnableDisableForms(bool isBackupWorking_)
        {
            this.diskFree.Visible =
            this.diskRequired.Visible =
            this.labelDiskFree.Visible =
            this.labelRequired.Visible =
            this.buttonExec.Visible = !isBackupWorking_;
            this.labelProgress.Visible = this.progressBar.Visible = isBackupWorking_;
            this.buttonCheckAll.Enabled =
            this.buttonUncheckAll.Enabled =
            this.dataGrid.Enabled =
            this.buttonChange.Enabled =
            this.textBoxFolder.Enabled =
            this.textBoxBackupRoot.Enabled = !isBackupWorking_;
        }

        /// <summary>
        /// Free space of the drive that holds `path_`, in units of `unit_`, rounded down. Any
        /// failure, such as an invalid or empty path, gives 0, which then makes `CheckFreeSpace`
        /// fail for any requirement.
        /// </summary>
        private long GetDriveFree(string path_, int unit_)
        {
            try
            {
                var di = new DriveInfo(path_);
                return di.AvailableFreeSpace / unit_;
            }
            catch
            {
                return 0;
            }
        }

        private void ButtonCheckAll_Click(object sender, EventArgs e)
        {
            this.CheckItems(true);
        }

        private void ButtonUncheckAll_Click(object sender, EventArgs e)
        {
            this.CheckItems(false);
        }

        /// <summary>
        /// Detaches the value-changed handler while every checkbox is set, so the space is
        /// recalculated once at the end instead of once per row; the handler ignores its arguments,
        /// so null is passed.
        /// </summary>
        private void CheckItems(bool value)
        {
            this.dataGrid.CellValueChanged -= DataGrid_CellValueChanged;
            foreach (DataGridViewRow row in this.dataGrid.Rows)
            {
                row.Cells[0].Value = value;
            }
            this.dataGrid.CellValueChanged += DataGrid_CellValueChanged;
            this.DataGrid_CellValueChanged(null, null);
        }

        /// <summary>
        /// Returns true if at least one row is checked. A cell whose value cannot be cast to bool
        /// (for example null) throws inside the try and is handled as no selection.
        /// </summary>
        private bool CheckFileSelect()
        {
            try
            {
                if (this.dataGrid.Rows.Cast<DataGridViewRow>().Select(row => (bool)row.Cells[0].Value).ToList().IndexOf(true) >= 0)
                    return true;
                MessageBox.Show(MPlayer_FormVer.Properties.Resources.STRING_NO_SELECT);
                return false;
            }
            catch
            {
                MessageBox.Show(MPlayer_FormVer.Properties.Resources.STRING_NO_SELECT);
                return false;
            }
        }

        /// <summary>
        /// Requires at least `margin` units more than needed. With margin 1: free 701 and required
        /// 701 gives 700 &lt; 701 and fails; free 702 passes.
        /// </summary>
        private bool CheckFreeSpace(long freeSpace_, long requiredSpace_, long margin)
        {
            if (freeSpace_ - margin < requiredSpace_)
            {
                MessageBox.Show(MPlayer_FormVer.Properties.Resources.STRING_NO_SPACE);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rejects an empty name, any character invalid in a file name, and a name already taken by
        /// a folder or file under `backupRootFolder`, showing a message for each case.
        /// </summary>
        private bool CheckFolderName(string folderName)
        {
            if (folderName.Length == 0)
            {
                MessageBox.Show(MPlayer_FormVer.Properties.Resources.STRING_NO_DIRNAME);
                return false;
            }
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                if (this.textBoxFolder.Text.IndexOf(c) >= 0)
                {
                    MessageBox.Show(MPlayer_FormVer.Properties.Resources.STRING_INVALID_CHAR_IN_DIRNAME);
                    return false;
                }
            }
            if (Directory.Exists(Path.Combine(backupRootFolder, textBoxFolder.Text)) || File.Exists(Path.Combine(backupRootFolder, textBoxFolder.Text)))
            {
                MessageBox.Show(MPlayer_FormVer.Properties.Resources.STRING_DIRNAME_ALREADY_EXISTS);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A cancelled folder dialog leaves everything as it was; otherwise the chosen folder is
        /// written to the settings, the field and the text box in one chained assignment, and the
        /// space figures are refreshed for the new drive.
        /// </summary>
        private void ButtonChange_Click(object sender, EventArgs e)
        {
            using (var dirSelectForm = new FolderBrowserDialog())
            {
                dirSelectForm.SelectedPath = MainForm.Instance.Settings.BackupPath;
                if (dirSelectForm.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
                MainForm.Instance.Settings.BackupPath = backupRootFolder = textBoxBackupRoot.Text = dirSelectForm.SelectedPath;
                UpdateSpace();
            }
        }

        /// <summary>
        /// Checks run in order (selection, space, folder name, confirmation), and any failure
        /// returns before the UI is locked. The space check uses the figures from the last
        /// `UpdateSpace`, not a fresh reading.
        /// </summary>
        private void ButtonExec_Click(object sender, EventArgs e)
        {
            if (!CheckFileSelect())
            {
                return;
            }
            if (!this.CheckFreeSpace(diskFreeValue, diskRequiredValue, 1))
            {
                return;
            }
            if (!CheckFolderName(this.textBoxFolder.Text))
            {
                return;
            }
            if (MessageBox.Show(MPlayer_FormVer.Properties.Resources.STRING_CONFIRM_BACKUP, MPlayer_FormVer.Properties.Resources.STRING_COMFIRM, MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            isBackupWorking = true;
            EnableDisableForms(isBackupWorking);
            var dest = Path.Combine(backupRootFolder, this.textBoxFolder.Text);
            sourceFiles = new List<string>();
            destinations = new List<string>();
            var fileTreat = new FileTreat();
            // Only one settings file is backed up: the file named by SETTING_FILE_OLD if present,
            // otherwise the SETTING_FILE one, and neither if both are missing. It is put first in
            // the copy list.
            var old = Path.Combine(baseFolder, ConstClass.SETTING_LOCATION, ConstClass.SETTING_FILE_OLD);
            var bin = Path.Combine(baseFolder, ConstClass.SETTING_LOCATION, ConstClass.SETTING_FILE);
            if (File.Exists(old))
            {
                this.sourceFiles.Add(old);
                this.destinations.Add(fileTreat.ReplacePath(old, baseFolder, dest));
            }
            else if (File.Exists(bin))
            {
                this.sourceFiles.Add(bin);
                this.destinations.Add(fileTreat.ReplacePath(bin, baseFolder, dest));
            }
            // Each checked item's media file is queued, followed directly by its info file if that
            // existed when the dialog opened. Destinations come from `FileTreat.ReplacePath` with
            // the source path, `baseFolder` and the new folder.
            for (int i = 0; i < this.buInfos.Count(); i++)
            {
                if ((bool)this.dataGrid.Rows[i].Cells[0].Value)
                {
                    this.sourceFiles.Add(this.buInfos[i].FilePath);
                    this.destinations.Add(fileTreat.ReplacePath(this.buInfos[i].FilePath, baseFolder, dest));
                    if (this.ceds[i].Exists)
                    {
                        this.sourceFiles.Add(this.ceds[i].FilePath);
                        this.destinations.Add(fileTreat.ReplacePath(this.ceds[i].FilePath, baseFolder, dest));
                    }
                }
            }
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = this.sourceFiles.Count() - 1;
            this.bgWorker.WorkerSupportsCancellation = true;
            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.ProgressChanged += UpdateProgress;
            // `DoBackup` runs on the worker thread; `UpdateProgress` and `BackupDone` are raised
            // back on the UI thread by the BackgroundWorker.
            this.bgWorker.DoWork += DoBackup;
            this.bgWorker.RunWorkerCompleted += BackupDone;
            this.bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Copies each queued pair in order. Before each file it waits while the cancel prompt is
        /// open, then stops with `e.Cancel` if the user confirmed cancelling. A cancelled copy
        /// error dialog or any other copy failure shows a message and ends the run as cancelled,
        /// leaving files already copied in place.
        /// </summary>
        private void DoBackup(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i < this.sourceFiles.Count(); i++)
            {
                while (msgBoxShown)
                {
                    System.Threading.Thread.Sleep(100);
                }
                if (!isBackupWorking)
                {
                    e.Cancel = true;
                    return;
                }
                try
                {
                    // `OnlyErrorDialogs` shows the system dialog only on errors, and
                    // `ThrowException` turns cancelling that dialog into the
                    // `OperationCanceledException` handled below.
                    Microsoft.VisualBasic.FileIO.FileSystem.CopyFile(this.sourceFiles[i], this.destinations[i], Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs, Microsoft.VisualBasic.FileIO.UICancelOption.ThrowException);
                    var srcInfo = new FileInfo(this.sourceFiles[i]);
                    var destInfo = new FileInfo(this.destinations[i]);
                    try
                    {
                        // A read-only copy has that flag lifted while its times are set to the
                        // source's, then restored. Failing to set the times is only logged; the
                        // file still counts as copied.
                        if (destInfo.IsReadOnly)
                        {
                            destInfo.IsReadOnly = false;
                            destInfo.CreationTime = srcInfo.CreationTime;
                            destInfo.LastWriteTime = srcInfo.LastWriteTime;
                            destInfo.IsReadOnly = true;
                        }
                        else
                        {
                            destInfo.CreationTime = srcInfo.CreationTime;
                            destInfo.LastWriteTime = srcInfo.LastWriteTime;
                        }
                    }
                    catch (Exception ex)
                    {
                        MainForm.Log.Write("ファイル日時変更時にエラー : {0}", ex);
                    }
                }
                catch (OperationCanceledException ex)
                {
                    MainForm.Log.Write("ユーザーがバックアップをキャンセル : {0}", ex);
                    MessageBox.Show(MPlayer_FormVer.Properties.Resources.STRING_BACKUP_CANCELLED);
                    e.Cancel = true;
                    return;
                }
                catch (Exception ex)
                {
                    MainForm.Log.Write("バックアップファイル書き込みエラー : {0}", ex);
                    MessageBox.Show(MPlayer_FormVer.Properties.Resources.STRING_ACCESS_ERROR);
                    e.Cancel = true;
                    return;
                }
                // Percent of files done, not bytes: with 3 files, progress goes 33, 66, 100 as `(i
                // + 1) / 3 × 100` is cut to an int.
                this.bgWorker.ReportProgress((int)(((double)(i + 1) / (double)this.sourceFiles.Count()) * 100d));
            }
        }

        /// <summary>
        /// The flag is cleared on both paths so the following `Close` is not refused by
        /// `BackupWindow_FormClosing`; the done message appears only on success.
        /// </summary>
        private void BackupDone(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                this.isBackupWorking = false;
                MessageBox.Show(MPlayer_FormVer.Properties.Resources.STRING_BACKUP_DONE);
            }
            else
            {
                this.isBackupWorking = false;
            }
            this.Close();
        }

        /// <summary>
        /// While a backup runs, the confirmation box pauses `DoBackup` through `msgBoxShown`. On
        /// Yes, clearing `isBackupWorking` lets this close go through and makes the worker stop
        /// before its next file; on No, the flag is cleared and copying resumes.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            if (isBackupWorking)
            {
                msgBoxShown = true;
                if (MessageBox.Show(this, MPlayer_FormVer.Properties.Resources.STRING_CONFIRM_CANCEL, MPlayer_FormVer.Properties.Resources.STRING_COMFIRM, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    isBackupWorking = false;
                    msgBoxShown = false;
                    this.Close();
                }
                msgBoxShown = false;
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Recomputes both figures from the current backup root and the checked rows, then shows
        /// them with thousands separators, so 123456 is shown as "123,456 MByte" in a culture that
        /// uses commas.
        /// </summary>
        private void UpdateSpace()
        {
            this.diskFreeValue = GetDriveFree(backupRootFolder, dataUnit);
            this.diskRequiredValue = GetRequiredSpace(dataUnit);
            this.diskFree.Text = string.Format("{0:#,0} MByte", diskFreeValue);
            this.diskRequired.Text = string.Format("{0:#,0} MByte", diskRequiredValue);
        }

        /// <summary>
        /// Sums the bytes of each checked item and its existing info file, then divides once, so
        /// the remainders of small files add up before rounding down. For example, 734003200 +
        /// 1048576 bytes / 1048576 = 701.
        /// </summary>
        private long GetRequiredSpace(int unit_)
        {
            long sum = 0;
            for (int i = 0; i < this.buInfos.Count(); i++)
            {
                if ((bool)dataGrid.Rows[i].Cells[0].Value)
                {
                    sum += this.buInfos[i].Size;
                    if (this.ceds[i].Exists)
                    {
                        sum += this.ceds[i].FileSize;
                    }
                }
            }
            return sum / unit_;
        }

        private void DataGrid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            MainForm.Instance.GUI.DataGridView.SetDGVCell_MouseOver(this.dataGrid, e.RowIndex);
        }

        private void DataGrid_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            MainForm.Instance.GUI.DataGridView.SetDGVCell_MouseLeave(this.dataGrid, e.RowIndex);
        }

        /// <summary>
        /// Disposes the shared placeholder image created in the constructor along with the designer
        /// components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                nullImg.Dispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and the four grid columns at their design-time sizes;
        /// the constructor and `BackupWindow_Load` adjust fonts, widths and positions afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle gridCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle checksStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle infosStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle thumbsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupWindow));
            System.Windows.Forms.DataGridViewCellStyle eventsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.buttonCheckAll = new System.Windows.Forms.Button();
            this.buttonUncheckAll = new System.Windows.Forms.Button();
            this.labelDest = new System.Windows.Forms.Label();
            this.labelFolder = new System.Windows.Forms.Label();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.buttonExec = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelDiskFree = new System.Windows.Forms.Label();
            this.labelRequired = new System.Windows.Forms.Label();
            this.diskFree = new System.Windows.Forms.Label();
            this.diskRequired = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelProgress = new System.Windows.Forms.Label();
            this.buttonChange = new System.Windows.Forms.Button();
            this.textBoxBackupRoot = new System.Windows.Forms.TextBox();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.checks = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.infos = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.thumbs = new System.Windows.Forms.DataGridViewImageColumn();
            this.events = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)this.dataGrid).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCheckAll
            // 
            this.buttonCheckAll.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCheckAll.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            this.buttonCheckAll.ForeColor = System.Drawing.Color.White;
            this.buttonCheckAll.Location = new System.Drawing.Point(11, 73);
            this.buttonCheckAll.Name = "buttonCheckAll";
            this.buttonCheckAll.Size = new System.Drawing.Size(100, 27);
            this.buttonCheckAll.TabIndex = 1;
            this.buttonCheckAll.Text = "CHECK ALL";
            this.buttonCheckAll.UseVisualStyleBackColor = false;
            this.buttonCheckAll.Click += new System.EventHandler(this.ButtonCheckAll_Click);
            // 
            // buttonUncheckAll
            // 
            this.buttonUncheckAll.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonUncheckAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonUncheckAll.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            this.buttonUncheckAll.ForeColor = System.Drawing.Color.White;
            this.buttonUncheckAll.Location = new System.Drawing.Point(117, 73);
            this.buttonUncheckAll.Name = "buttonUncheckAll";
            this.buttonUncheckAll.Size = new System.Drawing.Size(100, 27);
            this.buttonUncheckAll.TabIndex = 2;
            this.buttonUncheckAll.Text = "UNCHK. ALL";
            this.buttonUncheckAll.UseVisualStyleBackColor = false;
            this.buttonUncheckAll.Click += new System.EventHandler(this.ButtonUncheckAll_Click);
            // 
            // labelDest
            // 
            this.labelDest.AutoSize = true;
            this.labelDest.BackColor = System.Drawing.Color.Transparent;
            this.labelDest.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            this.labelDest.ForeColor = System.Drawing.Color.White;
            this.labelDest.Location = new System.Drawing.Point(12, 18);
            this.labelDest.Name = "labelDest";
            this.labelDest.Size = new System.Drawing.Size(82, 15);
            this.labelDest.TabIndex = 3;
            this.labelDest.Text = "Destination :";
            // 
            // labelFolder
            // 
            this.labelFolder.AutoSize = true;
            this.labelFolder.BackColor = System.Drawing.Color.Transparent;
            this.labelFolder.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            this.labelFolder.ForeColor = System.Drawing.Color.White;
            this.labelFolder.Location = new System.Drawing.Point(12, 48);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(102, 15);
            this.labelFolder.TabIndex = 4;
            this.labelFolder.Text = "Created Folder :";
            // 
            // textBoxFolder
            // 
            this.textBoxFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxFolder.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.textBoxFolder.ForeColor = System.Drawing.Color.White;
            this.textBoxFolder.Location = new System.Drawing.Point(117, 46);
            this.textBoxFolder.Name = "textBoxFolder";
            this.textBoxFolder.Size = new System.Drawing.Size(341, 19);
            this.textBoxFolder.TabIndex = 5;
            // 
            // buttonExec
            // 
            this.buttonExec.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonExec.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonExec.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonExec.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            this.buttonExec.ForeColor = System.Drawing.Color.White;
            this.buttonExec.Location = new System.Drawing.Point(326, 523);
            this.buttonExec.Name = "buttonExec";
            this.buttonExec.Size = new System.Drawing.Size(120, 27);
            this.buttonExec.TabIndex = 6;
            this.buttonExec.Text = "Execute";
            this.buttonExec.UseVisualStyleBackColor = false;
            this.buttonExec.Click += new System.EventHandler(this.ButtonExec_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(452, 523);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(120, 27);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // labelDiskFree
            // 
            this.labelDiskFree.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelDiskFree.AutoSize = true;
            this.labelDiskFree.BackColor = System.Drawing.Color.Transparent;
            this.labelDiskFree.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            this.labelDiskFree.ForeColor = System.Drawing.Color.White;
            this.labelDiskFree.Location = new System.Drawing.Point(11, 517);
            this.labelDiskFree.Name = "labelDiskFree";
            this.labelDiskFree.Size = new System.Drawing.Size(71, 15);
            this.labelDiskFree.TabIndex = 9;
            this.labelDiskFree.Text = "Disk Free :";
            // 
            // labelRequired
            // 
            this.labelRequired.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelRequired.AutoSize = true;
            this.labelRequired.BackColor = System.Drawing.Color.Transparent;
            this.labelRequired.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            this.labelRequired.ForeColor = System.Drawing.Color.White;
            this.labelRequired.Location = new System.Drawing.Point(11, 540);
            this.labelRequired.Name = "labelRequired";
            this.labelRequired.Size = new System.Drawing.Size(67, 15);
            this.labelRequired.TabIndex = 10;
            this.labelRequired.Text = "Required :";
            // 
            // diskFree
            // 
            this.diskFree.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.diskFree.AutoSize = true;
            this.diskFree.BackColor = System.Drawing.Color.Transparent;
            this.diskFree.ForeColor = System.Drawing.Color.White;
            this.diskFree.Location = new System.Drawing.Point(90, 519);
            this.diskFree.Name = "diskFree";
            this.diskFree.Size = new System.Drawing.Size(11, 12);
            this.diskFree.TabIndex = 11;
            this.diskFree.Text = "0";
            // 
            // diskRequired
            // 
            this.diskRequired.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.diskRequired.AutoSize = true;
            this.diskRequired.BackColor = System.Drawing.Color.Transparent;
            this.diskRequired.ForeColor = System.Drawing.Color.White;
            this.diskRequired.Location = new System.Drawing.Point(90, 542);
            this.diskRequired.Name = "diskRequired";
            this.diskRequired.Size = new System.Drawing.Size(11, 12);
            this.diskRequired.TabIndex = 12;
            this.diskRequired.Text = "0";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.progressBar.Location = new System.Drawing.Point(14, 525);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(345, 23);
            this.progressBar.TabIndex = 13;
            this.progressBar.Visible = false;
            // 
            // labelProgress
            // 
            this.labelProgress.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.labelProgress.AutoSize = true;
            this.labelProgress.BackColor = System.Drawing.Color.Transparent;
            this.labelProgress.ForeColor = System.Drawing.Color.White;
            this.labelProgress.Location = new System.Drawing.Point(391, 531);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(21, 12);
            this.labelProgress.TabIndex = 14;
            this.labelProgress.Text = "0 %";
            this.labelProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelProgress.Visible = false;
            // 
            // buttonChange
            // 
            this.buttonChange.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonChange.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.buttonChange.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonChange.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            this.buttonChange.ForeColor = System.Drawing.Color.White;
            this.buttonChange.Location = new System.Drawing.Point(464, 11);
            this.buttonChange.Name = "buttonChange";
            this.buttonChange.Size = new System.Drawing.Size(108, 27);
            this.buttonChange.TabIndex = 15;
            this.buttonChange.Text = "Change";
            this.buttonChange.UseVisualStyleBackColor = false;
            this.buttonChange.Click += new System.EventHandler(this.ButtonChange_Click);
            // 
            // textBoxBackupRoot
            // 
            this.textBoxBackupRoot.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxBackupRoot.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.textBoxBackupRoot.ForeColor = System.Drawing.Color.White;
            this.textBoxBackupRoot.Location = new System.Drawing.Point(117, 15);
            this.textBoxBackupRoot.Name = "textBoxBackupRoot";
            this.textBoxBackupRoot.ReadOnly = true;
            this.textBoxBackupRoot.Size = new System.Drawing.Size(341, 19);
            this.textBoxBackupRoot.TabIndex = 16;
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.AllowUserToResizeColumns = false;
            this.dataGrid.AllowUserToResizeRows = false;
            this.dataGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dataGrid.BackgroundColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.dataGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dataGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            columnHeaderStyle.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            columnHeaderStyle.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            columnHeaderStyle.ForeColor = System.Drawing.Color.White;
            columnHeaderStyle.SelectionBackColor = System.Drawing.Color.FromArgb(51, 158, 255);
            columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGrid.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            this.dataGrid.ColumnHeadersHeight = 20;
            this.dataGrid.ColumnHeadersVisible = false;
            this.dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.checks,
            this.infos,
            this.thumbs,
            this.events});
            gridCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            gridCellStyle.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            gridCellStyle.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            gridCellStyle.ForeColor = System.Drawing.Color.White;
            gridCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(51, 158, 255);
            gridCellStyle.SelectionForeColor = System.Drawing.Color.White;
            gridCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGrid.DefaultCellStyle = gridCellStyle;
            this.dataGrid.EnableHeadersVisualStyles = false;
            this.dataGrid.GridColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.dataGrid.Location = new System.Drawing.Point(11, 106);
            this.dataGrid.Name = "dataGrid";
            rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            rowHeaderStyle.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            rowHeaderStyle.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            rowHeaderStyle.ForeColor = System.Drawing.Color.White;
            rowHeaderStyle.SelectionBackColor = System.Drawing.Color.FromArgb(51, 158, 255);
            rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGrid.RowHeadersDefaultCellStyle = rowHeaderStyle;
            this.dataGrid.RowHeadersVisible = false;
            this.dataGrid.RowHeadersWidth = 50;
            this.dataGrid.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.dataGrid.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            this.dataGrid.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.dataGrid.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(51, 158, 255);
            this.dataGrid.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
            this.dataGrid.RowTemplate.Height = 21;
            this.dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGrid.Size = new System.Drawing.Size(561, 403);
            this.dataGrid.TabIndex = 17;
            this.dataGrid.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGrid_CellMouseEnter);
            this.dataGrid.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGrid_CellMouseLeave);
            // 
            // checks
            // 
            checksStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            checksStyle.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            checksStyle.ForeColor = System.Drawing.Color.White;
            checksStyle.NullValue = false;
            checksStyle.SelectionBackColor = System.Drawing.Color.Blue;
            checksStyle.SelectionForeColor = System.Drawing.Color.White;
            this.checks.DefaultCellStyle = checksStyle;
            this.checks.FillWeight = 30F;
            this.checks.HeaderText = "";
            this.checks.Name = "checks";
            this.checks.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.checks.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.checks.Width = 30;
            // 
            // infos
            // 
            infosStyle.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            infosStyle.ForeColor = System.Drawing.Color.White;
            infosStyle.SelectionBackColor = System.Drawing.Color.Blue;
            infosStyle.SelectionForeColor = System.Drawing.Color.White;
            this.infos.DefaultCellStyle = infosStyle;
            this.infos.FillWeight = 120F;
            this.infos.HeaderText = "FileInfo";
            this.infos.MaxInputLength = 100;
            this.infos.Name = "infos";
            this.infos.ReadOnly = true;
            this.infos.Width = 120;
            // 
            // thumbs
            // 
            thumbsStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            thumbsStyle.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            thumbsStyle.NullValue = resources.GetObject("dataGridViewCellStyle4.NullValue");
            thumbsStyle.SelectionBackColor = System.Drawing.Color.Blue;
            this.thumbs.DefaultCellStyle = thumbsStyle;
            this.thumbs.HeaderText = "Thumbnail";
            this.thumbs.Name = "thumbs";
            this.thumbs.ReadOnly = true;
            this.thumbs.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.thumbs.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // events
            // 
            eventsStyle.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            eventsStyle.ForeColor = System.Drawing.Color.White;
            eventsStyle.SelectionBackColor = System.Drawing.Color.Blue;
            eventsStyle.SelectionForeColor = System.Drawing.Color.White;
            this.events.DefaultCellStyle = eventsStyle;
            this.events.HeaderText = "Events";
            this.events.MaxInputLength = 100;
            this.events.Name = "events";
            this.events.ReadOnly = true;
            this.events.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // BackupWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(584, 562);
            this.ControlBox = false;
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.textBoxBackupRoot);
            this.Controls.Add(this.buttonChange);
            this.Controls.Add(this.diskRequired);
            this.Controls.Add(this.diskFree);
            this.Controls.Add(this.labelRequired);
            this.Controls.Add(this.labelDiskFree);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonExec);
            this.Controls.Add(this.textBoxFolder);
            this.Controls.Add(this.labelFolder);
            this.Controls.Add(this.labelDest);
            this.Controls.Add(this.buttonUncheckAll);
            this.Controls.Add(this.buttonCheckAll);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.progressBar);
            this.DoubleBuffered = true;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.Name = "BackupWindow";
            this.ShowInTaskbar = false;
            this.Text = "BackupWIndow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BackupWindow_FormClosing);
            this.Load += new System.EventHandler(this.BackupWindow_Load);
            ((System.ComponentModel.ISupportInitialize)this.dataGrid).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

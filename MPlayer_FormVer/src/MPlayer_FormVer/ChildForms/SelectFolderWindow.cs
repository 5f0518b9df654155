/*
 * Shows a small dark dialog that lists removable drives in a drop-down and hands the chosen one
 * back through SelectedFolder and SelectedDrive. The constructor scales the control fonts,
 * registers this window for shell change notifications, then fills the list. WndProc receives
 * those notifications and either rebuilds the list when a drive is added or removed, or rewrites
 * one entry's label when media is inserted or removed. A second path lists subfolders of
 * BaseFolder and keeps them current with a FileSystemWatcher. The registration ID is kept in
 * notifyId so Dispose can deregister it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>  
    /// フォルダ選択ダイアログ。  
    /// </summary>  
    public partial class SelectFolderWindow : Form
    {
        #region フィールド, プロパティ

        /// <summary>
        /// DriveSelect is the only value; any other Usage makes the selection handler treat entries
        /// as subfolder names under BaseFolder.
        /// </summary>
        public enum Usages
        {
            DriveSelect = 0
        }

        public string BaseFolder { get; set; }

        /// <summary>
        /// Set by ComboList_SelectedIndexChanged; for DriveSelect an entry "E: USB" gives "E:\".
        /// </summary>
        public string SelectedFolder { get; set; }

        /// <summary>
        /// For the same entry this is "E:", without the backslash.
        /// </summary>
        public string SelectedDrive { get; set; }

        public Usages Usage { get; set; }

        #endregion

        /// <summary>  
        /// システムメッセージ  
        /// </summary>  
        private enum WM : uint
        {
            WM_DEVICECHANGE = 0x0219,
            /// <summary>
            /// A private message number handed to SHChangeNotifyRegister, so the shell posts its
            /// notifications to this window under it.
            /// </summary>
            WM_SHNOTIFY = 0x0401,
        }

        /// <summary>  
        /// シェル通知イベント  
        /// </summary>  
        private enum SHCNE : uint
        {
            /// <summary>
            /// Bit flags: RegisterChangeNotify ORs all four together, while WndProc matches the
            /// event code against each one singly.
            /// </summary>
            SHCNE_MEDIAINSERTED = 0x00000020,
            SHCNE_MEDIAREMOVED  = 0x00000040,
            SHCNE_DRIVEREMOVED  = 0x00000080,
            SHCNE_DRIVEADD      = 0x00000100,
        }
        /// <summary>  
        /// シェル追加フラグ  
        /// </summary>  
        private enum SHCNF : int
        {
            SHCNF_IDLIST = 0x0000,
            SHCNF_TYPE = 0x00FF,
        }
        /// <summary>  
        /// SHNotify 構造体  
        /// </summary>  
        /// <remarks>  
        /// http://msdn.microsoft.com/ja-jp/library/cc144123.aspx  
        /// </remarks>  
        private struct SHChangeNotifyEntry
        {
            /// <summary>
            /// Must match the native layout, a pointer followed by a 4-byte Win32 BOOL, which is
            /// why the bool is marshalled as UnmanagedType.Bool.
            /// </summary>
            public IntPtr PIdl;
            [MarshalAs(UnmanagedType.Bool)]
            public bool Recursively;
        }

        /// <summary>  
        /// SHChangeNotify 構造体  
        /// http://msdn.microsoft.com/ja-jp/library/cc144114.aspx  
        /// </summary>  
        private struct SHNOTIFYSTRUCT
        {
            /// <summary>
            /// WndProc reads this from wParam; DwItem1 is the ID list of the affected drive and is
            /// turned into a path with SHGetPathFromIDList.
            /// </summary>
            public IntPtr DwItem1;
            public IntPtr DwItem2;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern uint SHChangeNotifyRegister(
            IntPtr hWnd, SHCNF fSrc, SHCNE fEvent, uint wMsg, int cEnt, ref SHChangeNotifyEntry pFsne);

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern Int32 SHGetPathFromIDList(IntPtr pidl, StringBuilder path);

        [DllImport("shell32.dll")]
        private static extern bool SHChangeNotifyDeregister(uint ulID);

        /// <summary>RegisterChangeNotifyの登録ID。Disposeで登録解除する</summary>
        private uint notifyId;

        /// <summary>
        /// Font scaling must come after InitializeComponent creates the controls, and registration
        /// must come before the list fill so no drive change is missed between the two.
        /// </summary>
        public SelectFolderWindow(string baseFolder_, Usages usage_)
        {
            InitializeComponent();

            var c = new List<Control>();

            c.Add(labelSelectFolder);
            c.Add(buttonCancel);
            c.Add(buttonOK);
            c.Add(comboList);

            foreach (var e in c)
            {
                // Only name and size are carried over, e.g. 9pt with a multiplier of 1.2 becomes
                // 10.8pt.
                e.Font = new System.Drawing.Font(e.Font.Name, e.Font.Size * MainForm.Instance.FontMulti);
            }

            Usage = usage_;

            this.Text = Properties.Resources.STRING_SELECT_DRIVE;
            labelSelectFolder.Text = Properties.Resources.STRING_SELECT_DRIVE_OPEN;
            buttonCancel.Text = Properties.Resources.STRING_CANCEL;

            BaseFolder = null;

            // Reading this.Handle inside RegisterChangeNotify creates the window handle now, so
            // notifications reach WndProc even before the form is shown.
            notifyId = RegisterChangeNotify();
            GetRemovalDrives(comboList);

            EnableDisableControls();
        }

        /// <summary>  
        /// ウィンドウプロシージャ  
        /// </summary>  
        /// <param name="m"></param>  
        protected override void WndProc(ref Message m)
        {
            // Every other message gets default handling; only the private notification message is
            // handled here.
            if (m.Msg != (int)WM.WM_SHNOTIFY)
            {
                base.WndProc(ref m);
                return;
            }

            // lParam holds the event code; a code that equals none of the four cases still falls
            // through to the control update below.
            SHCNE lEvent = (SHCNE)(uint)(int)m.LParam;
            switch (lEvent)
            {
                case SHCNE.SHCNE_DRIVEREMOVED:
                case SHCNE.SHCNE_DRIVEADD:
                    GetRemovalDrives(comboList);
                    break;
                case SHCNE.SHCNE_MEDIAINSERTED:
                case SHCNE.SHCNE_MEDIAREMOVED:
                    SHNOTIFYSTRUCT shNotify = (SHNOTIFYSTRUCT)Marshal.PtrToStructure(m.WParam, typeof(SHNOTIFYSTRUCT));

                    StringBuilder path = new StringBuilder(string.Empty);

                    SHGetPathFromIDList(shNotify.DwItem1, path);

                    // A drive root such as "E:\" has at least three characters; anything shorter
                    // is ignored.
                    if (path.ToString().Length >= 3)
                    {
                        // E.g. "E:\" gives "E:", and a label " USB" makes the entry "E: USB".
                        var letter = path.ToString().Substring(0, 2);
                        var label = GetDriveVolumeLabel(letter);

                        var newIndex = ReturnComboboxIndex(comboList, letter);

                        // An unknown drive does not rebuild the list here; only the selection is
                        // reset to the first entry.
                        if (newIndex == -1)
                        {
                            if (comboList.Items.Count > 0)
                            {
                                comboList.SelectedIndex = 0;
                            }
                        }
                        else
                        {
                            // Replacing the item updates the shown label, e.g. after media removal
                            // the label lookup may fail and the entry becomes just "E:".
                            comboList.Items[newIndex] = (letter + label);
                        }
                    }
                    break;
            }

            EnableDisableControls();
        }

        private void EnableDisableControls()
        {
            // Both are enabled only while at least one entry exists, so with an empty list the
            // dialog can only be cancelled.
            comboList.Enabled = buttonOK.Enabled = comboList.Items.Count > 0;
        }

        /// <summary>
        /// Rebuilds the list from scratch; selecting index 0 raises SelectedIndexChanged, which
        /// fills SelectedFolder and SelectedDrive for the first drive.
        /// </summary>
        private void GetRemovalDrives(ComboBox target_)
        {
            target_.Items.Clear();


            foreach (var drive in DriveInfo.GetDrives().Where(di => di.DriveType == DriveType.Removable))
            {
                // Drive.Name is a root like "E:\"; the first two characters are the letter and
                // colon.
                string letter = drive.Name.Substring(0, 2);
                string label = GetDriveVolumeLabel(letter);
                target_.Items.Add(letter + label);
            }

            if (target_.Items.Count > 0)
            {
                target_.SelectedIndex = 0;
            }

            EnableDisableControls();
        }

        /// <summary>
        /// Lists the immediate subfolder names of baseFolder in sorted order; when oldString is
        /// given, the first entry of comboList containing it is reselected, else the first entry.
        /// </summary>
        private void GetDirectorys(string baseFolder, ComboBox target, string oldString = null)
        {
            string[] subFolders = Directory.GetDirectories(baseFolder);

            Array.Sort(subFolders);

            target.Items.Clear();

            foreach (var folder_ in subFolders)
            {
                target.Items.Add(Path.GetFileName(folder_));
            }

            if (target.Items.Count > 0)
            {
                if (oldString == null)
                {
                    target.SelectedIndex = 0;
                }
                else
                {
                    var oldIndex = ReturnComboboxIndex(comboList, oldString);

                    target.SelectedIndex = oldIndex >= 0 ? oldIndex : 0;
                }
            }

            EnableDisableControls();
        }

        /// <summary>
        /// Returns the label with a leading space for appending to the letter; any exception, such
        /// as a drive with no media, yields an empty string.
        /// </summary>
        private string GetDriveVolumeLabel(string driveLetter_)
        {
            DriveInfo info = new DriveInfo(driveLetter_);

            try
            {
                return  " " + info.VolumeLabel;
            }
            catch
            {
                return String.Empty;
            }
        }

         /// <summary>
         /// Returns the first item whose text contains searchParam, so "E:" matches "E: USB"; -1
         /// when none does.
         /// </summary>
         private int ReturnComboboxIndex(ComboBox target_, string searchParam)
        {
            for (int i = 0; i < target_.Items.Count; i++)
            {
                if (target_.Items[i].ToString().IndexOf(searchParam) >= 0)
                {
                    return i;
                }
            }

            return -1;
        }

        private uint RegisterChangeNotify()
        {
            // A single entry is registered, matching the count of 1 passed below.
            SHChangeNotifyEntry lShcne = new SHChangeNotifyEntry()
            {
                PIdl = IntPtr.Zero,
                Recursively = true
            };

            // 登録するイベント種別  
            SHCNE targetEvents =
                SHCNE.SHCNE_MEDIAINSERTED |
                SHCNE.SHCNE_MEDIAREMOVED  |
                SHCNE.SHCNE_DRIVEREMOVED  |
                SHCNE.SHCNE_DRIVEADD;

            // SHNotify システムメッセージを発生させるようにして登録する。  
            return SHChangeNotifyRegister(this.Handle, SHCNF.SHCNF_TYPE, targetEvents, (uint)WM.WM_SHNOTIFY, 1, ref lShcne);
        }

        /// <summary>
        /// SynchronizingObject makes the watcher raise its events on this form's thread, so the
        /// handlers can touch comboList directly; only directory name changes are watched.
        /// </summary>
        private void RegisterFolderWatcher(string path)
        {
            fsWatcher = new FileSystemWatcher();

            // 監視するディレクトリ
            fsWatcher.Path = path;
            // フォルダ名の変更を監視する
            fsWatcher.NotifyFilter = NotifyFilters.DirectoryName;
            // シンクロナイズド・オブジェクト
            fsWatcher.SynchronizingObject = this;
            // 通知を開始する
            fsWatcher.EnableRaisingEvents = true;

            // 作成されたことが通知された時に発生するイベントハンドラを追加
            fsWatcher.Created += new FileSystemEventHandler(FolderCreated);
            // 名前が変更されたことが通知された時に発生するイベントハンドラを追加
            fsWatcher.Renamed += new RenamedEventHandler(FolderRenamed);
            // 削除されたことが通知された時に発生するイベントハンドラを追加
            fsWatcher.Deleted += new FileSystemEventHandler(FolderDeleted);
        }

        private void FolderCreated(object sender, FileSystemEventArgs e)
        {
            // Create, rename and delete all rebuild the list from BaseFolder, passing the current
            // text so the same folder stays selected when it still exists.
            GetDirectorys(BaseFolder, comboList, comboList.Text);
        }

        private void FolderRenamed(object sender, RenamedEventArgs e)
        {
            GetDirectorys(BaseFolder, comboList, comboList.Text);
        }

        private void FolderDeleted(object sender, FileSystemEventArgs e)
        {
            GetDirectorys(BaseFolder, comboList, comboList.Text);
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // The caller reads SelectedFolder and SelectedDrive after the dialog closes with OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void ComboList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips the event raised with index -1, such as while the list is cleared.
            if (comboList.SelectedIndex < 0) return;
            string itemText = comboList.Text;
            // For DriveSelect, "E: USB" gives "E:\"; otherwise the entry name is joined to
            // BaseFolder.
            SelectedFolder = Usage == Usages.DriveSelect ? itemText.Substring(0, 2) + "\\" : Path.Combine(BaseFolder, itemText);
            // Outside DriveSelect the drive is taken from BaseFolder's first two characters, e.g.
            // "D:" for "D:\Music".
            SelectedDrive = Usage == Usages.DriveSelect ? itemText.Substring(0, 2) : BaseFolder.Substring(0, 2);               
        }

        private void SelectFolderWindow_Load(object sender, EventArgs e)
        {

        }
    }
}

/*
 * Wraps two interchangeable video players behind one Windows Forms child form. When the
 * DirectShowLib assembly sits beside the executable, DSNP is used, which builds its own DirectShow
 * filter graph; otherwise QTLP is used, which drives the Quartz type library's graph manager. DSP
 * forwards every property and call to whichever player was chosen and re-raises its events with
 * itself as sender. Both players keep a playlist and a current index, render into a child window
 * owned by a host control, and build a new graph every time an item is played. Neither player owns
 * a timer, so state polling, change events, end-of-item advance and the fast-forward emulation
 * happen only when the host calls Timer_Tick. Full screen moves the video window into a modal
 * borderless form that closes on any key press or left click.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using DirectShowLib;

using MPlayer_FormVer;

/// <summary>
/// Chooses one backend in the constructor and never switches. Every member below branches on
/// dllExist, so exactly one of dsnPlayer and qtlPlayer is non-null for the life of the object.
/// </summary>
public class DSP : Form
{
    /// <summary>
    /// Panel filling this form; the chosen backend adds its own borderless form inside it and
    /// positions itself there during layout.
    /// </summary>
    Panel playerPanel;
    /// <summary>
    /// Backend selector fixed in the constructor: true routes every call to dsnPlayer, false routes
    /// it to qtlPlayer.
    /// </summary>
    bool dllExist;
    private QTLP qtlPlayer;
    private DSNP dsnPlayer;
    /// <summary>
    /// File name probed in the startup folder. Only its presence is checked here; nothing is loaded
    /// from it by this code.
    /// </summary>
    string dllname = "DirectShowLib-2005.dll";
    #region インポート

    /// <summary>
    /// Synchronous user32 send, used by WndProc to pass a double click up to the parent window;
    /// window handles are narrowed to int.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SendMessageA")]
    static extern int SendMessage(int hwnd, int msg, int wParam, int lParam);
    #endregion
    /// <summary>
    /// Message numbers shared with the players. The four custom ones are WM_APP plus 1 to 4, inside
    /// the range Windows reserves for application-defined messages.
    /// </summary>
    public enum WM : uint
    {
        WM_KEYDOWN = 256U,
        WM_LBUTTONDOWN = 513U,
        WM_LBUTTONUP = 514U,
        WM_LBUTTONDBLCLK = 515U,
        WM_APP = 32768U,
        WM_GRAPHNOTIFY = 32769U,
        WM_MEDIASTOP = 32770U,
        WM_MEDIACHANGE = 32771U,
        WM_STATUSCHANGE = 32772U
    }

    /// <summary>
    /// The first three members line up with the DirectShow filter states Stopped, Paused and
    /// Running, so a raw graph state can be cast to this enum; UNLOAD marks that no graph exists.
    /// The nested players declare the same order, which the casts in PlayState and WaitState rely
    /// on.
    /// </summary>
    public enum PLAYSTATE
    {
        STOPPED,
        PAUSED,
        PLAYING,
        UNLOAD
    }

    public enum PLAYER_MODE
    {
        WMP,
        DSP
    }

    /// <summary>
    /// Builds the inner player inside playerPanel, wires its four events to the delegators below,
    /// then embeds this form as a borderless child that fills control. vrender_ reaches only the
    /// DirectShowLib backend.
    /// </summary>
    public DSP(Control control, int vrender_ = 0)
    {
        BackColor = Color.Black;
        playerPanel = new Panel();
        Controls.Add(playerPanel);
        this.playerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        // The backend choice rests solely on whether the assembly file exists in the startup
        // folder.
        dllExist = File.Exists(Path.Combine(Application.StartupPath, dllname));
        /* コントロール作成 */
        if (dllExist)
        {
            dsnPlayer = new DSNP(playerPanel, vrender_);
            dsnPlayer.MediaChanged += PlayerMediaChanged;
            dsnPlayer.StatusChanged += PlayerStatusChanged;
            dsnPlayer.MediaErrorOccured += PlayerMediaErrorOccured;
            dsnPlayer.MouseDoubleClicked += PlayerMouseDoubleClicked;
        }
        else
        {
            qtlPlayer = new QTLP(playerPanel);
            qtlPlayer.MediaChanged += PlayerMediaChanged;
            qtlPlayer.StatusChanged += PlayerStatusChanged;
            qtlPlayer.MediaErrorOccured += PlayerMediaErrorOccured;
            qtlPlayer.MouseDoubleClicked += PlayerMouseDoubleClicked;
        }

        // TopLevel has to be false before this form can be added to another control's Controls
        // collection; Windows Forms rejects adding a top-level form there.
        TopLevel = false;
        FormBorderStyle = FormBorderStyle.None;
        control.Controls.Add(this);
        // Size here resolves to the new Size property declared below, so this resizes the inner
        // player rather than this form. This form's own bounds come from Dock = Fill on the next
        // line.
        Size = control.Size;
        Dock = DockStyle.Fill;
        Show();
    }

    /// <summary>メディアが開かれたときに発生します</summary>
    public event EventHandler MediaChanged = null;

    /// <summary>プレーヤーの状態が変わったとき発生します</summary>
    public event EventHandler StatusChanged = null;

    /// <summary>プレーヤーをマウスでダブルクリックすると発生します</summary>
    public event EventHandler MouseDoubleClicked = null;
    /// <summary>
    /// Raised when the inner player reports that an item failed to load or render.
    /// </summary>
    public event EventHandler MediaErrorOccured = null;

    #region Properties
    /// <summary>
    /// プレーヤのサイズを指定。
    /// </summary>
    public new Size Size
    {
        // Hides Form.Size, so any assignment to Size made inside DSP reaches the inner player's
        // form and not this wrapper.
        get { return dllExist ? dsnPlayer.Size : qtlPlayer.Size; }
        set { if (dllExist) dsnPlayer.Size = value; else qtlPlayer.Size = value; }
    }
    /// <summary>
    /// プレーヤの位置を指定。
    /// </summary>
    public new Point Location
    {
        // Like Size, hides Form.Location and moves only the inner player's form.
        get { return dllExist ? dsnPlayer.Location : qtlPlayer.Location; }
        set { if (dllExist) dsnPlayer.Location = value; else qtlPlayer.Location = value; }
    }
    /// <summary>
    /// 動画の総再生時間。秒で返ります。
    /// </summary>
    public double MediaLength { get { return dllExist ? dsnPlayer.MediaLength : qtlPlayer.MediaLength; } }
    /// <summary>
    /// 動画の再生位置。秒で返ります。
    /// </summary>
    public double PlayPosition
    {
        // Seconds. The DirectShowLib backend clamps writes to between 0 and MediaLength minus
        // 0.05, and its MediaLength is 0 unless it is playing or paused, so a seek while stopped
        // lands at 0. The Quartz backend clamps against the live duration of its graph instead.
        get { return dllExist ? dsnPlayer.PlayPosition : qtlPlayer.PlayPosition; }
        set { if (dllExist) dsnPlayer.PlayPosition = value; else qtlPlayer.PlayPosition = value; }
    }
    /// <summary>
    /// 再生レートを指定。
    /// </summary>
    public double Rate
    {
        // The DirectShowLib backend emulates rates of 4 or more by seeking from Timer_Tick. The
        // Quartz backend halves a rejected rate until the graph accepts it or the rate falls to 1
        // or below.
        get { return dllExist ? dsnPlayer.Rate : qtlPlayer.Rate; }
        set { if (dllExist) dsnPlayer.Rate = value; else qtlPlayer.Rate = value; }
    }
    /// <summary>
    /// 音量を指定。
    /// </summary>
    public double Volume
    {
        // Percent from 0 to 100, converted to decibels inside the backend; values outside that
        // range are ignored. For example 50 becomes 20·log10(0.5), about -6.02 dB.
        get { return dllExist ? dsnPlayer.Volume : qtlPlayer.Volume; }
        set { if (dllExist) dsnPlayer.Volume = value; else qtlPlayer.Volume = value; }
    }
    /// <summary>
    /// 再生リストを返します。
    /// </summary>
    public List<string> PlayList
    {
        // Setting replaces the backend's list reference outright; the current index and any loaded
        // graph are left as they are.
        get { return dllExist ? dsnPlayer.PlayList : qtlPlayer.PlayList; }
        set { if (dllExist) dsnPlayer.PlayList = value; else qtlPlayer.PlayList = value; }
    }
    /// <summary>
    /// いま再生対象として指定されているコンテンツのインデックスを返します。
    /// </summary>
    public int CurrentIndex
    { get { return dllExist ? dsnPlayer.CurrentIndex : qtlPlayer.CurrentIndex; } }
    /// <summary>
    /// 再生リストの個数を返します。
    /// </summary>
    public int Count
    { get { return dllExist ? dsnPlayer.Count : qtlPlayer.Count; } }
    /// <summary>
    /// 拡大の隙の座標を指定。 X座標 (0 ~ 1) です
    /// </summary>
    public double CenterRateX
    {
        // Zoom centre as a fraction of the video width. It is read at the next SetDrawPosition and
        // is not applied when assigned.
        get { return dllExist ? dsnPlayer.CenterRateX : qtlPlayer.CenterRateX; }
        set { if (dllExist) dsnPlayer.CenterRateX = value; else qtlPlayer.CenterRateX = value; }
    }
    /// <summary>
    /// 拡大の隙の座標を指定。 Y座標 (0 ～ 1) です
    /// </summary>
    public double CenterRateY
    {
        get { return dllExist ? dsnPlayer.CenterRateY : qtlPlayer.CenterRateY; }
        set { if (dllExist) dsnPlayer.CenterRateY = value; else qtlPlayer.CenterRateY = value; }
    }
    /// <summary>
    /// 拡大倍率の指定。
    /// </summary>
    public int Multi
    {
        // Integer zoom factor. The shown source rectangle is the frame size divided by it, so 2
        // shows a half-width, half-height crop. Like the centre, it takes effect on the next
        // SetDrawPosition.
        get { return dllExist ? dsnPlayer.Multi : qtlPlayer.Multi; }
        set { if (dllExist) dsnPlayer.Multi = value; else qtlPlayer.Multi = value; }
    }
    /// <summary>
    /// 現在開いている動画のファイル名を示します。
    /// コンテンツが開かれていない場合は string.Empty）
    /// </summary>
    public string FilePath { get { return dllExist ? dsnPlayer.FilePath : qtlPlayer.FilePath; } }
    /// <summary>
    /// 現在の再生状態を返します。
    /// </summary>
    public PLAYSTATE PlayState { get { return dllExist ? (PLAYSTATE)dsnPlayer.PlayState : (PLAYSTATE)qtlPlayer.PlayState; } }
    /// <summary>
    /// プレーヤがフォーカスを持っているかどうかを返します。
    /// </summary>
    public bool IsFocused { get { return dllExist ? dsnPlayer.Focused || Focused : qtlPlayer.Focused || Focused; } }
    /// <summary>
    /// プレーヤが全画面表示状態かどうかを指定します。
    /// </summary>
    public bool FullScreen
    {
        get { return dllExist ? dsnPlayer.FullScreen : qtlPlayer.FullScreen; }
        set
        {
            // Entering full screen is ignored while stopped or unloaded; leaving is always
            // forwarded to the backend.
            if (value && (PlayState == PLAYSTATE.STOPPED || PlayState == PLAYSTATE.UNLOAD))
                return;
            // Both backends show their full-screen form with ShowDialog, so setting true blocks
            // here until that form closes.
            if (dllExist)
                dsnPlayer.FullScreen = value;
            else
                qtlPlayer.FullScreen = value;
        }
    }
    /// <summary>
    /// 動画を反転表示するかどうかを指定します。
    /// true = 反転	false = 通常
    /// </summary>
    public bool Reversed
    {
        // Mirroring. The DirectShowLib backend rebuilds its graph to add or drop the flip filter,
        // while the Quartz backend only stores the flag.
        get { return dllExist ? dsnPlayer.Reversed : qtlPlayer.Reversed; }
        set { if (dllExist) dsnPlayer.Reversed = value; else qtlPlayer.Reversed = value; }
    }
    /// <summary>
    /// Vrender関係の設定を行います　0:VMR9 1:直接指定 2:デフォルト 3:レガシー 4:VMR7 10~:table参照
    /// （DSNP専用機能）
    /// </summary>
    public int VrenderMode
    {
        // Reads 0 and drops writes under the Quartz backend. Under DirectShowLib the ones digit
        // picks the renderer for normal playback and the tens digit the renderer for mirrored
        // playback, and setting it stops playback first.
        get { return dllExist ? dsnPlayer.VrenderMode : 0; }
        set { if (dllExist) dsnPlayer.VrenderMode = value; }
    }

    #endregion

    #region Events and event handlers

    #region Timer_Tick
    /// <summary>
    /// Nothing in this class calls it. The backend's state refresh, change events, end-of-item
    /// advance and fast-forward seeking run only when the host invokes this periodically.
    /// </summary>
    public void Timer_Tick(object sender, EventArgs e)
    {
        if (dllExist)
            dsnPlayer.Timer_Tick(sender, e);
        else
            qtlPlayer.Timer_Tick(sender, e);
    }
    #endregion

    #region SetDrawPosition
    /// <summary>
    /// Recomputes the crop and the fit; it is needed after changing Multi, the centre rates or the
    /// host size.
    /// </summary>
    public void SetDrawPosition()
    {
        if (dllExist)
            dsnPlayer.SetDrawPosition();
        else
            qtlPlayer.SetDrawPosition();
    }
    #endregion


    #region VideoSize

    /// <summary>
    /// コンテンツのサイズを返します。
    /// </summary>
    /// <returns></returns>
    public Size VideoSize()
    {
        // Native frame size of the loaded item. The DirectShowLib backend returns Size.Empty
        // unless playing or paused; the Quartz backend returns 0×0 when its query fails.
        if (dllExist)
            return dsnPlayer.VideoSize();
        else
            return qtlPlayer.VideoSize();
    }
    #endregion

    #region Play

    /// <summary>
    /// メディアの再生を開始または再開します。
    /// </summary>
    public void Play()
    {
        // Starts from the first item when no graph exists, resumes when paused, rebuilds the
        // current item from 0 when stopped, and does nothing when already playing.
        if (dllExist)
            dsnPlayer.Play();
        else
            qtlPlayer.Play();
    }

    #endregion

    #region Pause

    /// <summary>
    /// メディアを一時停止します。
    /// </summary>
    public void Pause()
    {
        // Acts as a toggle in both backends: it pauses a playing graph and resumes a paused one.
        if (dllExist)
            dsnPlayer.Pause();
        else
            qtlPlayer.Pause();
    }
    #endregion

    #region Play
    /// <summary>
    /// リスト中の指定された曲の再生を開始、または任意の開始位置から再生することができます。
    /// </summary>
    /// <param name="index">再生リストのインデックス</param>
    /// <param name="pos">開始位置（秒で指定。指定しない場合は0）</param>
    public void Play(int index, double pos = 0.0)
    {
        // Builds a new graph for the item and starts it at pos seconds. The DirectShowLib backend
        // ignores an index outside the list.
        if (dllExist)
            dsnPlayer.Play(index, pos);
        else
            qtlPlayer.Play(index, pos);
    }
    #endregion

    #region Stop

    /// <summary>
    /// 再生を停止し、再生位置を先頭に戻します。再度Playを呼び出すと先頭から再生されます。
    /// </summary>
    /// <param name="index_">再生リストのインデックス</param>
    public void Stop(int index_ = -1)
    {
        // A valid index_ only retargets CurrentIndex; the default -1 keeps it. The position goes
        // back to 0 and the video window is hidden.
        if (dllExist)
            dsnPlayer.Stop(index_);
        else
            qtlPlayer.Stop(index_);
    }
    #endregion 

    #region Fwd
    /// <summary>
    /// 早送りさせます。再生中の場合は一時停止した後に動作します。
    /// </summary>
    public void Fwd()
    {
        // Steps forward one average frame duration, pausing first when playing; for a 30 fps
        // stream that is about 0.033 s.
        if (dllExist)
            dsnPlayer.Fwd();
        else
            qtlPlayer.Fwd();
    }
    #endregion

    #region Bwd
    /// <summary>
    /// 一コマ戻します。再生中の場合は一時停止した後に動作します。
    /// </summary>
    public void Bwd()
    {
        // Steps back one average frame duration; both backends clamp at 0, so at the start of an
        // item the position stays at 0.
        if (dllExist)
            dsnPlayer.Bwd();
        else
            qtlPlayer.Bwd();
    }
    #endregion

    #region Next
    /// <summary>
    /// 再生リスト内の次のアイテムを再生します。再生中の場合は一時的に停止してから動作します。
    /// </summary>
    public void Next()
    {
        // The DirectShowLib backend skips empty entries and returns false at the last item; the
        // Quartz backend moves one step and needs a loaded graph.
        if (dllExist)
            dsnPlayer.Next();
        else
            qtlPlayer.Next();
    }
    #endregion

    #region Prev
    /// <summary>
    /// Goes to the previous item only when less than one second of the current one has played;
    /// otherwise the current item restarts from 0.
    /// </summary>
    public void Prev()
    {
        if (dllExist)
            dsnPlayer.Prev();
        else
            qtlPlayer.Prev();
    }
    #endregion

    #region AddPlaylist
    /// <summary>
    /// 再生リストにアイテムを追加します。
    /// ここに指定するアイテムはファイルが存在しているか、
    /// URLで有効なものでないとエラーが出ます。
    /// </summary>
    /// <param name="filePath">アイテムのURLを指定</param>
    /// <param name="clear">リストを空にするかどうか</param>
    public void AddPlaylist(string filePath, bool clear = false)
    {
        // With clear true the backend's ClearPlayList runs first, which stops playback. The path
        // is appended without any check here.
        if (dllExist)
            dsnPlayer.AddPlaylist(filePath, clear);
        else
            qtlPlayer.AddPlaylist(filePath, clear);
    }
    /// <summary>
    /// 再生リストにファイル群を追加します
    /// </summary>
    /// <param name="filePaths">ファイルのパスの一覧</param>
    /// <param name="clear">リストを空にするかどうか</param>
    public void AddPlaylist(List<string> filePaths, bool clear = false)
    {
        // Appends the paths in order, with the same clear behaviour as the single-path overload.
        if (dllExist)
            dsnPlayer.AddPlaylist(filePaths, clear);
        else
            qtlPlayer.AddPlaylist(filePaths, clear);
    }
    #endregion

    #region ClearPlayList
    /// <summary>
    /// 再生リストを空にします。
    /// </summary>
    public void ClearPlayList()
    {
        // The DirectShowLib backend sets CurrentIndex to -1 and releases its graph; the Quartz
        // backend sets it to 0 and resets its change tracking so its next tick raises both events.
        if (dllExist)
            dsnPlayer.ClearPlayList();
        else
            qtlPlayer.ClearPlayList();
    }
    #endregion

    /// <summary>
    /// Still capture exists only in the DirectShowLib backend; under Quartz this always returns
    /// null. The image comes back cropped to the current zoom and mirroring.
    /// </summary>
    public Image GetPicture()
    {
        if (dllExist)
            return dsnPlayer.GetPicture();
        else
            return null;
    }

    /// <summary>
    /// 一定時間中に、指定された状態になるまで待機する。timeOut_は最大待機時間、
    /// state_に状態が合致したら timeOut以前でも 動作が戻ります。
    /// </summary>
    /// <param name="state_"></param>
    /// <param name="timeOut_"></param>
    public void WaitState(DSP.PLAYSTATE state_, int timeOut_)
    {
        // Polls the backend until state_ is reached or timeOut_ milliseconds pass. It blocks the
        // calling thread, and under Quartz it pumps messages while waiting.
        if (dllExist)
            dsnPlayer.WaitState((DSNP.PLAYSTATE)state_, timeOut_);
        else
            qtlPlayer.WaitState((QTLP.PLAYSTATE)state_, timeOut_);
    }

    /// <summary>
    /// A double click on this wrapper is re-sent to the parent window and is not processed further
    /// here; every other message takes the normal path.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
        if (m.Msg == (int)WM.WM_LBUTTONDBLCLK) //ダブルクリック 
        {
            // SendMessage is synchronous, so the parent handles the double click before this
            // returns; the original wParam and lParam are replaced by fixed values.
            SendMessage((int)Parent.Handle, (int)WM.WM_LBUTTONDBLCLK, 9999, 9999);
        }
        else
        {
            base.WndProc(ref m);
        }
    }

    #endregion

    #region Private Method
    /// <summary>
    /// Fits playerPanel to the largest 16:9 box inside the client area and centres it. For a
    /// 1000×500 client: width min(1000, 500·16/9 = 888) = 888, height min(500, 1000·9/16 = 562) =
    /// 500, placed at (56, 0).
    /// </summary>
    private void VideoPlayer_SizeChanged(object sender, EventArgs e)
    {
        int pw = Math.Min(ClientSize.Width, ClientSize.Height * 16 / 9);
        int ph = Math.Min(ClientSize.Height, ClientSize.Width * 9 / 16);
        playerPanel.Size = new Size(pw, ph);
        playerPanel.Location = new Point((ClientSize.Width - playerPanel.Width) / 2, (ClientSize.Height - playerPanel.Height) / 2);
        SetDrawPosition();
    }
    #endregion

    #region Player Event Delegator
    /// <summary>
    /// The four delegators re-raise inner player events with this wrapper as sender, so handlers
    /// never receive the backend object.
    /// </summary>
    private void PlayerMediaChanged(object sender, EventArgs e)
    {
        if (MediaChanged != null) MediaChanged(this, e);
    }
    private void PlayerStatusChanged(object sender, EventArgs e)
    {
        if (StatusChanged != null) StatusChanged(this, e);
    }
    private void PlayerMouseDoubleClicked(object sender, EventArgs e)
    {
        if (MouseDoubleClicked != null) MouseDoubleClicked(this, e);
    }
    private void PlayerMediaErrorOccured(object sender, EventArgs e)
    {
        if (MediaErrorOccured != null) MediaErrorOccured(this, e);
    }
    #endregion

    #region DshowNetPlayer
    /// <summary>
    /// Builds a DirectShow graph by hand for each item: a file source, a splitter and a video
    /// decoder found by friendly name, an optional flip filter, a chosen video renderer and an
    /// audio renderer. When any piece is missing or fails to connect, it lets the graph builder's
    /// RenderFile build the chain instead. Its PlayState is a cached field refreshed by Timer_Tick,
    /// VideoSize and WaitState and set to stopped by Stop, not a live query.
    /// </summary>
    public class DSNP : Form
    {
        /// <summary>
        /// Device category passed to DsDevice.GetDevicesOfCat whenever a filter is looked up by
        /// friendly name.
        /// </summary>
        static readonly Guid dshow_filter_guid = new Guid("{083863F1-70DE-11D0-BD40-00A0C911CE86}");
        static readonly Guid gdcl_splitter_guid = new Guid("{025BE2E4-1787-4DA4-A585-C5B2B9EEB57C}");
        static readonly Guid lav_video_guid = new Guid("{EE30215D-164F-4A92-A4EB-9D4C13390F9F}");

        static readonly Guid mdtv_video_guid = new Guid("{212690FB-83E5-4526-8FD7-74478B7939CD}");

        static readonly Guid mdtv_audio_guid = new Guid("{E1F1A0B8-BEEE-490D-BA7C-066C40B5E2B9}");

        static readonly Guid jkc_flip_guid = new Guid("{e0e78b9f-8264-43a7-8b7b-0818ca050f0f}");

        #region DirectShow - コンポーネント


        /// <summary>
        /// Stateless helpers for finding filters by name, walking pins and connecting them. Each
        /// result is an HRESULT or a possibly null COM reference that the caller must check.
        /// </summary>
        public class DshowUtil
        {
            /// <summary>
            /// Returns the AddFilter HRESULT, or -1 with filter_ left null when no device in the
            /// category has that exact name. Several callers test filter_ rather than this return
            /// value.
            /// </summary>
            public static int CreateAndAddFilter(IFilterGraph graph_, Guid filter_guid_, string filter_name_, out IBaseFilter filter_)
            {
                filter_ = DshowUtil.CreateFilter(filter_guid_, filter_name_);
                if (filter_ != null)
                {
                    int hr = graph_.AddFilter(filter_, filter_name_);
                    MainForm.Log.Write("{0}の生成と登録 : {1:X8}", filter_name_, hr);
                    return hr;
                }
                else
                {
                    MainForm.Log.Write("フィルタ{0}が見つからない", filter_name_);
                    return -1;
                }
            }

            /// <summary>
            /// フレンドリー名、またはカテゴリ情報を指定して
            /// パラメータに合致したフィルタを作成して返す
            /// </summary>
            /// <returns></returns>
            public static IBaseFilter CreateFilter(Guid category, string friendlyname)
            {
                // Walks the category's registered devices and binds the first one whose name
                // compares equal to friendlyname. If binding throws, the search continues with
                // later devices of the same name; null means nothing matched or nothing bound.
                object source = null;
                Guid iid = typeof(IBaseFilter).GUID;
                foreach (DsDevice device in DsDevice.GetDevicesOfCat(category))
                {
                    if (device != null && device.Name != null && 0 == device.Name.CompareTo(friendlyname))
                    {
                        try { device.Mon.BindToObject(null, null, ref iid, out source); }
                        catch (Exception) { continue; }
                        break;
                    }
                }

                if (source == null) return null;
                return (IBaseFilter)source;
            }

            /// <summary>
            /// hResultが0以外の場合に例外を投げる
            /// </summary>
            /// <param name="hresult"></param>
            public static void ThrowException(int hresult)
            {
                // Any non-zero HRESULT throws, including positive success codes such as S_FALSE.
                if (hresult != S_OK)
                    throw new Exception(string.Format("hResultが0以外の値 0x{0:X} を返しました: ",
                        hresult));
            }

            /// <summary>
            /// 再生中のグラフに登録されているフィルタの情報を文字列化して返す
            /// </summary>
            /// <param name="graph_">デバッグ表示したいIFilterGraphのインスタンス</param>
            /// <returns>登録されているフィルタの情報</returns>
            public static string GetLoadedFilters(IFilterGraph graph_)
            {
                // Produces one "class id : name" line per filter, in enumeration order, for
                // logging.
                StringBuilder sb = new StringBuilder();

                // フィルタのリストを作っとく
                graph_.EnumFilters(out IEnumFilters enumFilter);
                IBaseFilter[] filter = new IBaseFilter[1];
                // Next returns 0 only while it filled the one-element array, so the loop ends
                // after the last filter.
                while (enumFilter.Next(filter.Length, filter, IntPtr.Zero) == S_OK)
                {
                    FilterInfo filterinfo;
                    Guid guid;
                    filter[0].QueryFilterInfo(out filterinfo); // フィルタの名前取得
                    filter[0].GetClassID(out guid); // GUID取得
                    sb.AppendLine(String.Format("{0} : {1}", guid, filterinfo.achName));
                    filter[0] = null;
                }
                filter = null;

                return sb.ToString();
            }

            /// <summary>
            /// 指定されたフィルタのピンの内、条件に合致したものを返す
            /// </summary>
            /// <param name="filter">対象となるフィルタ</param>
            /// <param name="mType">データの種類（映像音声データ、字幕データ））</param>
            /// <param name="pinDirection">ピンの方向（入出力）</param>
            /// <param name="connected">ピンが接続された状態かどうか</param>
            /// <returns></returns>
            public static IPin GetVideoAudioPin(IBaseFilter filter, Guid mType, PinDirection pinDirection, bool connected = false)
            {
                // Collects the pins of the direction (unconnected ones unless connected is true),
                // reads a media type from each and keeps the last pin whose major type equals
                // mType. Null when none match.
                IPin pin = null;
                var pins = GetPins(filter, pinDirection, connected);
                if (pins != null)
                {
                    for (int i = 0; i < pins.Length; i++)
                    {
                        if (pins[i] != null)
                        {
                            // テストメディアタイプを取得
                            var amt = DshowUtil.GetPinMediaType(pins[i]);
                            if (amt != null)
                            {
                                if (amt.majorType == mType)
                                    pin = pins[i];
                                DsUtils.FreeAMMediaType(amt);
                            }
                            pins[i] = null;
                        }
                    }
                }
                return pin;
            }

            /// <summary>
            /// Returns the first pin of the direction that has no peer, or with connected true the
            /// first pin of the direction whatever its link. Each rejected slot is cleared, so
            /// running out of pins returns null.
            /// </summary>
            public static IPin GetPin(IBaseFilter filter, PinDirection pinDirection, bool connected = false)
            {
                filter.EnumPins(out IEnumPins pinEmu);
                IPin[] pinArr = new IPin[1];
                while (pinEmu.Next(pinArr.Length, pinArr, IntPtr.Zero) == S_OK)
                {
                    PinDirection dir;
                    pinArr[0].QueryDirection(out dir);
                    if (dir == pinDirection)
                    {
                        // connected true accepts the pin without looking at its peer.
                        if (connected) break;
                        pinArr[0].ConnectedTo(out IPin pinOut);
                        // A null peer means the pin is free, so the loop stops and that pin is
                        // returned.
                        if (pinOut == null) break;

                        pinOut = null;
                    }
                    pinArr[0] = null;
                }
                pinEmu = null;
                return pinArr[0];
            }

            /// <summary>
            /// ピンのメディアタイプを返す
            /// </summary>
            /// <param name="pin"></param>
            /// <returns></returns>
            public static AMMediaType GetPinMediaType(IPin pin)
            {
                // Walks every media type the pin enumerates and keeps the last one; null for a
                // null pin or an empty enumeration.
                AMMediaType amType = null;
                if (pin != null)
                {
                    pin.EnumMediaTypes(out IEnumMediaTypes mediaTypeEmu);
                    AMMediaType[] mediaTypeArr = new AMMediaType[1];
                    while (mediaTypeEmu.Next(1, mediaTypeArr, IntPtr.Zero) == S_OK)
                    {
                        amType = mediaTypeArr[0];
                        DsUtils.FreeAMMediaType(mediaTypeArr[0]);
                        mediaTypeArr[0] = null;
                    }
                }
                return amType;
            }

            /// <summary>
            /// 条件に合致したフィルタのピンを配列で返す。
            /// </summary>
            /// <param name="filter"></param>
            /// <param name="pinDirection"></param>
            /// <param name="connected"></param>
            /// <returns></returns>
            public static IPin[] GetPins(IBaseFilter filter, PinDirection pinDirection, bool connected)
            {
                // connected true keeps every pin of the direction; false keeps only pins whose
                // ConnectedTo peer is null.
                filter.EnumPins(out IEnumPins pinEmu);
                IPin[] pinArr = new IPin[1];
                List<IPin> ret = new List<IPin>();
                while (pinEmu.Next(pinArr.Length, pinArr, IntPtr.Zero) == S_OK)
                {
                    PinDirection dir;
                    pinArr[0].QueryDirection(out dir);
                    if (dir == pinDirection)
                    {
                        pinArr[0].ConnectedTo(out IPin pinOut);
                        if (connected || pinOut == null) //未接続のみ受付
                            ret.Add(pinArr[0]);
                        pinOut = null;
                    }
                    pinArr[0] = null;
                }
                pinEmu = null;
                pinArr = ret.ToArray();
                ret.Clear();
                ret = null;
                return pinArr;
            }

            /// <summary>
            /// 出力側フィルタの出力ピンから入力側フィルタの入力ピンへ接続する
            /// </summary>
            /// <param name="builder"></param>
            /// <param name="output"></param>
            /// <param name="input"></param>
            public static int ConnectFilter(IGraphBuilder builder, IBaseFilter output, IBaseFilter input)
            {
                // Links the output filter's first free output pin to the input filter's first free
                // input pin. Returns -1 when either filter has none, else the ConnectPins result.
                // Repeated calls on one splitter therefore use its next unconnected output each
                // time.
                int result = -1;
                var outPin = DshowUtil.GetPin(output, PinDirection.Output);
                var inPin = DshowUtil.GetPin(input, PinDirection.Input);
                if (inPin != null && outPin != null)
                    result = ConnectPins(builder, outPin, inPin);

                inPin = null;
                outPin = null;
                return result;
            }

            /// <summary>
            /// ピンからピンへ適当に接続する
            /// </summary>
            /// <param name="builder"></param>
            /// <param name="outPin"></param>
            /// <param name="inPin"></param>
            public static int ConnectPins(IGraphBuilder builder, IPin outPin, IPin inPin)
            {
                // Tries a direct connection with no media type constraint first. If that fails,
                // the input pin is disconnected and Connect is tried, which may insert
                // intermediate filters. The HRESULT returned is that of the last attempt.
                int hr = builder.ConnectDirect(outPin, inPin, null);
                if (hr == S_OK)
                    MainForm.Log.Write("ConnectDirect成功");
                else
                {
                    MainForm.Log.Write("ConnectDirect失敗(0x{0:X8})、Connectで試行", hr);
                    // Clears any half-made link on the input pin before the second attempt.
                    builder.Disconnect(inPin);
                    hr = builder.Connect(outPin, inPin);
                    if (hr == S_OK)
                        MainForm.Log.Write("Connect成功");
                    else
                        MainForm.Log.Write("ConnectDirect成功", hr);
                }

                return hr;
            }
        }

        #endregion

        #region DirectShow

        /// <summary>
        /// Graph for the current item, null whenever nothing is loaded. The control, position,
        /// event and builder interfaces below are all casts of this one object.
        /// </summary>
        private IFilterGraph graph = null;

        // 再生に利用するインターフェイス群
        private IGraphBuilder build = null;
        /// <summary>
        /// Set from the renderer, or from the builder after a RenderFile load, and nulled by Stop.
        /// While null, Fwd, Bwd, SetDrawPosition and the end-of-item check in Timer_Tick do nothing
        /// until the next Play.
        /// </summary>
        private IBasicVideo basicVideo = null;
        private IBasicAudio basicAudio = null;
        /// <summary>
        /// Filter references are kept so FreeResource can stop, disconnect, remove and release each
        /// one individually.
        /// </summary>
        private IBaseFilter source = null;

        private IBaseFilter splitter = null;

        private IBaseFilter vCodec = null;
        private IBaseFilter aCodec = null;
        private IBaseFilter rotate = null;
        private IBaseFilter vRender = null;

        private IBaseFilter aRender = null;
        private IMediaControl mediaControl = null;
        private IMediaPosition mediaPosition = null;
        private IMediaEventEx mediaEvent = null;
        private IVideoWindow videoWindow = null;
        /// <summary>
        /// Only tested for null, to decide whether an audio renderer is added at all.
        /// </summary>
        private IPin splitterAudioOutPin = null;  //オーディオ音声ピン
        #endregion
        /// <summary>
        /// Modal full-screen form; FullScreen makes a new one when this one has been disposed.
        /// </summary>
        private FullWindow fullWnd;
        private List<string> playList;

        private int currentIndex;
        /// <summary>
        /// Index seen at the last tick. It starts at -1 so the first tick with a graph raises
        /// MediaChanged.
        /// </summary>
        private int previousIndex = -1;
        /// <summary>
        /// State seen at the last tick, so StatusChanged fires once per change.
        /// </summary>
        private PLAYSTATE previousState = PLAYSTATE.UNLOAD;
        /// <summary>
        /// Window that owns the renderer's video window; it is swapped to the full-screen panel and
        /// back by SetFullScreen.
        /// </summary>
        private Control control;
        /// <summary>
        /// Windowed owner and zoom settings saved on entering full screen and restored on leaving
        /// it.
        /// </summary>
        private Control normalScrnControl;
        private double normalRateX;
        private double normalRateY;
        private int normalMulti;
        /// <summary>
        /// Zoom centre and factor; 0.5, 0.5 and 1 show the whole frame.
        /// </summary>
        private double centerX = 0.5;
        private double centerY = 0.5;
        private int multi = 1;
        /// <summary>
        /// Requested rate. Values at or above SkipSpeed are emulated by seeking rather than sent to
        /// the graph.
        /// </summary>
        private double speed;
        /// <summary>
        /// Volume in decibels, kept across graph rebuilds and reapplied after each load; the
        /// initial -6 reads back as about 50 percent.
        /// </summary>
        private double audioVolume;
        private bool fullScreen;
        private bool reversed;
        /// <summary>
        /// Position in seconds when sw was last restarted; fast-forward computes its target as
        /// dLastTime plus elapsed seconds times speed.
        /// </summary>
        double dLastTime = 0.0;
        /// <summary>
        /// Restarted at every seek, pause toggle and load, so the elapsed time is measured from the
        /// last position change.
        /// </summary>
        TimeCounter sw = new TimeCounter();

        /// <summary>
        /// True while Play(string) tears down and rebuilds the graph, so Timer_Tick only refreshes
        /// the state and leaves events and seeking alone.
        /// </summary>
        private bool btimerStop;

        /// <summary>
        /// Cached graph state; Play, Pause and Stop do not update it themselves.
        /// </summary>
        private PLAYSTATE playState;
        /// <summary>
        /// Two-digit renderer choice read by the switch in Play(string).
        /// </summary>
        private int vrender;

        #region Const
        private const int VFW_S_STATE_INTERMEDIATE = 262711;
        private const int VFW_S_CANT_CUE = 262760;
        private const int S_OK = 0;
        private const int E_FAIL = -2147467259;
        private const int LPARAM_LIST_LAST = 0;
        private const int LPARAM_FILE_LAST = 1;
        private const int LPARAM_USER_STOP = 2;
        private const int EC_COMPLETE = 0x01;
        private const int EC_USERABORT = 0x02;
        /// <summary>
        /// Milliseconds: the wait passed to every GetState call and the limit for reaching the
        /// playing state after Run.
        /// </summary>
        private const int VIDEO_LOAD_TIMEOUT = 3000;
        private const int TIMER_INTERVAL = 50;
        /// <summary>
        /// Seeks are capped this far short of the duration; Timer_Tick treats a position at or past
        /// the duration as the end of the item.
        /// </summary>
        private const double SEEK_MARGIN = 0.05; // 0.05秒
        /// <summary>
        /// Friendly names looked up in the filter category; a name that is not registered on the
        /// machine makes CreateFilter return null.
        /// </summary>
        private const string SOURCE = "File Source (Async.)";
        private const string LAV_VIDEO = "LAV Video Decoder";
        private const string GDCL_SPLITTER = "GDCL Mpeg-4 Demultiplexor";
        private const string MDTV_VIDEO = "Microsoft DTV-DVD Video Decoder";
        private const string MDTV_AUDIO = "Microsoft DTV-DVD Audio Decoder";
        private const string V_RENDERER = "Video Renderer";
        private const string A_RENDERER = "DirectSound Device";
        private const string A_SUB_RENDERER = "WaveOut Device";
        private const string ROTATE_JVC = "Image Effects (DsFilterJKC)";
        private const string COLORCONV = "Color Space Converter";
        /// <summary>
        /// At 4 or more the graph runs at 0.25 and Timer_Tick seeks forward by elapsed time times
        /// speed.
        /// </summary>
        private const double SkipSpeed = 4.0;
        #endregion

        public enum WM : uint
        {
            WM_LBUTTONDOWN = 513U,
            WM_LBUTTONUP = 514U,
            WM_LBUTTONDBLCLK = 515U,
            WM_APP = 32768U,
            WM_GRAPHNOTIFY = 32769U,
            WM_MEDIASTOP = 32770U,
            WM_MEDIACHANGE = 32771U,
            WM_STATUSCHANGE = 32772U
        }
        /// <summary>
        /// Same order as DSP.PLAYSTATE and the DirectShow filter states, so casts in either
        /// direction keep their meaning.
        /// </summary>
        public enum PLAYSTATE
        {
            STOPPED,
            PAUSED,
            PLAYING,
            UNLOAD
        }

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        static extern int SendMessage(int hwnd, int msg, int wParam, int lParam);

        /// <summary>
        /// Places this borderless child form at the top-left of cnt_ at the same size;
        /// SetDrawPosition later moves and resizes it to the letterboxed video area.
        /// </summary>
        public DSNP(Control cnt_, int vrender_)
        {
            InitializeComponent();
            vrender = vrender_;
            FormBorderStyle = FormBorderStyle.None;
            TopLevel = false;
            BringToFront();
            BackColor = System.Drawing.Color.Black;
            cnt_.Controls.Add(this);
            playList = new List<string>();
            fullWnd = new FullWindow(this);
            control = cnt_;
            Dock = DockStyle.None;
            Anchor = AnchorStyles.None;
            Location = Point.Empty;
            Size = control.Size;
            speed = 1.0;
            audioVolume = -6;
            // Resizing this form re-runs the crop and the fit.
            SizeChanged += DshowNetPlayer_Resize;
            Visible = true;
        }

        /// <summary>
        /// Releases the graph and its filters when the object is finalized.
        /// </summary>
        ~DSNP()
        {
            FreeResource();
            playList.Clear();
        }

        /// <summary>
        /// メディアが開かれたときに発生します
        /// </summary>
        public event EventHandler MediaChanged = null;

        /// <summary>
        /// プレーヤの状態が変わったとき発生します 
        /// </summary>
        public event EventHandler StatusChanged = null;

        /// <summary>
        /// 再生エラー発生時に発生します 
        /// </summary>
        public event EventHandler MediaErrorOccured = null;

        /// <summary>
        /// プレーヤをマウスでダブルクリック発生時に発生します 
        /// </summary>
        public event EventHandler MouseDoubleClicked = null;

        #region Properties
        /// <summary>
        /// 動画の総再生時間。秒で返ります
        /// </summary>
        public double MediaLength
        {
            get
            {
                // Reports 0 unless the cached state is paused or playing, which also collapses the
                // PlayPosition clamp to 0 in the other states.
                if (mediaPosition == null)
                    return 0.0;
                var state = PlayState;
                if (state == PLAYSTATE.UNLOAD || state == PLAYSTATE.STOPPED)
                    return 0.0;
                mediaPosition.get_Duration(out double ret);
                return ret;
            }
        }

        /// <summary>
        /// 動画の再生位置。秒で返ります。
        /// </summary>
        public double PlayPosition
        {
            get
            {
                if (mediaPosition == null) return 0.0;
                mediaPosition.get_CurrentPosition(out double ret);
                return ret;
            }
            set
            {
                // Clamps to the range from 0 to MediaLength minus 0.05 and restarts the
                // fast-forward base there. With a 60 s item, 75 becomes 59.95 and -2 becomes 0.
                if (mediaPosition != null)
                {
                    double clamped = Math.Max(0.0, Math.Min(MediaLength - SEEK_MARGIN, value));
                    mediaPosition.put_CurrentPosition(clamped);
                    dLastTime = clamped;
                    sw.Start();
                }
            }
        }

        /// <summary>
        /// 再生レート（速度）を指定します
        /// </summary>
        public double Rate
        {
            get { return speed; }
            set
            {
                // Below SkipSpeed the rate goes straight to the graph. At 4 or more the graph is
                // slowed to 0.25 and the current position becomes the base for Timer_Tick's seeks.
                // With no graph only the value is stored, and Play(string) applies it after the
                // next load.
                speed = value;
                if (mediaPosition != null)
                    if (value < SkipSpeed)
                    {
                        mediaPosition.put_Rate(speed);
                    }
                    else
                    {
                        mediaPosition.put_Rate(0.25);
                        dLastTime = PlayPosition;
                        sw.Start();
                    }
            }
        }

        /// <summary>
        /// 再生音量(0 - 100)を指定します
        /// </summary>
        public double Volume { get { return GetVolumePercentage(); } set { SetVolumePercentage(value); } }

        /// <summary>
        /// 再生リスト #を返します  
        /// </summary>
        public List<string> PlayList { get { return playList; } set { playList = value; } }

        /// <summary>
        /// いま指定されているコンテンツの、 Playリスト内でのインデックスを返します。 
        /// </summary>
        public int CurrentIndex { get { return currentIndex; } set { currentIndex = value; } }

        /// <summary>
        /// 再生リストのアイテム数を返します 
        /// </summary>
        public int Count { get { return playList.Count; } }

        /// <summary>
        /// 拡大表示の中心座標 X座標(0 - 1) を指定します
        /// </summary>
        public double CenterRateX { get { return centerX; } set { centerX = value; } }

        /// <summary>
        /// 拡大表示の中心座標 Y座標(0 - 1) を指定します
        /// </summary>
        public double CenterRateY { get { return centerY; } set { centerY = value; } }

        /// <summary>
        /// 拡大倍率を指定します
        /// </summary>
        public int Multi { get { return multi; } set { multi = value; } }

        /// <summary>
        /// 現在開いているメディアのファイル名を返します。 
        /// (コンテンツが開かれていない場合は string.Empty）
        /// </summary>
        public string FilePath
        {
            get
            {
                // Empty for an empty list or for an index outside it, including the -1 left by
                // ClearPlayList.
                if (playList.Count == 0)
                    return string.Empty;
                if (CurrentIndex < 0 || CurrentIndex > playList.Count - 1)
                    return String.Empty;
                return playList[CurrentIndex];
            }
        }

        /// <summary>
        /// 現在のプレーヤの状態を返します。
        /// </summary>
        public PLAYSTATE PlayState
        {
            // Returns the cached value; WaitState, VideoSize or a tick refreshes it, and Stop sets it.
            get { return playState; }
        }

        // オブジェクトへのアクセスが必要な場合に使用
        public IMediaEventEx MediaEvent { get { return mediaEvent; } }

        /// <summary>
        /// フルスクリーン表示状態を指定します
        /// </summary>
        public bool FullScreen
        {
            get { return fullScreen; }
            set
            {
                // Entering saves the windowed owner and zoom, then blocks in ShowDialog. The
                // full-screen form's Shown handler moves the video in; its closing handler sets
                // this back to false and restores the saved settings.
                fullScreen = value;
                if (fullScreen)
                {
                    normalScrnControl = control;
                    normalMulti = multi;
                    normalRateX = centerX;
                    normalRateY = centerY;
                    if (fullWnd == null || fullWnd.IsDisposed)
                        fullWnd = new FullWindow(this);
                    // ShowDialog throws for a form that is already visible, so the form is hidden
                    // first.
                    fullWnd.Visible = false;
                    fullWnd.ShowDialog();
                }
                else
                {
                    // Leaving only hides the form; the restore itself happens in the form's
                    // FormClosing handler.
                    fullWnd.Visible = false;
                }
            }
        }

        /// <summary>
        /// 動画を反転表示するかどうかを指定します。 
        /// true = 反転	false = 通常
        /// </summary>
        public bool Reversed
        {
            get { return reversed; }
            set
            {
                // The flip filter is wired in only while the graph is built, so a change rebuilds
                // the graph at the current position. Playing resumes, paused is paused again, and
                // stopped or unloaded simply takes effect at the next Play.
                if (reversed != value)
                {
                    reversed = value;
                    switch (PlayState)
                    {
                        case PLAYSTATE.PAUSED:
                            Play(CurrentIndex, PlayPosition); // 反転する場合は、再生してやり直させる必要あり。
                            // Play leaves the new graph running, and Pause toggles it back to
                            // paused.
                            Pause();
                            break;
                        case PLAYSTATE.PLAYING:
                            Play(CurrentIndex, PlayPosition); // 反転する場合は、再生してやり直させる必要あり。
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Vrender関係の設定を行います　0:VMR9 1:直接指定 2:デフォルト 3:レガシー 4:VMR7 10~:table参照   
        /// </summary>
        public int VrenderMode
        {
            get { return vrender; }

            set
            {
                // Stops playback so the new renderer choice is used by the next Play.
                Stop();
                vrender = value;
            }
        }

        #endregion

        #region Events and event delegator

        #region Timer_Tick
        /// <summary>
        /// Refreshes the cached state first. Unless a rebuild is running, it then raises
        /// MediaChanged on an index change while a graph exists, raises StatusChanged on a state
        /// change, stops or advances at the end of an item, and performs the fast-forward seek.
        /// </summary>
        public void Timer_Tick(object sender, EventArgs e)
        {
            if (graph == null || mediaControl == null)
                playState = PLAYSTATE.UNLOAD;
            else
            {
                // GetState can block for up to VIDEO_LOAD_TIMEOUT while the graph is between
                // states.
                mediaControl.GetState(VIDEO_LOAD_TIMEOUT, out FilterState state);
                playState = (PLAYSTATE)state;
            }
            // During Play(string) only the state is refreshed.
            if (btimerStop) return;
            // previousIndex is updated even when unloaded, so an index change made while nothing is
            // loaded never raises MediaChanged later.
            if (previousIndex != CurrentIndex)
            {
                previousIndex = CurrentIndex;
                if (PlayState != PLAYSTATE.UNLOAD)
                {
                    if (MediaChanged != null) MediaChanged(this, new EventArgs());
                }
            }

            if (playState != previousState)
            {
                previousState = playState;
                if (StatusChanged != null) StatusChanged(this, new EventArgs());
            }

            // After Stop basicVideo is null, so the end-of-item check is skipped and a stopped
            // item does not advance.
            if (graph == null || mediaPosition == null || basicVideo == null)
            {
                dLastTime = 0.0;
                return;
            }

            double duration = MediaLength;
            if (duration > 0)
            {
                double current = PlayPosition;
                if (duration <= current)
                {
                    // The last item stops; any other moves on to the next non-empty entry.
                    if (CurrentIndex == playList.Count - 1)
                        Stop();
                    else
                        Next();
                    return;
                }

                // Fast-forward emulation. At speed 8, with dLastTime at 10 s and 0.5 s elapsed,
                // the target is 14 s. The PlayPosition setter then resets dLastTime and the
                // counter, so each tick jumps by elapsed time times speed; with ticks every 50 ms
                // that is 0.4 s per tick.
                if (speed >= SkipSpeed && playState == PLAYSTATE.PLAYING)
                {
                    current = dLastTime + sw.ElapsedSec() * speed;
                    // Once the base reaches the capped end, no further seek is issued; the
                    // end-of-item check takes over when the graph reaches the duration.
                    if (dLastTime < duration - SEEK_MARGIN)
                        PlayPosition = Math.Min(current, duration - SEEK_MARGIN);
                }
            }
        }
        #endregion

        #region SetDrawPosition

        /// <summary>
        /// Re-parents the renderer's window under ctrl as a clipping child and drains its mouse and
        /// keyboard messages to this form, which is how a double click on the video reaches
        /// WndProc. Exceptions, such as a null videoWindow, are swallowed after control has already
        /// been reassigned.
        /// </summary>
        public void SetDrawTarget(Control ctrl)
        {
            // ウィンドウの親を表示対象に設定する
            try
            {
                control = ctrl;
                videoWindow.put_Owner(control.Handle);
                videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren);
                // ウィンドウのオーナー情報を取得・設定する
                videoWindow.SetWindowForeground(OABool.False);
                // 親のウィンドウへのメッセージ送信先
                videoWindow.put_MessageDrain(this.Handle);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 再生サイズ・位置を指定状態に合わせて作り直す
        /// </summary>
        public void SetDrawPosition()
        {
            // Crops the source to 1/multi of the frame around the zoom centre, mirrored
            // horizontally when Reversed, then fits the full frame's aspect into the host or the
            // screen. Returns early when nothing is loaded or the cached state is stopped.
            if (basicVideo == null) return;
            Size size = VideoSize();
            if (size == Size.Empty) return;
            // 切り抜く部分の設定
            int rw = size.Width / multi;
            int rh = size.Height / multi;
            // Example: a 1920×1080 frame at multi 2 and centre 0.5, 0.5 gives a 960×540 crop at
            // (480, 270). When Reversed, a centerX of 0.3 is read as 0.7, since the picture on
            // screen is mirrored.
            int posX = (int)(size.Width * (Reversed ? 1 - centerX : centerX));
            int posY = (int)(size.Height * centerY);
            // The crop origin is kept at or above 0.
            int x = Math.Max(posX - rw / 2, 0);
            int y = Math.Max(posY - rh / 2, 0);

            // 画面全体での表示サイズの調整
            try
            {
                if (basicVideo == null) return;
                basicVideo.SetSourcePosition(x, y, rw, rh);
                if (!fullScreen)
                {
                    // 表示においての差分
                    //見た目上サイズ計測
                    double fitXratio = control.Width / (double)size.Width;
                    double fitYratio = control.Height / (double)size.Height;
                    // The smaller ratio fits the frame inside control: 1920×1080 into 800×600
                    // gives min(0.417, 0.556), so 800×450, placed at (0, 75). Because the
                    // destination has the full frame's size, a zoomed crop is stretched over the
                    // same box.
                    int trueSizeWidth = (int)(Math.Min(fitXratio, fitYratio) * size.Width);
                    int trueSizeHeight = (int)(Math.Min(fitXratio, fitYratio) * size.Height);
                    // This form is moved onto the letterboxed area and the renderer window is
                    // placed at the same rectangle, so the black margins belong to control.
                    Location = new Point((control.Width - trueSizeWidth) / 2, (control.Height - trueSizeHeight) / 2);
                    Size = new Size(trueSizeWidth, trueSizeHeight);
                    basicVideo.SetDestinationPosition(0, 0, Size.Width, Size.Height);
                    videoWindow.SetWindowPosition(Location.X, Location.Y, Size.Width, Size.Height);
                }
                else
                {
                    // Full screen covers the whole monitor that holds the full-screen form and
                    // centres the letterboxed picture inside the renderer window instead.
                    var fullScreenSize = System.Windows.Forms.Screen.GetBounds(fullWnd.Location).Size;
                    double fitXratio = fullScreenSize.Width / (double)size.Width;
                    double fitYratio = fullScreenSize.Height / (double)size.Height;
                    int trueSizeWidth = (int)(Math.Min(fitXratio, fitYratio) * size.Width);
                    int trueSizeHeight = (int)(Math.Min(fitXratio, fitYratio) * size.Height);
                    basicVideo.SetDestinationPosition((fullScreenSize.Width - trueSizeWidth) / 2, (fullScreenSize.Height - trueSizeHeight) / 2,
                        trueSizeWidth, trueSizeHeight);
                    videoWindow.SetWindowPosition(0, 0, fullScreenSize.Width, fullScreenSize.Height);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SetDrawPositionでエラー: {0}", ex);
            }
            Refresh();
        }

        #endregion

        #region VideoSize
        /// <summary>
        /// 動画のサイズを取得する
        /// </summary>
        /// <returns></returns>
        public Size VideoSize()
        {
            // Refreshes the cached state as a side effect and returns Size.Empty unless the graph
            // is paused or playing.
            if (basicVideo == null) return Size.Empty;
            mediaControl.GetState(VIDEO_LOAD_TIMEOUT, out FilterState state);
            playState = (PLAYSTATE)state;
            if (PlayState == PLAYSTATE.STOPPED || PlayState == PLAYSTATE.UNLOAD)
                return Size.Empty;
            basicVideo.GetVideoSize(out int w, out int h);    // 取り込んでいる映像の width と height を取得する
            return new Size(w, h);
        }

        #endregion

        #region Play
        /// <summary>
        /// メディアの再生を開始または再開する
        /// </summary>
        public bool Play()
        {
            // Without a graph it starts the first item, or returns false for an empty list.
            if (graph == null)
            {
                if (playList.Count > 0)
                {
                    CurrentIndex = 0;
                    return Play(CurrentIndex, 0.0);
                }
                else
                {
                    return false;
                }
            }

            switch (PlayState)
            {
                case PLAYSTATE.STOPPED:
                    // A stopped graph is rebuilt from position 0.
                    return Play(CurrentIndex, 0.0);
                case PLAYSTATE.PAUSED:
                    // Pause toggles a paused graph back to running.
                    return Pause();
                default:
                    return true;
            }
        }

        #endregion

        #region Pause
        /// <summary>
        /// メディアを一時停止する
        /// </summary>
        public bool Pause()
        {
            // Toggles between running and paused using the cached state; in any other state it
            // only resets the fast-forward base.
            if (mediaControl == null) return false;

            switch (PlayState)
            {
                case PLAYSTATE.PAUSED:
                    mediaControl.Run();
                    break;

                case PLAYSTATE.PLAYING:
                    mediaControl.Pause();

                    // 速度復帰	CurrentPosition を取らないと操作後にグラフが停止する
                    PlayPosition = PlayPosition;
                    break;
            }

            // Resets the emulation base so fast-forward resumes from the current position without
            // a jump for the time spent paused.
            dLastTime = PlayPosition;
            sw.Start();
            return true;
        }
        #endregion

        #region Play

        /// <summary>
        /// Rejects indexes outside the list. It returns true whether or not the load succeeds; a
        /// failed load surfaces through MediaErrorOccured.
        /// </summary>
        public bool Play(int index, double sec_ = 0.0)
        {
            if (index < 0 || index > playList.Count - 1)
                return false;
            CurrentIndex = index;
            Play(playList[index], sec_);
            return true;
        }
        #endregion

        #region Stop
        /// <summary>
        /// 再生を停止し、再生位置を先頭に戻す。 再度Playを呼び出すと先頭から再生される 
        /// </summary>
        public bool Stop(int index_ = -1)
        {
            // WM_MEDIASTOP is sent to this window synchronously and WndProc consumes it. Nulling
            // basicAudio and basicVideo makes later volume, frame-step and layout calls do nothing
            // until the next Play, while the graph itself stays allocated.
            if (Count > index_ && index_ >= 0)
                CurrentIndex = index_;
            if (mediaControl == null) return false;

            mediaControl.Stop();
            playState = PLAYSTATE.STOPPED;
            // This always resolves to 0 through the setter's clamp, whatever the cached state.
            PlayPosition = 0.0;
            if (videoWindow != null)
                videoWindow.put_Visible(OABool.False);
            basicAudio = null;
            basicVideo = null;
            SendMessage((int)this.Handle, (int)WM.WM_MEDIASTOP, 9999, LPARAM_USER_STOP);
            return true;
        }

        #endregion 

        #region Fwd

        /// <summary>
        /// Needs the control and video interfaces, so it returns false after Stop.
        /// get_AvgTimePerFrame must return 0; the step then goes through the PlayPosition clamp.
        /// </summary>
        public bool Fwd()
        {
            if (mediaControl == null || basicVideo == null) return false;
            if (PlayState == PLAYSTATE.STOPPED || PlayState == PLAYSTATE.UNLOAD)
                return false;
            if (PlayState == PLAYSTATE.PLAYING)
                Pause();
            if (basicVideo.get_AvgTimePerFrame(out double avgTimePerFrame) == S_OK)
                PlayPosition += avgTimePerFrame;
            else return false;
            return true;
        }

        #endregion

        #region Bwd

        /// <summary>
        /// Same preconditions as Fwd. Stepping back from 0.02 s with 0.033 s frames clamps to 0.
        /// </summary>
        public bool Bwd()
        {
            if (mediaControl == null || basicVideo == null) return false;

            if (PlayState == PLAYSTATE.STOPPED || PlayState == PLAYSTATE.UNLOAD)
                return false;
            if (PlayState == PLAYSTATE.PLAYING)
                Pause();
            if (basicVideo.get_AvgTimePerFrame(out double avgTimePerFrame) == S_OK)
                PlayPosition -= avgTimePerFrame;
            else return false;
            return true;
        }

        #endregion

        #region Next
        /// <summary>
        /// 再生リスト内の次のアイテムを再生する。 再生中の場合は一時的に停止してから動作する
        /// </summary>
        public bool Next()
        {
            // Returns false on the last index. Otherwise it advances past empty strings; when
            // every remaining entry is empty, the loop stops on the last one and loading the empty
            // path releases the graph.
            if (currentIndex == playList.Count - 1) return false;
            while (currentIndex < playList.Count - 1)
            {
                currentIndex++;
                if (!string.IsNullOrEmpty(playList[currentIndex]))
                    break;
            }

            Play(currentIndex, 0.0);
            return true;
        }
        #endregion

        #region Prev
        /// <summary>
        /// 再生リスト内の前のアイテムを再生する。 再生中の場合は5秒以上再生していると先頭に、
        /// 五秒以下の場合は一つ前のアイテムの再生状態に移行する
        /// </summary>
        public bool Prev()
        {
            // With no graph it steps back once when possible and plays from 0.
            if (mediaPosition == null)
            {
                if (CurrentIndex > 0)
                {
                    CurrentIndex--;
                }
                Play(CurrentIndex, 0.0);
                return true;
            }

            if (CurrentIndex < 0 || mediaPosition == null) return false;

            // Less than one second into an item steps back; later presses restart the same item
            // from 0, and at index 0 it always restarts.
            if (CurrentIndex > 0 && PlayPosition < 1)
            {
                CurrentIndex--;
            }
            Play(CurrentIndex, 0.0);

            return true;
        }
        #endregion

        #region AddPlaylist
        /// <summary>
        /// 再生リストにアイテムを追加する
        /// ここに指定するアイテムはファイルが存在しているか、URLで有効なものでないとエラーが出る 
        /// </summary>
        /// <param name="filePath">アイテムのURLを指定</param>
        /// <param name="clear">リストを空にするかどうか</param>
        public void AddPlaylist(string filePath, bool clear = false)
        {
            // clear runs ClearPlayList, which stops, releases the graph and sets CurrentIndex to
            // -1; a following Play() then starts at item 0 because graph is null.
            if (clear) ClearPlayList();
            playList.Add(filePath);
        }
        /// <summary>
        /// ファイルのパス群を、再生リストに追加する 
        /// </summary>
        /// <param name="filePath">ファイルのパスの一覧</param>
        /// <param name="clear">リストを空にするかどうか</param>
        public void AddPlaylist(List<string> filePath, bool clear = false)
        {
            if (clear) ClearPlayList();
            playList.AddRange(filePath);
        }
        #endregion

        #region ClearPlayList
        /// <summary>
        /// 再生リストを空にする
        /// </summary>
        public void ClearPlayList()
        {
            // Stop runs while the graph still exists. The two messages go to this window and are
            // consumed by WndProc.
            Stop();
            playList.Clear();
            CurrentIndex = -1;

            FreeResource();

            SendMessage((int)Handle, (int)WM.WM_MEDIACHANGE, 9999, LPARAM_LIST_LAST);
            SendMessage((int)Handle, (int)WM.WM_STATUSCHANGE, 9999, LPARAM_LIST_LAST);
        }


        #endregion

        #region GetPicture
        /// <summary>
        /// 現在の再生位置の画像をビットマップイメージで返します。 
        /// </summary>
        public Image GetPicture()
        {
            // Uses the external capture program in the startup folder when it exists, passing the
            // file and position; otherwise reads the renderer's current image. The frame is then
            // cropped like SetDrawPosition, and any failure returns null.
            Image ret = null;
            try
            {
                string thumCreatePath = Path.Combine(Application.StartupPath, ConstClass.EXEC_THUMBCREATE);
                // The external-program path flips the image it reads when Reversed, so the crop
                // below works on the mirrored picture.
                ret = File.Exists(thumCreatePath) ? GetPictureThumCreate(thumCreatePath, Reversed, FilePath, PlayPosition, 0, 0)
                            : GetPictureDshowNet(basicVideo);
                if (ret == null)
                    return null;

                int sizeX = ret.Width / multi;
                int sizeY = ret.Height / multi;
                int posX = (int)(ret.Width * centerX);
                int posY = (int)(ret.Height * centerY);
                int x = Math.Max(posX - sizeX / 2, 0);
                int y = Math.Max(posY - sizeY / 2, 0);

                // The mirrored crop reflects the rectangle across the vertical centre line. For
                // width 1920, multi 2 and centerX 0.25: sizeX 960 and x 0, so the normal rectangle
                // starts at 0 and the mirrored one at 1920 − 0 − 960 = 960.
                Rectangle srcRec = reversed ? new Rectangle(ret.Width - x - sizeX, y, sizeX, sizeY) : new Rectangle(x, y, sizeX, sizeY);

                // The crop is drawn 1:1 into a bitmap of the crop's size, so the still keeps the
                // crop's pixel dimensions rather than the on-screen size.
                Bitmap dstBitmap = new Bitmap(sizeX, sizeY);
                using (Graphics graphics = Graphics.FromImage(dstBitmap))
                {
                    graphics.DrawImage(ret, new Rectangle(0, 0, dstBitmap.Width, dstBitmap.Height), srcRec, GraphicsUnit.Pixel);
                }
                ret.Dispose();
                return dstBitmap;
            }
            catch (Exception e)
            {
                Console.WriteLine("キャプチャ失敗 : {0}", e);
                return null;
            }
            finally
            {
                ret?.Dispose();
            }
        }

        #endregion

        #region WaitState
        /// <summary>
        /// 一定時間中に、指定された状態になるまで待機します。 timeOut秒以前でも指定時間以内にstate状態になったら動作が戻る。
        /// </summary>
        public void WaitState(PLAYSTATE state, int timeOut = 500)
        {
            // Polls every 10 ms on the calling thread, without pumping messages, until the state
            // matches or timeOut ms have passed. Each GetState may itself wait up to
            // VIDEO_LOAD_TIMEOUT, so the total can exceed timeOut. The cached state is updated on
            // every round.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

            sw.Start();
            do
            {
                mediaControl.GetState(VIDEO_LOAD_TIMEOUT, out FilterState tmp);
                playState = (PLAYSTATE)tmp;
                if (playState == state)
                    break;
                Thread.Sleep(10);
            }
            while (sw.ElapsedMilliseconds < timeOut);
        }
        #endregion

        /// <summary>
        /// Double clicks reach here from the renderer window through the message drain set in
        /// SetDrawTarget. The custom application messages are consumed without action.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)WM.WM_LBUTTONDBLCLK:
                    if (MouseDoubleClicked != null)
                        MouseDoubleClicked(this, new EventArgs());
                    break;
                case (int)WM.WM_GRAPHNOTIFY:
                    break;
                case (int)WM.WM_MEDIASTOP:
                    break;
                case (int)WM.WM_MEDIACHANGE:
                    break;
                case (int)WM.WM_STATUSCHANGE:
                    break;
                default:
                    base.WndProc(ref m);
                    break;

            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Tears the graph down in order: stop it, detach notifications, hide the window and mute,
        /// drop the interface references, then stop, disconnect, remove and release each filter,
        /// abort the builder and release the graph. Every step checks for null, so with nothing
        /// loaded it runs through without effect.
        /// </summary>
        private void FreeResource()
        {
            if (mediaControl != null)
                mediaControl.Stop();
            mediaControl = null;

            if (mediaEvent != null)
            {
                // Clears the notify window so the graph posts no further messages to this form.
                mediaEvent.SetNotifyWindow(IntPtr.Zero, 0, IntPtr.Zero);
                mediaEvent = null;
            }
            try
            {
                if (videoWindow != null)
                {
                    videoWindow.put_Visible(OABool.False);
                    videoWindow = null;
                }
                if (basicAudio != null)
                {
                    // -10000 is the IBasicAudio minimum in hundredths of a decibel, so the audio
                    // goes silent before the graph is released.
                    basicAudio.put_Volume(-10000);
                    basicAudio = null;
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Write("Freeでエラー", e);
            }
            mediaPosition = null;
            basicVideo = null;
            // For one filter: stop it, disconnect its first input pin, remove it from graph and
            // release the COM object. Errors are logged and the teardown goes on with the next
            // filter. The lambda uses graph, so it must run before graph is released below.
            Action<IBaseFilter, string> removeFilter = (filt_, name_) =>
              {
                  try
                  {
                      if (filt_ != null)
                      {
                          int hr = filt_.Stop();
                          MainForm.Log.Write("Stop {0} : 0x{1:X8}", name_, hr);
                          // With connected true, GetPin returns the first input pin whatever its
                          // link.
                          var pin = DSNP.DshowUtil.GetPin(filt_, PinDirection.Input, true);
                          if (pin != null)
                          {
                              hr = graph.Disconnect(pin);
                              MainForm.Log.Write("Disconnect {0} : 0x{1:X8}", name_, hr);
                              pin = null;
                          }
                          hr = graph.RemoveFilter(filt_);
                          MainForm.Log.Write("RemoveFilter {0} : 0x{1:X8}", name_, hr);
                          Marshal.ReleaseComObject(filt_);
                          filt_ = null;
                      }
                  }
                  catch (Exception e)
                  {
                      MainForm.Log.Write("removeFilterでエラー : {0}", e);
                  }
              };

            // Removal runs from the video renderer back to the source.
            removeFilter(vRender, V_RENDERER);
            removeFilter(vCodec, "LAV Video");
            removeFilter(rotate, "ImageEffect(DsFilterJKC");
            removeFilter(aRender, "Audio Renderer");
            removeFilter(aCodec, "LAV Audio");
            removeFilter(splitter, "LAV Splitter");
            removeFilter(source, "File Source(Async.)");

            if (build != null) { build.Abort(); build = null; }
            if (graph != null)
            {
                if (Marshal.IsComObject(graph)) Marshal.ReleaseComObject(graph);
                graph = null;
            }
            splitterAudioOutPin = null;
            // Forces a full collection right after release so the wrappers of the old graph's COM
            // objects are collected now.
            GC.Collect();
        }

        /// <summary>
        /// Moves the video window between the full-screen panel and the saved windowed control.
        /// Entering resets the zoom to the whole frame; leaving restores the zoom saved by the
        /// FullScreen setter. The target control stays hidden unless the cached state is paused or
        /// playing.
        /// </summary>
        private void SetFullScreen(bool full)
        {
            if (full)
            {
                SetDrawTarget(fullWnd.PanelPlayer);
                multi = 1;
                centerX = centerY = 0.5;
                SetDrawPosition();
            }
            else
            {
                SetDrawTarget(normalScrnControl);
                multi = normalMulti;
                centerX = normalRateX;
                centerY = normalRateY;

                SetDrawPosition();
            }
            var state = PlayState;
            control.Visible = (state == PLAYSTATE.PAUSED || state == PLAYSTATE.PLAYING);

        }

        /// <summary>
        /// パーセントで音量調整
        /// </summary>
        /// <param name="percent"></param>
        private void SetVolumePercentage(double percent)
        {
            // Out-of-range values are ignored. 0 maps to -100 dB, 50 to about -6.02 dB and 100 to
            // 0 dB.
            if (percent < 0.0 || percent > 100.0) return;
            double dB = (percent <= 0.0) ? -100.0 : 20.0 * Math.Log10(percent / 100.0);
            audioVolume = dB;
            SetVolumeDecibel(audioVolume);
        }

        /// <summary>
        /// デシベルで音量調整
        /// </summary>
        /// <param name="db"></param>
        private void SetVolumeDecibel(double db)
        {
            audioVolume = db;
            if (basicAudio != null)
            {
                // IBasicAudio takes hundredths of a decibel, so -6.02 dB is sent as -602. Without
                // an audio renderer only the stored value changes, and it is applied on the next
                // load.
                basicAudio.put_Volume((int)(audioVolume * 100.0));
            }
        }

        /// <summary>
        /// パーセント単位で音量を取得する
        /// </summary>
        /// <returns></returns>
        private double GetVolumePercentage()
        {
            var volume = audioVolume;
            // Inverse of the percent-to-decibel mapping: -6 dB reads back as 100·10^(-0.3), about
            // 50.1, and anything at or below -100 dB reads as 0.
            return volume <= -100.0 ? 0.0 : 100.0 * Math.Pow(10.0, volume / 20.0);
        }
        #endregion
        #region Resize
        private void DshowNetPlayer_Resize(object sender, EventArgs e)
        {
            SetDrawPosition();
        }
        #endregion

        #region Input the specified path, let's play the content.
        /// <summary>
        /// 指定したファイルパスを再生する
        /// </summary>
        /// <param name="path_"></param>
        /// <param name="sec_"></param>
        /// <returns></returns>
        private bool Play(string path_, double sec_ = 0.0)
        {
            // Loads path_ into a new graph and starts it: frees the old graph, builds the
            // preferred filter chain, switches to RenderFile on any failure, reapplies volume and
            // rate, runs, waits for playing, seeks to sec_, then attaches and lays out the video
            // window. Any exception returns false and raises MediaErrorOccured.
            int hr;
            // IndexOf finds the first match, so with a duplicated path CurrentIndex moves to its
            // first occurrence.
            int index = playList.IndexOf(path_);
            if (!string.IsNullOrEmpty(path_) && index >= 0)
            {
                CurrentIndex = index;
                try
                {
                    // Keeps Timer_Tick from raising events or seeking while the graph is half
                    // built; the finally block clears it.
                    btimerStop = true;
                    FreeResource();
                    
                    // グラフを生成するインスタンスを指定する
                    graph = new FilterGraph() as IFilterGraph;

                    // All control interfaces are casts of the one graph object, so FreeResource
                    // only has to null them.
                    mediaControl = graph as IMediaControl;
                    mediaPosition = graph as IMediaPosition;
                    mediaEvent = mediaControl as IMediaEventEx;
                    build = graph as IGraphBuilder;
                    MainForm.Log.Write("グラフ 生成完了");

                    bool useDshow = false;

                    try
                    {
                        // A filter that is not registered leaves its field null; only an exception
                        // from these calls switches straight to RenderFile.
                        DshowUtil.CreateAndAddFilter(graph, dshow_filter_guid, GDCL_SPLITTER, out splitter);
                        DshowUtil.CreateAndAddFilter(graph, dshow_filter_guid, LAV_VIDEO, out vCodec);
                        // Second choice of video decoder when the first name is not registered.
                        if (vCodec == null)
                            DshowUtil.CreateAndAddFilter(graph, dshow_filter_guid, MDTV_VIDEO, out vCodec);
                        DshowUtil.CreateAndAddFilter(graph, dshow_filter_guid, ROTATE_JVC, out rotate);
                    }
                    catch (Exception e)
                    {
                        MainForm.Log.Write("フィルタの生成に失敗" + e);
                        useDshow = true;
                    }

                    // The hand-built chain needs both the splitter and a video decoder; otherwise
                    // the builder renders the file on its own.
                    if (splitter != null && vCodec != null)
                    {
                        MainForm.Log.Write("LAV Splitter/Video/Audioの登録を確認");

                        // 対象を読み込んでソースを作成する
                        if ((hr = DshowUtil.CreateAndAddFilter(graph, dshow_filter_guid, SOURCE, out source)) != S_OK)
                            useDshow = true;

                        ((IFileSourceFilter)source).Load(path_, null);

                        // source -> splitter
                        MainForm.Log.Write("source -> splitter 接続");
                        // A non-zero HRESULT from any link marks the RenderFile route, but
                        // construction carries on; that route then replaces the interfaces.
                        if ((hr = DSNP.DshowUtil.ConnectFilter(build, source, splitter)) != S_OK)
                            useDshow = true;
                        // splitter -> vCodec
                        MainForm.Log.Write("splitter -> vCodec 接続");
                        if ((hr = DSNP.DshowUtil.ConnectFilter(build, splitter, vCodec)) != S_OK)
                            useDshow = true;

                        DSNP.DshowUtil.CreateAndAddFilter(graph, dshow_filter_guid, ROTATE_JVC, out rotate);

                        // The ones digit of vrender chooses the renderer for normal playback, the
                        // tens digit the renderer for mirrored playback when the flip filter
                        // exists. For 21, normal playback uses case 1 and mirrored playback case
                        // 2. Any value outside 1 to 4 gives the case 0 renderer.
                        switch (!Reversed || rotate == null ? vrender % 10 : vrender / 10)
                        {
                            case 1:
                                MainForm.Log.Write("Vrender (直接指定)");
                                // Case 1 looks the renderer up by friendly name and can yield
                                // null.
                                vRender = DshowUtil.CreateFilter(dshow_filter_guid, V_RENDERER);
                                break;
                            case 2:
                                MainForm.Log.Write("Vrender default");
                                vRender = new VideoRendererDefault() as IBaseFilter;
                                break;
                            case 3:
                                MainForm.Log.Write("Vrender Legacy");
                                vRender = new VideoRenderer() as IBaseFilter;
                                break;
                            case 4:
                                MainForm.Log.Write("Vrender VMR7");
                                vRender = new VideoMixingRenderer() as IBaseFilter;
                                break;
                            case 0:
                            default:
                                MainForm.Log.Write("Vrender VMR9");
                                vRender = new VideoMixingRenderer9() as IBaseFilter;
                                break;
                        }
                        if (vRender != null)
                        {
                            hr = graph.AddFilter(vRender, null);
                            MainForm.Log.Write("Play :  [{0}] グラフ登録 : {0:X8}", V_RENDERER, hr);
                            MainForm.Log.Write("Play :  ビデオレンダラ 生成完了");
                        }
                        else MainForm.Log.Write("ビデオレンダラ生成失敗");

                        // When mirrored, the decoded video passes through the flip filter before
                        // reaching the renderer.
                        if (Reversed && rotate != null)
                        {
                            MainForm.Log.Write("vCodec -> rotate 接続");
                            if ((hr = DSNP.DshowUtil.ConnectFilter(build, vCodec, rotate)) != S_OK)
                                useDshow = true;
                            MainForm.Log.Write("rotate -> vRender 接続");
                            if ((hr = DSNP.DshowUtil.ConnectFilter(build, rotate, vRender)) != S_OK)
                                useDshow = true;
                        }
                        else
                        {
                            //vCodec -> vRender
                            MainForm.Log.Write("vCodec -> vRender 接続");
                            if ((hr = DSNP.DshowUtil.ConnectFilter(build, vCodec, vRender)) != S_OK)
                                useDshow = true;
                        }

                        // The renderer supplies the window and video interfaces used for layout,
                        // frame stepping and capture.
                        videoWindow = (IVideoWindow)vRender;
                        basicVideo = (IBasicVideo)vRender;

                        // Audio is wired only when the splitter has a free output pin whose media
                        // type is audio.
                        splitterAudioOutPin = DshowUtil.GetVideoAudioPin(splitter, MediaType.Audio, PinDirection.Output);
                        if (splitterAudioOutPin != null)
                        {
                            try
                            {
                                // The DirectSound renderer is tried first, and the waveOut
                                // renderer when creating it throws.
                                aRender = new DSoundRender() as IBaseFilter;
                                hr = graph.AddFilter(aRender, A_RENDERER);
                                MainForm.Log.Write("Play :  [{0}] グラフ登録 : {0:X8}", A_RENDERER, hr);
                                MainForm.Log.Write("Play :  主オーディオレンダラ 生成完了");
                            }
                            catch (Exception e)
                            {
                                MainForm.Log.Write("Play :  主オーディオレンダラ 生成失敗 : ", e);
                                try
                                {
                                    aRender = new AudioRender() as IBaseFilter;

                                    hr = graph.AddFilter(aRender, A_SUB_RENDERER);
                                    MainForm.Log.Write("Play :  [{0}] グラフ登録 : {0:X8}", A_SUB_RENDERER, hr);
                                    MainForm.Log.Write("Play :  副オーディオレンダラ 生成完了");
                                }
                                catch (Exception e2)
                                {
                                    aRender = null;
                                    MainForm.Log.Write("Play :  副オーディオレンダラ 生成失敗 : ", e2);
                                }
                            }
                            if (aRender != null)
                            {
                                MainForm.Log.Write("splitter -> aRender 接続");
                                // ConnectFilter takes the splitter's first still-free output pin,
                                // and Connect may insert a decoder; this result does not switch to
                                // RenderFile.
                                hr = DSNP.DshowUtil.ConnectFilter(build, splitter, aRender);
                                basicAudio = (IBasicAudio)aRender;
                            }
                            else
                            {
                                MainForm.Log.Write("オーディオレンダラーが取得できないため音声の接続をスキップ");
                                basicAudio = null;
                            }
                        }
                        else
                        {
                            MainForm.Log.Write("音声なしのため splitter -> aCodec 接続をスキップ");
                            basicAudio = null;
                        }
                        MainForm.Log.Write("接続完了");
                    }
                    else
                    {
                        MainForm.Log.Write("Splitter/Video/Audioが見つからないため、DirectShowの規定の動作に任せる");
                        useDshow = true;
                    }
                    // The filter references are dropped and the builder renders the file itself;
                    // the graph object then serves as window, video and audio interface.
                    if (useDshow)
                    {
                        splitter = vCodec = aCodec = vRender = aRender = source = rotate = null;
                        hr = build.RenderFile(path_, path_);
                        Marshal.ThrowExceptionForHR(hr);
                        MainForm.Log.Write("RenderFileで再生");
                        videoWindow = (IVideoWindow)build;
                        basicVideo = (IBasicVideo)build;
                        basicAudio = (IBasicAudio)build;
                    }
                    if (videoWindow != null)
                    {
                        // Keeps the renderer window hidden and minimized until it is attached to
                        // control further down.
                        videoWindow.put_Visible(OABool.False);
                        videoWindow.put_WindowState(DirectShowLib.WindowState.ForceMinimize);
                        videoWindow.put_WindowState(DirectShowLib.WindowState.ShowMinNoActive);
                    }
                    // Graph events are posted as WM_GRAPHNOTIFY, which WndProc consumes.
                    mediaEvent.SetNotifyWindow(this.Handle, (int)WM.WM_GRAPHNOTIFY, IntPtr.Zero);
                    MainForm.Log.Write("SetNotifyWindow 完了");
                    SetVolumeDecibel(audioVolume);
                    // Reapplies the stored rate through the setter; at 4 or more this also sets
                    // the emulation base to the current position.
                    Rate = speed;
                    MainForm.Log.Write("音量/再生速度 設定");
                    // The host stays hidden from before Run until the layout is done.
                    control.Visible = false;
                    MainForm.Log.Write("レンダリング開始");
                    mediaControl.Run();         // 再生開始
                    MainForm.Log.Write("MediaChanged発行");
                    // A successful load raises MediaChanged here and again after the try block.
                    if (MediaChanged != null) MediaChanged(this, new EventArgs());
                    MainForm.Log.Write("GC実行");
                    GC.Collect();
                    MainForm.Log.Write("再生状態待ち");
                    // 再生状態になるまで待機
                    WaitState(PLAYSTATE.PLAYING, VIDEO_LOAD_TIMEOUT);
                    MainForm.Log.Write("再生状態開始");
                    // The start offset is written straight to the graph, without the PlayPosition
                    // clamp.
                    if (sec_ > 0.0)
                    {
                        MainForm.Log.Write("再生開始位置を {0}sec に移動", sec_);
                        mediaPosition.put_CurrentPosition(sec_);
                    }
                    // 位置の調整
                    SetDrawTarget(control);
                    MainForm.Log.Write("SetDrawTarget完了");
                    // Layout needs the state refreshed by WaitState to be paused or playing;
                    // otherwise VideoSize is empty and this returns early.
                    SetDrawPosition();
                    MainForm.Log.Write("SetDrawPosition 完了");
                    sw.Start();
                    // The fast-forward base starts at the requested offset.
                    dLastTime = sec_;
                    // 再生できたら再表示
                    control.Visible = true;
                    MainForm.Log.Write("再生シーケンス 完了" + Environment.NewLine);
                }
                catch (Exception e)
                {
                    MainForm.Log.Write($"レンダリングエラー: {e}" + Environment.NewLine);
                    if (MediaErrorOccured != null) MediaErrorOccured(this, new EventArgs());
                    // The partial graph is torn down and listeners are told the media changed,
                    // leaving nothing loaded.
                    FreeResource();
                    if (MediaChanged != null) MediaChanged(this, new EventArgs());
                    return false;
                }
                finally
                {
                    btimerStop = false;
                }

                if (MediaChanged != null) MediaChanged(this, new EventArgs());
                return true;
            }
            else
            {
                // Empty path or one not in the list: stops and releases any current graph, reports
                // a media change and returns false.
                if (graph != null)
                    Stop();
                FreeResource();
                if (MediaChanged != null) MediaChanged(this, new EventArgs());
                return false;
            }
        }
        #endregion

        #region Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DshowNetPlayer
            // 
            this.ClientSize = new System.Drawing.Size(284, 236);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DshowNetPlayer";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// 再生中のコンテンツの、現在の再生位置においての静止画映像を取得する（ThumnailCreater版）
        /// </summary>
        /// <returns></returns>
        private Image GetPictureThumCreate(string exePath_, bool reversed_,
            string filePath_, double position_, int width_, int height_)
        {
            // Runs the external program with the absolute video path, a temporary BMP path, the
            // position in seconds and a width and height, waits for it to exit, loads the BMP,
            // mirrors it when asked and deletes the file. Null when the program or the path is
            // missing or the image cannot be read.
            if (!File.Exists(exePath_) || string.IsNullOrEmpty(filePath_)) return null;
            string absFilePath = Path.GetFullPath(filePath_);
            // Temporary file in the user's temp folder, named from the current time.
            string outputPath = Path.Combine(Path.GetTempPath(), "temp_" + DateTime.Now.ToString("HHMMssff") + ".BMP");

            Image ret;
            using (Process proc = new Process())
            {
                proc.StartInfo.FileName = exePath_;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.UseShellExecute = false;
                // Paths are quoted so spaces survive; the position is formatted with the current
                // culture.
                proc.StartInfo.Arguments = string.Format("\"{0}\" \"{1}\" {2} {3} {4}",
                    absFilePath, outputPath, position_, width_, height_);
                MainForm.Log.Write("argument: {0}", proc.StartInfo.Arguments);
                proc.Start();
                // Blocks the calling thread until the program exits, with no time limit.
                proc.WaitForExit();
            }
            try
            {
                using (var fs = File.OpenRead(outputPath))
                {
                    ret = Image.FromStream(fs);
                    if (reversed_)
                        ret.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Write("GetPictureImgDump: {0}", ex);
                ret = null;
            }
            finally
            {
                try
                {
                    File.Delete(outputPath);
                }
                catch (Exception e)
                {
                    MainForm.Log.Write("GetPictureImgDump: {0}", e);
                }
            }

            return ret;
        }

        /// <summary>
        /// 再生中のコンテンツの、現在の再生位置においての静止画映像を取得する（DshowNet版）
        /// </summary>
        /// <returns></returns>
        private Image GetPictureDshowNet(IBasicVideo basicVideo_)
        {
            try
            {
                // Calls GetCurrentImage twice, first to learn the buffer size and then to fill it
                // with a packed bitmap (info header followed by pixels). The buffer is copied to
                // managed memory and prefixed with a 14-byte BMP file header so Image.FromStream
                // can decode it.
                int bufferSize = 0;
                IntPtr pBuffer = IntPtr.Zero;
                basicVideo_.GetCurrentImage(ref bufferSize, IntPtr.Zero); // バッファサイズを取得する。

                pBuffer = Marshal.AllocCoTaskMem(bufferSize);	        // バッファを確保する
                basicVideo_.GetCurrentImage(ref bufferSize, pBuffer);     // バッファに今の画像のビットマップを書き込む

                byte[] dibBytes = new byte[bufferSize];
                Marshal.Copy(pBuffer, dibBytes, 0, bufferSize);
                Marshal.FreeCoTaskMem(pBuffer);

                byte[] header = new byte[14];
                // File signature bytes 'B' and 'M'.
                header[0] = 66; //B 
                header[1] = 77; //M 
                // Bytes 2 to 5 hold the total file size: the header plus the copied buffer.
                Array.Copy(BitConverter.GetBytes(header.Length + dibBytes.Length), 0, header, 2, 4);
                // Bytes 10 to 13 hold the pixel data offset: 54 is the 14-byte file header plus a
                // 40-byte info header.
                Array.Copy(BitConverter.GetBytes(54), 0, header, 10, 4);

                using (var myMemStream = new MemoryStream())
                {
                    myMemStream.Write(header, 0, header.Length);
                    myMemStream.Write(dibBytes, 0, dibBytes.Length);
                    myMemStream.Seek(0, SeekOrigin.Begin);
                    return Image.FromStream(myMemStream);
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Write("GetPictureDshowNet : {0}", ex);
                return null;
            }
        }

        /// <summary>
        /// フルウィンドウ
        /// </summary>
        class FullWindow : Form, IMessageFilter
        {
            private enum WM
            {
                WM_KEYDOWN = 0x0100,
                WM_KEYUP = 0x0101,
                WM_LBUTTONDOWN = 0x0201,
                WM_LBUTTONUP = 0x0202,
                WM_LBUTTONDBLCLK = 0x0203,
                WM_RBUTTONDOWN = 0x0204,
                WM_RBUTTONUP = 0x0205,
                WM_RBUTTONDBLCLK = 0x0206,
                WM_MBUTTONDOWN = 0x0207,
                WM_MBUTTONUP = 0x0208,
                WM_MBUTTONDBLCLK = 0x0209,
                WM_MOUSEWHEEL = 0x020A,
                WM_MOUSEHWHEEL = 0x020E,
                WM_PARENTNOTIFY = 0x210
            }
            /// <summary>
            /// Player whose video window is moved into panel while this form is shown.
            /// </summary>
            DSNP parent;

            private Panel panel = new Panel();
            /// <summary>
            /// Borderless black form covering one monitor. It registers itself as an
            /// application-wide message filter, so input anywhere in the application can close it.
            /// </summary>
            public FullWindow(DSNP parent)
            {
                BackColor = System.Drawing.Color.Black;
                FormBorderStyle = FormBorderStyle.None;
                StartPosition = FormStartPosition.Manual;
                ShowInTaskbar = false;
                ShowIcon = false;
                this.parent = parent;
                this.Controls.Add(panel);
                panel.Dock = System.Windows.Forms.DockStyle.Fill;
                this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(FullWindow_FormClosing);
                this.SizeChanged += new EventHandler(FullWindow_Resized);

                this.Click += new EventHandler(FullWindow_Click);
                this.Shown += new EventHandler(FullWindow_Shown);
                Application.AddMessageFilter(this);
            }

            public Panel PanelPlayer { get => panel; set => panel = value; }

            /// <summary>
            /// While visible, any key press or left button press in the application closes this
            /// form and the message is consumed; while hidden, every message passes through.
            /// </summary>
            public bool PreFilterMessage(ref Message m)
            {
                if (!Visible)
                    return false;
                switch (m.Msg)
                {
                    case (int)WM.WM_KEYDOWN:
                    case (int)WM.WM_LBUTTONDOWN:
                        Close();
                        return true;
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Every show or hide resizes the form to the bounds of the monitor that contains the
            /// player.
            /// </summary>
            protected override void OnVisibleChanged(EventArgs e)
            {
                base.OnVisibleChanged(e);
                Rectangle rec = System.Windows.Forms.Screen.FromControl(parent).Bounds;
                Location = rec.Location;
                Size = rec.Size;
            }

            /// <summary>
            /// Runs once the modal form is on screen and moves the video into its panel.
            /// </summary>
            private void FullWindow_Shown(object sender, EventArgs e)
            {
                parent.SetFullScreen(true);
            }

            /// <summary>
            /// Restores windowed mode. Hiding first makes PreFilterMessage stop intercepting input.
            /// </summary>
            private void FullWindow_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
            {
                Visible = false;
                parent.FullScreen = false;
                parent.SetFullScreen(false);
            }

            private void FullWindow_Resized(object sender, EventArgs e)
            {
                parent.SetDrawPosition();
            }

            private void FullWindow_Click(object sender, EventArgs e)
            {
                Close();
            }
        }
    }
    #endregion

    /// <summary>
    /// High-resolution stopwatch over the Windows performance counter; Start has to be called
    /// before ElapsedSec gives a meaningful interval.
    /// </summary>
    public class TimeCounter
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool QueryPerformanceCounter(ref long lpPerformanceCount);
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(ref long lpFrequency);

        private long startCounter;

        /// <summary>
        /// Start
        /// </summary>
        public void Start()
        {
            // Stores the raw counter value as the start of the interval.
            QueryPerformanceCounter(ref startCounter);
        }

        /// <summary>
        /// ElapsedSec
        /// </summary>
        /// <returns></returns>
        public double ElapsedSec()
        {
            long endCounter = 0;
            QueryPerformanceCounter(ref endCounter);
            long Freq = 0;
            QueryPerformanceFrequency(ref Freq);
            // Counter ticks divided by ticks per second: a gap of 5,000,000 ticks at 10,000,000
            // per second is 0.5 s.
            return (double)(endCounter - startCounter) / Freq;
        }
    }

    /// <summary>
    /// Plays each item through the Quartz type library's graph manager, which builds the whole
    /// chain with RenderFile. Unlike DSNP, its PlayState queries the graph on every read, its rate
    /// is applied directly with retries, and it neither captures stills nor adds a flip filter.
    /// </summary>
    public class QTLP : Form //QuartzTypeLibPlayer
    {
        #region Const
        private const int LPARAM_LIST_LAST = 0;
        private const int LPARAM_FILE_LAST = 1;
        private const int LPARAM_USER_STOP = 2;
        private const int EC_COMPLETE = 0x01;
        private const int EC_USERABORT = 0x02;
        private const int WS_CHILD = 0x40000000;
        private const int VIDEO_LOAD_TIMEOUT = 5000;
        private const int TIMER_INTERVAL = 50;
        /// <summary>
        /// Timer_Tick re-runs the layout on every fifth call.
        /// </summary>
        private const int VIDEO_POSITION_RESET_COUNT = 5;
        private const double SEEK_MARGIN = 0.05; // 0.05秒
        #endregion
        private int videoPositionCount;
        /// <summary>
        /// Graph manager for the current item; every interface field below is a cast of it.
        /// </summary>
        private QuartzTypeLib.FilgraphManager filterGraphManager = null;
        private QuartzTypeLib.IBasicVideo basicVideo = null;
        private QuartzTypeLib.IBasicAudio basicAudio = null;
        private QuartzTypeLib.IMediaPosition mediaPosition = null;
        private QuartzTypeLib.IMediaEventEx mediaEvent = null;
        private QuartzTypeLib.IMediaControl mediaControl = null;
        private QuartzTypeLib.IVideoWindow videoWindow = null;
        private FullWindow fullWnd;
        private List<string> playList;

        private int previousIndex = -1;
        private int currentIndex;
        private Control control;
        private Control normalScrnControl;
        private double normalRateX;
        private double normalRateY;
        private int normalMulti;
        private Point location;
        private Size size;
        private double speed;
        private double audioVolume;
        private bool fullScreen;
        private bool reversed;

        private PLAYSTATE previousState = PLAYSTATE.UNLOAD;
        private double centerRateX = 0.5;
        private double centerRateY = 0.5;
        private int multi = 1;
        public enum WindowStyle
        {
            WS_HSCROLL = 0x00100000,
            WS_VSCROLL = 0x00200000,
            WS_DLGFRAME = 0x00400000,
            WS_BORDER = 0x00800000,
            WS_CAPTION = WindowStyle.WS_BORDER | WindowStyle.WS_DLGFRAME,
            WS_CHILD = 0x40000000,
        }

        public enum WM : uint
        {
            WM_LBUTTONDOWN = 513U,
            WM_LBUTTONUP = 514U,
            WM_LBUTTONDBLCLK = 515U,
            WM_APP = 32768U,
            WM_GRAPHNOTIFY = 32769U,
            WM_MEDIASTOP = 32770U,
            WM_MEDIACHANGE = 32771U,
            WM_STATUSCHANGE = 32772U
        }

        #region インポート
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        static extern int SendMessage(int hwnd, int msg, int wParam, int lParam);
        #endregion
        public enum PLAYSTATE
        {
            STOPPED,
            PAUSED,
            PLAYING,
            UNLOAD
        }

        #region QuartzPlayer - 初期化

        /// <summary>
        /// 初期化
        /// </summary>
        public QTLP(Control control)
        {
            // Starts hidden; the video window is later owned by control, while its input messages
            // are drained to this form.
            FormBorderStyle = FormBorderStyle.None;
            TopLevel = false;
            BringToFront();
            BackColor = System.Drawing.Color.Black;
            control.Controls.Add(this);
            Visible = false;
            Dock = DockStyle.None;
            Anchor = AnchorStyles.None;

            playList = new List<string>();
            fullWnd = new FullWindow(this);
            this.control = control;
            location = new Point(0, 0);
            size = this.control.Size;
            speed = 1.0;
            audioVolume = -6;
        }

        ~QTLP()
        {
            playList.Clear();
        }
        #endregion

        #region Variables & Const


        /// <summary>
        /// メディアが開かれたときに発生します
        /// </summary>
        public event EventHandler MediaChanged = null;

        /// <summary>
        /// プレーヤの状態が変わったとき発生します 
        /// </summary>
        public event EventHandler StatusChanged = null;
        /// <summary>
        /// 再生エラー発生時に発生します 
        /// </summary>
        public event EventHandler MediaErrorOccured = null;
        /// <summary>
        /// プレーヤをマウスでダブルクリック発生時に発生します 
        /// </summary>
        public event EventHandler MouseDoubleClicked = null;

        #endregion

        #region QuartzPlayer - プロパティ

        /// <summary>
        /// 動画の総再生時間。秒で返ります
        /// </summary>
        public double MediaLength
        {
            get
            {
                // Live duration from the graph, available in any state once something is loaded.
                if (mediaPosition != null)
                    return mediaPosition.Duration;
                return 0.0;
            }
        }

        /// <summary>
        /// 動画の再生位置。秒で返ります。
        /// </summary>
        public double PlayPosition
        {
            get
            {
                if (mediaPosition != null)
                    return mediaPosition.CurrentPosition;
                return 0.0;
            }
            set
            {
                Seek(value);
            }
        }

        /// <summary>
        /// 再生レート（速度）を指定します
        /// </summary>
        public double Rate
        {
            get { return speed; }
            set
            {
                SetRate(value);
            }
        }

        /// <summary>
        /// 再生音量(0 - 100)を指定します
        /// </summary>
        public double Volume
        {
            get { return GetVolumePercentage(); }
            set
            {
                SetVolumePercentage(value);
            }
        }

        /// <summary>
        /// 再生リスト #を返します  
        /// </summary>
        public List<string> PlayList { get { return playList; } set { playList = value; } }

        /// <summary>
        /// いま指定されているコンテンツの、 Playリスト内でのインデックスを返します。 
        /// </summary>
        public int CurrentIndex { get { return currentIndex; } set { currentIndex = value; } }

        /// <summary>
        /// 再生リストのアイテム数を返します 
        /// </summary>
        public int Count { get { return playList.Count; } }

        /// <summary>
        /// 拡大表示の中心座標 X座標(0 - 1) を指定します
        /// </summary>
        public double CenterRateX { get { return centerRateX; } set { centerRateX = value; } }

        /// <summary>
        /// 拡大表示の中心座標 Y座標(0 - 1) を指定します
        /// </summary>
        public double CenterRateY { get { return centerRateY; } set { centerRateY = value; } }

        /// <summary>
        /// 拡大倍率を指定します
        /// </summary>
        public int Multi { get { return multi; } set { multi = value; } }

        /// <summary>
        /// 現在開いているメディアのファイル名を返します。 
        /// (コンテンツが開かれていない場合は string.Empty）
        /// </summary>
        public string FilePath
        {
            get
            {
                // Only an empty list is checked; CurrentIndex indexes the list directly.
                if (playList.Count == 0)
                    return string.Empty;
                return playList[CurrentIndex];
            }
        }

        /// <summary>
        /// 現在のプレーヤの状態を返します。
        /// </summary>
        public PLAYSTATE PlayState
        {
            get
            {
                if (filterGraphManager == null)
                    return PLAYSTATE.UNLOAD;
                // Asks the graph on every read, waiting up to VIDEO_LOAD_TIMEOUT (5000 ms) while a
                // transition is in progress; UNLOAD when no graph exists.
                filterGraphManager.GetState(VIDEO_LOAD_TIMEOUT, out int theState);
                return (PLAYSTATE)theState;
            }
        }

        // オブジェクトへのアクセスが必要な場合に使用
        public QuartzTypeLib.IMediaEventEx MediaEvent { get { return mediaEvent; } }

        /// <summary>
        /// フルスクリーン表示状態を指定します
        /// </summary>
        public bool FullScreen
        {
            get { return fullScreen; }
            set
            {
                // Saves the windowed owner and zoom and blocks in ShowDialog; the full-screen
                // form's handlers perform the switch and its undo.
                fullScreen = value;
                if (fullScreen)
                {
                    normalScrnControl = this.control;
                    normalMulti = multi;
                    normalRateX = centerRateX;
                    normalRateY = centerRateY;
                    if (fullWnd == null || fullWnd.IsDisposed)
                        fullWnd = new FullWindow(this);
                    fullWnd.ShowDialog();
                }
                else
                {
                    fullWnd.Visible = false;
                }
            }
        }

        /// <summary>
        /// 動画を反転表示するかどうかを指定します。 
        /// true = 反転	false = 通常
        /// </summary>
        public bool Reversed
        {
            get { return reversed; }
            set
            {
                reversed = value;
            }
        }

        #endregion

        #region QuartzPlayer - フルスクリーン表示

        /// <summary>
        /// フルスクリーン表示状態を切り替える
        /// </summary>
        /// <param name="full"></param>
        public void SetFullscreen(bool full)
        {
            // Same swap as in the DirectShowLib player: full screen shows the whole frame and
            // windowed mode restores the saved zoom. The host is shown only when paused or
            // playing, and each PlayState read here is a live query.
            if (full)
            {
                SetDrawTarget(fullWnd.PanelPlayer);
                multi = 1;
                centerRateX = centerRateY = 0.5;
                SetDrawPosition();
            }
            else
            {
                SetDrawTarget(normalScrnControl);
                multi = normalMulti;
                centerRateX = normalRateX;
                centerRateY = normalRateY;
                SetDrawPosition();
            }
            control.Visible = (PlayState == PLAYSTATE.PAUSED || PlayState == PLAYSTATE.PLAYING);
        }

        #endregion

        #region QuartzPlayer - 描画ウィンドウ関連
        /// <summary>
        /// 描画のターゲットを指定する
        /// </summary>
        /// <param name="ctrl"></param>
        public void SetDrawTarget(Control ctrl)
        {
            // ウィンドウの親を表示対象に設定する
            try
            {
                // Sets the owner and child style from handle values and drains input to this form;
                // a failure, such as a null videoWindow, is logged.
                control = ctrl;
                videoWindow.Owner = (int)ctrl.Handle;
                videoWindow.WindowStyle = WS_CHILD;
                videoWindow.MessageDrain = (int)this.Handle;
                videoWindow.SetWindowForeground((int)OABool.False);
            }
            catch (Exception e)
            {
                Console.WriteLine("描画ターゲットを指定できない : {0}", e);
            }
        }

        /// <summary>
        /// 描画先の表示位置を調整する
        /// </summary>
        public void SetDrawPosition()
        {
            // Same crop-and-fit arithmetic as the DirectShowLib player, without mirroring the
            // centre. The video size is read from the graph on every call, and nothing is applied
            // when basicVideo is null.
            Size size = VideoSize();
            // 切り抜く部分の設定
            int rw = size.Width / multi;
            int rh = size.Height / multi;
            int posX = (int)(size.Width * centerRateX);
            int posY = (int)(size.Height * centerRateY);
            int x = Math.Max(posX - rw / 2, 0);
            int y = Math.Max(posY - rh / 2, 0);

            // 画面全体での表示サイズの調整
            try
            {
                if (basicVideo == null) return;
                basicVideo.SetSourcePosition(x, y, rw, rh);

                if (!fullScreen)
                {
                    // 表示においての差分
                    //見た目上サイズ計測
                    double fitXratio = control.Width / (double)size.Width;
                    double fitYratio = control.Height / (double)size.Height;
                    int trueSizeWidth = (int)(Math.Min(fitXratio, fitYratio) * size.Width);
                    int trueSizeHeight = (int)(Math.Min(fitXratio, fitYratio) * size.Height);
                    Location = new Point((control.Width - trueSizeWidth) / 2, (control.Height - trueSizeHeight) / 2);
                    Size = new Size(trueSizeWidth, trueSizeHeight);
                    basicVideo.SetDestinationPosition(0, 0, Size.Width, Size.Height);
                    videoWindow.SetWindowPosition(Location.X, Location.Y, Size.Width, Size.Height);
                }
                else
                {
                    var fullScreenSize = Screen.GetBounds(fullWnd.Location).Size;
                    double fitXratio = fullScreenSize.Width / (double)size.Width;
                    double fitYratio = fullScreenSize.Height / (double)size.Height;
                    int trueSizeWidth = (int)(Math.Min(fitXratio, fitYratio) * size.Width);
                    int trueSizeHeight = (int)(Math.Min(fitXratio, fitYratio) * size.Height);
                    basicVideo.SetDestinationPosition((fullScreenSize.Width - trueSizeWidth) / 2, (fullScreenSize.Height - trueSizeHeight) / 2,
                        trueSizeWidth, trueSizeHeight);
                    videoWindow.SetWindowPosition(0, 0, fullScreenSize.Width, fullScreenSize.Height);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("SetDrawPositionでエラー: {0}", e);
            }
        }
        #endregion

        /// <summary>
        /// 再生速度を変更する
        /// </summary>
        public void SetRate()
        {
            // Applies speed and halves it after each rejection until the graph accepts it or it is
            // at or below 1. A requested 16 that the graph takes only at 4 is tried as 16, 8 and
            // 4, leaving speed and Rate at 4. A failing 3 goes 3, 1.5, 0.75 and stops with 0.75
            // stored but not applied.
            if (mediaPosition != null)
            {
                while (true)
                {
                    try
                    {
                        mediaPosition.Rate = speed;
                        break;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        if (speed <= 1.0) break;
                        speed /= 2.0;
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// 再生速度を変更する
        /// </summary>
        /// <param name="rate"></param>
        public void SetRate(double rate)
        {
            speed = rate;
            SetRate();
        }

        /// <summary>
        /// パーセントで音量調整
        /// </summary>
        /// <param name="percent"></param>
        public void SetVolumePercentage(double percent)
        {
            // Same percent-to-decibel mapping as the other player; 25 gives 20·log10(0.25), about
            // -12.04 dB.
            if (percent < 0 || percent > 100) return;
            double dB = (percent <= 0.0) ? -100.0 : 20.0 * Math.Log10(percent / 100.0);
            audioVolume = dB;
            SetVolumeDecibel(audioVolume);
        }

        /// <summary>
        /// パーセント単位で音量を取得する
        /// </summary>
        /// <returns></returns>
        public double GetVolumePercentage()
        {
            var volume = audioVolume;
            // Inverse mapping: -12.04 dB reads back as 25.
            return (volume <= -100.0) ? 0.0 : 100.0 * Math.Pow(10.0, volume / 20.0);
        }

        /// <summary>
        /// 動画のサイズを取得する
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Size VideoSize()
        {
            // Casts the manager to IBasicVideo on every call; any failure yields 0×0.
            if (filterGraphManager != null)
            {
                try
                {
                    int w, h;
                    QuartzTypeLib.IBasicVideo video = (QuartzTypeLib.IBasicVideo)filterGraphManager;
                    video.GetVideoSize(out w, out h);   // 取り込んでいる映像の width と height を取得する
                    return new System.Drawing.Size(w, h);
                }
                catch { return new System.Drawing.Size(0, 0); }
            }
            else
                return new System.Drawing.Size(0, 0);
        }


        /// <summary>
        /// 再生位置を指定する
        /// </summary>
        /// <param name="sec"></param>
        public void Seek(double sec)
        {
            // Caps at the duration minus 0.05 and floors at 0; a duration at or below 0.05 forces
            // 0. With a 60 s item, 70 becomes 59.95 and -1 becomes 0.
            if (mediaPosition == null) return;
            double clamped = 0.0;
            if (mediaPosition.Duration > SEEK_MARGIN)
                clamped = Math.Min(sec, mediaPosition.Duration - SEEK_MARGIN);
            if (clamped < 0)
                clamped = 0.0;
            mediaPosition.CurrentPosition = clamped;
        }

        /// <summary>
        /// 再生を開始する
        /// </summary>
        public bool Play()
        {
            // Without a graph it loads the first item by path; otherwise the same state switch as
            // the DirectShowLib player applies.
            if (filterGraphManager == null)
            {
                if (playList.Count > 0)
                {
                    CurrentIndex = 0;
                    return Play(playList[currentIndex], 0.0);
                }
                else
                {
                    return false;
                }
            }
            switch (PlayState)
            {
                case PLAYSTATE.STOPPED:
                    return Play(currentIndex, 0);
                case PLAYSTATE.PAUSED:
                    return Pause();
                default:
                    return true;
            }
        }

        /// <summary>
        /// 再生を一時停止する
        /// </summary>
        public bool Pause()
        {
            // Toggles like the DirectShowLib player, then waits up to 2 s for the graph to reach
            // the new state.
            if (filterGraphManager == null)
                return false;

            switch (PlayState)
            {
                case PLAYSTATE.PAUSED:
                    filterGraphManager.Run();
                    WaitState(PLAYSTATE.PLAYING, 2000);
                    break;

                case PLAYSTATE.PLAYING:
                    filterGraphManager.Pause();
                    WaitState(PLAYSTATE.PAUSED, 2000);
                    break;
            }
            return true;
        }

        /// <summary>
        /// リスト中の指定された曲の再生を開始、または任意の開始位置から再生することができます。
        /// </summary>
        /// <param name="index">再生リストのインデックス</param>
        /// <param name="pos">開始位置（秒で指定。指定しない場合は0）</param>
        /// <returns>再生に成功したらtrue・失敗したらfalse</returns>
        public bool Play(int index, double pos = 0.0)
        {
            // Requires index below Count and returns the private Play result, so a failed load
            // returns false here.
            if (playList.Count > index)
            {
                if (Play(playList[index], pos))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 再生を停止し、再生位置を先頭に戻す。
        /// 再度Playを呼び出すと先頭から再生される 
        /// </summary>
        /// <param name="index_"></param>
        public bool Stop(int index_ = -1)
        {
            // Besides stopping and rewinding, it drops the video window reference, then waits up
            // to 500 ms for the stopped state.
            if (Count > index_ && index_ >= 0)
                CurrentIndex = index_;
            if (filterGraphManager == null || mediaPosition == null) return false;

            filterGraphManager.Stop();
            mediaPosition.CurrentPosition = 0.0;

            if (videoWindow != null)
                videoWindow.Visible = (int)OABool.False;
            videoWindow = null;
            basicVideo = null;

            // Sent to this window and consumed by WndProc.
            SendMessage((int)this.Handle, (int)WM.WM_MEDIASTOP, 9999, LPARAM_USER_STOP);

            WaitState(PLAYSTATE.STOPPED);
            return true;
        }

        /// <summary>
        /// 1コマ送る（カクカクした再生になります）
        /// </summary>
        /// <returns></returns>
        public bool Fwd()
        {
            // Needs mediaPosition and basicVideo, which Stop drops; pauses when playing and steps
            // by AvgTimePerFrame through Seek's clamp.
            if (mediaPosition == null || basicVideo == null) return false;
            if (PlayState == PLAYSTATE.PLAYING)
                Pause();
            double pos = mediaPosition.CurrentPosition;
            Seek(pos + basicVideo.AvgTimePerFrame);
            return true;
        }

        /// <summary>
        /// 1コマ戻す（カクカクした再生になります）
        /// </summary>
        /// <returns>戻すことができたらTrue、できかったらFalse</returns>
        public bool Bwd()
        {
            if (mediaPosition == null || basicVideo == null) return false;
            if (PlayState == PLAYSTATE.PLAYING)
                Pause();
            double pos = mediaPosition.CurrentPosition;
            Seek(pos - basicVideo.AvgTimePerFrame);
            return true;
        }

        /// <summary>
        /// プレイリストの次のアイテムを再生する
        /// </summary>
        /// <returns></returns>
        public bool Next()
        {
            // Needs a loaded graph; at the last item it returns true without changing anything.
            if (mediaPosition == null) return false;
            if (currentIndex < playList.Count - 1)
            {
                currentIndex++;
                if (PlayState == PLAYSTATE.PLAYING)
                    Pause();
                Play(currentIndex, 0.0);
            }
            return true;
        }

        /// <summary>
        /// プレイリストの前のアイテムを再生する
        /// </summary>
        /// <returns></returns>
        public bool Prev()
        {
            // Less than one second in steps back; otherwise the current item restarts from 0.
            if (currentIndex < 0 || mediaPosition == null) return false;
            if (currentIndex > 0 && mediaPosition.CurrentPosition < 1)
                currentIndex--;
            Play(currentIndex, 0.0);
            return true;
        }

        /// <summary>
        /// 再生リストにアイテムを追加する
        /// ここに指定するアイテムはファイルが存在しているか、URLで有効なものでないとエラーが出る 
        /// </summary>
        /// <param name="filePath">アイテムのURLを指定</param>
        /// <param name="clear">リストを空にするかどうか</param>
        public void AddPlaylist(string filePath, bool clear = false)
        {
            if (clear) ClearPlayList();
            playList.Add(filePath);
        }

        /// <summary>
        /// ファイルのパス群を、再生リストに追加する 
        /// </summary>
        /// <param name="filePath">ファイルのパスの一覧</param>
        /// <param name="clear">リストを空にするかどうか</param>
        public void AddPlaylist(List<string> filePath, bool clear = false)
        {
            if (clear) ClearPlayList();
            playList.AddRange(filePath);
        }

        /// <summary>
        /// 再生リストを空にする
        /// </summary>
        public void ClearPlayList()
        {
            // Resetting previousIndex and previousState makes the next tick raise both MediaChanged and
            // StatusChanged. CurrentIndex goes back to 0, not -1 as in the DirectShowLib player.
            Stop();
            playList.Clear();
            previousIndex = -1;
            previousState = PLAYSTATE.UNLOAD;
            CurrentIndex = 0;
        }

        /// <summary>
        /// 定期的に描画位置を調整し、再生状態を監視して各種イベントを発生させる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Timer_Tick(object sender, EventArgs e)
        {
            // Runs layout every fifth call and on every state change, raises MediaChanged on any
            // index change even with nothing loaded, and at the end of an item stops on the last
            // entry or advances to the next.
            videoPositionCount++;
            if (videoPositionCount == VIDEO_POSITION_RESET_COUNT)
            {
                SetDrawPosition();
                videoPositionCount = 0;
            }

            if (previousIndex != CurrentIndex)
            {
                previousIndex = CurrentIndex;
                if (MediaChanged != null) MediaChanged(this, new EventArgs());
            }
            var state = PlayState;
            if (state != previousState)
            {
                previousState = state;
                SetDrawPosition();
                if (StatusChanged != null) StatusChanged(this, new EventArgs());
            }

            if (filterGraphManager == null)
                return;
            if (mediaPosition == null)
                return;
            double duration = mediaPosition.Duration;
            if (duration > 0)
            {
                double current = mediaPosition.CurrentPosition;
                if (duration <= current)
                {
                    if (CurrentIndex == playList.Count - 1)
                    {
                        // On the last item the window is hidden before stopping.
                        videoWindow.Visible = (int)OABool.False;
                        Stop(-1);
                        return;
                    }
                    // The message reaches WndProc and is consumed before Next loads the following
                    // item.
                    SendMessage((int)this.Handle, (int)WM.WM_MEDIASTOP, 9999, LPARAM_FILE_LAST);
                    Next();
                }
            }
        }

        /// <summary>
        /// 一定時間中に、指定された状態になるまで待機します。 timeOut秒以前でも指定時間以内にstate状態になったら動作が戻る。
        /// </summary>
        public void WaitState(PLAYSTATE state, int timeOut = 500)
        {
            // Busy-waits on live state reads with Application.DoEvents, so other UI events,
            // including timer ticks, can run inside this call. Returns after timeOut ms even if
            // the state never matches.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            while (PlayState != state)
            {
                Application.DoEvents();
                if (sw.ElapsedMilliseconds > timeOut)
                    break;
            }
        }
        /// <summary>
        /// Double clicks drained from the video window are raised as MouseDoubleClicked; the custom
        /// application messages are consumed without action.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)WM.WM_LBUTTONDBLCLK:
                    if (MouseDoubleClicked != null) MouseDoubleClicked(this, new EventArgs());
                    break;
                case (int)WM.WM_GRAPHNOTIFY:
                    break;
                case (int)WM.WM_MEDIASTOP:
                    break;
                case (int)WM.WM_MEDIACHANGE:
                    break;
                case (int)WM.WM_STATUSCHANGE:
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// 対象の長さを取得する。ロード完了待機してるのでちょっと遅い。
        /// </summary>
        /// <param name="path_"></param>
        /// <returns></returns>
        private double GetVideoLength(string path_)
        {
            // Builds a separate graph only to read the duration, so a file that cannot be rendered
            // yields 0 and Play refuses it. It uses the same class id as the manager in Play.
            try
            {
                var tmpMgr = (QuartzTypeLib.FilgraphManager)Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("E436EBB3-524F-11CE-9F53-0020AF0BA770")));
                tmpMgr.RenderFile(path_);
                double ret = ((QuartzTypeLib.IMediaPosition)tmpMgr).Duration;
                GC.Collect();
                return ret;
            }
            catch { return 0.0; }
        }

        /// <summary>
        /// デシベル単位で音量を設定する
        /// </summary>
        /// <param name="db">dB (-100 ~ 0) 値が小さいほど音が小さくなる</param>
        private void SetVolumeDecibel(double db)
        {
            // Converts decibels to hundredths of a decibel; an audio interface that throws
            // NotImplementedException leaves the volume unchanged.
            audioVolume = db;
            if (basicAudio != null)
            {
                try
                {
                    basicAudio.Volume = (int)(audioVolume * 100.0);
                }
                catch (NotImplementedException)
                {
                }
            }
        }

        /// <summary>
        /// 再生する
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        private bool Play(string filePath, double pos)
        {
            // Replaces the graph: stops and drops the old one, creates a new manager, checks the
            // file, renders it, collects the interfaces, attaches the window, seeks, reapplies
            // volume and rate, then runs, pauses, lays out and toggles again. A missing file or
            // zero duration returns false without raising MediaErrorOccured.
            if (playList.IndexOf(filePath) >= 0)
            {
                try
                {
                    // IndexOf finds the first match, so a duplicated path resolves to its first
                    // occurrence.
                    currentIndex = playList.IndexOf(filePath);
                    if (filterGraphManager != null)
                    {
                        Stop();
                        filterGraphManager = null;
                    }
                    System.GC.Collect();
                    filterGraphManager =
                        (QuartzTypeLib.FilgraphManager)
                        Activator.CreateInstance(
                            Marshal.GetTypeFromCLSID(new Guid("E436EBB3-524F-11CE-9F53-0020AF0BA770")));
                    // The file must exist and a separate graph must report a positive duration
                    // before rendering starts.
                    if (!System.IO.File.Exists(filePath) || GetVideoLength(filePath) <= 0)
                    {
                        basicVideo = null;
                        basicAudio = null;
                        videoWindow = null;
                        if (mediaEvent != null)
                            mediaEvent.SetNotifyWindow(0, 0, 0);
                        mediaEvent = null;
                        mediaPosition = null;
                        return false;
                    }
                    // RenderFile builds the chain; the interface fields are then cleared and
                    // recast from the new manager.
                    filterGraphManager.RenderFile(filePath);
                    basicVideo = null;
                    basicAudio = null;
                    videoWindow = null;
                    mediaControl = null;
                    if (mediaEvent != null)
                        mediaEvent.SetNotifyWindow(0, 0, 0);
                    mediaEvent = null;
                    mediaPosition = null;

                    basicVideo = filterGraphManager as QuartzTypeLib.IBasicVideo;
                    basicAudio = filterGraphManager as QuartzTypeLib.IBasicAudio;
                    videoWindow = filterGraphManager as QuartzTypeLib.IVideoWindow;
                    mediaControl = filterGraphManager;
                    mediaEvent = filterGraphManager as QuartzTypeLib.IMediaEventEx;
                    // 描画ウィンドウを設定してから音量に設定
                    SetDrawTarget(control);
                    // Notifications are posted to this form and consumed by WndProc.
                    mediaEvent.SetNotifyWindow((int)Handle, (int)WM.WM_GRAPHNOTIFY, 0);
                    mediaPosition = filterGraphManager as QuartzTypeLib.IMediaPosition;
                    if (mediaPosition != null)
                    {
                        // The start position is written directly, without Seek's clamp.
                        mediaPosition.CurrentPosition = pos;
                    }

                    SetVolumeDecibel(audioVolume);
                    SetRate();
                    control.Visible = false;
                    // Pause is a toggle: once Run has reached playing, the first call pauses so
                    // the layout runs on a paused graph and the second call resumes playback. The
                    // toggles act on whatever live state the graph reports at each call.
                    filterGraphManager.Run();
                    Pause();
                    // レンダリングが完了したとみなして調整
                    SetDrawPosition();

                    Pause();
                    control.Visible = true;
                    return true;
                }
                catch
                {
                    // Any exception stops the new graph, clears the interfaces and raises
                    // MediaErrorOccured.
                    if (filterGraphManager != null)
                    {
                        filterGraphManager.Stop();
                    }
                    basicVideo = null;
                    basicAudio = null;
                    videoWindow = null;
                    if (mediaEvent != null)
                        mediaEvent.SetNotifyWindow(0, 0, 0);
                    mediaEvent = null;
                    mediaPosition = null;
                    if (MediaErrorOccured != null) MediaErrorOccured(this, new EventArgs());
                    return false;
                }
            }
            else
            {
                // A path that is not in the list stops the graph and clears the interfaces without
                // raising any event.
                if (filterGraphManager != null)
                {
                    filterGraphManager.Stop();
                }
                basicVideo = null;
                basicAudio = null;
                videoWindow = null;
                if (mediaEvent != null)
                    mediaEvent.SetNotifyWindow(0, 0, 0);
                mediaEvent = null;
                mediaPosition = null;
                return false;
            }
        }

        private void DSPlayer_Resize(object sender, EventArgs e)
        {
            SetDrawPosition();
        }

        /// <summary>
        /// フルウィンドウ用のFormです
        /// </summary>
        class FullWindow : Form, IMessageFilter
        {
            private enum WM
            {
                WM_KEYDOWN = 0x0100,
                WM_KEYUP = 0x0101,
                WM_LBUTTONDOWN = 0x0201,
                WM_LBUTTONUP = 0x0202,
                WM_LBUTTONDBLCLK = 0x0203,
                WM_RBUTTONDOWN = 0x0204,
                WM_RBUTTONUP = 0x0205,
                WM_RBUTTONDBLCLK = 0x0206,
                WM_MBUTTONDOWN = 0x0207,
                WM_MBUTTONUP = 0x0208,
                WM_MBUTTONDBLCLK = 0x0209,
                WM_MOUSEWHEEL = 0x020A,
                WM_MOUSEHWHEEL = 0x020E,
                WM_PARENTNOTIFY = 0x210
            }

            private QTLP parent;

            private Panel panel = new Panel();

            /// <summary>
            /// Same setup as the DirectShowLib player's full-screen form, bound to a QTLP instead.
            /// </summary>
            public FullWindow(QTLP parent)
            {
                BackColor = System.Drawing.Color.Black;
                FormBorderStyle = FormBorderStyle.None;
                StartPosition = FormStartPosition.Manual;
                ShowInTaskbar = false;
                ShowIcon = false;
                this.parent = parent;
                this.Controls.Add(panel);
                panel.Dock = System.Windows.Forms.DockStyle.Fill;
                FormClosing += new System.Windows.Forms.FormClosingEventHandler(FullWindow_FormClosing);
                this.SizeChanged += new EventHandler(FullWindow_Resized);
                this.Click += new EventHandler(FullWindow_Click);
                this.Shown += new EventHandler(FullWindow_Shown);
                Application.AddMessageFilter(this);
            }

            public Panel PanelPlayer { get => panel; set => panel = value; }

            /// <summary>
            /// Same input rule as the other full-screen form: while visible, a key press or left
            /// button press anywhere in the application closes it and is consumed.
            /// </summary>
            public bool PreFilterMessage(ref Message m)
            {
                if (!Visible)
                    return false;
                switch (m.Msg)
                {
                    case (int)WM.WM_KEYDOWN:
                    case (int)WM.WM_LBUTTONDOWN:
                        Close();
                        return true;
                    default:
                        return false;
                }
            }

            protected override void OnVisibleChanged(EventArgs e)
            {
                base.OnVisibleChanged(e);
                Rectangle rec = Screen.FromControl(parent).Bounds;
                Location = rec.Location;
                Size = rec.Size;
            }

            private void FullWindow_Shown(object sender, EventArgs e)
            {
                parent.SetFullscreen(true);
            }

            /// <summary>
            /// Restores windowed mode through the Quartz player's own SetFullscreen after clearing
            /// its FullScreen flag.
            /// </summary>
            private void FullWindow_FormClosing(object sender, FormClosingEventArgs e)
            {
                Visible = false;
                parent.FullScreen = false;
                parent.SetFullscreen(false);
            }

            private void FullWindow_Resized(object sender, EventArgs e)
            {
                parent.SetDrawPosition();
            }

            private void FullWindow_Click(object sender, EventArgs e)
            {
                Close();
            }

        }
    }
}

/*
 * Keeps two players side by side, slot 0 drawing into the front panel and slot 1 into the rear
 * panel, behind one Form whose members send each call to the engine chosen at construction. Most
 * commands reach only the player behind the visible panel (Target). Rate, mirroring, zoom,
 * centring, seeking and stop go to both players so the hidden view stays aligned. A screen switch
 * copies the clip index, position and play state from the outgoing player to the incoming one, and
 * pendingStatusChanged mutes the players' own events meanwhile. A 50 ms timer forwards ticks to
 * the visible player, and resizing recomputes a centred 16:9 panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// 動画再生コントロールクラス
/// </summary>
public partial class WPlayer : Form
{
    /// <summary>
    /// Chosen once in the constructor. Every member branches on it, and only the array for the
    /// chosen mode is filled, so the other array's slots stay null.
    /// </summary>
    public enum PLAYER_MODE
    {
        DSP,
        WMP
    }

    /// <summary>
    /// Player states are cast to this enum by underlying value, so the order of its members must
    /// match the engines' own state enums.
    /// </summary>
    public enum PLAYSTATE
    {
        STOPPED,
        PAUSED,
        PLAYING,
        UNLOAD
    }

    /// <summary>
    /// Its values also serve as array indexes (FRONT is 0, REAR is 1) in SwitchPlayer,
    /// GetPlayListCount and GetPlayList, so reordering them swaps which panel's player is used.
    /// </summary>
    public enum SCREEN
    {
        FRONT,
        REAR
    }
    /// <summary>
    /// Win32 redraw message sent to the parent in MoveEnd: a wParam of 0 stops repainting and 1
    /// resumes it.
    /// </summary>
    private const int WM_SETREDRAW = 11;
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private extern static int SendMessage(IntPtr hwnd, int msg, int wParam, int lParam);

    /// <summary>
    /// Slot 0 draws into lPanel (front) and slot 1 into rPanel (rear). It is filled only in DSP
    /// mode.
    /// </summary>
    private DSP[] dsPlayer = new DSP[2];
    /// <summary>
    /// Same slot layout as dsPlayer, filled only in WMP mode.
    /// </summary>
    private UMP[] umPlayer = new UMP[2]; //MediaPlayer

    private const int TIMER_INTERVAL = 50;
    private PLAYER_MODE playerMode = PLAYER_MODE.DSP;
    /// <summary>
    /// Target reads panel visibility, not this field, so the two only agree once
    /// WPlayer_SizeChanged has laid out the panels for this value.
    /// </summary>
    private SCREEN playerScrn = SCREEN.REAR;
    private Control parent;
    /// <summary>
    /// Given to the player on the current screen by ApplyVolume, while the other player gets 0.
    /// </summary>
    private double volume = 50;
    private bool audioFR = true;

    private Timer tickTimer;
    private PLAYSTATE prev_PlayState = PLAYSTATE.UNLOAD;
    /// <summary>
    /// Set while a change touches both players, so their MediaChanged and StatusChanged events are
    /// dropped instead of forwarded one by one.
    /// </summary>
    private bool pendingStatusChanged = false;
    private bool suspended = false;
    public event EventHandler DoubleClicked;
    public event EventHandler MediaChanged;
    public event EventHandler StatusChanged;
    public event EventHandler MediaErrorOccured;

    public DSP[] DsPlayer { get { return dsPlayer; } }
    public UMP[] UmPlayer { get { return umPlayer; } }
    /// <summary>
    /// 0 while the front panel is visible, otherwise 1, so it follows the layout made by
    /// WPlayer_SizeChanged.
    /// </summary>
    public int Target { get { return lPanel.Visible ? 0 : 1; } }
    /// <summary>
    /// StatusChanged is raised here even when the value equals the current screen and SwitchPlayer
    /// returns at once.
    /// </summary>
    public SCREEN PlayerScrn
    {
        get { return playerScrn; }
        set
        {
            SwitchPlayer(value);
            StatusChanged?.Invoke(this, new EventArgs());
        }
    }
    public PLAYER_MODE PlayerMode { get { return playerMode; } }
    public bool AudioFR { get { return audioFR; } set { audioFR = value; ApplyVolume(); } }
    public double Volume { get { return volume; } set { volume = value; ApplyVolume(); } }
    /// <summary>
    /// Read from the front player but written to both, so the two views keep the same speed across
    /// a switch.
    /// </summary>
    public double Rate
    {
        get { return playerMode == PLAYER_MODE.DSP ? dsPlayer[0].Rate : umPlayer[0].Rate; }
        set
        {
            if (playerMode == PLAYER_MODE.DSP)
                dsPlayer[0].Rate = dsPlayer[1].Rate = value;
            else
                umPlayer[0].Rate = umPlayer[1].Rate = value;
        }
    }
    /// <summary>
    /// Reports only the visible player, through the by-value enum cast.
    /// </summary>
    public PLAYSTATE PlayState { get { return playerMode == PLAYER_MODE.DSP ? (PLAYSTATE)dsPlayer[Target].PlayState : (PLAYSTATE)umPlayer[Target].PlayState; } }
    public double MediaLength { get { return playerMode == PLAYER_MODE.DSP ? dsPlayer[Target].MediaLength : umPlayer[Target].MediaLength; } }
    public int CurrentIndex
    {
        get { return playerMode == PLAYER_MODE.DSP ? dsPlayer[Target].CurrentIndex : umPlayer[Target].CurrentIndex; }
        // Starts that playlist entry on the visible player only. The hidden player keeps its own
        // index until a screen switch copies it across.
        set
        {
            if (playerMode == PLAYER_MODE.DSP) dsPlayer[Target].Play(value); else umPlayer[Target].Play(value);
        }
    }
    public string FilePath
    {
        get { return playerMode == PLAYER_MODE.DSP ? dsPlayer[Target].FilePath : umPlayer[Target].FilePath; }
    }
    public double PlayPosition
    {
        get { return playerMode == PLAYER_MODE.DSP ? dsPlayer[Target].PlayPosition : umPlayer[Target].PlayPosition; }
        // Writing seeks both players, while reading looks only at the visible one.
        set { SyncPosition(value); }
    }
    public bool FullScreen
    {
        get { return playerMode == PLAYER_MODE.DSP ? dsPlayer[Target].FullScreen : umPlayer[Target].FullScreen; }
        set
        {
            if (playerMode == PLAYER_MODE.DSP)
                dsPlayer[Target].FullScreen = value;
            else
                umPlayer[Target].FullScreen = value;
        }
    }

    public bool Reversed
    {
        get { return playerMode == PLAYER_MODE.DSP ? dsPlayer[Target].Reversed : umPlayer[Target].Reversed; }
        set
        {
            if (playerMode == PLAYER_MODE.DSP)
            {
                // Mutes per-player events while both players flip, so the change is not reported
                // twice.
                pendingStatusChanged = true;
                dsPlayer[0].Reversed = dsPlayer[1].Reversed = value;
                pendingStatusChanged = false;
            }
            else
            {
                // This engine only offers a toggle, so the front player's state is compared with
                // the wanted value and both players are toggled together when it differs.
                if (value != umPlayer[0].Reversed)
                {
                    umPlayer[0].ReverseVideo();
                    umPlayer[1].ReverseVideo();
                }
            }
        }
    }
    public double Multi
    {
        get { return playerMode == PLAYER_MODE.DSP ? dsPlayer[0].Multi : umPlayer[0].Multi; }
        set
        {
            if (playerMode == PLAYER_MODE.DSP)
            {
                // The DSP engine takes an integer factor, so a zoom of 1.5 becomes 1 here, while
                // the other engine keeps the double.
                dsPlayer[0].Multi = dsPlayer[1].Multi = (int)value;
                // Each player recomputes its picture area after the factor changes.
                dsPlayer[0].SetDrawPosition();
                dsPlayer[1].SetDrawPosition();
            }
            else
            {
                umPlayer[0].Multi = umPlayer[1].Multi = value;
                umPlayer[0].SetDrawPosition();
                umPlayer[1].SetDrawPosition();
            }
        }
    }
    public double CenterX
    {
        // Reads from the player of the current screen; writes go to both.
        get { return playerMode == PLAYER_MODE.DSP ? (playerScrn == SCREEN.REAR ? dsPlayer[1] : dsPlayer[0]).CenterRateX : (playerScrn == SCREEN.REAR ? umPlayer[1] : umPlayer[0]).RateX; }
        set
        {
            if (playerMode == PLAYER_MODE.DSP)
            {
                dsPlayer[0].CenterRateX = dsPlayer[1].CenterRateX = value;
                dsPlayer[0].SetDrawPosition();
                dsPlayer[1].SetDrawPosition();
            }
            else
            {
                umPlayer[0].RateX = umPlayer[1].RateX = value;
            }
        }
    }
    public double CenterY
    {
        get { return playerMode == PLAYER_MODE.DSP ? dsPlayer[0].CenterRateY : umPlayer[0].RateY; }
        set
        {
            if (playerMode == PLAYER_MODE.DSP)
            {
                dsPlayer[0].CenterRateY = dsPlayer[1].CenterRateY = value;
                dsPlayer[0].SetDrawPosition();
                dsPlayer[1].SetDrawPosition();
            }
            else
            {
                umPlayer[0].RateY = umPlayer[1].RateY = value;
            }
        }
    }
    public int VRenderMode
    {
        // The WMP engine has no render mode, so 0 is reported and writes are ignored.
        get { return playerMode == PLAYER_MODE.WMP ? 0 : dsPlayer[0].VrenderMode; }
        set
        {
            if (playerMode == PLAYER_MODE.DSP)
            {
                dsPlayer[0].VrenderMode = value;
                dsPlayer[1].VrenderMode = value;
            }
        }
    }

    public bool Suspended
    {
        get { return suspended; }
        set
        {
            // Setting true pauses a playing DSP player and waits, with a limit of 1000, for the
            // paused state. Clearing resumes playback only if the flag was set, with a limit of
            // 2000. In WMP mode only the flag is stored.
            if (value)
            {
                // Only a playing view is paused, but the flag is stored either way, and clearing
                // it calls Play. For this reason MoveBegin sets it only while playing.
                if (playerMode == PLAYER_MODE.DSP && PlayState == PLAYSTATE.PLAYING)
                {
                    this.Pause();
                    dsPlayer[Target].WaitState(DSP.PLAYSTATE.PAUSED, 1000);
                }
            }
            else
            {
                if (playerMode == PLAYER_MODE.DSP && suspended)
                {
                    this.Play();
                    dsPlayer[Target].WaitState(DSP.PLAYSTATE.PLAYING, 2000);
                }

            }
            // Stored last so that the release branch above can still read the old value.
            suspended = value;
        }
    }

    /// <summary>
    /// Holds one front path (First) and one rear path (Second) for a shared key. A side with no
    /// match stays an empty string.
    /// </summary>
    public class StringPare
    {
        public string First { get; set; }
        public string Second { get; set; }
        public StringPare() { }
    }

    /// <summary>
    /// Orders pairs by the file-name part of the key only, so "B\a.mp4" sorts before "A\b.mp4". Any
    /// exception counts as equal.
    /// </summary>
    public static int CompKey(KeyValuePair<string, StringPare> x, KeyValuePair<string, StringPare> y)
    {
        try
        {
            return string.Compare(Path.GetFileName(x.Key), Path.GetFileName(y.Key));
        }
        catch { return 0; }
    }

    /// <summary>
    /// Call before the host form starts moving, and pair it with MoveEnd. Only a playing view is
    /// suspended.
    /// </summary>
    public void MoveBegin(Form parent_)
    {
        if (this.PlayState == PLAYSTATE.PLAYING) this.Suspended = true;
    }
    public void MoveEnd(Form parent_)
    {
        // Nothing is resumed or redrawn when the move began paused or stopped.
        if (this.Suspended)
        {
            this.Suspended = false;
            // The parent refreshes with redraw switched off, painting is then switched back on,
            // and the video placement is recomputed for the new position.
            SendMessage(parent_.Handle, WM_SETREDRAW, 0, 0);
            parent_.Refresh();
            SendMessage(parent_.Handle, WM_SETREDRAW, 1, 0);
            SetDrawPosition();
        }
    }

    /// <summary>
    /// Pairs front and rear clips by parent folder name plus file name. For example,
    /// "X:\Front\A\001.mp4" and "Y:\Rear\A\001.mp4" both map to key "A\001.mp4" and become one
    /// pair. Each key then gets one AddPlayList call per screen in the same sorted order, with an
    /// empty path for a side that has no clip.
    /// </summary>
    public void AddPlayList_FR(List<string> fList_, List<string> rList_)
    {
        var dic = new Dictionary<string, StringPare>();
        foreach (var p in fList_)
        {
            string dir = Path.GetFileName(Path.GetDirectoryName(p));
            string f = Path.GetFileName(p);
            string key = Path.Combine(dir, f);

            // A later file with the same key replaces the earlier one, so duplicates within one
            // list collapse to the last.
            if (dic.ContainsKey(key))
                dic[key].First = p;
            else
            {
                var sp = new StringPare() { First = p, Second = string.Empty };
                dic.Add(key, sp);
            }
        }
        foreach (var p in rList_)
        {
            string dir = Path.GetFileName(Path.GetDirectoryName(p));
            string f = Path.GetFileName(p);
            string key = Path.Combine(dir, f);

            if (dic.ContainsKey(key))
                dic[key].Second = p;
            else
            {
                var sp = new StringPare() { First = string.Empty, Second = p };
                dic.Add(key, sp);
            }
        }

        // Dictionary enumeration order is not a sort order, so the pairs are copied to a list and
        // sorted by CompKey.
        var lkey = new List<KeyValuePair<string, StringPare>>(dic);
        lkey.Sort(CompKey);

        foreach (var k in lkey)
        {
            // Appends without clearing. Use ClearPlayList on both screens first when a fresh list
            // is wanted.
            this.AddPlayList(WPlayer.SCREEN.FRONT, k.Value.First,false);
            this.AddPlayList(WPlayer.SCREEN.REAR, k.Value.Second, false);
        }
    }
    /// <summary>
    /// Sends FRONT to slot 0 and REAR to slot 1, and hands clear_ through to the player.
    /// </summary>
    public void AddPlayList(WPlayer.SCREEN scrn_, string filePath_, bool clear_ = false)
    {
        if (playerMode == PLAYER_MODE.DSP)
        {
            if (scrn_ == SCREEN.FRONT)
                dsPlayer[0].AddPlaylist(filePath_, clear_);
            else
                dsPlayer[1].AddPlaylist(filePath_, clear_);
        }
        else
        {
            if (scrn_ == SCREEN.FRONT)
                umPlayer[0].AddPlaylist(filePath_, clear_);
            else
                umPlayer[1].AddPlaylist(filePath_, clear_);
        }
    }
    public void ClearPlayList(WPlayer.SCREEN scrn_)
    {
        if (playerMode == PLAYER_MODE.DSP)
        {
            if (scrn_ == SCREEN.FRONT)
                dsPlayer[0].ClearPlayList();
            else
                dsPlayer[1].ClearPlayList();
        }
        else
        {
            if (scrn_ == SCREEN.FRONT)
                umPlayer[0].ClearPlayList();
            else
                umPlayer[1].ClearPlayList();
        }
    }
    /// <summary>
    /// Hands playback from the current screen's player to the other one. The outgoing player's
    /// index, position and state are read, and the incoming player is brought to the same clip,
    /// offset and state.
    /// </summary>
    public void SwitchPlayer(SCREEN scrn_)
    {
        var currentScrn = this.playerScrn;
        if (currentScrn == scrn_) return;

        // Silences per-player events during the handover. The finally block clears this flag and
        // raises one MediaChanged and one StatusChanged.
        pendingStatusChanged = true;
        try
        {
            if (playerMode == PLAYER_MODE.DSP)
            {
                // The SCREEN value is used directly as the slot index.
                var player = dsPlayer[(int)currentScrn];
                var next = dsPlayer[(int)scrn_];
                var playstate = (PLAYSTATE)player.PlayState;

                // Pausing before the read keeps the position from advancing between the read and
                // the stop.
                if (playstate == PLAYSTATE.PLAYING) player.Pause();
                double playPos = player.PlayPosition;
                int playIndex = player.CurrentIndex;
                player.Stop();

                // When the incoming player is already paused on the same clip, a seek is enough.
                // Otherwise it must load the clip by index.
                if (next.PlayState == DSP.PLAYSTATE.PAUSED && 
                    playIndex == next.CurrentIndex )
                {
                    // An UNLOAD state matches no case, so the incoming player is left as it is.
                    switch (playstate)
                    {
                        case PLAYSTATE.PLAYING:
                            next.PlayPosition = playPos;
                            next.Play();
                            break;
                        case PLAYSTATE.PAUSED:
                            next.PlayPosition = playPos;
                            break;
                        case PLAYSTATE.STOPPED:
                            next.Stop(playIndex);
                            break;
                    }
                }
                else
                {
                    switch (playstate)
                    {
                        case PLAYSTATE.PLAYING:
                            next.Play(playIndex, playPos);
                            break;
                        case PLAYSTATE.PAUSED:
                            // Loads the clip from its start, holds it, and then seeks to the saved
                            // offset, such as 12.5, so the paused frame matches the outgoing view.
                            next.Play(playIndex, 0);
                            next.Pause();
                            next.PlayPosition = playPos;
                            break;
                        case PLAYSTATE.STOPPED:
                            next.Stop(playIndex);
                            break;
                    }
                }
            }
            else
            {
                // In this engine the outgoing player is only paused, never stopped, and the
                // incoming player is hidden while it is brought to the same point.
                if (currentScrn == SCREEN.FRONT && scrn_ == SCREEN.REAR)
                {
                    int playIndex = umPlayer[0].CurrentIndex;
                    double playPos = umPlayer[0].PlayPosition;
                    var ftstate = umPlayer[0].PlayState;
                    var rtstate = umPlayer[1].PlayState;
                    if (ftstate == UMP.PLAYSTATE.PLAYING)
                        umPlayer[0].Pause();
                    umPlayer[1].Visible = false;
                    switch (ftstate)
                    {
                        case UMP.PLAYSTATE.PAUSED:
                            if (rtstate == UMP.PLAYSTATE.PAUSED && umPlayer[1].CurrentIndex == playIndex)
                                umPlayer[1].PlayPosition = playPos;
                            else
                            {
                                umPlayer[1].Play(playIndex, playPos);
                                umPlayer[1].Pause();
                            }
                            break;
                        case UMP.PLAYSTATE.PLAYING:
                            if (rtstate == UMP.PLAYSTATE.PAUSED && umPlayer[1].CurrentIndex == playIndex)
                            {
                                umPlayer[1].PlayPosition = playPos;
                                umPlayer[1].Play();
                            }
                            else
                            {
                                umPlayer[1].Play(playIndex, playPos);
                            }
                            break;
                        case UMP.PLAYSTATE.STOPPED:
                        case UMP.PLAYSTATE.UNLOAD:
                            umPlayer[1].Play(playIndex, playPos);
                            umPlayer[1].Stop();
                            break;
                    }
                    // The incoming player stays hidden through this 500 ms wait, which blocks the
                    // UI thread.
                    System.Threading.Thread.Sleep(500);
                    umPlayer[1].Visible = true;
                }

                // Mirror of the branch above with the roles of slots 0 and 1 swapped.
                if (currentScrn == SCREEN.REAR && scrn_ == SCREEN.FRONT)
                {
                    int playIndex = umPlayer[1].CurrentIndex;
                    double playPos = umPlayer[1].PlayPosition;
                    var ftstate = umPlayer[0].PlayState;
                    var rtstate = umPlayer[1].PlayState;
                    if (rtstate == UMP.PLAYSTATE.PLAYING)
                        umPlayer[1].Pause();
                    umPlayer[0].Visible = false;
                    switch (rtstate)
                    {
                        case UMP.PLAYSTATE.PAUSED:
                            if (ftstate == UMP.PLAYSTATE.PAUSED && umPlayer[0].CurrentIndex == playIndex)
                                umPlayer[0].PlayPosition = playPos;
                            else
                            {
                                umPlayer[0].Play(playIndex, playPos);
                                umPlayer[0].Pause();
                            }
                            break;
                        case UMP.PLAYSTATE.PLAYING:
                            if (ftstate == UMP.PLAYSTATE.PAUSED && umPlayer[0].CurrentIndex == playIndex)
                            {
                                umPlayer[0].PlayPosition = playPos;
                                umPlayer[0].Play();
                            }
                            else
                            {
                                umPlayer[0].Play(playIndex, playPos);
                            }
                            break;
                        case UMP.PLAYSTATE.STOPPED:
                        case UMP.PLAYSTATE.UNLOAD:
                            umPlayer[0].Play(playIndex, playPos);
                            umPlayer[0].Stop();
                            break;
                    }
                    System.Threading.Thread.Sleep(500);
                    umPlayer[0].Visible = true;
                }
            }
        }
        finally
        {
            // Runs even if a player throws, so the screen field, audio routing and layout always
            // follow the requested screen.
            playerScrn = scrn_;
            ApplyVolume();
            // Shows the new panel, which also flips Target.
            WPlayer_SizeChanged(this, null);
            pendingStatusChanged = false;
            MediaChanged?.Invoke(this, new EventArgs());
            StatusChanged?.Invoke(this, new EventArgs());
        }
    }
    /// <summary>
    /// The timer is stopped during the tick so ticks cannot overlap. It is restarted in finally, so
    /// a throwing player does not halt it.
    /// </summary>
    public void Timer_Tick(object sender, EventArgs e)
    {
        try
        {
            tickTimer.Stop();
            if (playerMode == PLAYER_MODE.DSP)
                dsPlayer[Target].Timer_Tick(sender, e);
            else
                umPlayer[Target].Timer_Tick(sender, e);
        }
        finally
        {
            tickTimer.Start();
        }
    }
    /// <summary>
    /// Only the DSP engine supplies a frame; WMP mode returns null.
    /// </summary>
    public Image GetPicture()
    {
        return playerMode == PLAYER_MODE.DSP ? dsPlayer[Target].GetPicture() : null;
    }
    /// <summary>
    /// The screen value is used as the slot index.
    /// </summary>
    public int GetPlayListCount(SCREEN scrn_)
    {
        return playerMode == PLAYER_MODE.DSP ? dsPlayer[(int)scrn_].Count : umPlayer[(int)scrn_].Count;
    }
    public List<string> GetPlayList(SCREEN scrn_)
    {
        return playerMode == PLAYER_MODE.DSP ? dsPlayer[(int)scrn_].PlayList : umPlayer[(int)scrn_].PlayList;
    }


    public void Pause()
    {
        if (playerMode == PLAYER_MODE.DSP)
            dsPlayer[Target].Pause();
        else
            umPlayer[Target].Pause();
    }
    public void Fwd()
    {
        if (playerMode == PLAYER_MODE.DSP)
            dsPlayer[Target].Fwd();
        else
            umPlayer[Target].Fwd();
        StatusChanged?.Invoke(this, new EventArgs());
    }
    public void Bwd()
    {
        if (playerMode == PLAYER_MODE.DSP)
            dsPlayer[Target].Bwd();
        else
            umPlayer[Target].Bwd();
        StatusChanged?.Invoke(this, new EventArgs());
    }
    /// <summary>
    /// Stops both players, not only the visible one.
    /// </summary>
    public void Stop()
    {
        if (playerMode == PLAYER_MODE.DSP)
        {
            dsPlayer[0].Stop();
            dsPlayer[1].Stop();
        }
        else
        {
            umPlayer[0].Stop();
            umPlayer[1].Stop();
        }
    }
    /// <summary>
    /// Resumes the visible player. A stopped DSP player restarts at its current index and position,
    /// and a paused one continues. A playing or unloaded one is left as it is. In WMP mode the
    /// player's own Play is always called.
    /// </summary>
    public void Play()
    {
        // Read from the active engine before branching; the values are used only in the stopped
        // case.
        int index = this.CurrentIndex;
        double playPos = this.PlayPosition;

        if (playerMode == PLAYER_MODE.DSP)
        {
            PLAYSTATE state = (PLAYSTATE)dsPlayer[Target].PlayState;

            switch (state)
            {
                case PLAYSTATE.STOPPED:
                    dsPlayer[Target].Play(index, playPos);
                    break;
                case PLAYSTATE.PAUSED:
                    dsPlayer[Target].Play();
                    break;
            }
        }
        else
            umPlayer[Target].Play();
    }
    /// <summary>
    /// Starts the visible player at the given entry and offset; the hidden player is not moved.
    /// </summary>
    public void Play(int index_, double pos_ = 0)
    {
        if (playerMode == PLAYER_MODE.DSP)
            dsPlayer[Target].Play(index_, pos_);
        else
            umPlayer[Target].Play(index_, pos_);
    }
    public void Next()
    {
        if (playerMode == PLAYER_MODE.DSP)
            dsPlayer[Target].Next();
        else
            umPlayer[Target].Next();
    }
    public void Prev()
    {
        if (playerMode == PLAYER_MODE.DSP)
        {
            dsPlayer[Target].Prev();
            // The DSP path raises MediaChanged itself after stepping back, subject to the same
            // pendingStatusChanged filter.
            DSPlayer_MediaChanged(dsPlayer[Target], new EventArgs());
        }
        else
            umPlayer[Target].Prev();
    }
    /// <summary>
    /// Starts both players at the same entry and offset, which needs the two playlists aligned by
    /// index as AddPlayList_FR builds them.
    /// </summary>
    public void SyncPlay(int index_, double pos_)
    {
        if (playerMode == PLAYER_MODE.DSP)
        {
            dsPlayer[0].Play(index_, pos_);
            dsPlayer[1].Play(index_, pos_);
        }
        else
        {
            umPlayer[0].Play(index_, pos_);
            umPlayer[1].Play(index_, pos_);
        }
    }
    public void SyncPause(int index_, double pos_)
    {
        // Each player loads the entry, pauses and then seeks, in that order, so it ends paused on
        // the frame at pos_ rather than at the clip start.
        if (playerMode == PLAYER_MODE.DSP)
        {
            dsPlayer[0].Play(index_);
            dsPlayer[0].Pause();
            dsPlayer[0].PlayPosition = pos_;
            dsPlayer[1].Play(index_);
            dsPlayer[1].Pause();
            dsPlayer[1].PlayPosition = pos_;
        }
        else
        {
            umPlayer[0].Play(index_);
            umPlayer[0].Pause();
            umPlayer[0].PlayPosition = pos_;
            umPlayer[1].Play(index_);
            umPlayer[1].Pause();
            umPlayer[1].PlayPosition = pos_;
        }

    }
    public void SyncPosition(double pos_)
    {
        if (playerMode == PLAYER_MODE.DSP)
        {
            dsPlayer[0].PlayPosition = pos_;
            dsPlayer[1].PlayPosition = pos_;
        }
        else
        {
            umPlayer[0].PlayPosition = pos_;
            umPlayer[1].PlayPosition = pos_;
        }
    }
    public void SetDrawPosition()
    {
        // WPlayer_SizeChanged ignores its arguments, so nulls are passed.
        WPlayer_SizeChanged(null, null);
    }
        
    private void WPlayer_Load(object sender, EventArgs e)
    {
        // When a host control was given, the form adds itself to it and fills it. Without one it
        // only lays out its panels.
        if (parent != null)
        {
            parent.Controls.Add(this);
            this.Dock = DockStyle.Fill;
            this.Size = new Size(parent.Width, parent.Height);
            this.Location = new Point(0, 0);
            this.Show();
        }
        WPlayer_SizeChanged(this, null);
    }

    /// <summary>
    /// Fits a 16:9 box inside the client area, centres it and shows only the current screen's
    /// panel. A 762x325 client gives width min(762, 577.7) = 577 and height min(325, 428.6) = 325,
    /// so the panel is 577x325 at left 92, top 0.
    /// </summary>
    private void WPlayer_SizeChanged(object sender, EventArgs e)
    {
        var r = ClientSize;

        switch (playerScrn)
        {
            case SCREEN.FRONT:
                var lwidth = (int)Math.Min(r.Width, r.Height * 16 / 9d);
                var lheight = (int)Math.Min(r.Height, r.Width * 9 / 16d);
                lPanel.Top = (r.Height - lheight) / 2;
                lPanel.Left = (r.Width - lwidth) / 2;
                lPanel.Size = new Size(lwidth, lheight);
                lPanel.Visible = true;
                rPanel.Visible = false;
                break;
            case SCREEN.REAR:
                var rwidth = (int)Math.Min(r.Width, r.Height * 16 / 9d);
                var rheight = (int)Math.Min(r.Height, r.Width * 9 / 16d);
                rPanel.Top = (r.Height - rheight) / 2;
                rPanel.Left = (r.Width - rwidth) / 2;
                rPanel.Size = new Size(rwidth, rheight);
                lPanel.Visible = false;
                rPanel.Visible = true;
                break;
        }

        // Both players, the hidden one included, recompute their drawing area.
        if (playerMode == PLAYER_MODE.DSP)
        {
            dsPlayer[0].SetDrawPosition();
            dsPlayer[1].SetDrawPosition();
        }
        else
        {
            umPlayer[0].SetDrawPosition();
            umPlayer[1].SetDrawPosition();
        }
    }

    private void DSPlayer_DoubleClicked(object sender, EventArgs e)
    {
        DoubleClicked?.Invoke(this, new EventArgs());
    }
    /// <summary>
    /// Shared by both slots and both engines. Events are dropped while a combined change is in
    /// progress.
    /// </summary>
    private void DSPlayer_MediaChanged(object sender, EventArgs e)
    {
        if (pendingStatusChanged) return;
        MediaChanged?.Invoke(this, new EventArgs());
    }
    /// <summary>
    /// Forwards only real changes: prev_PlayState remembers the last state seen, so a repeated
    /// PLAYING report raises nothing. It reads the visible player's state, whichever player sent
    /// the event.
    /// </summary>
    private void DSPlayer_StatusChanged(object sender, EventArgs e)
    {
        if (pendingStatusChanged) return;
        if (prev_PlayState != PlayState)
            StatusChanged?.Invoke(this, new EventArgs());
        prev_PlayState = PlayState;
    }
    private void DSPlayer_MediaErrorOccured(object sender, EventArgs e)
    {
        MediaErrorOccured?.Invoke(this, new EventArgs());
    }
    /// <summary>
    /// Only the current screen's player is audible and the other is set to 0, so a switch moves the
    /// sound with the picture.
    /// </summary>
    private void ApplyVolume()
    {
        if (playerMode == PLAYER_MODE.DSP)
        {
            switch (playerScrn)
            {
                case SCREEN.FRONT:
                    dsPlayer[0].Volume = volume;
                    dsPlayer[1].Volume = 0;
                    break;
                case SCREEN.REAR:
                    dsPlayer[0].Volume = 0;
                    dsPlayer[1].Volume = volume;
                    break;
            }
        }
        else
        {
            switch (playerScrn)
            {
                case SCREEN.FRONT:
                    umPlayer[0].Volume = volume;
                    umPlayer[1].Volume = 0;
                    break;
                case SCREEN.REAR:
                    umPlayer[0].Volume = 0;
                    umPlayer[1].Volume = volume;
                    break;
            }
        }

    }
    /// <summary>
    /// InitializeComponent must run first because the players are built on lPanel and rPanel.
    /// vrender_ is used only by the DSP engine.
    /// </summary>
    public WPlayer(PLAYER_MODE pm_ = PLAYER_MODE.DSP,Control ctrl_ = null,int vrender_ = 0)
    {
        InitializeComponent();

        parent = ctrl_;
        playerMode = pm_;

        if (playerMode == PLAYER_MODE.DSP)
        {
            dsPlayer[0] = new DSP(lPanel,vrender_);
            dsPlayer[1] = new DSP(rPanel,vrender_);
            dsPlayer[0].MouseDoubleClicked += DSPlayer_DoubleClicked;
            dsPlayer[1].MouseDoubleClicked += DSPlayer_DoubleClicked;
            dsPlayer[0].MediaChanged += DSPlayer_MediaChanged;
            dsPlayer[1].MediaChanged += DSPlayer_MediaChanged;
            dsPlayer[0].StatusChanged += DSPlayer_StatusChanged;
            dsPlayer[1].StatusChanged += DSPlayer_StatusChanged;
            dsPlayer[0].MediaErrorOccured += DSPlayer_MediaErrorOccured;
            dsPlayer[1].MediaErrorOccured += DSPlayer_MediaErrorOccured;
        }
        else
        {
            // No double-click handler is attached for this engine, so DoubleClicked fires only in
            // DSP mode.
            umPlayer[0] = new UMP(lPanel);
            umPlayer[1] = new UMP(rPanel);
            umPlayer[0].MediaChanged += DSPlayer_MediaChanged;
            umPlayer[1].MediaChanged += DSPlayer_MediaChanged;
            umPlayer[0].StatusChanged += DSPlayer_StatusChanged;
            umPlayer[1].StatusChanged += DSPlayer_StatusChanged;
        }

        // The timer starts at once and drives the visible player's tick every 50 ms from then on.
        tickTimer = new Timer();
        tickTimer.Interval = TIMER_INTERVAL;
        tickTimer.Tick += Timer_Tick;
        // Attached after the players exist, because the handler calls into them.
        this.SizeChanged += WPlayer_SizeChanged;
        tickTimer.Start();
    }
}

/*
 * Wraps a MediaElm inside an ElementHost so a Windows Forms host can play a list of file paths,
 * seek, step frames, zoom, pan and mirror the picture. Playback commands go to me.Player, while
 * index tracks which playlist entry is current. The host must call Timer_Tick on a timer. Each
 * tick derives PlayState, hides the video when nothing plays, and raises StatusChanged and
 * MediaChanged by comparing with prev_state and prev_index. Resizing keeps outerPanel at a centred
 * 16:9 box and re-clips the picture through ClipVideo. Setting FullScreen moves the ElementHost
 * into a modal FullWnd and blocks until a key, a click or a stop closes it, then docks the host
 * back into innerPanel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows;

using WpfMediaElement;
using System.Windows.Controls;
using System.Windows.Input;
using Application = System.Windows.Forms.Application;
using UserControl = System.Windows.Forms.UserControl;
using Control = System.Windows.Forms.Control;
using Panel = System.Windows.Forms.Panel;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;

// ユーザーメディアエレメント

public class UMP : UserControl
{
    /// <summary>
    /// Every playback, clipping and mirroring call goes through this, so it must exist before
    /// DockNormal or ClearPlayList run.
    /// </summary>
    private MediaElm me; //ユーザーMediaElement
    /// <summary>
    /// Carries me into Windows Forms; it is moved between innerPanel and the full-screen window,
    /// and DockNormal rebuilds it if it was disposed.
    /// </summary>
    private ElementHost emHost;

    /// <summary>
    /// A value of -1 means nothing is selected; Play() treats that as start from entry 0, and most
    /// other commands reject it.
    /// </summary>
    private int    index      = 0;
    private double multi      = 1.0;   //拡大率
    private double rateX      = 0.5;
    private double rateY      = 0.5;
    private double volume     = 0.5;
    /// <summary>
    /// Holds the values Timer_Tick saw last; each tick compares against them to decide whether
    /// StatusChanged or MediaChanged fires.
    /// </summary>
    private PLAYSTATE prev_state = PLAYSTATE.UNLOAD;
    private int        prev_index = -1;
    private List<string> playList;

    private FullWnd fullScreenWnd;
    private bool    fullScreen;

    private System.ComponentModel.IContainer components;
    private Panel       outerPanel;
    private Panel       innerPanel;

    // コンストラクタ
    public UMP(Control cnt_ = null)
    {
        // Creates outerPanel and innerPanel, which DockNormal and AdjustSize use right after, so
        // it must run first.
        InitializeComponent();

        if (cnt_!=null){
            cnt_.Controls.Add(this);
            this.Dock = DockStyle.Fill;
        }
        me = new MediaElm();
        // Scrubbing lets a seek made while paused, as Fwd and Bwd do, update the shown frame.
        me.Player.ScrubbingEnabled = true;

        // Must follow the creation of me, which becomes the ElementHost child here.
        DockNormal();
        AdjustSize();

        this.SizeChanged += new EventHandler(UserMediaElementSizeChanged);

        // At this point playList is still null, so the call creates the list and sets index and
        // prev_index to -1.
        ClearPlayList();

        me.Player.MediaFailed += MediaFailed;
        me.Player.MediaEnded  += MediaEnded;
        me.MouseDoubleClick   += Mouse_DblClicked;
        me.Player.MediaOpened += MediaOpened;
    }

    #region プロパティ
    //曲切り替わり時イベント
    public EventHandler MediaChanged
    {
        // Stored as a plain delegate; each handler below checks it for null and invokes it with
        // this and empty EventArgs.
        get; set;
    }
    //状態変化時イベント
    public EventHandler StatusChanged
    {
        get; set;
    }
    //エラー発生時イベント
    public EventHandler MediaErrorOccured
    {
        get; set;
    }
    //ダブルクリック時イベント
    public EventHandler MouseDoubleClicked
    {
        get; set;
    }
    //状態
    public enum PLAYSTATE
    {
        STOPPED,
        PAUSED,
        PLAYING,
        UNLOAD
    }
    // メディアが読み込まれたか
    public bool IsMediaOpened {
        // MediaOpened sets this true once a source loads, and Timer_Tick sets it back to false
        // when the source is null.
        get; set;
    }

    // 再生時間(秒)
    public double MediaLength
    {
        get
        {
            // The duration is unknown until the media opens, so 0 is returned until then; that
            // holds back MediaChanged in Timer_Tick and caps Fwd at 0.
            if (me.Player.NaturalDuration.HasTimeSpan){
                return me.Player.NaturalDuration.TimeSpan.TotalSeconds;
            } else {
                return 0.0;
            }
        }
    }

    //再生位置 / 再生時間の文字列
    public string TimeString
    {
        get
        {
            if (me.Player.NaturalDuration.HasTimeSpan){
                string total, current;
                // Adding the span to DateTime's minimum value lets it format as a clock time, so
                // 90 seconds reads 00:01:30; a span of a day or more wraps, since HH only covers 0
                // to 23.
                DateTime time = new DateTime();
                time = time.Add(me.Player.NaturalDuration.TimeSpan);
                total   = time.ToString("HH:mm:ss");
                time = new DateTime();
                time = time.Add(me.Player.Position);
                current = time.ToString("HH:mm:ss");
                return string.Format("{0} / {1}", current, total);
            }
            return "--:--:-- / --:--:--";
        }
    }
    //再生位置
    public double PlayPosition
    {
        get
        {
            return me.Player.Position.TotalSeconds;
        }
        set
        {
            me.Player.Position = TimeSpan.FromSeconds(value);
        }
    }

    // 再生速度
    public double Rate{
        get{
            return me.Player.SpeedRatio;
        }
        set{
            me.Player.SpeedRatio = value;
        }
    }

    // 音量
    public double Volume{
        get{
            return volume;
        }
        set{
            // The setter takes a percentage: 50 stores 0.5, which the getter returns, and 150
            // stores 1.5 while the player receives 0.99.
            volume          = value/100.0;
            me.Player.Volume = Math.Min(volume,0.99);   // 不思議な1.0以上問題が起こるので回避
        }
    }

    public int CurrentIndex{
        get
        {
            return index;
        }

        set
        {
            // The value is not checked against the list and starts no playback; FilePath reads
            // playList[index], so a value at or past Count throws there.
            index = value;
        }
    }

    public int Count{
        get
        {
            return playList.Count;
        }
    }

    // プレイリスト
    public List<string> PlayList{
        get
        {
            return playList;
        }
    }

    // 平行移動x量
    public double RateX{
        get{
            return rateX;
        }
        set{
            rateX = value;
            ClipVideo();
        }
    }

    // 平行移動y量
    public double RateY{
        get{
            return rateY;
        }
        set{
            rateY = value;
            ClipVideo();
        }
    }

    // 拡大率
    public double Multi {
        get {
            return multi;
        }
        set {
            multi = value;
            ClipVideo();
        }
    }

    // 再生中のファイルパス
    public String FilePath {
        get {
            // An empty string is returned when nothing is selected, for example after
            // ClearPlayList or after the list has finished.
            if( playList.Count==0 || index < 0 )
            {
                return string.Empty;
            }
            return playList[ index ];
        }
    }

    // 再生中フラグ
    public PLAYSTATE PlayState {
        get {
            /// 再生  PLAYING
            /// 停止  STOPPED
            /// 一時停止  PAUSED
            /// 読込中  UNLOAD
            switch (me.State) {
                case MediaState.Play:       return PLAYSTATE.PLAYING;
                case MediaState.Stop:       return PLAYSTATE.STOPPED;
                case MediaState.Pause:      return PLAYSTATE.PAUSED;
                case MediaState.Close:
                // A closed or manual state counts as stopped while the list has entries, so only
                // an empty list reports UNLOAD.
                case MediaState.Manual:     return Count==0 ? PLAYSTATE.UNLOAD : PLAYSTATE.STOPPED;
            default:
                    return PLAYSTATE.UNLOAD;
            }
        }
    }

    // 全画面モード
    public bool FullScreen {
        get {
            return fullScreen;
        }
        set {
            // A request to enter full screen with nothing loaded is ignored, and fullScreen stays
            // unchanged.
            if (value && PlayState==PLAYSTATE.UNLOAD) {
                return;
            }
            fullScreen = value;
            // DockFull blocks in ShowDialog until the full-screen window closes, so this setter
            // returns only after full screen has ended.
            if (fullScreen) DockFull();
            else DockNormal();
        }
    }

    // 画像左右反転
    public bool Reversed {
        get {
            return me.Reversed;
        }
    }

    #endregion
    #region メソッド
    // 再生
    public bool Play(){
        if ( playList.Count==0 ){ return false; }
        // A negative index, as after ClearPlayList or the end of the list, restarts playback from
        // the first entry.
        if ( index<0 )
        {
            index = 0;
            Play( index );
            return true;
        }
        // Otherwise resumes the current source from its current position.
        me.Player.Play();
        return true;
    }
    // 一時停止
    public bool Pause(){
        if ( index<0 ){ return false; }
        // Acts as a toggle: playing pauses and paused resumes, while stopped or unloaded does
        // nothing but still returns true.
        switch (PlayState) {
            case PLAYSTATE.PLAYING: me.Player.Pause(); break;
            case PLAYSTATE.PAUSED:  me.Player.Play(); break;
            default: break;
        }
        return true;
    }
    // 再生
    public bool Play(int index_, double sec_ = 0.0){
        if ( playList.Count==0 ){ return false; }
        // The range is checked before index changes, so an out-of-range call keeps the current
        // entry; an empty path returns false after index has already moved.
        if ( index_<0 || Count-1<index_ ) return false;

        index = index_;
        string path = playList[ index_ ];
        if ( string.IsNullOrEmpty( path ) ){ return false; }
        me.Player.Source  = new Uri(path);
        // Any start offset is applied after Play; with sec_ at 0 or below, playback starts at the
        // beginning.
        if( sec_<=0 )
        {
            me.Player.Play();
        } else {
            me.Player.Play();
            me.Player.Position = TimeSpan.FromSeconds( sec_ );
        }
        return true;
    }
    // 停止
    public bool Stop(){
        me.Player.Stop();
        // The rewind to zero makes the next Play start at the beginning.
        me.Player.Position = TimeSpan.FromMilliseconds(0.0);
        return true;
    }
    // 解放
    public bool Close(){
        me.Player.Close();
        return true;
    }
    // 進む
    public bool Fwd(){
        if ( index<0 ){return false;}
        // Pausing first leaves a still frame; each call steps 1/27 second, so 1.0 becomes about
        // 1.037, capped at MediaLength.
        if ( PlayState==PLAYSTATE.PLAYING ){ Pause(); }
        PlayPosition = Math.Min( MediaLength, PlayPosition + 1.0/27.0 );
        return true;
    }
    // 戻る
    public bool Bwd(){
        if ( index<0 ){return false;}
        if ( PlayState==PLAYSTATE.PLAYING ){ Pause(); }
        // Mirrors Fwd backwards and is clamped at 0, so stepping back from 0.02 lands on 0.
        PlayPosition = Math.Max( 0.0, PlayPosition - 1.0/27.0);
        return true;
    }
    //曲送り
    public bool Next(){
        // Fails on the last entry or with nothing selected; MediaEnded relies on this false to
        // stop at the end of the list.
        if ( index<0 || index>=Count-1){ return false; }
        else
        {
            if (index<Count-1)
            {
                index++;
            }
            Play(index);
        }
        return true;
    }
    //曲戻し
    public bool Prev(){
        if ( index<0 ){ return false; }
        else
        {
            // Moves to the previous entry only when the position is under 1000 seconds and an
            // earlier entry exists; otherwise the current entry is reloaded from its start.
            if (PlayPosition < 1000 && index > 0)
            {
                index--;
            }
            Play(index);
        }
        return true;
    }
    // プレイリストに追加
    public void AddPlaylist(string filePath_, bool clear_ = false)
    {
        // With clear_ set, playback is stopped and the list emptied first; adding never starts
        // playback or changes index.
        if( clear_ ){ ClearPlayList(); }
        playList.Add( filePath_ );
    }

    public void AddPlaylist(List<string> filePath_, bool clear_ = false)
    {
        if( clear_ ){ ClearPlayList(); }
        playList.AddRange( filePath_ );
    }

    public void ClearPlayList()
    {
        // The player is stopped and closed before the list is emptied, so no source stays loaded
        // without an entry.
        Stop();
        me.Player.Close();
        if ( playList==null ){
            playList = new List<string>();
        } else {
            playList.Clear();
        }
        // Both are reset to -1, so Timer_Tick raises no MediaChanged until a new entry plays and
        // its length is known.
        prev_index  = -1;
        index       = -1;
    }

    // 左右反転
    public void ReverseVideo(){
        me.ReverseVideo();
        // Re-clipping after the mirror applies the current pan and zoom to the flipped picture.
        ClipVideo();
    }

    // 描画位置合わせ
    public void SetDrawPosition(){
        ClipVideo();
    }

    // タイマー
    public void Timer_Tick(object sender, EventArgs e){
        // Nothing in this class calls this handler; the host must attach it to a timer, or
        // StatusChanged, MediaChanged, IsMediaOpened and video visibility never update.
        if (me.Player.Source==null){ IsMediaOpened = false; }

        PLAYSTATE ps = PlayState;
        if ( ps==PLAYSTATE.UNLOAD || ps==PLAYSTATE.STOPPED )
        {
            // Hiding the video while stopped or unloaded leaves the black innerPanel showing.
            me.VideoVisible = false;
        } else {
            me.VideoVisible = true;
        }

        // 状態が変わった時、イベント通知
        if ( ps!=prev_state && StatusChanged!=null){
            StatusChanged( this, new EventArgs() );
        }
        prev_state = ps;

        // 再生メディアが変わった時、イベント通知
        int current_index = index;
        // The event waits until MediaLength is above zero, and prev_index moves only then, so a
        // new entry is reported on the first tick after its duration is known.
        if( current_index!=prev_index && MediaLength>0 ){
            if( MediaChanged!=null ){ MediaChanged( this, new EventArgs()); }
            prev_index = current_index;
        }
    }

    private void MediaOpened( object sender, RoutedEventArgs e )
    {
        // Sets the flag only when a source is set, which Timer_Tick clears again once the source
        // is null.
        if ( me.Player.Source!=null ){ IsMediaOpened = true; }
    }
    #endregion
    #region Utility
    // 切り出し比率の設定
    private void ClipVideo(){
        // Full screen always shows the centred, unzoomed picture, while the stored pan and zoom
        // are kept for normal mode; multi is cast to int, so 2.7 is passed as 2.
        if( fullScreen )
        {
            me.ClipVideo(0.5, 0.5, 1, new System.Windows.Size(innerPanel.Width, innerPanel.Height));
        } else
        {
             me.ClipVideo(rateX, rateY, (int)multi, new System.Windows.Size(innerPanel.Width, innerPanel.Height));
        }
    }
    #endregion
    #region 全画面モード切り替え
    // 通常モード
    private void DockNormal(){
        // The host is rebuilt only if it was disposed; otherwise the existing host, with me still
        // attached, is moved back into innerPanel.
        if ( emHost==null || emHost.IsDisposed ){
            emHost       = new ElementHost();
            emHost.Child = me;
            emHost.Dock  = DockStyle.Fill;
        }
        innerPanel.Controls.Add( emHost );
        ClipVideo();
    }
    // 全画面モード
    private void DockFull(){
        // FullWnd's constructor adds emHost to its own controls, which takes it out of innerPanel,
        // since a control has only one parent.
        fullScreenWnd = new FullWnd( emHost, this );

        ClipVideo();
        // ShowDialog blocks until the window closes on a key, a click or a stop; the lines after
        // it then restore normal docking.
        fullScreenWnd.ShowDialog();
        fullScreenWnd.Dispose();
        fullScreen = false;

        DockNormal();
    }

    // サイズ調整
    private void AdjustSize(){

        int wid         = this.Size.Width;
        int hgt         = this.Size.Height;
        double targetWid;
        double targetHgt;
        if ( wid>hgt*16/9.0 ){
            targetWid = (int)(hgt*16/9.0);
            targetHgt = hgt;
        } else {
            targetWid = wid;
            targetHgt = (int)(wid*9/16.0);
        }
        // Fits the largest 16:9 box inside the control: for 426x308, 426 is under 547.6 and 239.6
        // is under 308, so outerPanel becomes 426x239 at (0,34), letterboxed top and bottom.
        targetWid = Math.Min(wid, hgt*16/9.0);
        targetHgt = Math.Min(hgt, wid*9/16.0);

        outerPanel.Size     = new Size( (int)targetWid, (int)targetHgt );
        outerPanel.Location = new Point( (int)((wid-targetWid)/2), (int)((hgt-targetHgt)/2) );

        // Re-clipping makes the picture follow the new panel size.
        SetDrawPosition();
    }

    private void UserMediaElementSizeChanged(object sender, EventArgs e){
        AdjustSize();
        innerPanel.Refresh();
    }
    #endregion
    #region メディア再生イベント通知
    // 再生終了
    private void MediaEnded(object sender, RoutedEventArgs e)
    {
        // Advances to the next entry; at the end of the list it stops and sets index to -1, so the
        // next Play() starts again from the first entry.
        if(!Next())
        {
            Stop();
            index = -1;
        }
    }
    // ダブルクリック
    private void Mouse_DblClicked( object sender, MouseButtonEventArgs e ){
        // Passes the double-click on as this control's event, without the mouse details.
        if( MouseDoubleClicked!= null ){ MouseDoubleClicked(this, new EventArgs()); }
    }
    // メディア読込エラー
    private void MediaFailed( object sender, ExceptionRoutedEventArgs e )
    {
        // Only the sender and empty EventArgs are passed on to subscribers.
        if( MediaErrorOccured!=null){ MediaErrorOccured(this, new EventArgs()); }
    }
    #endregion
    #region "フルスクリーン管理クラス"
    // フルスクリーン管理クラス
    public class FullWnd: Form, IMessageFilter
    {
        private UMP parent;
        /// <summary>
        /// Polls parent.PlayState every 100 ms, so a stop, such as at the end of the playlist,
        /// closes the window.
        /// </summary>
        private Timer tm = new Timer();

        // コンストラクタ
        public FullWnd(ElementHost emHost_, UMP ume_)
        {
            parent = ume_;
            this.Controls.Add(emHost_);
            emHost_.Dock  = DockStyle.Fill;
            StartPosition = FormStartPosition.Manual;
            // A manual start position on the working area of the player's screen makes the
            // maximized window cover that monitor.
            Location      = Screen.FromControl(ume_).WorkingArea.Location;
            this.BackColor  = Color.Black;
            FormBorderStyle = FormBorderStyle.None;
            WindowState     = FormWindowState.Maximized;
            ShowIcon        = false;
            ShowInTaskbar   = false;
            this.Click      += new EventHandler(MouseClicked);
            this.PreviewKeyDown += new PreviewKeyDownEventHandler(KeyPressed);
            FormClosing     += new FormClosingEventHandler(WndClosing);

            // Registering as an application message filter lets PreFilterMessage see keys and
            // clicks before the hosted WPF content does.
            Application.AddMessageFilter(this);
            tm.Interval  = 100;
            tm.Tick     += new EventHandler(Timer_Tick);
            tm.Start();
        }
        private enum WM
        {
            WM_KEYDOWN = 0x100,     // キーが押された
            WM_KEYUP = 0x101,       // キーが離された
            WM_LBUTTONDOWN = 0x201, // マウスの左ボタンが押された
            WM_LBUTTONUP = 0x202,   // マウスの左ボタンを離した
            WM_LBUTTONDBLCLK = 0x203, //マウスの左ボタンがダブルクリックされた
            WM_RBUTTONDOWN = 0x0204,    //マウスの右ボタンが押された
            WM_RBUTTONUP = 0x205,   //マウスの右ボタンが離された
            WM_RBUTTONDBLCLK = 0x206,   //マウスの右ボタンがダブルクリックされた
            WM_MBUTTONDOWN = 0x207, //マウスの中央ボタンが押された
            WM_MBUTTONUP = 0x208,   //マウスの中央ボタンが離された
            WM_MBUTTONDBLCLK = 0x209,   //マウスの中央ボタンがダブルクリックされた
            WM_MOUSEWHEEL = 0x0020A,    //マウスホイールが回転した
            WM_MOUSEHWHEEL = 0x0020E,   //マウスホイールが左右に回転した
            WM_PARENTNOTIFY = 0x210,
        }


        // キー押下または左クリックでクローズする
        public bool PreFilterMessage( ref Message m){
            // The filter is application-wide, so it acts only while this window is visible; any
            // key down or left button down closes the window and, by returning true, is swallowed.
            if ( !this.Visible ) return false;
            switch( m.Msg ){
                case (int)WM.WM_KEYDOWN:
                case (int)WM.WM_LBUTTONDOWN:
                    Close();
                    return true;
            }
            return false;
        }

        // クリックイベント
        private void MouseClicked(object sender, EventArgs e){
            Close();
        }

        // キーイベント
        private void KeyPressed(object sender, PreviewKeyDownEventArgs e){
            Close();
        }

        // ウィンドウ閉じる時
        private void WndClosing(object sender, EventArgs e){
            // Runs during Close, before ShowDialog returns: the parent's setter calls DockNormal,
            // which moves emHost back into innerPanel while this window is still open. The
            // timer and the message filter are released, since this window is not shown again.
            tm.Dispose();
            Application.RemoveMessageFilter(this);
            parent.FullScreen = false;
        }

        // タイマー
        private void Timer_Tick(object sender, EventArgs e){
            // Only STOPPED closes the window; a pause keeps full screen open.
            switch (parent.PlayState) {
                case PLAYSTATE.STOPPED:
                    Close();
                    break;
            default:
                break;
            }
        }
    }
    #endregion
    #region コンポーネントデザイナで生成されたコード

    /// <summary>
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
    protected override void Dispose( bool disposing )
    {
        // The playlist is cleared on the UI thread here, never from the finalizer thread; then
        // the designer container is disposed, and base.Dispose disposes the child controls.
        if( disposing && me!=null )
        {
            ClearPlayList();
            me = null;
        }
        if( disposing && (components != null) )
        {
            components.Dispose();
        }
        base.Dispose( disposing );
    }
    #region コンポーネント デザイナで生成されたコード

    /// <summary> 
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
        outerPanel = new System.Windows.Forms.Panel();
        innerPanel = new System.Windows.Forms.Panel();
        outerPanel.SuspendLayout();
        SuspendLayout();
        // 
        // outerPanel
        // 
        outerPanel.Controls.Add(innerPanel);
        outerPanel.Location = new System.Drawing.Point(3, 3);
        outerPanel.Margin = new System.Windows.Forms.Padding(0);
        outerPanel.Name = "outerPanel";
        outerPanel.Size = new System.Drawing.Size(420, 305);
        outerPanel.TabIndex = 0;
        // 
        // innerPanel
        // 
        innerPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        innerPanel.BackColor = System.Drawing.Color.Black;
        innerPanel.Location = new System.Drawing.Point(3, 3);
        innerPanel.Margin = new System.Windows.Forms.Padding(0);
        innerPanel.Name = "innerPanel";
        innerPanel.Size = new System.Drawing.Size(414, 299);
        innerPanel.TabIndex = 0;
        // 
        // UserMediaElement
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(outerPanel);
        Margin = new System.Windows.Forms.Padding(0);
        Name = "UserMediaElement";
        Size = new System.Drawing.Size(426, 308);
        outerPanel.ResumeLayout(false);
        ResumeLayout(false);

    }

    #endregion
    #endregion "コンポーネントデザイナで生成されたコード"
}

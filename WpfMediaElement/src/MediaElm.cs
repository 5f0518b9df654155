/*
 * Wraps a MediaElement in a user control that chooses a render mode from the screen count, hides
 * or shows the video behind a shade panel, and pans, zooms and mirrors it with a render transform.
 * ReverseVideo only flips a flag that ClipVideo reads, so mirroring appears after the next
 * ClipVideo call. State reads the player's private playback state by reflection and caches the
 * lookup until Player is replaced.
 */
namespace WpfMediaElement
{
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for MediaElement.xaml
    /// </summary>
    public partial class MediaElm : UserControl
    {
        /// <summary>
        /// Mirror flag, toggled by ReverseVideo and applied only when ClipVideo builds the scale.
        /// </summary>
        private bool reversed;

        /// <summary>
        /// Cached reflection handles for State; a null helperField makes the next read repeat the
        /// whole lookup.
        /// </summary>
        private FieldInfo helperField;

        private object helperObject;

        private FieldInfo stateField;

        public MediaElm()
        {
            this.InitializeComponent();
            // The render mode is set on Loaded, when the control is attached and
            // PresentationSource.FromVisual can find its window.
            this.Loaded += delegate(object sender, RoutedEventArgs e) { this.SetRender(); };
        }

        /// <summary>
        /// Windowの時はRenderMode.Default、セカンドディスプレイの時はSoftwareに変更する。
        /// </summary>
        public void SetRender()
        {
            // More than one attached screen selects software rendering; a single screen keeps the
            // default mode.
            RenderMode mode = (System.Windows.Forms.Screen.AllScreens.Length > 1) ? RenderMode.SoftwareOnly : RenderMode.Default;

            PresentationSource source = PresentationSource.FromVisual(this);
            if (source.CompositionTarget is HwndTarget) {
                ((HwndTarget)source.CompositionTarget).RenderMode = mode;
            }
        }
        public MediaElement Player {
            get {
                return this.MediaElement1;
            }
            set {
                this.MediaElement1 = value;
                // The reflected helper belongs to the replaced element, so State looks it up again.
                this.helperField = null;
            }
        }

        public bool VideoVisible {
            get {
                // The video counts as visible when the shade panel covering it is hidden.
                return this.shadePanel.Visibility == Visibility.Hidden;
            }
            set {
                if (value)
                    this.shadePanel.Visibility = Visibility.Hidden;
                else
                    this.shadePanel.Visibility = Visibility.Visible;
            }
        }

        public bool Reversed {
            get {
                return this.reversed;
            }
        }

        /// <summary>
        /// ビデオ画像を左右反転
        /// </summary>
        public void ReverseVideo()
        {
            this.reversed = !this.reversed;
        }

        /// <summary>
        /// 画像を指定された中心位置、倍率で表示
        /// </summary>
        /// <param name="rateX">中心位置X</param>
        /// <param name="rateY">中心位置Y</param>
        /// <param name="multi">拡大率</param>
        /// <param name="size_">ウィンドウサイズ</param>
        public void ClipVideo(double rateX, double rateY, int multi, Size size_)
        {
            TransformGroup group = new TransformGroup();
            TranslateTransform move = new TranslateTransform();
            // Example: size 800x600, rateX 0.25, rateY 0.5 gives move (200, 0), shifting the point
            // (200, 300) to the centre (400, 300). Scaling about the centre then magnifies around
            // that point, provided size_ matches the player's size.
            move.X = (size_.Width / 2 - (rateX * size_.Width));
            move.Y = (size_.Height / 2 - (rateY * size_.Height));
            group.Children.Add(move);
            this.Player.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            ScaleTransform scale = new ScaleTransform();
            // A negative X factor mirrors the image around the centre, so the chosen point stays
            // centred when reversed.
            scale.ScaleX = this.reversed ? (-1 * multi) : multi;
            scale.ScaleY = multi;
            group.Children.Add(scale);

            this.Player.RenderTransform = group;
        }

        /// <summary>
        /// 現在の再生アプリの実行状態
        /// </summary>
        public MediaState State {
            get {
                // Without a Source, Close is returned and no reflection is done.
                if (this.Player.Source == null) {
                    return MediaState.Close;
                }
                if ((this.helperField == null)) {
                    this.helperField =
                            typeof(MediaElement).GetField("_helper", (BindingFlags.Instance | BindingFlags.NonPublic));
                    this.helperObject = this.helperField.GetValue(this.MediaElement1);
                    this.stateField =
                            this.helperObject.GetType().GetField("_currentState",
                                (BindingFlags.Instance | BindingFlags.NonPublic));
                }

                // Each call reads only the current value; the field handles stay cached.
                return (MediaState)this.stateField.GetValue(this.helperObject);
            }
        }
    }
}

/*
 * Extends the WinForms Button so its Image and BackgroundImage switch among three caller-supplied
 * sets: normal, pressed and disabled. Mouse down switches to the pressed set and mouse up back to
 * the normal set, while a change of Enabled picks the normal or disabled set. The ButtonHeld flag
 * lets other code keep the pressed look after the mouse is released, and clearing it through its
 * setter returns the button to normal via Pressed. The button also always reports itself focused
 * and shows no focus cues.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;

namespace MPlayer_FormVer
{
    #region OriginalButton

    /// <summary>
    /// Drawingプロパティの変更を上書きしないように調整
    /// </summary>
    public class OrginalButton : Button
    {
        /// <summary>
        /// Image pairs for each visual state; any one left null means that state keeps whatever
        /// Image or BackgroundImage the button currently shows.
        /// </summary>
        public System.Drawing.Image NormalImage { get; set; }
        public System.Drawing.Image PressedImage { get; set; }
        public System.Drawing.Image DisabledImage { get; set; }
        public System.Drawing.Image NormalBackGroundImage { get; set; }
        public System.Drawing.Image PressedBackGroundImage { get; set; }
        public System.Drawing.Image DisabledBackGroundImage { get; set; }
        /// <summary>
        /// Backing fields; pressed only records the state, while the visible images are changed in
        /// the Pressed setter and the mouse handlers.
        /// </summary>
        private bool pressed;
        private bool buttonHeld;
 
        public bool Pressed
        {
            get { return pressed; }
            set
            {
                // The flag is stored even while disabled, but images change only while Enabled, so
                // a disabled button keeps its disabled images.
                pressed = value;
                if (value) // 押下状態へ変更
                {
                    if (this.Enabled) // ボタンが使用可能な場合
                    {

                        if (PressedBackGroundImage != null) // 背景画像が指定されている場合
                        {
                            this.BackgroundImage = PressedBackGroundImage; // 背景画像を変更
                        }
                        if (PressedImage != null) // 上で画像が設定されている場合
                        {
                            this.Image = PressedImage; // 画像を変更
                        }

                    }
                }
                else // 通常へ変更
                {
                    if (this.Enabled) // ボタンが使用可能な場合
                    {

                        if (NormalBackGroundImage != null) // 背景画像が指定されている場合
                        {
                            this.BackgroundImage = NormalBackGroundImage; // 背景画像を変更
                        }
                        if (NormalImage != null) // 上で画像が設定されている場合
                        {
                            this.Image = NormalImage; // 画像を変更
                        }

                    }
                }
            }
        }

        /// <summary>
        /// マウスでボタンが押されたままの状態
        /// </summary>
        public bool ButtonHeld
        {
            get { return buttonHeld; }
            set
            {
                buttonHeld = value;
                // Only clearing the hold acts: it forces Pressed to false, which restores the
                // normal images; setting it true changes no image by itself.
                if (!value)
                {
                    this.Pressed = false;
                }
            }
        }

        /// <summary>
        /// 常にtrueを返す
        /// </summary>
        public override bool Focused
        {
            get { return true; }
        }

        /// <summary>
        /// 常にfalseを返す
        /// </summary>
        protected override bool ShowFocusCues
        {
            // Returning false keeps the base Button from drawing focus cues, even though Focused
            // always reports true.
            get { return false; }
        }

        /// <summary>
        /// ボタンの使用可能状態が変更された時の処理（オーバーライド）
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Images are swapped before the base call raises EnabledChanged, so handlers of that
            // event already see the new images; the pressed flag is left as it was.
            if (this.Enabled) // 使用可能となった場合
            {

                if (NormalBackGroundImage != null) // 背景画像が指定されている場合
                {
                    this.BackgroundImage = NormalBackGroundImage; // 背景画像を変更
                }
                if (NormalImage != null) // 上で画像が設定されている場合
                {
                    this.Image = NormalImage; // 画像を変更
                }

            }
            else // 使用不可能となった場合
            {
      
                if (DisabledBackGroundImage != null) // 背景画像が指定されている場合
                {
                    this.BackgroundImage = DisabledBackGroundImage; // 背景画像を変更
                }
                if (DisabledImage != null) // 上で画像が設定されている場合
                {
                    this.Image = DisabledImage; // 画像を変更
                }

            }
            base.OnEnabledChanged(e); // 基本クラスの同名関数を実行（オリジナルの処理も実行）
        }

        /// <summary>
        /// マウスボタンを押した際の処理（オーバーライド）
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {

            // The setter applies the pressed images only while Enabled; the lines after it apply
            // them again with no Enabled check.
            this.Pressed = true; // 押下状態へ変更

            if (PressedBackGroundImage != null) // 背景画像が指定されていた場合
            {
                this.BackgroundImage = PressedBackGroundImage; // 背景画像を変更
            }
            if (PressedImage != null) // 上で画像が設定されていた場合
            {
                this.Image = PressedImage; // 画像を変更
            }

            base.OnMouseDown(mevent); // 基本クラスの同名関数を実行（オリジナルの処理も実行）
        }
        /// <summary>
        /// マウスボタンを離した際の処理（オーバーライド）
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // While ButtonHeld is true the release changes nothing visible and Pressed stays true,
            // so the pressed look persists until ButtonHeld is set to false.
            if (!ButtonHeld)
            {

                this.Pressed = false; // 押下状態を解除

                if (NormalBackGroundImage != null) // 背景画像が指定されている場合
                {
                    this.BackgroundImage = NormalBackGroundImage; // 背景画像を変更
                }
                if (NormalImage != null) // 上で画像が設定されている場合
                {
                    this.Image = NormalImage; // 画像を変更
                }
            }
            // Base mouse-up processing runs in both branches, whether or not the hold kept the
            // pressed look.
            base.OnMouseUp(mevent); // 基本クラスの同名関数を実行（オリジナルの処理も実行）
        }

    }
    #endregion
}

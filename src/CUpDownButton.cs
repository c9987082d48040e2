/*
 * A pair of up and down buttons with a centered text label that steps through a list of strings.
 * Button clicks and the SelectedIndex setter both go through SetIndex. SetIndex lets a Changing
 * handler adjust the requested index, then wraps or clamps it into the list, updates the label,
 * and raises Changed only if the index actually moved. Dispose unhooks the click handlers before
 * disposing the parts.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniTablet
{
    class CUpDownButton : IDisposable
    {
        CButton UpButton;
        CButton DownButton;
        CTextSprite Text;

        /// <summary>
        /// Read by index on every change and when the label is first built, so the list must hold
        /// at least one item.
        /// </summary>
        IList<string> Values;

        readonly bool Loop;

        #region SelectedIndex
        int _SelectedIndex;
        public int SelectedIndex
        {
            get
            {
                return _SelectedIndex;
            }
            set
            {
                // Setting the current value does nothing, so Changing is not raised for it.
                if (SelectedIndex == value)
                    return;

                SetIndex(value);
            }
        }
        #endregion

        public string SelectedValue
        {
            get
            {
                return Values[SelectedIndex];
            }
        }

        /// <summary>
        /// Receives the old index and the requested index by ref before any wrapping or clamping,
        /// so a handler can replace the target.
        /// </summary>
        public UpDownButtonChangingEvent Changing;
        public BasicEvent Changed;

        #region Visible
        public bool Visible
        {
            get
            {
                // Reports the up button only; the setter keeps all three parts in step.
                return UpButton.Visible;
            }
            set
            {
                UpButton.Visible = value;
                DownButton.Visible = value;
                Text.Visible = value;
            }
        }
        #endregion

        public CUpDownButton(TUpDownButtonStyle style, IList<string> values_, bool loop_,
            Vector2 position, int zBase) 
        {
            Values = values_;
            Loop = loop_;

            TTexture upTexture1;
            TTexture upTexture2;
            TTexture downTexture1;
            TTexture downTexture2;
            TFont textFont;

            switch (style)
            {
                case TUpDownButtonStyle.Thin:
                    upTexture1 = TTexture.Settings_ThinUp1;
                    upTexture2 = TTexture.Settings_ThinUp2;
                    downTexture1 = TTexture.Settings_ThinDown1;
                    downTexture2 = TTexture.Settings_ThinDown2;
                    textFont = TFont.Small;
                    break;
                case TUpDownButtonStyle.Wide:
                    upTexture1 = TTexture.Settings_WideUp1;
                    upTexture2 = TTexture.Settings_WideUp2;
                    downTexture1 = TTexture.Settings_WideDown1;
                    downTexture2 = TTexture.Settings_WideDown2;
                    textFont = TFont.Small;
                    break;
                case TUpDownButtonStyle.TimeLeft:
                    upTexture1 = TTexture.Settings_TimeLeftUp1;
                    upTexture2 = TTexture.Settings_TimeLeftUp2;
                    downTexture1 = TTexture.Settings_TimeLeftDown1;
                    downTexture2 = TTexture.Settings_TimeLeftDown2;
                    textFont = TFont.Medium;
                    break;
                case TUpDownButtonStyle.TimeRight:
                    upTexture1 = TTexture.Settings_TimeRightUp1;
                    upTexture2 = TTexture.Settings_TimeRightUp2;
                    downTexture1 = TTexture.Settings_TimeRightDown1;
                    downTexture2 = TTexture.Settings_TimeRightDown2;
                    textFont = TFont.Medium;
                    break;
                default:
                    throw new Exception("Unexpected UpDown Button Style: " + style);
            }

            UpButton = new CButton(upTexture1, upTexture2, position, zBase);

            Texture2D UpTexture = Globals.TextureManager[upTexture1];
            // The down button sits directly below the up button, offset by the up texture's
            // height.
            position.Y += UpTexture.Height;

            DownButton = new CButton(downTexture1, downTexture2, position, zBase);

            // The label goes at the horizontal centre of the up texture, level with the top of the
            // down button, and is drawn one layer above the buttons.
            position.X += UpTexture.Width / 2;

            // _SelectedIndex is still 0 here, so the label starts with Values[0].
            Text = new CTextSprite(textFont, SelectedValue, position, zBase + 1);
            Text.Alignment = TImageAlignment.Center;

            RigEvents(true);
        }

        public void Dispose()
        {
            RigEvents(false);

            Utilities.SafeDispose(ref UpButton);
            Utilities.SafeDispose(ref DownButton);
            Utilities.SafeDispose(ref Text);
        }

        void RigEvents(bool add)
        {
            if (add)
            {
                UpButton.Clicked += UpButton_Clicked;
                DownButton.Clicked += DownButton_Clicked;
            }
            else
            {
                UpButton.Clicked -= UpButton_Clicked;
                DownButton.Clicked -= DownButton_Clicked;
            }
        }

        void UpButton_Clicked(object caller)
        {
            SetIndex(SelectedIndex + 1);
        }

        void DownButton_Clicked(object caller)
        {
            SetIndex(SelectedIndex - 1);
        }

        void SetIndex(int newIndex)
        {
            int oldIndex = SelectedIndex;

            if (Changing != null)
                Changing(this, SelectedIndex, ref newIndex);

            // Out-of-range indices either wrap or clamp, and only to the far end, whatever the
            // overshoot. With 4 values at index 3, Up gives 4, which becomes 0 when Loop is set
            // and stays 3 when it is not.
            if (newIndex >= Values.Count)
            {
                if (Loop)
                    newIndex = 0;
                else
                    newIndex = Values.Count - 1;
            }
            else if (newIndex < 0)
            {
                if (Loop)
                    newIndex = Values.Count - 1;
                else
                    newIndex = 0;
            }

            // The label is rewritten even when the index is unchanged; Changed fires only on a
            // real move.
            _SelectedIndex = newIndex;
            Text.Text = Values[newIndex];
            if (oldIndex != newIndex && Changed != null)
                Changed(this);
        }
    }
}

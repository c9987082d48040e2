/*
 * Draws a string in a managed font and wraps it at MaxWidthPx. Whole trailing lines past
 * MaxHeightPx are cut, and a cut can optionally end in "...". Setters that change layout mark the
 * sprite Dirty. Draw, or an explicit Recalculate, then rebuilds ShownText character by character
 * and works out the aligned DrawPosition once, and later frames draw that result. A limit of -1
 * means no limit. Color and Visible take effect without any recalculation.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// A component that draws text and is capable of adding newlines to wrap the text.
    /// The most commonly consumpt settings are MaxWidthPX and Alignment.
    /// </summary>
    class CTextSprite : CDrawableBase
    {
        // caller interface

        /// <summary>
        /// Setting this to false will result in no drawing
        /// </summary>
        public bool Visible = true;
        /// <summary>
        /// Read straight from the field in Draw, so changing it needs no layout pass.
        /// </summary>
        public Color Color = Color.White;
        
        TImageAlignment _Alignment;
        /// <summary>
        /// Which part of the string will be placed at the position
        /// </summary>
        public TImageAlignment Alignment
        {
            get
            {
                return _Alignment;
            }
            set
            {
                if (_Alignment == value)
                {
                    return;
                }
                _Alignment = value;
                Dirty = true;
            }
        }

        Vector2 _Position;
        public Vector2 Position
        {
            get
            {
                return _Position;
            }
            set
            {
                if (_Position == value)
                {
                    return;
                }
                _Position = value; 
                Dirty = true;
            }
        }

        /// <summary>
        /// Top-left point passed to DrawString. It is worked out from Position, the measured
        /// ShownText size and Alignment.
        /// </summary>
        Vector2 DrawPosition;

        TFont FontEnum;
        SpriteFont FontObj;
        public TFont Font
        {
            set
            {
                if (FontEnum == value)
                {
                    return;
                }
                FontEnum = value;
                // The SpriteFont is looked up once here, and every measurement uses it.
                FontObj = Globals.FontManager[FontEnum];
                Dirty = true;

            }
            get
            {
                return FontEnum;
            }
        }

        string _Text;
        public virtual string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                if (_Text == value)
                {
                    return;
                }
                _Text = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// -1 turns wrapping off. Any other value is the widest a line may measure in pixels.
        /// </summary>
        int _MaxWidthPx = -1;
        public virtual int MaxWidthPx
        {
            get
            {
                return _MaxWidthPx;
            }
            set
            {
                if (_MaxWidthPx == value)
                {
                    return;
                }
                _MaxWidthPx = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// -1 turns the height cut off. Text is cut only at line breaks, never partway through a
        /// line.
        /// </summary>
        int _MaxHeightPx = -1;
        public virtual int MaxHeightPx
        {
            get
            {
                return _MaxHeightPx;
            }
            set
            {
                if (_MaxHeightPx == value)
                {
                    return;
                }
                _MaxHeightPx = value;
                Dirty = true;
            }
        }

        bool _Ellipsis;
        public bool Ellipsis
        {
            get
            {
                return _Ellipsis;
            }
            set
            {
                if (_Ellipsis == value)
                {
                    return;
                }
                _Ellipsis = value;
                Dirty = true;
            }
        }

        // internal state

        bool Dirty = true;
        /// <summary>
        /// Text after wrapping and cutting, which is what actually gets drawn and measured.
        /// </summary>
        string ShownText; // text after processing into lines

        public CTextSprite(TFont font_, string text_, Vector2 position_, int zLayer_) : base(zLayer_)
        {
            Font = font_;
            Text = text_;
            Position = position_;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (Visible == false)
            {
                return;
            }

            if (Dirty)
            {
                Recalculate();
            }

            spriteBatch.DrawString(FontObj, ShownText, DrawPosition, Color);
        }

        /// <summary>
        /// Returns at once when nothing changed. Otherwise it rebuilds the lines, measures the
        /// result, places it by Alignment and clears Dirty.
        /// </summary>
        public void Recalculate()
        {
            if (Dirty == false)
            {
                return; // nothing has changed
            }

            CalculateDimensions();

            Vector2 size = FontObj.MeasureString(ShownText);
            DrawPosition = CalculateDrawPosition(Position, size, Alignment);

            Dirty = false;
        }

        void CalculateDimensions()
        {
            // Rebuilt from scratch on every recalculation. Empty Text leaves it empty.
            ShownText = "";
           
            if (Text == "")
            {
                return; // empty text
            }

            // temporaries updated in the loop as we go
            int lastWordSeparatorIndex = -1;
            int lastLineBreakIndex = -1;

            int i = 0;
            bool done = false;
            bool complete = false; // whether we are breaking out due to having consumed all text
            while(done == false)
            {
                char newChar = Text[i];
				// Characters the font lacks, other than whitespace, trip an assert in debug builds
				// and are left out of ShownText.
				if (FontObj.Characters.Contains(newChar) == false && char.IsWhiteSpace(newChar) == false)
				{
					Debug.Assert(false, "We have a character which will not be shown!");
				}
                else
                {
                    if (newChar == ' ' || newChar == '\t')
                    {
                        // Where a wrap would break. The separator itself is dropped when the line
                        // is split there.
                        lastWordSeparatorIndex = ShownText.Length;
                    }
                    // A hard newline starts a new line, so there is no earlier separator on it and
                    // a height cut can fall back to this point.
                    if (newChar == '\n')
                    {
                        lastWordSeparatorIndex = -1;
                        lastLineBreakIndex = ShownText.Length;
                    }

                    ShownText += newChar;
                    Vector2 shownTextSize = FontObj.MeasureString(ShownText);

                    if (MaxWidthPx != -1 && shownTextSize.X > MaxWidthPx)
                    {
                        string textToKeep;
                        string textForNextLine;
                        // Example: if "the cat" fits but "the cats" is wider than MaxWidthPx,
                        // adding 's' splits at the space at index 3, giving "the\ncats".
                        if (lastWordSeparatorIndex != -1)
                        {
                            textToKeep = ShownText.Substring(0, lastWordSeparatorIndex);
                            textForNextLine = ShownText.Substring(lastWordSeparatorIndex + 1);
                        }
                        else
                        {
                            // current word is oversize
                            // break it at the current spot
                            textToKeep= ShownText.Substring(0, ShownText.Length - 1);
                            // No space on this line, so only the character that overflowed moves
                            // to the next line.
                            textForNextLine = newChar.ToString();
                        }

                        ShownText = textToKeep + '\n' + textForNextLine;
                        // Points at the newly inserted '\n', so a height cut drops the line that
                        // was just wrapped.
                        lastLineBreakIndex = textToKeep.Length;
                        lastWordSeparatorIndex = -1;

                        shownTextSize = FontObj.MeasureString(ShownText);
                    }

                    // A cut needs at least one line break, so a single line taller than
                    // MaxHeightPx is kept. The cut removes everything from the last break on,
                    // including the current character, and stops processing.
                    if (MaxHeightPx != -1 && lastLineBreakIndex != -1 &&
                        shownTextSize.Y > MaxHeightPx)
                    {
                        ShownText = ShownText.Substring(0, lastLineBreakIndex);
                        done = true;
                        complete = false;
                    }
                }

                i++;
                // A cut on the last character stays incomplete.
                if (i == Text.Length && done == false)
                {
                    done = true;
                    complete = true;
                }
            }

            // Replaces the last three kept characters with "...", so the result keeps its length;
            // fewer than three kept characters all give way to it.
            if (complete == false && Ellipsis)
            {
                ShownText = ShownText.Substring(0, System.Math.Max(ShownText.Length - 3, 0));
                ShownText = ShownText + "...";
            }
        }
    }
}

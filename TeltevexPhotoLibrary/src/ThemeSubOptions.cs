/*
 * Shows an album's themes as a grid of cards and raises OnSelected with the layout of the chosen
 * theme. Refresh loads either full or blank themes and calls OnResize directly to size the panel
 * before repainting. OnResize, OnMouseDown and OnPaint each recompute the same grid: at most four
 * columns, with cells a quarter of the content width and a third of its height, centered below the
 * bar. A press stores the hit cell in Selected and paint highlights it. The release raises the
 * event and clears Selected, so a press must come before its release.
 */
namespace Teltevex.Photo.Library
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Teltevex.Client;
    using Teltevex.Client.GUI;
    using Teltevex.Client.TouchGUI;

    public class ThemeSubOptions : RenderContainer
    {
        /// <summary>
        /// Backing delegate for OnSelected, invoked directly by OnMouseUp.
        /// </summary>
        private ThemeSelectedEventHandler OnSelectedEvent;

        public event ThemeSelectedEventHandler OnSelected
        {
            // Lock-free add: combines a snapshot with the new handler and swaps it in with
            // CompareExchange, retrying if another thread changed the field in between, so no
            // concurrent subscription is lost.
            add
            {
                ThemeSelectedEventHandler Test;
                ThemeSelectedEventHandler Old = this.OnSelectedEvent;
                do
                {
                    Test = Old;
                    ThemeSelectedEventHandler NewValue = (ThemeSelectedEventHandler)Delegate.Combine(Test, value);
                    Old = System.Threading.Interlocked.CompareExchange<ThemeSelectedEventHandler>(ref this.OnSelectedEvent, NewValue, Test);
                }
                while (Old != Test);
            }
            // Same retry loop using Delegate.Remove; removing a handler that was never added
            // leaves the list unchanged.
            remove
            {
                ThemeSelectedEventHandler Test;
                ThemeSelectedEventHandler Old = this.OnSelectedEvent;
                do
                {
                    Test = Old;
                    ThemeSelectedEventHandler NewValue = (ThemeSelectedEventHandler)Delegate.Remove(Test, value);
                    Old = System.Threading.Interlocked.CompareExchange<ThemeSelectedEventHandler>(ref this.OnSelectedEvent, NewValue, Test);
                }
                while (Old != Test);
            }
        }

        /// <summary>
        /// Themes in grid order; null until Refresh runs, which OnResize and OnPaint check before
        /// using it.
        /// </summary>
        private Theme[] MyThemes;
        private Album MyAlbum = null;
        /// <summary>
        /// Shared fallback picture for themes without an image, loaded on first need and then
        /// reused.
        /// </summary>
        private Bitmap DefaultImage = null;
        /// <summary>
        /// True when full themes are listed. It is passed on with OnSelected, and when false the
        /// cards reserve a bottom strip for the blank bar.
        /// </summary>
        private bool MyFull = false;
        /// <summary>
        /// Index into MyThemes of the pressed card, or -1 when nothing is pressed.
        /// </summary>
        private int Selected = -1;

        public ThemeSubOptions()
        {
            base.Text = Language.Get("ThemeOptions");
        }

        public Album Album
        {
            get
            {
                return this.MyAlbum;
            }
        }

        /// <summary>
        /// NewAlbum must not be null, because its theme list is read at once.
        /// </summary>
        public void Refresh(Album NewAlbum, bool NewFull)
        {
            this.MyAlbum = NewAlbum;
            this.MyFull = NewFull;
            if (NewFull)
            {
                this.MyThemes = this.MyAlbum.GetAvailableFullThemes();
            }
            else
            {
                this.MyThemes = this.MyAlbum.GetAvailableBlankThemes();
            }
            // Runs layout directly, so InnerBounds follows the new theme count even when the
            // control size has not changed.
            this.OnResize(null);
            base.Refresh();
        }

        protected override void OnResize(EventArgs e)
        {
            if (this.MyThemes != null)
            {
                // Columns is the rounded-up square root of the count, capped at 4, and rows follow
                // from it. For example, 7 themes give 3 columns and 3 rows, and 20 themes give 4
                // columns and 5 rows.
                int Columns = (int)Math.Ceiling(Math.Sqrt(this.MyThemes.Length));
                if (Columns > 4)
                {
                    Columns = 4;
                }
                int Rows = (int)Math.Ceiling(((float)this.MyThemes.Length) / Columns);
                Rectangle b = new Rectangle(Style.DefaultMargin, Style.DefaultBarHeight + Style.DefaultMargin, base.Width - Style.DefaultMargin - Style.DefaultMargin, (base.Height - Style.DefaultBarHeight) - Style.DefaultMargin - Style.DefaultMargin);
                // Cell size depends only on the content area, never on the count, so fewer themes
                // give a smaller grid rather than larger cells. b.Width / 4 is integer division
                // before the result becomes a float.
                float CellWidth = b.Width / 4;
                float CellHeight = b.Height / 3;
                int W = ((int)(Columns * CellWidth)) - Style.DefaultMargin;
                // Keeps the panel at least six bar heights wide.
                if (W < (Style.DefaultBarHeight * 6))
                {
                    W = Style.DefaultBarHeight * 6;
                }
                int H = ((int)(Rows * CellHeight)) - Style.DefaultMargin;
                // Centers the W by H grid in the control. It adds one margin on each side
                // horizontally, and three margins plus one bar height vertically, then shifts the
                // top up by one and a half margins and half a bar height.
                base.InnerBounds = new Rectangle((((base.Width - W) / 2) - Style.DefaultMargin), (((base.Height - H) / 2) - ((int)(Style.DefaultMargin * 1.5)) - (Style.DefaultBarHeight / 2)), W + (Style.DefaultMargin * 2), H + ((Style.DefaultMargin * 3) + Style.DefaultBarHeight));
            }
            base.OnResize(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Repeats the grid math from OnResize without the minimum width, matching the SW and
            // SH that OnPaint uses to place cells.
            int Columns = (int)Math.Ceiling(Math.Sqrt(this.MyThemes.Length));
            if (Columns > 4)
            {
                Columns = 4;
            }
            int Rows = (int)Math.Ceiling(((float)this.MyThemes.Length) / Columns);
            Rectangle b = new Rectangle(Style.DefaultMargin, Style.DefaultBarHeight + Style.DefaultMargin, base.Width - Style.DefaultMargin - Style.DefaultMargin, (base.Height - Style.DefaultBarHeight) - Style.DefaultMargin - Style.DefaultMargin);
            float CellWidth = b.Width / 4;
            float CellHeight = b.Height / 3;
            int W = ((int)(Columns * CellWidth)) - Style.DefaultMargin;
            int H = ((int)(Rows * CellHeight)) - Style.DefaultMargin;
            // Converts the click to a column and row relative to the centered grid. For example,
            // with CellWidth 100, a 50-pixel centering offset and a click 280 pixels past b.Left,
            // X is (280 - 50) / 100 = 2.
            int X = ((e.X - b.Left) - ((b.Width - W) / 2)) / ((int)CellWidth);
            int Y = ((e.Y - b.Top) - ((b.Height - H) / 2)) / ((int)CellHeight);
            // Cleared first, so any miss leaves nothing selected.
            this.Selected = -1;
            if ((((X < 0) || (Y < 0)) || (X >= Columns)) || (Y >= Rows))
            {
                return;
            }
            // Index is row-major, so empty cells in the last row give indexes past the end and are
            // rejected. For example, with 7 themes in 3 columns, row 2 column 2 gives 8, which is
            // out of range.
            this.Selected = (Y * Columns) + X;
            if ((this.Selected < 0) || (this.Selected >= this.MyThemes.Length))
            {
                this.Selected = -1;
            }
            else
            {
                // Only a hit on a real theme repaints and passes the press to the base class.
                base.Invalidate();
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Fires only when the press landed on a theme. The theme's layout is requested now,
            // using the current album. Selected is reset after the handlers return, so the
            // highlight is no longer drawn on later paints.
            if ((this.Selected != -1) && (this.OnSelectedEvent != null))
            {
                this.OnSelectedEvent(this.MyThemes[this.Selected].GetLayout(this.MyAlbum), this.MyFull);
                this.Selected = -1;
            }
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.MyThemes != null)
            {
                int Columns = (int)Math.Ceiling(Math.Sqrt(this.MyThemes.Length));
                if (Columns > 4)
                {
                    Columns = 4;
                }
                int Rows = (int)Math.Ceiling(((float)this.MyThemes.Length) / Columns);
                int X = 0;
                int Y = 0;
                Rectangle b = new Rectangle(Style.DefaultMargin, Style.DefaultBarHeight + Style.DefaultMargin, base.Width - Style.DefaultMargin - Style.DefaultMargin, (base.Height - Style.DefaultBarHeight) - Style.DefaultMargin - Style.DefaultMargin);
                float CellWidth = b.Width / 4;
                float CellHeight = b.Height / 3;
                int SW = ((int)(Columns * CellWidth)) - Style.DefaultMargin;
                int SH = ((int)(Rows * CellHeight)) - Style.DefaultMargin;
                // Draws at most 12 cards in row-major order, with X and Y tracking the current
                // column and row.
                for (int I = 0; (I < this.MyThemes.Length) && (I < 12); I++)
                {
                    Theme T = this.MyThemes[I];
                    string Text = T.Name;
                    // Each card is offset by the grid's centering plus its column and row, and
                    // loses one margin in each dimension, which leaves a gap between neighbors.
                    Rectangle bounds = new Rectangle(b.Left + ((b.Width - SW) / 2) + ((int)(CellWidth * X)), b.Top + ((b.Height - SH) / 2) + ((int)(CellHeight * Y)), ((int)CellWidth) - Style.DefaultMargin, ((int)CellHeight) - Style.DefaultMargin);
                    // Builds a rounded rectangle from four corner arcs of diameter twice
                    // Style.Corner; the pressed card is filled with the highlight brush.
                    int C = Style.Corner + Style.Corner;
                    GraphicsPath CellPath = new GraphicsPath();
                    CellPath.AddArc(bounds.Left, bounds.Top, C, C, 180f, 90f);
                    CellPath.AddArc((bounds.Right - 1) - C, bounds.Top, C, C, 270f, 90f);
                    CellPath.AddArc((bounds.Right - 1) - C, (bounds.Bottom - 1) - C, C, C, 0f, 90f);
                    CellPath.AddArc(bounds.Left, (bounds.Bottom - 1) - C, C, C, 90f, 90f);
                    if (this.Selected == I)
                    {
                        e.Graphics.FillPath(Style.HighlightBrush, CellPath);
                    }
                    else
                    {
                        e.Graphics.FillPath(Style.MenuBrush, CellPath);
                    }
                    CellPath.Dispose();
                    // The title font is 8 percent of the cell height and is laid out in the middle
                    // 90 percent of the card. Its measured height sF pushes the preview image down
                    // below it.
                    float NewFontSize = CellHeight * 0.08f;
                    SizeF sF = e.Graphics.MeasureString(Text, Style.GetFont(NewFontSize), (int)(bounds.Width * 0.9), Art.SCFormat);
                    e.Graphics.DrawString(Text, Style.GetFont(NewFontSize), Brushes.Black, new Rectangle(bounds.Left + ((int)(bounds.Width * 0.05)), bounds.Top + ((int)(bounds.Height * 0.05)), (int)(bounds.Width * 0.9), (int)(bounds.Height * 0.9)), Art.SCFormat);
                    Bitmap B = T.Image;
                    if (B == null)
                    {
                        if (this.DefaultImage == null)
                        {
                            // This Bitmap constructor reads an embedded resource named relative to
                            // the namespace of the ThemeOptions type.
                            this.DefaultImage = new Bitmap(typeof(ThemeOptions), "BlankTheme.png");
                        }
                        B = this.DefaultImage;
                    }
                    if (B != null)
                    {
                        // The border is 2.5 percent of width plus height. The image box spans 86
                        // percent of the width and 88 percent of the height minus the title, inset
                        // by the border on each side.
                        int BorderSize = (int)((bounds.Width + bounds.Height) * 0.025);
                        Rectangle OBounds = new Rectangle(bounds.Left + BorderSize + ((int)(bounds.Width * 0.07)), (bounds.Top + BorderSize) + ((int)(bounds.Height * 0.06)) + ((int)sF.Height), ((int)(bounds.Width * 0.86)) - BorderSize - BorderSize, (((int)(bounds.Height * 0.88)) - ((int)sF.Height)) - BorderSize - BorderSize);
                        if (!this.MyFull)
                        {
                            // For blank themes, the image box gives up space at the bottom for the
                            // bar drawn further down.
                            OBounds.Height = (OBounds.Height - Style.DefaultMargin) - ((int)(Style.DefaultMargin * 0.75));
                        }
                        // The scale only shrinks: it fits the width first, then shrinks further if
                        // the height still overflows. For example, a 400x300 image in a 200x200
                        // box gets 0.5 from the width, giving 150 pixels of height, which fits.
                        float ImageScale = 1f;
                        if (B.Width > OBounds.Width)
                        {
                            ImageScale = ((float)OBounds.Width) / ((float)B.Width);
                        }
                        if ((B.Height * ImageScale) > OBounds.Height)
                        {
                            ImageScale = ((float)OBounds.Height) / ((float)B.Height);
                        }
                        Rectangle NBounds = new Rectangle(OBounds.Left + ((int)((OBounds.Width - (ImageScale * B.Width)) / 2f)), OBounds.Top + ((int)((OBounds.Height - (ImageScale * B.Height)) / 2f)), (int)(ImageScale * B.Width), (int)(ImageScale * B.Height));
                        // Paints an offset shadow, then a white frame of BorderSize, then the
                        // image, with each layer covering part of the one before.
                        e.Graphics.FillRectangle(Art.ShadowBrush, NBounds.Left - BorderSize + (Style.ShadowWidth / 2), NBounds.Top - BorderSize + (Style.ShadowWidth / 2), NBounds.Width + BorderSize + BorderSize, NBounds.Height + BorderSize + BorderSize);
                        e.Graphics.FillRectangle(Brushes.White, NBounds.Left - BorderSize, NBounds.Top - BorderSize, NBounds.Width + BorderSize + BorderSize, NBounds.Height + BorderSize + BorderSize);
                        e.Graphics.DrawImage(B, NBounds);
                    }
                    if (!this.MyFull)
                    {
                        // A black rounded bar runs along the card's bottom, with corners half the
                        // card's size, labeled with the blank-theme text at 6 percent of the cell
                        // height and centered vertically.
                        Rectangle CBounds = new Rectangle(bounds.Left + Style.DefaultMargin, (bounds.Bottom - Style.DefaultMargin) - Style.DefaultMargin, (bounds.Width - Style.DefaultMargin) - Style.DefaultMargin, ((int)(Style.DefaultMargin * 0.75)) + Style.DefaultMargin);
                        GraphicsPath BarPath = new GraphicsPath();
                        int SC = C / 2;
                        BarPath.AddArc(CBounds.Left, CBounds.Top, SC, SC, 180f, 90f);
                        BarPath.AddArc((CBounds.Right - 1) - SC, CBounds.Top, SC, SC, 270f, 90f);
                        BarPath.AddArc((CBounds.Right - 1) - SC, (CBounds.Bottom - 1) - SC, SC, SC, 0f, 90f);
                        BarPath.AddArc(CBounds.Left, (CBounds.Bottom - 1) - SC, SC, SC, 90f, 90f);
                        e.Graphics.FillPath(Brushes.Black, BarPath);
                        BarPath.Dispose();
                        NewFontSize = CellHeight * 0.06f;
                        string ButtonText = Language.Get("ThemeBlank");
                        sF = e.Graphics.MeasureString(ButtonText, Style.GetFont(NewFontSize), CBounds.Width, Art.SCFormat);
                        e.Graphics.DrawString(ButtonText, Style.GetFont(NewFontSize), Brushes.White, new Rectangle(CBounds.Left, CBounds.Top + ((int)((CBounds.Height - sF.Height) / 2f)), CBounds.Width, ((int)sF.Height) + 2), Art.SCFormat);
                    }
                    // Moves to the next column, wrapping to a new row after Columns cells.
                    X++;
                    if (X == Columns)
                    {
                        X = 0;
                        Y++;
                    }
                }
            }
        }
    }
}

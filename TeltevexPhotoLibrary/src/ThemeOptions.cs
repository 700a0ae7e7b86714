/*
 * Shows a touch panel of theme choices for an album: a row of full themes above a row of blank
 * themes, each tile with a name and a picture, plus a media-loading progress bar. Refresh(Album)
 * fetches both lists and calls OnResize, which places the help text, progress bar and More buttons
 * and computes Offset, lifting the blank row when there are no full themes. OnPaint and
 * OnMouseDown rebuild the same tile rectangles from size, Style margins and Offset, so a press
 * maps to a drawn tile. OnMouseDown stores the hit index and OnMouseUp turns it into a layout sent
 * through OnSelected.
 */
using System;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client.GUI;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo.Library
{
    public class ThemeOptions : RenderContainer
    {
        /// <summary>
        /// Raised on mouse up over a tile, with that theme's layout for the current album and true
        /// for the full row or false for the blank row.
        /// </summary>
        public event ThemeSelectedEventHandler OnSelected;
        public event SimpleEventHandler OnMoreFull;
        public event SimpleEventHandler OnMoreBlank;

        /// <summary>
        /// Set only by Refresh(Album); null before that.
        /// </summary>
        private Album MyAlbum = null;

        /// <summary>
        /// Fallback picture for themes without an image, loaded from an embedded resource on first
        /// need and reused afterwards.
        /// </summary>
        private Bitmap DefaultImage = null;

        private HelpText FullHelp = new HelpText();
        private HelpText BlankHelp = new HelpText();
        /// <summary>
        /// The More buttons' clicks only raise OnMoreFull and OnMoreBlank; this panel does nothing
        /// else with them.
        /// </summary>
        private Button FullMore = new Button();
        private Button BlankMore = new Button();

        private Progress MyProgress = new Progress();

        public ThemeOptions()
        {
            this.AddRenderControl(MyProgress);

            this.Text = Language.Get("ThemeOptions");
            this.AddRenderControl(FullHelp);
            this.AddRenderControl(BlankHelp);
            FullHelp.Text = Language.Get("FullThemeHelp");
            BlankHelp.Text = Language.Get("BlankThemeHelp");


            AddRenderControl(BlankMore);
            AddRenderControl(FullMore);
            // Both More buttons start hidden; OnResize shows each one only when its row holds more
            // themes than fit.
            BlankMore.Visible = false;
            FullMore.Visible = false;


            FullMore.Symbol = Symbols.ArrowRight;
            FullMore.Offset = 30;
            FullMore.ButtonAlignment = ButtonAlignments.Right;
            FullMore.Text = Language.Get("ThemeMore");
            FullMore.OnClick += new SimpleEventHandler(FullMore_OnClick);

            BlankMore.Symbol = Symbols.ArrowRight;
            BlankMore.Offset = 30;
            BlankMore.ButtonAlignment = ButtonAlignments.Right;
            BlankMore.Text = Language.Get("ThemeMore");
            BlankMore.OnClick += new SimpleEventHandler(BlankMore_OnClick);
        }

        /// <summary>
        /// Forwards a press on the blank row's More button to OnMoreBlank subscribers, if any, with
        /// this panel as sender.
        /// </summary>
        void BlankMore_OnClick(object Sender)
        {
            if (OnMoreBlank != null)
                OnMoreBlank(this);
        }

        void FullMore_OnClick(object Sender)
        {
            if (OnMoreFull != null)
                OnMoreFull(this);
        }

        public Album Album
        {
            get
            {
                return MyAlbum;
            }
        }

        /// <summary>
        /// Updates the progress bar from LoadMedia2 and hides it once the reported progress reaches
        /// 100.
        /// </summary>
        public override void Refresh()
        {
            MyProgress.Text = LoadMedia2.Total.ToString();
            MyProgress.Percent = LoadMedia2.Progress;
            MyProgress.Visible = LoadMedia2.Progress < 100;
            base.Refresh();
        }

        /// <summary>
        /// Both stay null until Refresh(Album) runs; OnResize checks for null, and OnPaint and
        /// OnMouseDown skip all tiles while the full list is null.
        /// </summary>
        private Theme[] MyBlankThemes;
        private Theme[] MyFullThemes;


        /// <summary>
        /// The theme lists must be fetched before OnResize is called, because Offset and the More
        /// buttons depend on their lengths; each help text shows only when its list is non-empty.
        /// </summary>
        public void Refresh(Album NewAlbum)
        {
            MyProgress.Percent = LoadMedia2.Progress;
            MyProgress.Visible = LoadMedia2.Progress < 100;
            MyAlbum = NewAlbum;
            MyBlankThemes = MyAlbum.GetAvailableBlankThemes();
            BlankHelp.Visible = MyBlankThemes.Length > 0;
            MyFullThemes = MyAlbum.GetAvailableFullThemes();
            FullHelp.Visible = MyFullThemes.Length > 0;
            OnResize(null);
            base.Refresh();
        }

        /// <summary>
        /// Vertical shift for the blank row and its help text, computed in OnResize and read by
        /// OnMouseDown and OnPaint.
        /// </summary>
        private int Offset = 0;

        protected override void OnResize(EventArgs e)
        {

            int W = (int)(this.Width * .15);
            int H = Style.DefaultBarHeight;

            // The progress bar goes in the right half of the space left of a centred band 30% of
            // the width wide: with Width 1000 and margin 10, W is 150, R.Left is 350 and R1 is
            // 330, so the bar starts at 180 and is 160 wide.
            Rectangle R = new Rectangle(this.Width / 2 - W, InnerBounds.Top + (int)(H * .3), W + W, H);
            int R1 = R.Left - Style.DefaultMargin - Style.DefaultMargin;
            MyProgress.Bounds = new Rectangle(Style.DefaultMargin + (R1 + Style.DefaultMargin) / 2, Style.DefaultMargin, (R1 - Style.DefaultMargin) / 2, Style.DefaultBarHeight);
            
            // With no full themes the blank row moves up by 40% of the height into the space the
            // full row would take.
            if (MyFullThemes == null || MyFullThemes.Length == 0)
                Offset = (int)(Height*.4);
            else
                Offset = 0;
            
            FullHelp.Bounds = new Rectangle((int)(this.Width * .15), Style.DefaultMargin * 4, (int)(this.Width * .7), Style.DefaultBarHeight*2);
            BlankHelp.Bounds = new Rectangle((int)(this.Width * .15), (int)(this.Height * .5) + Style.DefaultMargin-Offset, (int)(this.Width * .7), Style.DefaultBarHeight*2);


            // These two rectangles are built the same way in OnMouseDown and OnPaint; changing one
            // place without the others makes presses miss the drawn tiles.
            Rectangle RFull = new Rectangle(Style.DefaultMargin, Style.DefaultMargin * 10, Width - Style.DefaultMargin * 8, Height / 2 - Style.DefaultMargin * 9);
            Rectangle RBlank = new Rectangle(Style.DefaultMargin, Height / 2 + Style.DefaultMargin * 7-Offset, Width - Style.DefaultMargin * 8, Height / 2 - Style.DefaultMargin * 9);

            // Tiles are as wide as the row is tall, so Count is how many fit in one row: a row 920
            // wide and 210 tall holds 4. The blank row uses the same count since both rows have
            // the same size.
            int Count = RFull.Width / RFull.Height;
            int Size2 = Style.DefaultMargin*6;

            // The More button sits just right of its row, aligned to the row's bottom, as a square
            // six margins wide.
            if (MyFullThemes != null && MyFullThemes.Length > Count)
            {
                FullMore.Visible = true;
                FullMore.Bounds = new Rectangle(RFull.Right , RFull.Bottom - Size2, Size2, Size2);
            }
            else
            {
                FullMore.Visible = false;
            }

            if (MyBlankThemes != null && MyBlankThemes.Length > Count)
            {
                BlankMore.Visible = true;
                BlankMore.Bounds = new Rectangle(RBlank.Right, RBlank.Bottom - Size2, Size2, Size2);
            }
            else
            {
                BlankMore.Visible = false;
            }
            base.OnResize(e);
        }

        /// <summary>
        /// -1 means no tile is pressed; otherwise the value is an index into the matching theme
        /// array.
        /// </summary>
        private int SelectedFull = -1;
        private int SelectedBlank = -1;

        /// <summary>
        /// Hit-tests the press against the same tiles OnPaint draws and records at most one
        /// selected index, clearing both first so a press outside every tile selects nothing.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);


            Rectangle RFull = new Rectangle(Style.DefaultMargin, Style.DefaultMargin * 10, Width - Style.DefaultMargin * 8, Height / 2 - Style.DefaultMargin * 9);
            Rectangle RBlank = new Rectangle(Style.DefaultMargin, Height / 2 + Style.DefaultMargin * 7-Offset, Width - Style.DefaultMargin * 8, Height / 2 - Style.DefaultMargin * 9);

            SelectedBlank = -1;
            SelectedFull = -1;

            if (MyFullThemes != null)
            {
                int Count = RFull.Width / RFull.Height;
                // A row that fits without a More button is shifted right by four margins.
                if (MyFullThemes.Length <= Count)
                {
                    RFull.X += Style.DefaultMargin * 4;
                }
                if (MyBlankThemes.Length <= Count)
                {
                    RBlank.X += Style.DefaultMargin * 4;
                }

                for (int I = 0; I < 2; I++)
                {
                    Theme[] TS;
                    if (I == 0) TS = MyFullThemes; else TS = MyBlankThemes;
                    Theme T;
                    int Sizing;
                    Rectangle R;
                    // Sizing is the total width of the visible tiles, used to centre them in the
                    // row.
                    if (I == 0)
                        Sizing = RFull.Height * Math.Min(Count, MyFullThemes.Length);
                    else
                        Sizing = RBlank.Height * Math.Min(Count, MyBlankThemes.Length);
                    for (int K = 0; K < Count && K < TS.Length; K++)
                    {
                        T = TS[K];
                        this.Name = T.Name;
                        if (I == 0)
                        {
                            // Tile K starts at the centred offset plus K tile widths: with Left
                            // 50, row width 920, height 210 and three themes, Sizing is 630, so
                            // tile 0 starts at 50 + 145 + 5 = 200 and is 200 wide.
                            R = new Rectangle(RFull.Left + (RFull.Width - Sizing) / 2 + RFull.Height * K + Style.DefaultMargin / 2, RFull.Top, RFull.Height-Style.DefaultMargin, RFull.Height);
                            if (R.Contains(e.X, e.Y))
                            {
                                SelectedFull = K;
                                // The break leaves only the inner loop; the outer loop still goes
                                // on to test the blank row.
                                break;
                            }
                        }
                        else
                        {
                            R = new Rectangle(RBlank.Left + (RBlank.Width - Sizing) / 2 + RBlank.Height * K + Style.DefaultMargin / 2, RBlank.Top, RBlank.Height-Style.DefaultMargin, RBlank.Height);
                            if (R.Contains(e.X, e.Y))
                            {
                                SelectedBlank = K;
                                break;
                            }
                        }
                    }

                }
            }

            // Repaints so the pressed tile is drawn with the highlight brush.
            Invalidate();
        }

        /// <summary>
        /// The full row is checked first and each branch returns, so at most one OnSelected call
        /// happens per release.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (SelectedFull != -1 && OnSelected != null)
            {
                OnSelected(MyFullThemes[SelectedFull].GetLayout(MyAlbum), true);
                SelectedFull = -1;
                return;
            }
            if (SelectedBlank != -1 && OnSelected != null)
            {
                OnSelected(MyBlankThemes[SelectedBlank].GetLayout(MyAlbum), false);
                SelectedBlank = -1;
                return;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle RFull = new Rectangle(Style.DefaultMargin, Style.DefaultMargin * 10, Width - Style.DefaultMargin * 8, Height / 2 - Style.DefaultMargin * 9);
            Rectangle RBlank = new Rectangle(Style.DefaultMargin, Height / 2 + Style.DefaultMargin * 7-Offset, Width - Style.DefaultMargin * 8, Height / 2 - Style.DefaultMargin * 9);

            if (MyFullThemes != null)
            {
                int Count = RFull.Width / RFull.Height;
                if (MyFullThemes.Length <= Count)
                {
                    RFull.X += Style.DefaultMargin * 4;
                }
                if (MyBlankThemes.Length <= Count)
                {
                    RBlank.X += Style.DefaultMargin * 4;
                }

                Theme T;
                Rectangle R;
                System.Drawing.Drawing2D.GraphicsPath GP;
                float FontSize = 0;
                int Corner = Style.Corner + Style.Corner;

                SizeF S;
                int Sizing = 0;
                for (int I = 0; I < 2; I++)
                {
                    Theme[] TS;
                    if (I == 0)
                    {
                        TS = MyFullThemes;
                        Sizing = RFull.Height * Math.Min(Count, MyFullThemes.Length);
                    }
                    else
                    {
                        TS = MyBlankThemes;
                        Sizing = RBlank.Height * Math.Min(Count, MyBlankThemes.Length);
                    }

                    for (int K = 0; K < Count && K < TS.Length; K++)
                    {
                        T = TS[K];
                        // The tile title is drawn from the control's Name, so Name is set to the
                        // theme's name before drawing.
                        this.Name = T.Name;
                        if (I == 0)
                        {
                            R = new Rectangle(RFull.Left + (RFull.Width - Sizing) / 2 + RFull.Height * K + Style.DefaultMargin / 2, RFull.Top, RFull.Height - Style.DefaultMargin, RFull.Height);
                        }
                        else
                        {
                            R = new Rectangle(RBlank.Left + (RBlank.Width - Sizing) / 2 + RBlank.Height * K + Style.DefaultMargin / 2, RBlank.Top, RBlank.Height - Style.DefaultMargin, RBlank.Height);
                        }
                        // Rounded tile outline made of four quarter arcs of diameter Corner,
                        // joined into one figure that FillPath closes.
                        GP = new System.Drawing.Drawing2D.GraphicsPath();
                        GP.AddArc(R.Left, R.Top, Corner, Corner, 180, 90);
                        GP.AddArc(R.Right - 1 - Corner, R.Top, Corner, Corner, 270, 90);
                        GP.AddArc(R.Right - 1 - Corner, R.Bottom - 1 - Corner, Corner, Corner, 0, 90);
                        GP.AddArc(R.Left, R.Bottom - 1 - Corner, Corner, Corner, 90, 90);
                        if ((I == 0 && SelectedFull == K) || (I == 1 && SelectedBlank == K))
                        {
                            e.Graphics.FillPath(Style.HighlightBrush, GP);
                        }
                        else
                        {
                            e.Graphics.FillPath(Style.MenuBrush, GP);
                        }
                        GP.Dispose();
                        // The title font is 8% of the full row's height for both rows.
                        FontSize = RFull.Height * .08f;
                        S = e.Graphics.MeasureString(Name, Style.GetFont(FontSize), (int)(R.Width * .9), Art.SCFormat);
                        e.Graphics.DrawString(Name, Style.GetFont(FontSize), Brushes.Black, new Rectangle(R.Left + (int)(R.Width * .05), R.Top + (int)(R.Height * .05), (int)(R.Width * .9), (int)(R.Height * .9)), Art.SCFormat);

                        Bitmap B = T.Image;
                        if (B == null)
                        {
                            // Bitmap(Type, string) reads the named resource scoped to
                            // ThemeOptions' namespace; the result is kept in DefaultImage for
                            // later tiles.
                            if (DefaultImage == null)
                                DefaultImage = new Bitmap(typeof(ThemeOptions), "BlankTheme.png");
                            B = DefaultImage;
                        }
                        if (B != null)
                        {
                            // The picture box starts below the measured title and is inset by
                            // Extra, which is 2.5% of the tile's width plus height.
                            int Extra = (int)((R.Width + R.Height) * .025);
                            Rectangle RB = new Rectangle(R.Left + Extra + (int)(R.Width * .07), R.Top + Extra + (int)(R.Height * .05) + (int)S.Height, (int)(R.Width * .86) - Extra - Extra, (int)(R.Height * .88) - (int)S.Height - Extra - Extra);

                            // F only shrinks: first to fit the width, then to fit the height if
                            // still too tall. A 400 by 300 image in a 160 by 100 box gets 0.4,
                            // giving height 120, so F becomes 1/3 and the image is drawn 133 by
                            // 100, centred.
                            float F = 1;
                            if (B.Width > RB.Width)
                            {
                                F = (float)RB.Width / (float)B.Width;
                            }
                            if (B.Height * F > RB.Height)
                            {
                                F = (float)RB.Height / (float)B.Height;
                            }
                            Rectangle RC = new Rectangle(RB.Left + (int)((RB.Width - F * B.Width) / 2), RB.Top + (int)((RB.Height - F * B.Height) / 2), (int)(F * B.Width), (int)(F * B.Height));
                            // A shadow offset by half the shadow width and then a white frame
                            // Extra wide are drawn beneath the image.
                            e.Graphics.FillRectangle(Art.ShadowBrush, RC.Left - Extra + Style.ShadowWidth / 2, RC.Top - Extra + Style.ShadowWidth / 2, RC.Width + Extra + Extra, RC.Height + Extra + Extra);
                            e.Graphics.FillRectangle(Brushes.White, RC.Left - Extra, RC.Top - Extra, RC.Width + Extra + Extra, RC.Height + Extra + Extra);
                            e.Graphics.DrawImage(B, RC);
                        }

                        // Blank themes also get a black rounded label strip near the tile's bottom
                        // with the localized blank-theme text, vertically centred using its
                        // measured height.
                        if (I == 1)
                        {
                            Rectangle RBlankTop = new Rectangle(R.Left + Style.DefaultMargin, R.Bottom - Style.DefaultMargin - Style.DefaultMargin,
                                R.Width - Style.DefaultMargin - Style.DefaultMargin,
                                Style.DefaultMargin + (int)(Style.DefaultMargin * .75));
                            GP = new System.Drawing.Drawing2D.GraphicsPath();
                            int Corner1 = Corner / 2;
                            GP.AddArc(RBlankTop.Left, RBlankTop.Top, Corner1, Corner1, 180, 90);
                            GP.AddArc(RBlankTop.Right - 1 - Corner1, RBlankTop.Top, Corner1, Corner1, 270, 90);
                            GP.AddArc(RBlankTop.Right - 1 - Corner1, RBlankTop.Bottom - 1 - Corner1, Corner1, Corner1, 0, 90);
                            GP.AddArc(RBlankTop.Left, RBlankTop.Bottom - 1 - Corner1, Corner1, Corner1, 90, 90);
                            e.Graphics.FillPath(Brushes.Black, GP);
                            GP.Dispose();
                            FontSize = RFull.Height * .06f;
                            string Txt = Language.Get("ThemeBlank");
                            S = e.Graphics.MeasureString(Txt, Style.GetFont(FontSize), RBlankTop.Width, Art.SCFormat);
                            e.Graphics.DrawString(Txt, Style.GetFont(FontSize), Brushes.White, new Rectangle(RBlankTop.Left, RBlankTop.Top + (int)((RBlankTop.Height - S.Height) / 2), RBlankTop.Width, (int)S.Height + 2), Art.SCFormat);
                        }


                    }
                }


            }

            // The loading caption fills the space from the left margin up to the progress bar's
            // left edge.
            if (MyProgress.Visible)
            {
                Art.DrawTextInMiddle(e.Graphics, Language.Get("MediaLoading"), Style.DefaultBarHeight * .7F, Style.TextBrush, new Rectangle(Style.DefaultMargin, Style.DefaultMargin, MyProgress.Bounds.Left - Style.DefaultMargin - Style.DefaultMargin, Style.DefaultBarHeight));
            }
        }

    }
}

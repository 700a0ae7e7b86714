/*
 * Draws a horizontal strip of photo or clip-art thumbnails and reports the one the user taps. The
 * ClipArt flag picks which list from Images every step uses. Each list keeps its own fractional
 * scroll position and selected filename, so switching back shows the earlier selection again. The
 * two buttons move the position by a step that grows the longer a repeating press lasts. Render
 * turns the position into a first index plus a pixel offset, and OnMouseDown runs the same
 * arithmetic backwards to find the tapped item, while Refresh re-checks both selections after the
 * lists change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
    public class ImageStrip : RenderControl
    {
        /// <summary>
        /// OnResize places this button at the left edge, and pressing it scrolls back toward the
        /// first item. DownButton sits at the right edge and scrolls forward.
        /// </summary>
        private Button UpButton = new Button();
        private Button DownButton = new Button();
        /// <summary>
        /// The filename is compared with each PhotoImage.Filename to decide which cell gets the
        /// highlight, so the highlight follows a file rather than a cell; null means nothing is
        /// selected. SelectedClipArtFN does the same for the clip-art list.
        /// </summary>
        private string SelectedFN = null;
        private string SelectedClipArtFN = null;
        /// <summary>
        /// Cell width is the inner width divided by this value. With 9.5, the Render loop runs ten
        /// times (i from 0 to 9) and the tenth cell is cut off by the clip.
        /// </summary>
        private float VisibleCells = 9.5f;
        /// <summary>
        /// Position in items, which can be fractional. The integer part is the first visible index,
        /// and the fraction shifts every cell left by that share of one cell width. ClipArtPage
        /// does the same for clip art.
        /// </summary>
        private float Page = 0;
        private float ClipArtPage = 0;
        private Pen SelectPen = Pens.White;
        /// <summary>
        /// Fill colour for the scroll track and for placeholder cells.
        /// </summary>
        private Brush VDarkGrey = new SolidBrush(Color.FromArgb(0x50, 0x50, 0x50));
        /// <summary>
        /// Both overlay bitmaps are loaded in the constructor from resources named relative to the
        /// PhotoArt.Effects type.
        /// </summary>
        private Bitmap MyTick;
        private Bitmap MyAlert;
        /// <summary>
        /// The time the current repeating press began; MoveLength measures the elapsed time from
        /// here.
        /// </summary>
        private DateTime StartMove = DateTime.Now;

        /// <summary>
        /// Raised with the chosen PhotoImage on a tap, on Refresh, or when ClipArt is set, in each
        /// case only while the active list has a stored selection.
        /// </summary>
        public event SelectPhotoImage OnSelected;

        private bool MyClipArt = false;

        /// <summary>
        /// Adds both buttons as child controls and makes them repeat while held. Each new repeat
        /// resets the MoveLength timer through OnStartRepeat.
        /// </summary>
        public ImageStrip()
            : base()
        {
            MyTick = new Bitmap(typeof(PhotoArt.Effects), "Tick.png");
            MyAlert = new Bitmap(typeof(PhotoArt.Effects), "Alert.png");
            AddRenderControl(UpButton);
            AddRenderControl(DownButton);
            UpButton.Symbol = Symbols.ArrowUp;
            DownButton.Symbol = Symbols.ArrowDown;
            UpButton.ButtonAlignment = ButtonAlignments.Left;
            DownButton.ButtonAlignment = ButtonAlignments.Left;
            UpButton.Offset = 1;
            DownButton.Offset = 1;
            UpButton.OnClick += new SimpleEventHandler(UpButton_OnClick);
            DownButton.OnClick += new SimpleEventHandler(DownButton_OnClick);
            UpButton.Repeat = true;
            DownButton.Repeat = true;
            UpButton.OnStartRepeat += new Teltevex.Client.GUI.ThreadSafe.VObject(OnStartRepeat);
            DownButton.OnStartRepeat += new Teltevex.Client.GUI.ThreadSafe.VObject(OnStartRepeat);
        }

        public bool ClipArt
        {
            get
            {
                return MyClipArt;
            }
            // Switching lists decides from that list's count whether the scroll buttons are
            // needed, then announces that list's stored selection so listeners get the item that
            // is now highlighted.
            set
            {
                MyClipArt = value;
                if (value)
                {
                    UpButton.Visible = Images.CountClipArt > VisibleCells;
                    DownButton.Visible = Images.CountClipArt > VisibleCells;
                    if (OnSelected != null && SelectedClipArtFN != null)
                    {
                        OnSelected(Images.GetClipArt(SelectedClipArtFN));
                    }
                }
                else
                {
                    UpButton.Visible = Images.Count > VisibleCells;
                    DownButton.Visible = Images.Count > VisibleCells;
                    if (OnSelected != null && SelectedFN != null)
                    {
                        OnSelected(Images.Get(SelectedFN));
                    }
                }
                Invalidate();
            }
        }
      
        /// <summary>
        /// Shared by both buttons, so each held press starts again at the smallest step.
        /// </summary>
        private void OnStartRepeat(object Sender)
        {
            StartMove = DateTime.Now;
        }

        /// <summary>
        /// The step in items for one click or repeat tick, picked from the seconds since StartMove.
        /// Under 0.5 s it moves 0.1 item, at 1.2 s it moves 0.5, at 6 s it moves 8.25, and from 12
        /// s on it moves 32.25. These fractional steps give Page its sub-cell part.
        /// </summary>
        private double MoveLength
        {
            get
            {
                double Val = (DateTime.Now - StartMove).TotalSeconds;
                if (Val < 0.5)
                {
                    return 0.1;
                }
                else if (Val < 1)
                {
                    return 0.25;
                }
                else if (Val < 1.5)
                {
                    return 0.5;
                }
                else if (Val < 2)
                {
                    return 1.25;
                }
                else if (Val < 3)
                {
                    return 2.25;
                }
                else if (Val < 5)
                {
                    return 4.25;
                }
                else if (Val < 8)
                {
                    return 8.25;
                }
                else if (Val < 12)
                {
                    return 16.25;
                }
                else
                {
                    return 32.25;
                }
            }
        }
        private void DownButton_OnClick(object Sender)
        {
            if (ClipArt)
            {
                ClipArtPage += (float)MoveLength;
                // Clamped so the last position still fills floor(VisibleCells) whole cells. For
                // example, with a total of 40, Page stops at 40 - 9 = 31.
                if (ClipArtPage >= LoadMedia2.ClipArtTotal - Math.Floor(VisibleCells))
                {
                    ClipArtPage = LoadMedia2.ClipArtTotal - (int)Math.Floor(VisibleCells);
                }
            }
            else
            {
                // The limit comes from LoadMedia2.Total rather than Images.Count. When the total
                // is larger, the position can reach indexes past the loaded images, and Render
                // draws those as loading placeholders.
                Page += (float)MoveLength;
                if (Page >= LoadMedia2.Total - Math.Floor(VisibleCells))
                {
                    Page = LoadMedia2.Total - (int)Math.Floor(VisibleCells);
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Moves the active list back by MoveLength and stops at zero, so scrolling up never makes
        /// the position negative.
        /// </summary>
        private void UpButton_OnClick(object Sender)
        {
            if (ClipArt)
            {
                ClipArtPage -= (float)MoveLength;
                if (ClipArtPage <= 0)
                {
                    ClipArtPage = 0;
                }
            }
            else
            {
                Page -= (float)MoveLength;
                if (Page <= 0)
                {
                    Page = 0;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Resets both positions to the start. Each stored selection survives only while its
        /// filename still resolves in Images; otherwise the first item is selected, or null when
        /// the list is empty. Button visibility then comes from the LoadMedia2 totals, and the
        /// active list's selection is announced.
        /// </summary>
        public void Refresh()
        {
            Page = 0;
            ClipArtPage = 0;
            // A null from the filename lookup is taken to mean that the file is no longer in the
            // list.
            if (SelectedFN == null || Images.Get(SelectedFN) == null)
            {
                if (Images.Count > 0)
                {
                    SelectedFN = Images.Get(0).Filename;
                }
                else
                {
                    SelectedFN = null;
                }
            }
            if (SelectedClipArtFN == null || Images.GetClipArt(SelectedClipArtFN) == null)
            {
                if (Images.CountClipArt > 0)
                {
                    SelectedClipArtFN = Images.GetClipArt(0).Filename;
                }
                else
                {
                    SelectedClipArtFN = null;
                }
            }
            if (SelectPen == null)
            {
                SelectPen = new Pen(Style.HighlightColor, Style.DefaultMargin / 8f);
            }
            if (ClipArt)
            {
                UpButton.Visible = LoadMedia2.ClipArtTotal > VisibleCells;
                DownButton.Visible = LoadMedia2.ClipArtTotal > VisibleCells;
                if (OnSelected != null && SelectedClipArtFN != null)
                {
                    OnSelected(Images.GetClipArt(SelectedClipArtFN));
                }
            }
            else
            {
                UpButton.Visible = LoadMedia2.Total > VisibleCells;
                DownButton.Visible = LoadMedia2.Total > VisibleCells;
                if (OnSelected != null && SelectedFN != null)
                {
                    OnSelected(Images.Get(SelectedFN));
                }
            }
        }

        /// <summary>
        /// BS is 1.3 bar heights, so a bar height of 40 gives 52-pixel square buttons centred
        /// vertically. Render and OnMouseDown reserve the same BS on each side, so the cell area
        /// fits between the buttons.
        /// </summary>
        public override void OnResize()
        {
            int BS = (int)(Style.DefaultBarHeight * 1.3);
            UpButton.Bounds = new Rectangle(Style.DefaultMargin / 4, (Height - BS) / 2, BS, BS);
            DownButton.Bounds = new Rectangle(Width - BS - Style.DefaultMargin / 4, (Height - BS) / 2, BS, BS);

            base.OnResize();
        }

        /// <summary>
        /// Paints a black rounded panel. If the active list has items, it then draws the scroll
        /// bar, the clipped row of thumbnails with their overlays, and dark fades over both ends of
        /// the row.
        /// </summary>
        public override void Render(Graphics Canvas)
        {
            base.Render(Canvas);

            System.Drawing.Drawing2D.GraphicsPath Path = null;

            Path = new System.Drawing.Drawing2D.GraphicsPath();
            // Four quarter arcs of radius Style.Corner; GraphicsPath joins consecutive arcs with
            // straight lines, so the filled shape is a rounded rectangle.
            Path.AddArc(0, 0, Style.Corner + Style.Corner, Style.Corner + Style.Corner, 180, 90);
            Path.AddArc(Width - 1 - Style.Corner - Style.Corner, 0, Style.Corner + Style.Corner, Style.Corner + Style.Corner, 270, 90);
            Path.AddArc(Width - 1 - Style.Corner - Style.Corner, Height - 1 - Style.Corner - Style.Corner, Style.Corner + Style.Corner, Style.Corner + Style.Corner, 0, 90);
            Path.AddArc(0, Height - 1 - Style.Corner - Style.Corner, Style.Corner + Style.Corner, Style.Corner + Style.Corner, 90, 90);

            Canvas.FillPath(Brushes.Black, Path);
            Path.Dispose();

            int ImgCount = 0;
            if (ClipArt)
            {
                ImgCount = Images.CountClipArt;
            }
            else
            {
                ImgCount = Images.Count;
            }
            if (ImgCount > 0)
            {
                int BS = (int)(Style.DefaultBarHeight * 1.3);
                int Pos = 0;
                int Total = 0;
                if (ClipArt)
                {
                    Pos = (int)Math.Floor(ClipArtPage);
                    Total = LoadMedia2.ClipArtTotal;
                }
                else
                {
                    Pos = (int)Math.Floor(Page);
                    Total = LoadMedia2.Total;
                }
                float ScrollFactor = 0;
                // The scroll thumb's width is the visible share of the list. For example, 9.5 of
                // 38 items gives a quarter of the track. Its offset is Pos / (Total - VisibleCells)
                // of the free travel, so Pos 14 sits about 0.49 along.
                ScrollFactor = VisibleCells / Total;
                // r is the cell area between the buttons. It starts half a margin from the top and
                // is one and a half margins shorter than the control, which leaves room at the
                // bottom for the scroll bar.
                Rectangle r = new Rectangle(BS + Style.DefaultMargin / 4, Style.DefaultMargin / 2, Width - Style.DefaultMargin / 2 - BS - BS, Height - Style.DefaultMargin - Style.DefaultMargin / 2);
                if (ScrollFactor < 1 && ImgCount > VisibleCells)
                {
                    // SH is the thumb width in pixels, taken as a share of the track less two
                    // button widths. With r.Width 600 and BS 50, a factor of 0.25 gives 0.25 × 500
                    // = 125 pixels.
                    int SH = (int)(ScrollFactor * (r.Width - BS - BS));
                    Art.FillRoundRectangle(Canvas, VDarkGrey, new Rectangle(r.Left, Height - Style.DefaultMargin / 2 - Style.DefaultMargin / 4, r.Width, Style.DefaultMargin / 2 - 2), 0.5F);
                    Art.FillRoundRectangle(Canvas, Brushes.White, new Rectangle(r.Left + (int)((Pos / (Total - VisibleCells) * (r.Width - SH))), Height - Style.DefaultMargin / 2 - Style.DefaultMargin / 4, SH, Style.DefaultMargin / 2 - 2), 0.5F);
                }

                // Cells are clipped to r so partly shown cells are cut at its edges. The previous
                // clip is kept so it can be put back after drawing.
                Region OldClip = Canvas.Clip;
                Region ThumbClip = new Region(r);
                Canvas.Clip = ThumbClip;
                // With r.Width 950 and 9.5 cells, each cell is 100 pixels wide. Cell lefts are
                // r.Left + i × ImageWidth, truncated, minus OffsetV.
                float ImageWidth = r.Width / VisibleCells;
                Rectangle Cell = new Rectangle();
                Rectangle Extra = new Rectangle();
                float Zoom = 1;
                string FN;
                Bitmap Img;
                int Idx = 0;
                int Count = 0;
                int OffsetV = 0;

                if (ClipArt)
                {
                    OffsetV = (int)(ImageWidth * (ClipArtPage - (int)ClipArtPage));
                }
                else
                {
                    // The fraction of Page converted to pixels. Page 3.4 with 100-pixel cells
                    // shifts every cell left by 40 pixels while item 3 is still the first one.
                    OffsetV = (int)(ImageWidth * (Page - (int)Page));
                }
                PhotoImage CO;
                // Because i is a whole number, Idx is the floored position plus i.
                for (int i = 0; i < VisibleCells && i < ImgCount; i++)
                {
                    if (ClipArt)
                    {
                        Idx = (int)Math.Floor(ClipArtPage + i);
                    }
                    else
                    {
                        Idx = (int)Math.Floor(Page + i);
                    }
                    Zoom = 1;
                    // With file names shown, the picture takes the top 80 percent of r and Extra
                    // takes the bottom 20 percent for the label. Each cell is inset an eighth of a
                    // margin and is a quarter margin narrower, which leaves a gap between
                    // neighbours.
                    if (PrinterSettings.ShowFileNames)
                    {
                        Cell = new Rectangle(r.Left - OffsetV + (int)(i * ImageWidth) + Style.DefaultMargin / 8, r.Top, (int)ImageWidth - Style.DefaultMargin / 4, (int)(r.Height * 0.8));
                        Extra = new Rectangle(r.Left - OffsetV + (int)(i * ImageWidth) + Style.DefaultMargin / 8, r.Top + (int)(r.Height * 0.8), (int)ImageWidth - Style.DefaultMargin / 4, (int)(r.Height * 0.2));
                    }
                    else
                    {
                        Cell = new Rectangle(r.Left - OffsetV + (int)(i * ImageWidth) + Style.DefaultMargin / 8, r.Top, (int)ImageWidth - Style.DefaultMargin / 4, r.Height);
                    }
                    // Indexes past the loaded images are reachable because scrolling is limited by
                    // the LoadMedia2 totals. They are drawn as grey cells with a loading caption.
                    if (Idx >= ImgCount)
                    {
                        Canvas.FillRectangle(VDarkGrey, Cell);
                        Canvas.DrawRectangle(Pens.Gray, Cell);
                        Art.DrawTextInCenter(Canvas, Language.Get("LoadingImage"), Cell.Height * 0.2F, Brushes.White, Cell);
                    }
                    else
                    {
                        if (ClipArt)
                        {
                            CO = Images.GetClipArt(Idx);
                        }
                        else
                        {
                            CO = Images.Get(Idx);
                        }
                        Img = CO.Thumb;
                        // Zoom only ever shrinks. A thumb wider than the cell is scaled to the
                        // cell's width, then scaled again if it is still too tall. A 200×150 thumb
                        // in a 90×120 cell gets Zoom 0.45, which gives 90×67.5; a 60×40 thumb
                        // stays at 1.
                        if (Img.Width > Cell.Width)
                        {
                            Zoom = Cell.Width / (float)Img.Width;
                        }
                        if (Img.Height * Zoom > Cell.Height)
                        {
                            Zoom = Cell.Height / (float)Img.Height;
                        }
                        // Centres the scaled thumb in the cell. The highlight, tick and usage
                        // badge are all placed relative to PicRect.
                        RectangleF PicRect = new RectangleF(Cell.Left + (Cell.Width - Img.Width * Zoom) / 2, Cell.Top + (Cell.Height - Img.Height * Zoom) / 2, Img.Width * Zoom, Img.Height * Zoom);

                        Canvas.DrawImage(Img, PicRect);
                        if (PrinterSettings.ShowFileNames)
                        {
                            FN = System.IO.Path.GetFileName(CO.Filename);
                            // Names longer than 16 characters keep their first 14 characters plus
                            // two dots, so the label stays at 16 characters.
                            if (FN.Length > 16)
                            {
                                FN = FN.Substring(0, 14) + "..";
                            }
                            Art.DrawTextInCenter(Canvas, FN, Extra.Height * 0.75F, Brushes.White, Extra);
                        }

                        if ((!ClipArt && CO.Filename == SelectedFN) || (ClipArt && CO.Filename == SelectedClipArtFN))
                        {
                            Zoom = 1;
                            // The tick keeps its bitmap size unless it is wider than a quarter of
                            // the whole control, in which case it shrinks to that width. It sits
                            // an eighth of a margin inside the picture's bottom-right corner.
                            if (MyTick.Width > Width / 4f)
                            {
                                Zoom = (Width / 4f) / MyTick.Width;
                            }
                            Canvas.DrawRectangle(SelectPen, PicRect.Left, PicRect.Top, PicRect.Width, PicRect.Height - 1);
                            Canvas.DrawImage(MyTick, PicRect.Right - Style.DefaultMargin / 8 - MyTick.Width * Zoom, PicRect.Bottom - Style.DefaultMargin / 8 - MyTick.Height * Zoom, MyTick.Width * Zoom, MyTick.Height * Zoom);
                        }
                        // Photos, but not clip art, with fewer than 1500×1.5 × 1000×1.5 =
                        // 3,375,000 pixels get a warning banner over the upper half of the cell. A
                        // 2000×1500 photo (3,000,000) is flagged, while a 2400×1600 photo
                        // (3,840,000) is not.
                        if (!ClipArt && CO.Width * CO.Height < 1500 * 1.5 * 1000 * 1.5)
                        {
                            Rectangle RR = new Rectangle(Cell.Left + 2, Cell.Top + 2, Cell.Width - 4, Cell.Height / 2);

                            Art.FillRoundRectangle(Canvas, Style.MenuBrush, RR, 0.2F);
                            Canvas.DrawImage(MyAlert, RR.Left + 2, RR.Top + 2, RR.Height - 2, RR.Height - 2);
                            Art.DrawTextInMiddle(Canvas, Language.Get("QualityWarning"), RR.Height * 0.7F, Style.TextBrush, new Rectangle(RR.Left + RR.Height, RR.Top, RR.Width - RR.Height, RR.Height));
                        }

                        // A usage count above zero adds a round badge at the picture's top right,
                        // a third of the cell height across. It is drawn as a shadow, a
                        // symbol-coloured ring, and an inner disc holding the count.
                        Count = CO.Usage;
                        if (Count > 0)
                        {
                            Rectangle RR = new Rectangle((int)PicRect.Right - Cell.Height / 3 + 2, (int)PicRect.Top, Cell.Height / 3, Cell.Height / 3);
                            Canvas.FillEllipse(Art.ShadowBrush, new Rectangle(RR.Left - 2, RR.Top - 2, RR.Width + 4, RR.Height + 4));
                            Canvas.FillEllipse(Style.SymbolBrush, RR);
                            RR = new Rectangle(RR.Left + 2, RR.Top + 2, RR.Width - 4, RR.Height - 4);
                            Canvas.FillEllipse(Style.GetForeBrush(RR), RR);
                            Art.DrawTextInCenter(Canvas, Count.ToString(), RR.Height * 0.65F, Style.SymbolBrush, RR);
                        }
                      
                    }
                }
                // A transparent-to-black gradient over the last half cell fades the partly shown
                // right end into the black panel.
                System.Drawing.Drawing2D.LinearGradientBrush LGB = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(r.Right - (int)(ImageWidth / 2) - 1, r.Top - 1, (int)(ImageWidth / 2) + 1, r.Height + 2), Color.Transparent, Color.Black, 0f);
                Canvas.FillRectangle(LGB, new Rectangle(r.Right - (int)(ImageWidth / 2), r.Top - 1, (int)(ImageWidth / 2), r.Height + 2));

                LGB.Dispose();
                // The same fade at angle 180 runs over the first half cell on the left, which is
                // black at the left edge.
                LGB = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(r.Left - 1, r.Top - 1, (int)(ImageWidth / 2) + 2, r.Height + 2), Color.Transparent, Color.Black, 180);
                Canvas.FillRectangle(LGB, new Rectangle(r.Left - 1, r.Top - 1, (int)(ImageWidth / 2) + 1, r.Height + 2));
                LGB.Dispose();
                // Restores the earlier clip so later drawing is not limited to r.
                Canvas.Clip = OldClip;
                ThumbClip.Dispose();
                OldClip.Dispose();
            }
        }

        /// <summary>
        /// Finds the item under a tap inside the cell area, then selects it, repaints and raises
        /// OnSelected. Taps on the buttons fall outside r and are left to the base handler, and
        /// taps past the last loaded image select nothing.
        /// </summary>
        public override void OnMouseDown(int X, int Y)
        {
            base.OnMouseDown(X, Y);
            int BS = (int)(Style.DefaultBarHeight * 1.3);
            Rectangle r = new Rectangle(BS + Style.DefaultMargin / 4, Style.DefaultMargin / 2, Width - Style.DefaultMargin / 2 - BS - BS, Height - Style.DefaultMargin);
            float ImageWidth = r.Width / VisibleCells;
            if (r.Contains(X, Y))
            {
                int OffsetV = 0;
                if (ClipArt)
                {
                    OffsetV = (int)(ImageWidth * (ClipArtPage - (int)ClipArtPage));
                }
                else
                {
                    OffsetV = (int)(ImageWidth * (Page - (int)Page));
                }
                // Adds the pixel offset back before dividing by the cell width. For a tap 130
                // pixels into r, with OffsetV 40 and 100-pixel cells, Jump is 1; at Page 3.4, Pos
                // is floor(4.4) = 4, which matches the index Render drew in that cell.
                int Jump = (int)((X + OffsetV - r.Left) / ImageWidth);

                int Pos = 0;
                if (ClipArt)
                {
                    Pos = (int)Math.Floor(Jump + ClipArtPage);
                    if (Pos < Images.CountClipArt)
                    {
                        Invalidate();
                        SelectedClipArtFN = Images.GetClipArt(Pos).Filename;
                        if (OnSelected != null)
                        {
                            OnSelected(Images.GetClipArt(SelectedClipArtFN));
                        }
                    }
                }
                else
                {
                    Pos = (int)Math.Floor(Jump + Page);
                    if (Pos < Images.Count)
                    {
                        Invalidate();
                        SelectedFN = Images.Get(Pos).Filename;
                        if (OnSelected != null)
                        {
                            OnSelected(Images.Get(SelectedFN));
                        }
                    }
                }

                
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using Teltevex.Client;
using Teltevex.Client.GUI;

namespace Teltevex.Photo.Library
{
    /// <summary>
    /// Draws the parts of an album page. Page is the page (or spread) in pixels; an element's
    /// Left, Top, Width and Height run from 0 to MaxWidth and MaxHeight across it (100 a page).
    /// </summary>
    public static class PrintAlbum
    {
        /// <summary>
        /// The size of a text's font against medium.
        /// </summary>
        public static float FontFactor(string FontSize)
        {
            switch (FontSize)
            {
                case "xsmall": return .6f;
                case "small": return .8f;
                case "large": return 1.3f;
                case "xlarge": return 1.6f;
                default: return 1f;
            }
        }

        /// <summary>
        /// The element's box in pixels.
        /// </summary>
        private static RectangleF GetBounds(Rectangle Page, int MaxWidth, int MaxHeight, ILayoutElement E)
        {
            return new RectangleF(
                Page.Left + (float)(Page.Width * E.Left / MaxWidth),
                Page.Top + (float)(Page.Height * E.Top / MaxHeight),
                (float)(Page.Width * E.Width / MaxWidth),
                (float)(Page.Height * E.Height / MaxHeight));
        }

        /// <summary>
        /// Turns the canvas by the element's rotation about its centre and returns the box to draw
        /// in, centred on the origin; the caller restores State.
        /// </summary>
        private static RectangleF Turn(Graphics Canvas, RectangleF R, float Rotate, out GraphicsState State)
        {
            State = Canvas.Save();
            Canvas.TranslateTransform(R.Left + R.Width / 2, R.Top + R.Height / 2);
            Canvas.RotateTransform(Rotate);
            return new RectangleF(-R.Width / 2, -R.Height / 2, R.Width, R.Height);
        }

        /// <summary>
        /// The page's colour, then its image (if any) stretched over it.
        /// </summary>
        public static void RenderBackground(Graphics Canvas, Rectangle Area, Color BackColor, string BackImage)
        {
            using (Brush B = new SolidBrush(BackColor))
                Canvas.FillRectangle(B, Area);
            Bitmap I = ImageCache.GetImage(BackImage, 1024);
            if (I != null)
                Canvas.DrawImage(I, Area);
        }

        public static void RenderRectangle(Graphics Canvas, Rectangle Page, int MaxWidth, int MaxHeight, LayoutRectangle Rec)
        {
            GraphicsState S;
            RectangleF R = Turn(Canvas, GetBounds(Page, MaxWidth, MaxHeight, Rec), Rec.Rotate, out S);
            using (Brush B = new SolidBrush(Rec.BackgroundColor))
                Canvas.FillRectangle(B, R);
            Canvas.Restore(S);
        }

        public static void RenderImage(Graphics Canvas, Rectangle Page, int MaxWidth, int MaxHeight, LayoutImage Im)
        {
            Bitmap I = Im.Image;
            if (I == null)
                return;
            GraphicsState S;
            RectangleF R = Turn(Canvas, GetBounds(Page, MaxWidth, MaxHeight, Im), Im.Rotate, out S);
            Canvas.DrawImage(I, R);
            Canvas.Restore(S);
        }

        /// <summary>
        /// The logo, kept in shape in the middle of its box.
        /// </summary>
        public static void RenderLogo(Graphics Canvas, Rectangle Page, int MaxWidth, int MaxHeight, LayoutLogo Lg)
        {
            GraphicsState S;
            RectangleF R = Turn(Canvas, GetBounds(Page, MaxWidth, MaxHeight, Lg), Lg.Rotate, out S);
            Art.DrawImageInMiddle(Canvas, Icons.TeltevexLogo, Rectangle.Round(R), 0);
            Canvas.Restore(S);
        }

        /// <summary>
        /// The text in its colour and font, over its fill. In edit mode an empty text shows the
        /// "AlbumText" prompt and every text a dotted outline, unless Print is set.
        /// </summary>
        public static void RenderText(Graphics Canvas, Rectangle Page, int MaxWidth, int MaxHeight, Layout L, LayoutText T, bool Edit, bool Full, bool Print)
        {
            GraphicsState S;
            RectangleF R = Turn(Canvas, GetBounds(Page, MaxWidth, MaxHeight, T), T.Rotate, out S);
            if (T.FillColor.A > 0)
                using (Brush B = new SolidBrush(T.FillColor))
                    Canvas.FillRectangle(B, R);
            string Txt = T.Text;
            Color C = T.BackgroundColor;
            if (string.IsNullOrEmpty(Txt) && Edit && !Print)
            {
                Txt = Language.Get("AlbumText");
                C = Color.FromArgb(0x80, C);
            }
            if (Edit && !Print)
                using (Pen P = new Pen(Color.FromArgb(0x80, Color.Gray)))
                {
                    P.DashStyle = DashStyle.Dot;
                    Canvas.DrawRectangle(P, R.Left, R.Top, R.Width, R.Height);
                }
            if (!string.IsNullOrEmpty(Txt))
            {
                // Medium is a twentieth of a page high, a title half as big again.
                float Size = Page.Height * 100f / MaxHeight * .05f * FontFactor(T.FontSize);
                if (T.Title)
                    Size *= 1.5f;
                using (Font F = new Font(T.FontName, Math.Max(1f, Size), T.Title ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel))
                using (Brush B = new SolidBrush(C))
                using (StringFormat SF = new StringFormat())
                {
                    SF.Alignment = StringAlignment.Center;
                    SF.LineAlignment = StringAlignment.Center;
                    Canvas.DrawString(Txt, F, B, R, SF);
                }
            }
            Canvas.Restore(S);
        }

        /// <summary>
        /// The photo (its edited copy if there is one) fitted or filled to its box. A slot with no
        /// photo shows its preset picture in a full theme, and in edit mode (not preview) a
        /// grey box with a plus.
        /// </summary>
        public static void RenderPhoto(Graphics Canvas, Rectangle Page, int MaxWidth, int MaxHeight, Layout L, LayoutPhoto Ph, bool Edit, bool Preview, bool Full)
        {
            GraphicsState S;
            RectangleF R = Turn(Canvas, GetBounds(Page, MaxWidth, MaxHeight, Ph), Ph.Rotate, out S);
            Bitmap I = null;
            if (Ph.Image != null)
                I = ImageCache.GetImage(Ph.EditFilename ?? Ph.Image.Filename, 1024);
            else if (Full && !string.IsNullOrEmpty(Ph.Preset))
                I = ImageCache.GetImage(Ph.Preset, 1024);
            if (I != null)
            {
                float F = Ph.Style == PhotoStyles.Fill
                    ? Math.Max(R.Width / I.Width, R.Height / I.Height)
                    : Math.Min(R.Width / I.Width, R.Height / I.Height);
                RectangleF D = new RectangleF(R.Left + (R.Width - I.Width * F) / 2, R.Top + (R.Height - I.Height * F) / 2, I.Width * F, I.Height * F);
                Region Old = Canvas.Clip;
                Canvas.SetClip(R, CombineMode.Intersect);
                Canvas.DrawImage(I, D);
                Canvas.Clip = Old;
            }
            else if (Edit && !Preview)
            {
                using (Brush B = new SolidBrush(Color.FromArgb(0x60, Color.Gray)))
                    Canvas.FillRectangle(B, R);
                float P = Math.Min(R.Width, R.Height) / 4;
                using (Pen Plus = new Pen(Color.White, Math.Max(1f, P / 4)))
                {
                    Canvas.DrawLine(Plus, -P, 0, P, 0);
                    Canvas.DrawLine(Plus, 0, -P, 0, P);
                }
            }
            Canvas.Restore(S);
        }

        /// <summary>
        /// A contact sheet of every photo in the album, numbered in order, in the index's colour.
        /// </summary>
        public static void RenderIndex(Graphics Canvas, Rectangle Page, int MaxWidth, int MaxHeight, Layout L, LayoutIndex Ix)
        {
            List<PhotoImage> Photos = new List<PhotoImage>();
            for (int p = 1; p <= L.Pages; p++)
            {
                LayoutPage LP = L.GetPage(p);
                if (LP.PageNumber != p)
                    continue;
                for (int i = 0; i < LP.PhotoCount; i++)
                    if (LP.GetPhoto(i).Image != null && LP.GetPhoto(i).Visible)
                        Photos.Add(LP.GetPhoto(i).Image);
            }
            GraphicsState S;
            RectangleF R = Turn(Canvas, GetBounds(Page, MaxWidth, MaxHeight, Ix), Ix.Rotate, out S);
            int Cols = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(Photos.Count)));
            int Rows = Math.Max(1, (Photos.Count + Cols - 1) / Cols);
            float CW = R.Width / Cols, CH = R.Height / Rows;
            using (Pen P = new Pen(Ix.BackgroundColor))
            using (Brush B = new SolidBrush(Ix.BackgroundColor))
            using (Font F = new Font(Ix.FontName, Math.Max(1f, CH * .15f), GraphicsUnit.Pixel))
            {
                for (int i = 0; i < Photos.Count; i++)
                {
                    RectangleF C = new RectangleF(R.Left + (i % Cols) * CW, R.Top + (i / Cols) * CH, CW, CH);
                    Bitmap I = ImageCache.GetImage(Photos[i].Filename, 256);
                    if (I != null)
                        Art.DrawImageInMiddle(Canvas, I, Rectangle.Round(new RectangleF(C.Left, C.Top, C.Width, C.Height * .8f)), 2);
                    Canvas.DrawString((i + 1).ToString(), F, B, new RectangleF(C.Left, C.Top + C.Height * .8f, C.Width, C.Height * .2f), Art.SCFormat);
                }
                if (Photos.Count == 0)
                    Canvas.DrawRectangle(P, R.Left, R.Top, R.Width, R.Height);
            }
            Canvas.Restore(S);
        }

        /// <summary>
        /// The month of this year as a grid of weeks (Monday first) under the month's name.
        /// </summary>
        public static void RenderCalendar(Graphics Canvas, Rectangle Page, int MaxWidth, int MaxHeight, Layout L, LayoutCalendar Cl)
        {
            GraphicsState S;
            RectangleF R = Turn(Canvas, GetBounds(Page, MaxWidth, MaxHeight, Cl), Cl.Rotate, out S);
            DateTime First = new DateTime(DateTime.Now.Year, Cl.Month, 1);
            int Days = DateTime.DaysInMonth(First.Year, First.Month);
            int Skip = ((int)First.DayOfWeek + 6) % 7;
            int Weeks = (Skip + Days + 6) / 7;
            float CW = R.Width / 7, CH = R.Height / (Weeks + 2);
            using (Brush B = new SolidBrush(Cl.BackgroundColor))
            using (Font Head = new Font(Cl.FontName, Math.Max(1f, CH * .7f), FontStyle.Bold, GraphicsUnit.Pixel))
            using (Font F = new Font(Cl.FontName, Math.Max(1f, CH * .5f), GraphicsUnit.Pixel))
            using (StringFormat SF = new StringFormat())
            {
                SF.Alignment = StringAlignment.Center;
                SF.LineAlignment = StringAlignment.Center;
                Canvas.DrawString(First.ToString("MMMM yyyy"), Head, B, new RectangleF(R.Left, R.Top, R.Width, CH), SF);
                string[] Names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
                for (int d = 0; d < 7; d++)
                    Canvas.DrawString(Names[(d + 1) % 7], F, B, new RectangleF(R.Left + d * CW, R.Top + CH, CW, CH), SF);
                for (int d = 1; d <= Days; d++)
                {
                    int Cell = Skip + d - 1;
                    Canvas.DrawString(d.ToString(), F, B, new RectangleF(R.Left + (Cell % 7) * CW, R.Top + (Cell / 7 + 2) * CH, CW, CH), SF);
                }
            }
            Canvas.Restore(S);
        }
    }
}

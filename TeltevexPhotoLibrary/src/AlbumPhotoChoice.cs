/*
 * Shows two rounded tiles side by side, one for albums (index 0) and one for photos (index 1),
 * with a progress bar while media is loading. A press maps the pointer to a tile using the same
 * grid arithmetic as OnPaint and stores it in Selected. The release raises OnSelected with that
 * index and clears it. Refresh pulls the loading state from LoadMedia2 and re-runs OnResize so the
 * bar is placed before the repaint.
 */
using System;
using System.Drawing;

using System.Windows.Forms;

using Teltevex.Client;

using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;

using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
    public class AlbumPhotoChoice : RenderContainer
    {
        /// <summary>
        /// Raised on mouse release with the index of the pressed tile.
        /// </summary>
        public event VInt OnSelected;

        Progress MyProgress = new Progress();

        /// <summary>
        /// The Bitmap(Type, string) constructor reads these images from resources embedded in this
        /// class's assembly.
        /// </summary>
        Bitmap LargeAlbum = new Bitmap(typeof(AlbumPhotoChoice), "LargeAlbum.png");
        Bitmap Photos = new Bitmap(typeof(AlbumPhotoChoice), "Photos.png");

        public AlbumPhotoChoice()
        {
            AddRenderControl(MyProgress);
        }

        /// <summary>
        /// Index of the pressed tile, or -1 when none is pressed; OnPaint highlights it and
        /// OnMouseUp consumes it.
        /// </summary>
        int Selected = -1;

        public override void Refresh()
        {
            MyProgress.Text = LoadMedia2.Total.ToString();
            MyProgress.Percent = LoadMedia2.Progress;
            // The bar, and with it the loading caption drawn in OnPaint, is hidden once progress
            // reaches 100.
            MyProgress.Visible = LoadMedia2.Progress < 100;

            // Places the bar for the current size before the base refresh repaints.
            OnResize(null);

            base.Refresh();
        }

        protected override void OnResize(EventArgs e)
        {
            int w = (int)(Width * 0.15);
            int h = Style.DefaultBarHeight;

            // Only the left edge of this centred band, 30% of Width wide, is used; the bar fills
            // the right half of the space to its left.
            Rectangle rc = new Rectangle(Width / 2 - w
                , InnerBounds.Top + (int)(h * 0.3), w + w, h);

            int nLen = rc.Left - Style.DefaultMargin - Style.DefaultMargin;

            // Example with Width 640 and margin 10: band left 224, nLen 204, bar at x 117 with
            // width 97, while OnPaint's caption box spans x 10 to 107.
            MyProgress.Bounds = new Rectangle(
                Style.DefaultMargin + (nLen + Style.DefaultMargin) / 2, Style.DefaultMargin
                , (nLen - Style.DefaultMargin) / 2, Style.DefaultBarHeight);

            base.OnResize(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            int nWidth = 2;
            int nHeight = 1;

            Rectangle rc = new Rectangle(Style.DefaultMargin, Style.DefaultMargin,
                Width - Style.DefaultMargin - Style.DefaultMargin,
                Height - Style.DefaultMargin - Style.DefaultMargin);
            // Integer division runs before the float conversion, so cells are whole pixels; two
            // cells of a three-by-two grid form the centred pair of tiles.
            float sw = rc.Width / 3;
            float sh = rc.Height / 2;

            int w = (int)(nWidth * sw) - Style.DefaultMargin;
            int h = (int)(nHeight * sh) - Style.DefaultMargin;

            // These offsets must match OnPaint. Example at 640 by 480 with margin 10: sw 206, w
            // 402, offset 109, so X 330 gives floor(211 / 206) = 1. Gaps between tiles count
            // toward the tile on their left.
            int sx = (int)Math.Floor((e.X - rc.Left - (rc.Width - w) / 2) / sw);
            int sy = (int)Math.Floor((e.Y - rc.Top - (rc.Height - h) / 2) / sh);

            // Any rejected press leaves Selected at -1 and returns before the base handler runs.
            Selected = -1;
            if (sx < 0 || sy < 0 || sx >= nWidth || sy >= nHeight)
                return;

            Selected = sy * nWidth + sx;
            // Indices at AlbumCount + 1 or above are refused, so with AlbumCount 0 only tile 0 is
            // accepted.
            if (Selected < 0 || Selected >= AlbumSettings.AlbumCount + 1)
            {
                Selected = -1;
                return;
            }

            Invalidate();

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Selected != -1 && OnSelected != null)
            {
                // Clearing after firing keeps a later release without a new press from firing
                // again.
                OnSelected(Selected);
                Selected = -1;
            }

            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.CompositingQuality =
                System.Drawing.Drawing2D.CompositingQuality.HighQuality;

            int nWidth = 2;
            int nHeight = 1;

            Rectangle rc = new Rectangle(Style.DefaultMargin, Style.DefaultMargin,
                Width - Style.DefaultMargin - Style.DefaultMargin,
                Height - Style.DefaultMargin - Style.DefaultMargin);
            float sw = rc.Width / 3;
            float sh = rc.Height / 2;

            int w = (int)(nWidth * sw) - Style.DefaultMargin;
            int h = (int)(nHeight * sh) - Style.DefaultMargin;

            Rectangle rcSub, rcText, rcImage;

            string strText = null;

            for (int index = 0; index < nWidth; ++index)
            {
                // Tiles step sw across but are only sw minus one margin wide, leaving a
                // margin-wide gap between them.
                rcSub = new Rectangle(rc.Left + (rc.Width - w) / 2 + (int)(sw * index),
                    rc.Top + (rc.Height - h) / 2,
                    (int)(sw - Style.DefaultMargin),
                    (int)(sh - Style.DefaultMargin));
                rcText = new Rectangle(rcSub.Left + Style.DefaultMargin,
                    rcSub.Bottom - Style.DefaultMargin - Style.DefaultBarHeight,
                    rcSub.Width - Style.DefaultMargin - Style.DefaultMargin,
                    Style.DefaultBarHeight);

                // The image fills the tile above the text bar, with a margin around each.
                rcImage = new Rectangle(rcSub.Left + Style.DefaultMargin,
                    rcSub.Top + Style.DefaultMargin,
                                    rcSub.Width - Style.DefaultMargin - Style.DefaultMargin,
                                    rcSub.Height - Style.DefaultBarHeight - Style.DefaultMargin - Style.DefaultMargin - Style.DefaultMargin);

                if (Selected == index)
                    Art.FillRoundRectangle(e.Graphics, Style.HighlightBrush, rcSub, 0.2f);
                else
                    Art.FillRoundRectangle(e.Graphics, Style.MenuBrush, rcSub, 0.2f);

                if (index == 0)
                {
                    strText = Language.Get("ChoiceAlbum");
                    Art.DrawImageInMiddle(e.Graphics, LargeAlbum, rcImage, 0);
                }
                else
                {
                    strText = Language.Get("ChoicePhoto");
                    Art.DrawImageInMiddle(e.Graphics, Photos, rcImage, 0);
                }



                Art.DrawTextInCenter(e.Graphics, strText,
                    rcText.Height * 0.8f, Style.TextBrush,
                    rcText);

            } // index

            // The caption sits left of the bar, in a box ending two margins before the bar's left
            // edge.
            if (MyProgress.Visible)
            {
                Art.DrawTextInMiddle(e.Graphics, Language.Get("MediaLoading"), Style.DefaultBarHeight * 0.7f,
                    Style.TextBrush, new Rectangle(
                        Style.DefaultMargin, Style.DefaultMargin
                        , MyProgress.Bounds.Left - Style.DefaultMargin - Style.DefaultMargin
                        , Style.DefaultBarHeight));

            }
        }


    }
}

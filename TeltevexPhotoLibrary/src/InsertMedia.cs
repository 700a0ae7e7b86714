/*
 * Draws a centered panel with one rounded row for each media source the printer settings enable
 * (CD, USB, cards, Bluetooth), plus an optional diagram row. OnResize counts the enabled sources
 * to size and center InnerBounds; OnPaint repeats the same count, splits the content area into
 * equal rows and fills each with an icon and a localized message. Media or Bluetooth setting
 * changes rerun OnResize, so the panel follows the current set of sources.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using TouchGUI = Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
    /// <summary>
    /// Displays a message for inserting a certain media type into the printer (CD, USB, SD card, Bluetooth)
    /// </summary>
    public class InsertMedia : RenderContainer
    {
        /// <summary>
        /// Each icon is loaded from an embedded resource located through the InsertMedia type.
        /// </summary>
        Bitmap MyCD = new Bitmap(typeof(InsertMedia), "CD.png");
        Bitmap MyUSB = new Bitmap(typeof(InsertMedia), "USB.png");
        Bitmap MySD = new Bitmap(typeof(InsertMedia), "SDCard.png");
        Bitmap MyBT = new Bitmap(typeof(InsertMedia), "BlueTooth.png");
        /// <summary>
        /// Automatically sets up the insert media display message
        /// </summary>
        public InsertMedia()
        {
            this.Text = Client.Language.Get("MediaTitle");
            // Both events share one handler, because either change alters the row count.
            PrinterSettings.OnMediaChange += new Client.SimpleEventHandler(PrinterSettings_OnMediaChange);
            PrinterSettings.OnBluetoothChange += new Client.SimpleEventHandler(PrinterSettings_OnMediaChange);
        }

        void PrinterSettings_OnMediaChange(object Sender)
        {
            // Recomputes InnerBounds immediately for the new row count, without waiting for a real
            // resize.
            OnResize(null);
        }

        protected override void OnResize(EventArgs e)
        {
            // This count is repeated in OnPaint; the two must stay in the same order and agree, or
            // the rows will not fit the panel.
            int NumSpaces = 0;

            if (PrinterSettings.AllowCD)
                NumSpaces++;

            if (PrinterSettings.AllowUSB)
                NumSpaces++;

            if (PrinterSettings.AllowCards)
                NumSpaces++;

            if (PrinterSettings.AllowBluetooth)
                NumSpaces++;

            if (!string.IsNullOrEmpty(PrinterSettings.MediaDiagram))
                NumSpaces++;

            // The width is derived from Height, not Width: the panel is 1.3 × 0.8 = 1.04 × Height
            // wide, e.g. Height 600 gives InnerWidth 480 and a panel 624 wide.
            int InnerWidth = (int)((Height * 0.8));
            int MaxHeight = TouchGUI.Style.DefaultBarHeight*3;

            // Each row is allowed three bar heights, plus three margins and one bar for the title,
            // e.g. two sources, bar 40, margin 10: 2*120 + 30 + 40 = 310, then clamped to Height.
            int SumHeight = NumSpaces * MaxHeight + TouchGUI.Style.DefaultMargin * 3 + TouchGUI.Style.DefaultBarHeight;

            if (SumHeight > Height)
                SumHeight = Height;

            InnerBounds = new Rectangle((Width - (int)(InnerWidth * 1.3)) / 2, (Height - SumHeight) / 2, (int)(InnerWidth * 1.3), SumHeight);

            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int NumSpaces = 0;

            if (PrinterSettings.AllowCD)
                NumSpaces++;

            if (PrinterSettings.AllowUSB)
                NumSpaces++;

            if (PrinterSettings.AllowCards)
                NumSpaces++;

            if (PrinterSettings.AllowBluetooth)
                NumSpaces++;

            if (!string.IsNullOrEmpty(PrinterSettings.MediaDiagram))
                NumSpaces++;

            base.OnPaint(e);

            // With no sources enabled, only the base panel is drawn, and the division by NumSpaces
            // below is never reached.
            if (NumSpaces > 0)
            {
                // Content starts below the title bar and is inset by one margin on each side; its
                // height removes the same margin*3 + bar that SumHeight added.
                Rectangle Content = new Rectangle(InnerBounds.Left + TouchGUI.Style.DefaultMargin, InnerBounds.Top + TouchGUI.Style.DefaultMargin * 2 + TouchGUI.Style.DefaultBarHeight, InnerBounds.Width - TouchGUI.Style.DefaultMargin * 2, InnerBounds.Height - TouchGUI.Style.DefaultMargin * 3 - TouchGUI.Style.DefaultBarHeight);

                // Half a margin is added before dividing, because each row later gives up half a
                // margin as a gap, e.g. (240 + 5) / 2 = 122, so each row is drawn 117 tall.
                int EachHeight = (Content.Height + TouchGUI.Style.DefaultMargin / 2) / NumSpaces;

                // InnerAssign walks the slots in fixed order CD, USB, cards, Bluetooth, diagram,
                // and advances even when a slot is taken; since there are as many rows as enabled
                // slots, each row lands on the next enabled one.
                int InnerAssign = 0;
                bool Assigned = false;
                string Message = null;
                Bitmap Pic = null;
                bool UseDiagram = false;
                for (int i = 0; i < NumSpaces; i++)
                {
                    Rectangle ThisRow = new Rectangle(Content.Left, Content.Top + i * EachHeight, Content.Width, EachHeight - TouchGUI.Style.DefaultMargin /2);
                    Art.FillRoundRectangle(e.Graphics, TouchGUI.Style.MenuBrush, ThisRow, 0.2f);

                    Assigned = false;
                    if (InnerAssign == 0)
                    {
                        if (PrinterSettings.AllowCD)
                        {
                            Message = Client.Language.Get("MediaInsertCD");
                            Assigned = true;
                            Pic = MyCD;
                        }
                        InnerAssign++;
                        
                    }
                    if ( !Assigned && InnerAssign == 1)
                    {
                        if (PrinterSettings.AllowUSB)
                        {
                            Message = Client.Language.Get("MediaInsertUSB");
                            Pic = MyUSB;
                            Assigned = true;
                        }
                        InnerAssign++;

                    }
                    if (!Assigned && InnerAssign == 2)
                    {
                        if (PrinterSettings.AllowCards)
                        {
                            Message = Client.Language.Get("MediaInsertCards");
                            Pic = MySD;
                            Assigned = true;
                        }
                        InnerAssign++;

                    }
                    if (!Assigned && InnerAssign == 3)
                    {
                        if (PrinterSettings.AllowBluetooth)
                        {
                            Message = Client.Language.Get("MediaInsertBluetooth", PrinterSettings.BluetoothName);
                            // The PIN line is appended only when a PIN is configured.
                            if(!string.IsNullOrEmpty(Client.AppSettings.BluetoothPin))
                                Message += "\r\n" + Client.Language.Get("MediaInsertBluetoothPin", Client.AppSettings.BluetoothPin);
                            Assigned = true;
                            Pic = MyBT;
                        }
                        InnerAssign++;

                    }
                    if (!Assigned && InnerAssign == 4)
                    {
                        if (!string.IsNullOrEmpty(PrinterSettings.MediaDiagram))
                        {
                            UseDiagram = true;
                            // A null image from the cache leaves the diagram row as just the
                            // filled background.
                            Pic = ImageCache.GetImage(PrinterSettings.MediaDiagram);
                            if(Pic != null)
                                Art.DrawImageInMiddle(e.Graphics, Pic, ThisRow, TouchGUI.Style.DefaultMargin / 2);
                        }
                    }


                    // The diagram is the last slot, so only the final row can set UseDiagram.
                    // Other rows draw a square icon the height of the row on the left, with the
                    // text to its right.
                    if (!UseDiagram)
                    {
                        Art.DrawImageInMiddle(e.Graphics, Pic, new Rectangle(ThisRow.Left, ThisRow.Top, ThisRow.Height, ThisRow.Height), TouchGUI.Style.DefaultMargin / 2);


                        Art.DrawTextInMiddleLeft(e.Graphics, Message, TouchGUI.Style.DefaultMargin * 2, TouchGUI.Style.TextBrush, new Rectangle(ThisRow.Left + ThisRow.Height, ThisRow.Top, ThisRow.Width - ThisRow.Height, ThisRow.Height));
                    }
                }
            }
        }
    }
}

/*
 * Shows a yes/no prompt for saving an album as a PDF, with localized help text and a box that
 * shows either the price or a free label. The constructor adds the two buttons and the help text,
 * and forwards button clicks as OnYes or OnNo with the prompt itself as sender. OnResize centers a
 * panel of fixed proportions and places the children inside it. OnPaint draws the price box in the
 * space that layout leaves to the right of the help text, so both methods must use the same size
 * formula.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Photo.Library
{
    public class AlbumSaveChoice : Client.TouchGUI.RenderContainer
    {
        /// <summary>
        /// Raised with this control as sender, not the button, so handlers never need the private
        /// buttons.
        /// </summary>
        public event Client.SimpleEventHandler OnYes;
        public event Client.SimpleEventHandler OnNo;

        Client.TouchGUI.Button Yes = new Client.TouchGUI.Button();
        Client.TouchGUI.Button No = new Client.TouchGUI.Button();
        Client.TouchGUI.HelpText MyHelp = new Client.TouchGUI.HelpText();

        public AlbumSaveChoice()
        {
            Text = Client.Language.Get("AlbumSavePDF");

            AddRenderControl(Yes);
            Yes.Symbol = Client.GUI.Symbols.Ok;
            Yes.Offset = 4;
            Yes.ButtonAlignment = Client.TouchGUI.ButtonAlignments.Ok;
            Yes.OnClick += new Client.SimpleEventHandler(Yes_OnClick);

            AddRenderControl(No);
            No.Symbol = Client.GUI.Symbols.Cancel;
            No.Offset = 4;
            No.ButtonAlignment = Client.TouchGUI.ButtonAlignments.Ok;
            No.OnClick += new Client.SimpleEventHandler(No_OnClick);

            AddRenderControl(MyHelp);
            MyHelp.Text = Client.Language.Get("AlbumSavePDFChoiceHelp");

        }

        void No_OnClick(object Sender)
        {
            if (OnNo != null) OnNo(this);
        }

        void Yes_OnClick(object Sender)
        {
            if (OnYes != null) OnYes(this);
        }

        /// <summary>
        /// Example with a bar height of 40: Size is 68, so the inner box is 612 by 272 and centered
        /// on the control. The help text gets the inner width minus three margins and two Size
        /// values, which leaves room for the price box.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            int Size = (int)(Client.TouchGUI.Style.DefaultBarHeight * 1.7);
            int cx = Width / 2;
            int cy = Height / 2;
            InnerBounds = new Rectangle(cx - (int)(Size * 4.5), cy - Size * 2, Size * 9, Size * 4);

            MyHelp.Bounds = new Rectangle(
                InnerBounds.Left + Client.TouchGUI.Style.DefaultMargin,
                InnerBounds.Top + Client.TouchGUI.Style.DefaultMargin + Client.TouchGUI.Style.DefaultMargin + Client.TouchGUI.Style.DefaultBarHeight,
                InnerBounds.Width - Client.TouchGUI.Style.DefaultMargin - Client.TouchGUI.Style.DefaultMargin - Size - Size - Client.TouchGUI.Style.DefaultMargin,
                Size
                );

            // Buttons are twice the bar height, 80 in the example. Yes spans cx-120 to cx-40 and
            // No spans cx+40 to cx+120, so the pair is centered with an 80-pixel gap and sits one
            // margin above the inner bottom.
            Size = Client.TouchGUI.Style.DefaultBarHeight * 2;
            No.Bounds = new Rectangle(
                cx + Size / 2,
                InnerBounds.Bottom - Client.TouchGUI.Style.DefaultMargin - Size,
                Size, Size);

            Yes.Bounds = new Rectangle(
                cx - Size - Size / 2,
                InnerBounds.Bottom - Client.TouchGUI.Style.DefaultMargin - Size,
                Size, Size);
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Must match the Size formula in OnResize so the price box lines up with the help text
            // row.
            int Size = (int)(Client.TouchGUI.Style.DefaultBarHeight * 1.7);
            Rectangle Area = new Rectangle(
                InnerBounds.Right - Client.TouchGUI.Style.DefaultMargin - Client.TouchGUI.Style.DefaultMargin - Size - Size - Client.TouchGUI.Style.DefaultMargin,
                InnerBounds.Top + Client.TouchGUI.Style.DefaultMargin + Client.TouchGUI.Style.DefaultMargin + Client.TouchGUI.Style.DefaultBarHeight,
                Size + Size, Size);
            Brush Bgr = Client.TouchGUI.Style.GetForeBrush(Area);
            Client.GUI.Art.FillRoundRectangle(e.Graphics, Bgr, Area, .2f);
            Bgr.Dispose();
            // A price of zero or less shows the localized free label instead of a currency amount;
            // the text height is half the box height.
            if (PrinterSettings.SaveAlbumPDFPrice > 0)
                Client.GUI.Art.DrawTextInCenter(e.Graphics, PrinterSettings.CurrencySymbol + Client.Tools.ToMoney(PrinterSettings.SaveAlbumPDFPrice), Area.Height * 0.5f, Client.TouchGUI.Style.SymbolBrush, Area);
            else
                Client.GUI.Art.DrawTextInCenter(e.Graphics, Client.Language.Get("Free"), Area.Height * 0.5f, Client.TouchGUI.Style.SymbolBrush, Area);
        }
    }
}

/*
 * A text link control sized to its caption and drawn in a fixed link colour and font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Help
{
	/// <summary>
	/// A link drawn as text on a page; Name holds the target url.
	/// </summary>
	internal class PageLink : Control
	{
		private Brush Blue = new SolidBrush(Color.FromArgb(2, 92, 122));

		public PageLink(string Caption)
		{
			Text = Caption;
			Cursor = Cursors.Hand;
			BackColor = SystemColors.Window;
			// A temporary Graphics measures the caption so the link is sized as soon as it is
			// made.
			Graphics Canvas = CreateGraphics();
			Size = GetSize(Canvas);
			Canvas.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			// Only the managed brush is freed, and only on a disposing call.
			if (disposing)
				Blue.Dispose();
			base.Dispose(disposing);
		}

		public Size GetSize(Graphics Canvas)
		{
			// Rounding up keeps the last pixel of the text inside the control.
			return Size.Ceiling(Canvas.MeasureString(Text, StandardFonts.LinkFont));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawString(Text, StandardFonts.LinkFont, Blue, 0, 0);
		}
	}
}

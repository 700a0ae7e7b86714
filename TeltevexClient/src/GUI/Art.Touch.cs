using System.Drawing;
using System.Drawing.Drawing2D;

namespace Teltevex.Client.GUI
{
	/// <summary>
	/// The symbols a touch button can show.
	/// </summary>
	public enum Symbols
	{
		None,
		Ok,
		Cancel,
		Check,
		X,
		ArrowUp,
		ArrowDown,
		ArrowRight
	}

	/// <summary>
	/// Drawing helpers of the touch screens.
	/// </summary>
	public static partial class Art
	{
		public static Brush ShadowBrush = new SolidBrush(Color.FromArgb(0x60, 0, 0, 0));
		public static Pen Border = new Pen(Color.FromArgb(0xA0, 0xA0, 0xA0));
		public static StringFormat SCFormat = MakeSCFormat();

		private static StringFormat MakeSCFormat()
		{
			StringFormat F = new StringFormat();
			F.Alignment = StringAlignment.Center;
			F.LineAlignment = StringAlignment.Near;
			return F;
		}

		/// <summary>
		/// Fills Area with corners whose diameter is Round times its shorter side.
		/// </summary>
		public static void FillRoundRectangle(Graphics Canvas, Brush Fill, Rectangle Area, float Round)
		{
			Canvas.SmoothingMode = SmoothingMode.AntiAlias;
			using (GraphicsPath P = TouchGUI.Style.RoundPath(Area, (int)(System.Math.Min(Area.Width, Area.Height) * Round)))
				Canvas.FillPath(Fill, P);
		}

		/// <summary>
		/// Draws Picture as large as fits inside Area less Gap on each side, centred, keeping its shape.
		/// </summary>
		public static void DrawImageInMiddle(Graphics Canvas, Image Picture, Rectangle Area, int Gap)
		{
			if (Picture == null)
				return;
			Rectangle R = new Rectangle(Area.X + Gap, Area.Y + Gap, Area.Width - Gap * 2, Area.Height - Gap * 2);
			if (R.Width <= 0 || R.Height <= 0)
				return;
			float F = System.Math.Min((float)R.Width / Picture.Width, (float)R.Height / Picture.Height);
			int W = (int)(Picture.Width * F);
			int H = (int)(Picture.Height * F);
			Canvas.DrawImage(Picture, new Rectangle(R.X + (R.Width - W) / 2, R.Y + (R.Height - H) / 2, W, H));
		}

		/// <summary>
		/// Text of pixel height Size, centred both ways in Area.
		/// </summary>
		public static void DrawTextInCenter(Graphics Canvas, string Text, float Size, Brush Colour, Rectangle Area)
		{
			DrawText(Canvas, Text, Size, Colour, Area, StringAlignment.Center);
		}

		/// <summary>
		/// Text of pixel height Size, set against the right of Area, in the middle of its height.
		/// </summary>
		public static void DrawTextInMiddle(Graphics Canvas, string Text, float Size, Brush Colour, Rectangle Area)
		{
			DrawText(Canvas, Text, Size, Colour, Area, StringAlignment.Far);
		}

		/// <summary>
		/// Text of pixel height Size, set against the left of Area, in the middle of its height.
		/// </summary>
		public static void DrawTextInMiddleLeft(Graphics Canvas, string Text, float Size, Brush Colour, Rectangle Area)
		{
			DrawText(Canvas, Text, Size, Colour, Area, StringAlignment.Near);
		}

		private static void DrawText(Graphics Canvas, string Text, float Size, Brush Colour, Rectangle Area, StringAlignment Align)
		{
			if (string.IsNullOrEmpty(Text) || Area.Width <= 0 || Area.Height <= 0)
				return;
			using (StringFormat F = new StringFormat())
			{
				F.Alignment = Align;
				F.LineAlignment = StringAlignment.Center;
				F.Trimming = StringTrimming.EllipsisWord;
				Canvas.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				// A text too big for the area is drawn smaller until it fits.
				for (int i = 0; i < 8; i++)
				{
					SizeF Need = Canvas.MeasureString(Text, TouchGUI.Style.GetFont(Size), Area.Width, F);
					if (Need.Height <= Area.Height + 1 && Need.Width <= Area.Width + 1)
						break;
					Size = (float)System.Math.Floor(Size * 0.85f);
				}
				Canvas.DrawString(Text, TouchGUI.Style.GetFont(Size), Colour, Area, F);
			}
		}

		/// <summary>
		/// Draws a button symbol filling Area.
		/// </summary>
		public static void DrawSymbol(Graphics Canvas, Symbols Symbol, Rectangle Area, Brush Colour)
		{
			if (Area.Width <= 0 || Area.Height <= 0)
				return;
			Canvas.SmoothingMode = SmoothingMode.AntiAlias;
			float L = Area.Left, T = Area.Top, W = Area.Width, H = Area.Height;
			switch (Symbol)
			{
				case Symbols.Ok:
				case Symbols.Check:
					using (Pen P = new Pen(Colour, W / 7f))
					{
						P.StartCap = LineCap.Round;
						P.EndCap = LineCap.Round;
						P.LineJoin = LineJoin.Round;
						Canvas.DrawLines(P, new PointF[] { new PointF(L + W * .15f, T + H * .55f), new PointF(L + W * .4f, T + H * .8f), new PointF(L + W * .85f, T + H * .2f) });
					}
					break;
				case Symbols.Cancel:
				case Symbols.X:
					using (Pen P = new Pen(Colour, W / 7f))
					{
						P.StartCap = LineCap.Round;
						P.EndCap = LineCap.Round;
						Canvas.DrawLine(P, L + W * .2f, T + H * .2f, L + W * .8f, T + H * .8f);
						Canvas.DrawLine(P, L + W * .8f, T + H * .2f, L + W * .2f, T + H * .8f);
					}
					break;
				case Symbols.ArrowUp:
					Canvas.FillPolygon(Colour, new PointF[] { new PointF(L + W * .5f, T + H * .15f), new PointF(L + W * .9f, T + H * .8f), new PointF(L + W * .1f, T + H * .8f) });
					break;
				case Symbols.ArrowDown:
					Canvas.FillPolygon(Colour, new PointF[] { new PointF(L + W * .1f, T + H * .2f), new PointF(L + W * .9f, T + H * .2f), new PointF(L + W * .5f, T + H * .85f) });
					break;
				case Symbols.ArrowRight:
					Canvas.FillPolygon(Colour, new PointF[] { new PointF(L + W * .2f, T + H * .1f), new PointF(L + W * .85f, T + H * .5f), new PointF(L + W * .2f, T + H * .9f) });
					break;
			}
		}
	}
}

/*
 * Shared sizes, colours, brushes and fonts used by the touch screens. Colour setters rebuild the
 * public brushes and then raise OnStyleChanged, so listening controls can repaint with the new
 * brushes. Fonts are cached by size, and rounded paths and gradient brushes are made on demand for
 * the panels and buttons.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// The look shared by every touch screen. The colours can be changed (a styles dialog sets
	/// them); each change rebuilds the brushes and raises OnStyleChanged.
	/// </summary>
	public static class Style
	{
		/// <summary>
		/// The event is raised with a null sender.
		/// </summary>
		public static event SimpleEventHandler OnStyleChanged;

		/// <summary>
		/// These sizes are plain fields, so changing one raises no event.
		/// </summary>
		public static int DefaultMargin = 12;
		public static int DefaultBarHeight = 36;
		public static int Corner = 10;
		public static int ShadowWidth = 6;

		private static Color MyBackgroundColor = Color.FromArgb(0x1C, 0x3A, 0x5E);
		private static Color MyBackgroundColor2 = Color.FromArgb(0x06, 0x12, 0x24);
		private static Color MyPanelColor = Color.FromArgb(0xF2, 0xF2, 0xF2);
		private static Color MyMenuColor = Color.FromArgb(0xC8, 0xD6, 0xE6);
		private static Color MyHighlightColor = Color.FromArgb(0xFF, 0xB0, 0x30);
		private static Color MyForeColor = Color.FromArgb(0x2A, 0x6E, 0xC0);
		private static Color MyTextColor = Color.Black;
		private static Color MySymbolColor = Color.White;

		/// <summary>
		/// These fields are replaced, not changed, on each colour change, so keep reading the field
		/// rather than holding an older brush.
		/// </summary>
		public static Brush PanelBrush;
		public static Brush MenuBrush;
		public static Brush HighlightBrush;
		public static Brush TextBrush;
		public static Brush SymbolBrush;

		private static Dictionary<float, Font> Fonts = new Dictionary<float, Font>();

		static Style()
		{
			// The colour fields above are initialised before this runs, so the first brushes use
			// them.
			MakeBrushes();
		}

		private static void MakeBrushes()
		{
			PanelBrush = new SolidBrush(MyPanelColor);
			MenuBrush = new SolidBrush(MyMenuColor);
			HighlightBrush = new SolidBrush(MyHighlightColor);
			TextBrush = new SolidBrush(MyTextColor);
			SymbolBrush = new SolidBrush(MySymbolColor);
		}

		private static void Changed()
		{
			MakeBrushes();
			if (OnStyleChanged != null)
				OnStyleChanged(null);
		}

		/// <summary>
		/// Each setter rebuilds all the brushes; setting several colours rebuilds them once per
		/// colour.
		/// </summary>
		public static Color BackgroundColor { get { return MyBackgroundColor; } set { MyBackgroundColor = value; Changed(); } }
		public static Color BackgroundColor2 { get { return MyBackgroundColor2; } set { MyBackgroundColor2 = value; Changed(); } }
		public static Color PanelColor { get { return MyPanelColor; } set { MyPanelColor = value; Changed(); } }
		public static Color MenuColor { get { return MyMenuColor; } set { MyMenuColor = value; Changed(); } }
		public static Color HighlightColor { get { return MyHighlightColor; } set { MyHighlightColor = value; Changed(); } }
		public static Color ForeColor { get { return MyForeColor; } set { MyForeColor = value; Changed(); } }
		public static Color TextColor { get { return MyTextColor; } set { MyTextColor = value; Changed(); } }
		public static Color SymbolColor { get { return MySymbolColor; } set { MySymbolColor = value; Changed(); } }

		/// <summary>
		/// The gradient of buttons and title bars over Area; the caller disposes it.
		/// </summary>
		public static Brush GetForeBrush(Rectangle Area)
		{
			// The gradient runs from a lighter fore colour at the top to the fore colour at the
			// bottom. Its rectangle is one pixel larger at the sides and ends, so the filled area
			// lies inside the gradient's span.
			return new LinearGradientBrush(new Rectangle(Area.X, Area.Y - 1, Area.Width + 1, Area.Height + 2), System.Windows.Forms.ControlPaint.Light(MyForeColor), MyForeColor, LinearGradientMode.Vertical);
		}

		/// <summary>
		/// The touch font at a pixel height, kept for reuse.
		/// </summary>
		public static Font GetFont(float Size)
		{
			// Sizes below one pixel are raised to one.
			if (Size < 1)
				Size = 1;
			Font F;
			// The lock guards the shared cache. Fonts are keyed by the exact float size, so 21.6
			// and 21.600001 make two fonts.
			lock (Fonts)
			{
				if (!Fonts.TryGetValue(Size, out F))
				{
					// Cached fonts are handed to every caller, so a caller must not dispose them.
					F = new Font(FontFamily.GenericSansSerif, Size, FontStyle.Bold, GraphicsUnit.Pixel);
					Fonts[Size] = F;
				}
			}
			return F;
		}

		/// <summary>
		/// Fills a Width x Height area with the background; Flat paints the plain colour.
		/// </summary>
		public static void PaintBackground(Graphics Canvas, int Width, int Height, bool Flat)
		{
			// The solid colour is used when asked for, or when the area is empty, since a gradient
			// brush needs a rectangle with size.
			if (Flat || Width <= 0 || Height <= 0)
			{
				using (Brush B = new SolidBrush(MyBackgroundColor))
					Canvas.FillRectangle(B, 0, 0, Width, Height);
				return;
			}
			// The gradient runs one pixel beyond the top and bottom, so the filled rows lie inside
			// the gradient's span.
			using (Brush B = new LinearGradientBrush(new Rectangle(0, -1, Width, Height + 2), MyBackgroundColor, MyBackgroundColor2, LinearGradientMode.Vertical))
				Canvas.FillRectangle(B, 0, 0, Width, Height);
		}

		internal static GraphicsPath RoundPath(Rectangle R, int Diameter)
		{
			GraphicsPath P = new GraphicsPath();
			// The diameter is capped at the shorter side. A 100 x 10 rectangle asked for 20 gets
			// 10, giving round ends.
			Diameter = System.Math.Min(Diameter, System.Math.Min(R.Width, R.Height));
			// Below two pixels there is no visible curve, so a plain rectangle is used.
			if (Diameter < 2)
			{
				P.AddRectangle(R);
				return P;
			}
			P.AddArc(R.Left, R.Top, Diameter, Diameter, 180, 90);
			// Right - 1 and Bottom - 1 keep the arcs inside the rectangle's last pixel column and
			// row.
			P.AddArc(R.Right - 1 - Diameter, R.Top, Diameter, Diameter, 270, 90);
			P.AddArc(R.Right - 1 - Diameter, R.Bottom - 1 - Diameter, Diameter, Diameter, 0, 90);
			P.AddArc(R.Left, R.Bottom - 1 - Diameter, Diameter, Diameter, 90, 90);
			P.CloseFigure();
			return P;
		}
	}
}

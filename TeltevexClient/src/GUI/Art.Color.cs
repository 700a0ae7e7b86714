using System;
using System.Drawing;

namespace Teltevex.Client.GUI
{
	public static partial class Art
	{
		// the code ToColor reads back: "#RRGGBB", "Transparent", or "#AARRGGBB" when partly see-through
		public static string FromColor(Color C)
		{
			if (C.A == 255)
				return string.Format("#{0:X2}{1:X2}{2:X2}", C.R, C.G, C.B);
			if (C.A == 0)
				return "Transparent";
			return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", C.A, C.R, C.G, C.B);
		}

		// lightens (or with a negative amount darkens) each channel by Amount
		public static Color Adjust(Color C, int Amount)
		{
			return Color.FromArgb(C.A, Clamp(C.R + Amount), Clamp(C.G + Amount), Clamp(C.B + Amount));
		}

		// A with Amount (0..1) of B mixed in: 0 gives A, 1 gives B
		public static Color MixColors(Color A, Color B, float Amount)
		{
			return Color.FromArgb(
				Clamp((int)(A.A + (B.A - A.A) * Amount)),
				Clamp((int)(A.R + (B.R - A.R) * Amount)),
				Clamp((int)(A.G + (B.G - A.G) * Amount)),
				Clamp((int)(A.B + (B.B - A.B) * Amount)));
		}

		static int Clamp(int V)
		{
			return Math.Max(0, Math.Min(255, V));
		}
	}
}

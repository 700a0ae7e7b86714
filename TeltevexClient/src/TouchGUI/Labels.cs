/*
 * Text drawing controls: a titled message, a smaller help line sharing its drawing, and a progress
 * bar. Setting a value invalidates the hosting control, so the change appears on the next paint.
 */
using System.Drawing;
using Teltevex.Client.GUI;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// A large message, centred and wrapped in its bounds.
	/// </summary>
	public class Title : RenderControl
	{
		private string MyText = null;

		public string Text
		{
			get { return MyText; }
			set { MyText = value; Invalidate(); }
		}

		protected virtual float TextSize
		{
			// The text size is capped by the bar height and by the control's own height. With bar
			// 36 the cap is 28.8, and a 30-high title gets 18.
			get { return System.Math.Min(Style.DefaultBarHeight * 0.8f, Height * 0.6f); }
		}

		public override void Render(Graphics Canvas)
		{
			if (!string.IsNullOrEmpty(MyText))
				Art.DrawTextInCenter(Canvas, MyText, TextSize, Style.TextBrush, new Rectangle(0, 0, Width, Height));
			base.Render(Canvas);
		}
	}

	/// <summary>
	/// A line or two of help, centred in its bounds.
	/// </summary>
	public class HelpText : Title
	{
		protected override float TextSize
		{
			// On a 72-high help area with bar 36 this gives min(18, 25.2) = 18.
			get { return System.Math.Min(Style.DefaultBarHeight * 0.5f, Height * 0.35f); }
		}
	}

	/// <summary>
	/// A bar filled to Percent (0-100) with Text over it.
	/// </summary>
	public class Progress : RenderControl
	{
		private string MyText = null;
		private int MyPercent = 0;

		public string Text
		{
			get { return MyText; }
			set { MyText = value; Invalidate(); }
		}

		public int Percent
		{
			get { return MyPercent; }
			set { MyPercent = value; Invalidate(); }
		}

		public override void Render(Graphics Canvas)
		{
			Rectangle R = new Rectangle(0, 0, Width, Height);
			Canvas.FillPath(Style.MenuBrush, Style.RoundPath(R, Style.Corner * 2));
			// Percent is stored as given but clamped to 0–100 when drawn.
			int P = System.Math.Max(0, System.Math.Min(100, MyPercent));
			if (P > 0)
			{
				// The fill covers Width * P / 100, so 45% of 200 is 90.
				Rectangle F = new Rectangle(0, 0, Width * P / 100, Height);
				// The gradient spans the whole bar, so the fill's shading does not stretch with
				// the percentage.
				Brush B = Style.GetForeBrush(R);
				Canvas.FillPath(B, Style.RoundPath(F, Style.Corner * 2));
				B.Dispose();
			}
			if (!string.IsNullOrEmpty(MyText))
				Art.DrawTextInCenter(Canvas, MyText, Height * 0.5f, Style.TextBrush, R);
			base.Render(Canvas);
		}
	}
}

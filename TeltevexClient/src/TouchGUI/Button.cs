/*
 * Draws a touch button and turns presses into OnClick. OnMouseDown and OnMouseUp keep Pressed,
 * which Render uses to pick the highlight brush. Without Repeat, a click fires only on a release
 * inside the bounds after a press. With Repeat, the press itself clicks and RepeatTimer keeps
 * clicking until release. Render picks one of four layouts from whether there is a symbol or text,
 * and from the button's shape.
 */
using System.Drawing;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// Where a button puts its symbol against its text.
	/// </summary>
	public enum ButtonAlignments
	{
		Left,
		Right,
		Full,
		Ok,
		OneButtonRight,
		BottomLeft
	}

	/// <summary>
	/// A touch button: a rounded bar with a symbol and/or text. OnClick fires on release over the
	/// button; with Repeat it fires on the press and then again and again while held.
	/// </summary>
	public class Button : RenderControl
	{
		public event SimpleEventHandler OnClick;
		public event VObject OnStartRepeat;

		private string MyText = null;
		private Symbols MySymbol = Symbols.None;
		private bool Pressed = false;
		private System.Windows.Forms.Timer RepeatTimer;

		public ButtonAlignments ButtonAlignment = ButtonAlignments.Full;
		/// <summary>
		/// The gap in pixels between the edge of the button and its symbol.
		/// </summary>
		public int Offset = 0;
		public bool Repeat = false;

		public string Text
		{
			get { return MyText; }
			set { MyText = value; Invalidate(); }
		}

		public Symbols Symbol
		{
			get { return MySymbol; }
			set { MySymbol = value; Invalidate(); }
		}

		public override void OnMouseDown(int X, int Y)
		{
			Pressed = true;
			Invalidate();
			// A repeat button clicks at once; OnStartRepeat comes just before that first click.
			if (Repeat)
			{
				if (OnStartRepeat != null)
					OnStartRepeat(this);
				Click();
				if (RepeatTimer == null)
				{
					RepeatTimer = new System.Windows.Forms.Timer();
					RepeatTimer.Tick += new System.EventHandler(RepeatTimer_Tick);
				}
				// The first repeat waits 400 ms; each tick then sets 50 ms, so a held button
				// clicks about twenty times a second.
				RepeatTimer.Interval = 400;
				RepeatTimer.Start();
			}
			base.OnMouseDown(X, Y);
		}

		void RepeatTimer_Tick(object sender, System.EventArgs e)
		{
			RepeatTimer.Interval = 50;
			if (Pressed)
				Click();
			else
				RepeatTimer.Stop();
		}

		public override void OnMouseUp(int X, int Y)
		{
			bool Was = Pressed;
			Pressed = false;
			Invalidate();
			if (RepeatTimer != null)
				RepeatTimer.Stop();
			// Repeat buttons already clicked on the press; the bounds test, in the button's own
			// coordinates, drops a release dragged off the button.
			if (Was && !Repeat && X >= 0 && Y >= 0 && X < Width && Y < Height)
				Click();
			base.OnMouseUp(X, Y);
		}

		private void Click()
		{
			if (OnClick != null)
				OnClick(this);
		}

		public override void Render(Graphics Canvas)
		{
			Rectangle R = new Rectangle(0, 0, Width, Height);
			Canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			// HighlightBrush is not disposed here; only the brush from GetForeBrush is, once the
			// fill is done.
			Brush B = Pressed ? Style.HighlightBrush : Style.GetForeBrush(R);
			Canvas.FillPath(B, Style.RoundPath(R, Style.Corner * 2));
			if (!Pressed)
				B.Dispose();

			bool HasText = !string.IsNullOrEmpty(MyText);
			// For Height 40 and Offset 20, Pad is Min(20, 10) + 5 = 15, so a lone symbol on a
			// button 100 wide is Min(100, 40) - 30 = 10 pixels square.
			int Pad = System.Math.Min(Offset, Height / 4) + Height / 8;
			if (MySymbol != Symbols.None && !HasText)
			{
				int S = System.Math.Min(Width, Height) - Pad * 2;
				Art.DrawSymbol(Canvas, MySymbol, new Rectangle((Width - S) / 2, (Height - S) / 2, S, S), Style.SymbolBrush);
			}
			else if (MySymbol != Symbols.None && Width < Height * 2)
			{
				// Square-ish: the symbol above, the text below.
				int S = Height * 3 / 5 - Height / 8;
				Art.DrawSymbol(Canvas, MySymbol, new Rectangle((Width - S) / 2, Height / 8, S, S), Style.SymbolBrush);
				Art.DrawTextInCenter(Canvas, MyText, Height / 5f, Style.SymbolBrush, new Rectangle(0, Height * 3 / 5, Width, Height * 2 / 5));
			}
			else if (MySymbol != Symbols.None)
			{
				int S = Height - Pad * 2;
				// Right and OneButtonRight put the symbol at the right edge with the text to its
				// left; other alignments put it at the left.
				bool Right = ButtonAlignment == ButtonAlignments.Right || ButtonAlignment == ButtonAlignments.OneButtonRight;
				Rectangle RS = new Rectangle(Right ? Width - Pad - S : Pad, Pad, S, S);
				Art.DrawSymbol(Canvas, MySymbol, RS, Style.SymbolBrush);
				Rectangle RT = new Rectangle(Right ? Style.DefaultMargin : RS.Right + Style.DefaultMargin, 0, Width - S - Pad - Style.DefaultMargin * 2, Height);
				Art.DrawTextInMiddleLeft(Canvas, MyText, Height * 0.4f, Style.SymbolBrush, RT);
			}
			else if (HasText)
			{
				Rectangle RT = new Rectangle(Style.DefaultMargin, 0, Width - Style.DefaultMargin * 2, Height);
				if (ButtonAlignment == ButtonAlignments.Left)
					Art.DrawTextInMiddleLeft(Canvas, MyText, Height * 0.4f, Style.SymbolBrush, RT);
				else
					Art.DrawTextInCenter(Canvas, MyText, Height * 0.4f, Style.SymbolBrush, RT);
			}
			base.Render(Canvas);
		}
	}
}

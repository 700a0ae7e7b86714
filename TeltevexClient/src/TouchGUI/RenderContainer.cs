using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client.GUI;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// A touch panel: paints the style background, a rounded panel over InnerBounds with its Text
	/// as a title bar, then its render controls, and routes mouse down/up to them.
	/// </summary>
	public class RenderContainer : Control
	{
		private List<RenderControl> MyControls = new List<RenderControl>();
		private Rectangle? MyInnerBounds;
		private RenderControl MyDown;

		public RenderContainer()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			Style.OnStyleChanged += new SimpleEventHandler(Style_OnStyleChanged);
		}

		void Style_OnStyleChanged(object Sender)
		{
			Invalidate();
		}

		/// <summary>
		/// The panel's area; the whole control unless set.
		/// </summary>
		public Rectangle InnerBounds
		{
			get { return MyInnerBounds ?? new Rectangle(0, 0, Width, Height); }
			set { MyInnerBounds = value; }
		}

		public void AddRenderControl(RenderControl Child)
		{
			Child.Parent = this;
			MyControls.Add(Child);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (Parent == null)
			{
				Style.PaintBackground(e.Graphics, Width, Height, false);
				return;
			}
			// The parent's background, as seen through this control.
			System.Drawing.Drawing2D.GraphicsState S = e.Graphics.Save();
			e.Graphics.TranslateTransform(-Left, -Top);
			Style.PaintBackground(e.Graphics, Parent.ClientSize.Width, Parent.ClientSize.Height, false);
			e.Graphics.Restore(S);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			Rectangle R = InnerBounds;
			if (R.Width > 0 && R.Height > 0)
			{
				e.Graphics.FillPath(Art.ShadowBrush, Style.RoundPath(new Rectangle(R.X + Style.ShadowWidth, R.Y + Style.ShadowWidth, R.Width - Style.ShadowWidth, R.Height - Style.ShadowWidth), Style.Corner * 2));
				e.Graphics.FillPath(Style.PanelBrush, Style.RoundPath(new Rectangle(R.X, R.Y, R.Width - Style.ShadowWidth, R.Height - Style.ShadowWidth), Style.Corner * 2));
				if (!string.IsNullOrEmpty(Text))
				{
					// The title is a tab across the middle 30% of the control (wider for a long
					// title), a third of a bar below the top of the panel.
					int W = System.Math.Max(Width * 3 / 10, (int)e.Graphics.MeasureString(Text, Style.GetFont(Style.DefaultBarHeight * 0.6f)).Width + Style.DefaultMargin * 2);
					Rectangle T = new Rectangle(R.Left + (R.Width - Style.ShadowWidth - W) / 2, R.Top + (int)(Style.DefaultBarHeight * .3), W, Style.DefaultBarHeight);
					Brush B = Style.GetForeBrush(T);
					e.Graphics.FillPath(B, Style.RoundPath(T, Style.Corner * 2));
					B.Dispose();
					Art.DrawTextInCenter(e.Graphics, Text, T.Height * 0.6f, Style.SymbolBrush, T);
				}
			}
			RenderControl.RenderChildren(e.Graphics, MyControls);
			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			MyDown = RenderControl.MouseDownChildren(MyControls, e.X, e.Y);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			RenderControl R = MyDown;
			MyDown = null;
			if (R != null)
				R.OnMouseUp(e.X - R.Bounds.X, e.Y - R.Bounds.Y);
		}

		protected override void Dispose(bool disposing)
		{
			Style.OnStyleChanged -= new SimpleEventHandler(Style_OnStyleChanged);
			base.Dispose(disposing);
		}
	}
}

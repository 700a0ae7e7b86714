/*
 * Hosts a help viewer inside a margin and paints a soft drop shadow along the right and bottom
 * edges of that margin. Load, Print, GoBack and GoForward pass straight through to the viewer, and
 * its Change and Moved events are relayed to this control's listeners. OnResize fits the viewer to
 * the inner width and to the height the viewer reports for that width, then resizes this control
 * to wrap it. Changing Height re-enters OnResize, and only the pass that finds the height already
 * correct rebuilds the shadow brushes and repaints. OnPaint draws with the brushes built in that
 * pass.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Teltevex.Client;
using Teltevex.Client.GUI;

namespace Teltevex.Help;

internal class Border : Control
{
	// Data Members //
	HelpViewer Viewer;

	LinearGradientBrush ShadowRight;
	LinearGradientBrush ShadowBottom;
	PathGradientBrush ShadowBottomRight;
	PathGradientBrush ShadowTopRight;
	PathGradientBrush ShadowBottomLeft;
	Point[] ShadowBottomRightPoints;
	Point[] ShadowTopRightPoints;
	Point[] ShadowBottomLeftPoints;

	public event SimpleEventHandler Change;
	public event SimpleEventHandler Moved;
	
	/// <summary>
	/// Margin in pixels on every side of the viewer; the right and bottom strips of this width hold
	/// the shadow.
	/// </summary>
	int BorderWidth = 10;

	// Constructors //
	public Border(string NewBaseUrl)
	{
		Viewer = new HelpViewer(NewBaseUrl);

		// Painting is done entirely in OnPaint, double-buffered, and the whole control is
		// repainted whenever its size changes.
		SetStyle(ControlStyles.ResizeRedraw, true);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		SetStyle(ControlStyles.UserPaint, true);
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.Selectable, true);

		Controls.Add(Viewer);

		Width = 500;
		BackColor = Art.Form;
		// These handlers tie the viewer's navigation and content changes back to this control's
		// layout and events.
		Viewer.Change += Viewer_Change;
		Viewer.Cleared += Viewer_Cleared;
		Viewer.Moved += Viewer_Moved;
	}

	private void Viewer_Moved(object Sender)
	{
		if(Moved != null) { Moved(Sender); }
	}

	public void Print()
	{
		Viewer.Print();
	}
	public void GoBack()
	{
		Viewer.GoBack();
	}
	public void GoForward()
	{
		Viewer.GoForward();
	}

	private void Viewer_Cleared(object Sender)
	{
		// Clearing the viewer moves this control back to the top of its parent.
		Top = 0;
	}

	private void Viewer_Change(object Url)
	{
		// New content can change the viewer's height, so the layout is redone before Change
		// listeners are told. Passing null is harmless because OnResize never reads its argument.
		OnResize(null);
		if(Change != null) { Change(Url); }
	}

	public void Load(String Url)
	{
		Viewer.Load(Url, true);
	}

	// Handlers //
	protected override void OnGotFocus(System.EventArgs e)
	{
		Viewer.Focus();
		base.OnGotFocus(e);
	}

	protected override void OnResize(System.EventArgs e)
	{
		// Example: with Width 500 the viewer is placed at (10,10), 480 wide, and is as tall as
		// Viewer.GetHeight(480).
		Rectangle MyNewBounds = new Rectangle(BorderWidth, BorderWidth, Width - BorderWidth - BorderWidth, Viewer.GetHeight(Width - BorderWidth - BorderWidth));
		if(MyNewBounds != Viewer.Bounds)
		{
			Viewer.Bounds = MyNewBounds;
		}
		// If the viewer reports 400 the control must be 420 high. Setting Height triggers OnResize
		// again, and that second pass takes the else branch.
		if(this.Height != MyNewBounds.Height + BorderWidth + BorderWidth)
		{
			this.Height = MyNewBounds.Height + BorderWidth + BorderWidth;
		}
		else
		{
			// All five brushes are created together, so checking one of them is enough to know
			// whether the old set needs disposing.
			if(ShadowRight != null) { ShadowRight.Dispose(); ShadowBottom.Dispose(); ShadowBottomRight.Dispose(); ShadowTopRight.Dispose(); ShadowBottomLeft.Dispose(); }
			// With Width 500 and Height 420 the right strip is (490,20,10,390) and fades left to
			// right. The bottom strip is (20,410,470,10) and, at angle 90, fades top to bottom.
			// Both start one margin in from the corner, so the shadow looks offset.
			ShadowRight = new LinearGradientBrush(new Rectangle(Width - BorderWidth, BorderWidth + BorderWidth, BorderWidth, Height - (BorderWidth * 3)), SystemColors.ControlDarkDark, Color.Transparent, 0f);
			ShadowBottom = new LinearGradientBrush(new Rectangle(BorderWidth + BorderWidth, Height - BorderWidth, Width - (BorderWidth * 3), BorderWidth), SystemColors.ControlDarkDark, Color.Transparent, 90);
			// Each corner triangle gets a path gradient whose centre is the inner corner, dark
			// there and fading to transparent. This rounds the ends of the two strips; for the
			// bottom-right corner the triangle is (490,410),(500,410),(490,420).
			ShadowBottomRightPoints = new Point[3] {
				new Point(Width - BorderWidth, Height - BorderWidth),
				new Point(Width, Height - BorderWidth),
				new Point(Width - BorderWidth, Height)
			};
			ShadowBottomRight = new PathGradientBrush(ShadowBottomRightPoints);
			ShadowBottomRight.CenterPoint = new Point(Width - BorderWidth, Height - BorderWidth);
			ShadowBottomRight.CenterColor = SystemColors.ControlDarkDark;
			ShadowBottomRight.SurroundColors = new Color[1] { Color.Transparent };
			ShadowTopRightPoints = new Point[3] {
				new Point(Width - BorderWidth, BorderWidth + BorderWidth),
				new Point(Width, BorderWidth + BorderWidth),
				new Point(Width - BorderWidth, BorderWidth)
			};
			ShadowTopRight = new PathGradientBrush(ShadowTopRightPoints);
			ShadowTopRight.CenterPoint = new Point(Width - BorderWidth, BorderWidth + BorderWidth);
			ShadowTopRight.CenterColor = SystemColors.ControlDarkDark;
			ShadowTopRight.SurroundColors = new Color[1] { Color.Transparent };
			ShadowBottomLeftPoints = new Point[3] {
				new Point(BorderWidth + BorderWidth, Height - BorderWidth),
				new Point(BorderWidth, Height - BorderWidth),
				new Point(BorderWidth + BorderWidth, Height)
			};
			ShadowBottomLeft = new PathGradientBrush(ShadowBottomLeftPoints);
			ShadowBottomLeft.CenterPoint = new Point(BorderWidth + BorderWidth, Height - BorderWidth);
			ShadowBottomLeft.CenterColor = SystemColors.ControlDarkDark;
			ShadowBottomLeft.SurroundColors = new Color[1] { Color.Transparent };
			// Only this control is invalidated, not the viewer child, since only the margin and
			// shadow changed.
			Invalidate(false);
		}
	}

	/// <summary>
	/// The background erase is left empty because OnPaint clears with BackColor itself.
	/// </summary>
	protected override void OnPaintBackground(PaintEventArgs pevent)
	{
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		e.Graphics.Clear(BackColor);
		// These rectangles repeat the ones the brushes were built on, so each gradient lines up
		// with the area it fills.
		e.Graphics.FillRectangle(ShadowRight, new Rectangle(Width - BorderWidth, BorderWidth + BorderWidth, BorderWidth, Height - (BorderWidth * 3)));
		e.Graphics.FillRectangle(ShadowBottom, new Rectangle(BorderWidth + BorderWidth, Height - BorderWidth, Width - (BorderWidth * 3), BorderWidth));
		e.Graphics.FillPolygon(ShadowBottomRight, ShadowBottomRightPoints);
		e.Graphics.FillPolygon(ShadowBottomLeft, ShadowBottomLeftPoints);
		e.Graphics.FillPolygon(ShadowTopRight, ShadowTopRightPoints);
	}
}

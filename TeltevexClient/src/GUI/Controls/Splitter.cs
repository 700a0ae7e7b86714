/*
 * Lays out two child controls to the left and right of a 5-pixel bar. The bar moves while the
 * mouse is dragged over the splitter's own surface.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client.GUI.Controls
{
	/// <summary>
	/// Two controls side by side; drag the bar between them to size them.
	/// </summary>
	public class Splitter : Control
	{
		Control MyA = null;
		Control MyB = null;
		int Position = 260;
		int BarWidth = 5;
		bool Dragging = false;

		public Splitter()
		{
			Cursor = Cursors.VSplit;
		}

		public Control ControlA
		{
			get { return MyA; }
			set { MyA = value; Controls.Add(value); OnResize(null); }
		}

		public Control ControlB
		{
			get { return MyB; }
			set { MyB = value; Controls.Add(value); OnResize(null); }
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (MyA != null)
				MyA.Bounds = new Rectangle(0, 0, Position, Height);
			if (MyB != null)
				MyB.Bounds = new Rectangle(Position + BarWidth, 0, Math.Max(0, Width - Position - BarWidth), Height);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Dragging = true;
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// This keeps the bar more than 50 pixels from either edge.
			if (Dragging && e.X > 50 && e.X < Width - 50)
			{
				Position = e.X;
				OnResize(null);
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			Dragging = false;
			base.OnMouseUp(e);
		}
	}
}

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// A light child drawn by its container. Bounds are in the coordinates of the owner (the
	/// container or the render control it was added to); Render and the mouse get local coordinates.
	/// </summary>
	public class RenderControl
	{
		private Rectangle MyBounds;
		private bool MyVisible = true;
		private Control MyParent;
		internal RenderControl Owner;
		internal List<RenderControl> Children = new List<RenderControl>();
		private RenderControl MyDown;

		public Rectangle Bounds
		{
			get { return MyBounds; }
			set { MyBounds = value; OnResize(); Invalidate(); }
		}

		public int Width { get { return MyBounds.Width; } }
		public int Height { get { return MyBounds.Height; } }

		public bool Visible
		{
			get { return MyVisible; }
			set { MyVisible = value; Invalidate(); }
		}

		/// <summary>
		/// The control that hosts this render control (through any render controls in between).
		/// </summary>
		public Control Parent
		{
			get { return MyParent; }
			internal set
			{
				MyParent = value;
				foreach (RenderControl R in Children)
					R.Parent = value;
			}
		}

		public void AddRenderControl(RenderControl Child)
		{
			Child.Owner = this;
			Child.Parent = MyParent;
			Children.Add(Child);
		}

		public void Invalidate()
		{
			if (MyParent != null)
				MyParent.Invalidate();
		}

		public bool Contains(int X, int Y)
		{
			return MyVisible && MyBounds.Contains(X, Y);
		}

		public virtual void OnResize()
		{
		}

		/// <summary>
		/// Draws this control; its render controls are drawn over it afterwards.
		/// </summary>
		public virtual void Render(Graphics Canvas)
		{
		}

		public virtual void OnMouseDown(int X, int Y)
		{
			MyDown = MouseDownChildren(Children, X, Y);
		}

		public virtual void OnMouseUp(int X, int Y)
		{
			RenderControl R = MyDown;
			MyDown = null;
			if (R != null)
				R.OnMouseUp(X - R.Bounds.X, Y - R.Bounds.Y);
		}

		internal static void RenderChildren(Graphics Canvas, List<RenderControl> List)
		{
			foreach (RenderControl R in List.ToArray())
			{
				if (!R.Visible)
					continue;
				System.Drawing.Drawing2D.GraphicsState S = Canvas.Save();
				Canvas.TranslateTransform(R.Bounds.X, R.Bounds.Y);
				R.Render(Canvas);
				RenderChildren(Canvas, R.Children);
				Canvas.Restore(S);
			}
		}

		// The topmost visible child under the point gets the press, in its own coordinates.
		internal static RenderControl MouseDownChildren(List<RenderControl> List, int X, int Y)
		{
			for (int i = List.Count - 1; i >= 0; i--)
			{
				RenderControl R = List[i];
				if (R.Contains(X, Y))
				{
					R.OnMouseDown(X - R.Bounds.X, Y - R.Bounds.Y);
					return R;
				}
			}
			return null;
		}
	}
}

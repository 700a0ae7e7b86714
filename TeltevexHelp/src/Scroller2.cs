/*
 * A vertical scroller for a single Border page. Scrolling moves the Border's Top to minus the
 * scroll offset, and every path to it ends in ScrollTo. That covers the scroll bar, the wheel over
 * the page or its first child, and dragging. Size or location changes of the Border bring the bar
 * back in step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Help
{
	/// <summary>
	/// Hosts the page's Border and scrolls it: scroll bar, mouse wheel, and dragging the page (Moved).
	/// </summary>
	internal class Scroller2 : Control
	{
		/// <summary>
		/// Null until AddBorder; ScrollTo and OnResize do nothing until then.
		/// </summary>
		private Border MyBorder = null;
		private VScrollBar Bar = new VScrollBar();

		public Scroller2()
		{
			BackColor = Teltevex.Client.GUI.Art.Form;
			Bar.Dock = DockStyle.Right;
			Bar.Scroll += new ScrollEventHandler(Bar_Scroll);
			Controls.Add(Bar);
		}

		public void AddBorder(Border NewBorder)
		{
			MyBorder = NewBorder;
			Controls.Add(MyBorder);
			MyBorder.Moved += new Teltevex.Client.SimpleEventHandler(MyBorder_Moved);
			MyBorder.SizeChanged += new EventHandler(MyBorder_Changed);
			MyBorder.LocationChanged += new EventHandler(MyBorder_Changed);
			MyBorder.MouseWheel += new MouseEventHandler(Child_MouseWheel);
			// The Border's first child control also gets the wheel, so AddBorder needs a Border
			// with at least one child.
			MyBorder.Controls[0].MouseWheel += new MouseEventHandler(Child_MouseWheel);
			OnResize(null);
		}

		// scrolls the page to Y, kept within the page
		public void ScrollTo(int Y)
		{
			if (MyBorder == null)
				return;
			// The offset is clamped to 0 through page height minus view height. A 1000 high page
			// in a 400 high view scrolls 0–600, and a page shorter than the view stays at 0.
			Y = Math.Max(0, Math.Min(Y, MyBorder.Height - ClientSize.Height));
			MyBorder.Top = -Y;
		}

		private void MyBorder_Moved(object Sender)
		{
			// Sender holds the vertical drag distance as a boxed int, so dragging down lowers the
			// offset.
			ScrollTo(-MyBorder.Top - (int)Sender);
		}

		private void Child_MouseWheel(object sender, MouseEventArgs e)
		{
			// Half the wheel delta is used, so a 120 notch away from the user scrolls up 60
			// pixels.
			ScrollTo(-MyBorder.Top - e.Delta / 2);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			Child_MouseWheel(this, e);
			base.OnMouseWheel(e);
		}

		private void Bar_Scroll(object sender, ScrollEventArgs e)
		{
			ScrollTo(e.NewValue);
		}

		// keeps the bar in step with the page
		private void MyBorder_Changed(object sender, EventArgs e)
		{
			int Page = Math.Max(1, ClientSize.Height);
			// The bar's largest reachable value is Maximum - LargeChange + 1, which is page height
			// minus view height. For 1000 and 400 that is 600, matching ScrollTo's clamp.
			Bar.Maximum = Math.Max(0, MyBorder.Height - 1);
			Bar.LargeChange = Page;
			Bar.SmallChange = 20;
			Bar.Enabled = MyBorder.Height > Page;
			// Value is clamped, since setting it outside Minimum..Maximum would throw.
			Bar.Value = Math.Max(0, Math.Min(-MyBorder.Top, Bar.Maximum));
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (MyBorder == null)
				return;
			// The page is as wide as the view minus the bar docked on the right.
			MyBorder.Width = ClientSize.Width - Bar.Width;
			// The offset is clamped again, because a taller view may leave less room to scroll.
			ScrollTo(-MyBorder.Top);
			MyBorder_Changed(this, null);
		}
	}
}

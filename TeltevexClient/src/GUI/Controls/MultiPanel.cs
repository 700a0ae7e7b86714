/*
 * Shows one of several named child controls at a time, between a heading bar at the top and one
 * tab bar per added view at the bottom. AddPanel registers the controls hidden, and AddView adds a
 * tab. ShowView hides every panel, then sizes and shows the one the view names and repaints the
 * bars. A click on a bottom bar works out which view it hit and shows that view.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client.GUI.Controls
{
	public enum PanelViewType { Small, Find }

	public enum ScrollBoxTypes { Both }

	/// <summary>
	/// What a MultiPanel shows: the panel named Panel under the heading Title.
	/// </summary>
	public class PanelView
	{
		public string Name;
		public string Title;
		public string Panel;
		public Tico Icon;
		public object Tag;
		public PanelViewType Type;

		public PanelView(string NewName, string NewTitle, string NewPanel, Tico NewIcon, object NewTag, PanelViewType NewType)
		{
			Name = NewName;
			Title = NewTitle;
			Panel = NewPanel;
			Icon = NewIcon;
			Tag = NewTag;
			Type = NewType;
		}
	}

	/// <summary>
	/// Named panels, one shown at a time under its heading; the added views are tabs along the bottom.
	/// </summary>
	public class MultiPanel : Control
	{
		Hashtable Panels = new Hashtable();
		ArrayList Views = new ArrayList();
		PanelView Current = null;
		int BarHeight = 24;

		public MultiPanel()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
			BackColor = SystemColors.Window;
		}

		public void AddPanel(string Name, Control Panel)
		{
			Panel.Visible = false;
			Panels[Name] = Panel;
			Controls.Add(Panel);
		}

		// the panel sits in a box that fills the area and scrolls
		public void AddPanel(string Name, Control Panel, ScrollBoxTypes Type)
		{
			// Wrapping the control in a Panel makes OnResize stretch it between the bars instead
			// of keeping its own height.
			Panel Box = new Panel();
			Box.AutoScroll = true;
			Panel.Dock = DockStyle.Fill;
			Box.Controls.Add(Panel);
			AddPanel(Name, Box);
		}

		public void AddView(PanelView View)
		{
			Views.Add(View);
			OnResize(null);
		}

		public void ShowView(int Index)
		{
			ShowView((PanelView)Views[Index]);
		}

		public void ShowView(PanelView View)
		{
			Current = View;
			foreach (Control C in Panels.Values)
				C.Visible = false;
			// Current is set first because OnResize sizes the panel of the current view.
			OnResize(null);
			Control P = (Control)Panels[View.Panel];
			P.Visible = true;
			P.Focus();
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (Current == null)
				return;
			Control P = (Control)Panels[Current.Panel];
			// With 3 views and Height 300, a Panel gets 300 - 24 × 4 = 204, once the heading and
			// three tabs are taken off.
			if (P is Panel)
				P.Bounds = new Rectangle(0, BarHeight, Width, Height - BarHeight * (Views.Count + 1));
			else
				P.Bounds = new Rectangle(0, BarHeight, Width, P.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (Current != null)
				PaintBar(g, Current, 0, true);
			for (int i = 0; i < Views.Count; i++)
				PaintBar(g, (PanelView)Views[i], Height - BarHeight * (Views.Count - i), Views[i] == Current);
		}

		void PaintBar(Graphics g, PanelView View, int Y, bool Selected)
		{
			Rectangle R = new Rectangle(0, Y, Width - 1, BarHeight - 1);
			g.FillRectangle(Selected ? SystemBrushes.ControlDark : SystemBrushes.Control, R);
			g.DrawRectangle(SystemPens.ControlDarkDark, R);
			g.DrawImageUnscaled(Icons.Get(View.Icon), 4, Y + 4);
			g.DrawString(View.Title, Art.TitleFont, SystemBrushes.ControlText, 24, Y + 4);
		}

		// a click on a tab shows its view
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Counts bars up from the bottom. With Height 300 and 3 views, a click at Y 290 gives
			// 3 - 33/24 = 2, the last tab, which is drawn from 276.
			int i = Views.Count - (Height - e.Y + BarHeight - 1) / BarHeight;
			if (i >= 0 && i < Views.Count && e.Y >= Height - BarHeight * Views.Count)
				ShowView(i);
			base.OnMouseDown(e);
		}
	}
}

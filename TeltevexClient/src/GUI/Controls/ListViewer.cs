using System;
using System.Windows.Forms;

namespace Teltevex.Client.GUI.Controls
{
	/// <summary>
	/// A control that can show its context menu on request (from the page it sits on).
	/// </summary>
	public interface IRightClick
	{
		void ShowContextMenu();
	}

	/// <summary>
	/// Base of the owner-drawn lists: takes the focus when clicked, so its menu shortcuts work.
	/// </summary>
	public class ListViewer : Control
	{
		public ListViewer()
		{
			SetStyle(ControlStyles.Selectable, true);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
		}
	}

	/// <summary>
	/// A tab page whose empty area, right-clicked, shows the menu of the IRightClick control on it.
	/// </summary>
	public class RCTabPage : TabPage
	{
		public RCTabPage(string Text)
			: base(Text)
		{
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button != MouseButtons.Right)
				return;
			foreach (Control C in Controls)
			{
				if (C is IRightClick)
				{
					((IRightClick)C).ShowContextMenu();
					return;
				}
			}
		}
	}
}

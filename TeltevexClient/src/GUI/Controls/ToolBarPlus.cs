/*
 * A flat tool bar at the top whose buttons forward their clicks to menu items, so a button and its
 * menu entry run the same handler.
 */
using System;
using System.Windows.Forms;

namespace Teltevex.Client.GUI.Controls
{
	/// <summary>
	/// A tool bar whose buttons click menu items.
	/// </summary>
	public class ToolBarPlus : ToolBar
	{
		public ToolBarPlus()
		{
			Appearance = ToolBarAppearance.Flat;
			TextAlign = ToolBarTextAlign.Right;
			ImageList = new ImageList();
			Dock = DockStyle.Top;
		}

		public void AddButton(string Caption, Tico Icon, MenuItem Item)
		{
			ImageList.Images.Add(Icons.Get(Icon));
			ToolBarButton B = new ToolBarButton(Caption);
			// Each icon is appended to the list, so the new button uses the last index.
			B.ImageIndex = ImageList.Images.Count - 1;
			B.Tag = Item;
			Buttons.Add(B);
		}

		public void AddBreak()
		{
			ToolBarButton B = new ToolBarButton();
			B.Style = ToolBarButtonStyle.Separator;
			Buttons.Add(B);
		}

		protected override void OnButtonClick(ToolBarButtonClickEventArgs e)
		{
			// Separators carry no menu item and are skipped.
			if (e.Button.Tag != null)
				((MenuItem)e.Button.Tag).PerformClick();
			base.OnButtonClick(e);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Menus;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// The admin menu on the touch screen: a button for each item of a menu (the items of a sub menu
	/// in its place), in Columns columns under the menu's title. A touch closes the panel and clicks
	/// the item; X closes it. Kiosk makes it cover the screen.
	/// </summary>
	public class ControlPanel : Form
	{
		private RenderContainer MyPanel = new RenderContainer();
		private Dictionary<Button, MenuItem> MyItems = new Dictionary<Button, MenuItem>();
		private List<Button> MyButtons = new List<Button>();
		private Button MyClose = new Button();
		private int MyColumns;
		private MenuItem MyChosen;
		private Timer MyClick = new Timer();

		public ControlPanel(ContextMenu Menu, Icon NewIcon, int Columns, bool Kiosk)
		{
			MyColumns = Columns;
			MyClick.Interval = 1;
			MyClick.Tick += new EventHandler(MyClick_Tick);
			Icon = NewIcon;
			ShowInTaskbar = false;
			AddItems(Menu.MenuItems);
			Text = MyPanel.Text;
			MyClose.Symbol = Symbols.X;
			MyClose.OnClick += new SimpleEventHandler(MyClose_OnClick);
			MyPanel.AddRenderControl(MyClose);
			if (Kiosk)
			{
				FormBorderStyle = FormBorderStyle.None;
				StartPosition = FormStartPosition.Manual;
				Bounds = Screen.PrimaryScreen.Bounds;
			}
			else
			{
				StartPosition = FormStartPosition.CenterScreen;
				ClientSize = new Size(800, 600);
			}
			MyPanel.Dock = DockStyle.Fill;
			Controls.Add(MyPanel);
		}

		private void AddItems(Menu.MenuItemCollection Items)
		{
			foreach (MenuItem Item in Items)
			{
				if (Item is MenuItemTitle)
					MyPanel.Text = Item.Text;
				else if (Item.MenuItems.Count > 0)
					AddItems(Item.MenuItems);
				else
				{
					Button B = new Button();
					B.Text = Item.Text;
					B.OnClick += new SimpleEventHandler(Item_OnClick);
					MyItems[B] = Item;
					MyButtons.Add(B);
					MyPanel.AddRenderControl(B);
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// a ticked item shows its tick
			foreach (Button B in MyButtons)
				B.Symbol = MyItems[B].Checked ? Symbols.Check : Symbols.None;
			base.OnLoad(e);
		}

		private void Item_OnClick(object Sender)
		{
			MyChosen = MyItems[(Button)Sender];
			Close();
			// the item is clicked once the panel is shut, by the loop that showed it
			MyClick.Start();
		}

		private void MyClick_Tick(object Sender, EventArgs e)
		{
			MyClick.Stop();
			MyChosen.PerformClick();
		}

		private void MyClose_OnClick(object Sender)
		{
			Close();
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Bar = Style.DefaultBarHeight;
			int W = (ClientSize.Width - Style.ShadowWidth - M) / MyColumns - M;
			for (int i = 0; i < MyButtons.Count; i++)
				MyButtons[i].Bounds = new Rectangle(M + (i % MyColumns) * (W + M), M * 2 + Bar + (i / MyColumns) * (Bar * 2 + M), W, Bar * 2);
			MyClose.Bounds = new Rectangle(ClientSize.Width - Style.ShadowWidth - M - Bar * 2, ClientSize.Height - Style.ShadowWidth - M - Bar * 2, Bar * 2, Bar * 2);
			base.OnResize(e);
		}
	}
}

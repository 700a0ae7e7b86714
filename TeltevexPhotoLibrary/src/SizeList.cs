/*
 * Shows an owner-drawn table of the print sizes held in PrinterSettings: a 20-pixel header and
 * then one 32-pixel row per size, with name, type, maximum price and minimum price columns.
 * Refresh copies the settings into four parallel string arrays and resizes the control to fit.
 * Painting, clicks and bounds checks read only those arrays, so Refresh must run after the sizes
 * change. The context menu and double-click pass the selected index out through OnEdit, while
 * Delete and Delete All change PrinterSettings directly and then refresh.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using Teltevex.Client.GUI.Controls;
using Teltevex.Client;
using Teltevex.Client.User;
using Teltevex;
using Teltevex.Client.GUI;
using Teltevex.Client.Devices;
using Teltevex.Client.GUI.Menus;
using Teltevex.Client.Printing;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.Media;
using Teltevex.Client.Social;
using Teltevex.Client.Media.Images;
using Teltevex.Client.Media.Documents;

namespace Teltevex.Photo.Library
{
	internal class SizeList : ListViewer, IRightClick
	{
		public event VInt OnEdit;
		public event VEmpty OnCreateNew;

		/// <summary>
		/// Parallel arrays: entry i of each describes size i as it stood at the last Refresh.
		/// </summary>
		string[] Values = new string[]{};
		string[] Types = new string[]{};
		string[] MaxPrices = new string[]{};
		string[] MinPrices = new string[]{};

		private int TopHeight = 20;
		private int BarHeight = 32;
		/// <summary>
		/// -1 means no row is selected.
		/// </summary>
		private int Selected = -1;

		public SizeList()
		{
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.BackColor = SystemColors.Window;

			// Items are addressed by position in ContextMenu_Popup (0 is Edit, 3 is Delete), and
			// OnMenuPress matches on the item text, so both the order and the labels must stay in
			// step with that code.
			ContextMenu = new ContextMenu();
			ContextMenu.MenuItems.Add(new MenuItemPlus("Edit", Tico.Edit, new EventHandler(OnMenuPress), Shortcut.CtrlO, "Ctrl+O"));
			ContextMenu.MenuItems.Add(new MenuItemPlus("Create New", Tico.AddPicture, new EventHandler(OnMenuPress), Shortcut.CtrlN, "Ctrl+N"));
			ContextMenu.MenuItems.Add(new MenuItemPlus("Delete All", Tico.Delete, new EventHandler(OnMenuPress), Shortcut.ShiftDel, "Shift+Del"));
			ContextMenu.MenuItems.Add(new MenuItemPlus("Delete", Tico.Delete, new EventHandler(OnMenuPress), Shortcut.CtrlDel, "Ctrl+Del"));
			ContextMenu.Popup += new EventHandler(ContextMenu_Popup);

			// Loads the first snapshot and sets the height.
			this.Refresh();
		}

		private void ContextMenu_Popup(object sender, System.EventArgs e)
		{
			// Edit and Delete show only when a row is selected; Create New and Delete All are
			// always visible.
			ContextMenu.MenuItems[0].Visible = Selected > -1;
			ContextMenu.MenuItems[3].Visible = Selected > -1;
		}

		public override void Refresh()
		{
			Values = new string[PrinterSettings.SizeCount];
			Types = new string[PrinterSettings.SizeCount];
			MaxPrices = new string[PrinterSettings.SizeCount];
			MinPrices = new string[PrinterSettings.SizeCount];

			for (int i=0; i< PrinterSettings.SizeCount; i++)
			{
				Values[i] = PrinterSettings.GetSize(i).GetName();
				Types[i] = TypeToString(PrinterSettings.GetSize(i).Type);
				MaxPrices[i] = PrinterSettings.CurrencySymbol + Tools.ToMoney((float)PrinterSettings.GetSize(i).MaxPrice());
				MinPrices[i] = PrinterSettings.CurrencySymbol + Tools.ToMoney((float)PrinterSettings.GetSize(i).MinPrice());
			}

			// Width is fixed at 500; for example, 3 sizes give a height of 20 + 3*32 = 116.
			Size = new Size(500, TopHeight + (BarHeight*Values.Length));
			// Keeps the selection inside the new data after sizes are removed.
			if (Selected >= PrinterSettings.SizeCount)
				Selected = -1;
			Invalidate();
		}

		/// <summary>
		/// Puts a space before each capital letter after the first, so a name like "PhotoPrint"
		/// becomes "Photo Print". An empty name returns null, because Ret starts as null.
		/// </summary>
		private string TypeToString(IPrintSizeType T)
		{
			string TypeName = T.ToString();
			string Ret = null;
			for (int i=0; i< TypeName.Length; i++)
			{
				if (i > 0 && Char.IsUpper(TypeName[i]))
					Ret += " ";

				Ret += TypeName[i];
			}

			return Ret;
		}

		public void OnMenuPress(object sender, EventArgs e)
		{
			switch (((MenuItem) sender).Text)
			{
				case "Delete All": 
					PrinterSettings.ClearSizes();
					Refresh();
					break;
				case "Delete": 
					// Checks the index against the snapshot, which may lag behind PrinterSettings.
					if (Selected > -1 && Selected < Values.Length)
					{
						PrinterSettings.RemoveSize(Selected);
						Refresh();
					}
					break;
				case "Save": 
					PrinterSettings.Save();
					break;
				case "Edit": 
					if (Selected > -1 && OnEdit != null)
					{
						OnEdit(Selected);
					}
					break;
				case "Create New": 
					if (OnCreateNew != null)
					{
						OnCreateNew();
					}
					break;

			}

		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Painting holds the lock on the Errors type object, so it never runs at the same time
			// as other code locking that object.
			lock (typeof (Errors))
			{
				e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

				int Y = TopHeight;
				// Draw Top Bar
				e.Graphics.FillRectangle(SystemBrushes.Control, 0, 0, Width, TopHeight);
				e.Graphics.DrawLine(Art.Border, 0, Height-1, Width-1, Height-1);
				e.Graphics.DrawLine(Art.Border, Width-1, 0, Width-1, Height-1);
				// The dividers at x 175, 300 and 400 match the header text at x+2 and the row text
				// rectangles.
				e.Graphics.DrawLine(Art.Border, 175, 0, 175, Height-1);
				e.Graphics.DrawLine(Art.Border, 300, 0, 300, Height-1);
				e.Graphics.DrawLine(Art.Border, 400, 0, 400, Height-1);

				e.Graphics.DrawString("Print", Art.TitleFont, SystemBrushes.WindowText, 2, 2, Art.SFormat);
				e.Graphics.DrawString("Type", Art.TitleFont, SystemBrushes.WindowText, 177, 2, Art.SFormat);
				e.Graphics.DrawString("Max Price", Art.TitleFont, SystemBrushes.WindowText, 302, 2, Art.SFormat);
				e.Graphics.DrawString("Min Price", Art.TitleFont, SystemBrushes.WindowText, 402, 2, Art.SFormat);

				// Draw Rows
				for (int i=0; i< Values.Length; i++)
				{
					Y = TopHeight + (BarHeight * i);
					Brush B;
					if (Selected == i)
					{
						e.Graphics.FillRectangle(SystemBrushes.Highlight, 0,Y,Width,BarHeight);
						B = SystemBrushes.HighlightText;
					} else {
						B = SystemBrushes.WindowText;
					}
					// The name column starts at x 25 to leave room for the 24-pixel icon drawn at
					// x 0.
					e.Graphics.DrawString(Values[i], Art.StandardFont, B, new Rectangle(25, Y+3, 148, BarHeight), Art.SFormat);
					e.Graphics.DrawString(Types[i], Art.StandardFont, B, new Rectangle(177, Y+3, 121, BarHeight), Art.SFormat);
					e.Graphics.DrawString(MaxPrices[i], Art.StandardFont, B, new Rectangle(302, Y+3, 96, BarHeight), Art.SFormat);
					e.Graphics.DrawString(MinPrices[i], Art.StandardFont, B, new Rectangle(402, Y+3, 96, BarHeight), Art.SFormat);
					e.Graphics.DrawLine(Art.Border, 0, Y, Width, Y);
					e.Graphics.DrawImage(Icons.Get(Tico.AddPicture), 0, Y, 24, 24);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A click at y 60 gives (60-20)/32 = 1, which is row 1. A header click at y 10 gives
			// -10/32, which truncates to 0. With no rows, the upper clamp sets Selected back to
			// -1.
			Selected = (e.Y - TopHeight) / BarHeight;
			if (Selected < 0)
				Selected = 0;
			if (Selected >= Values.Length)
				Selected = Values.Length - 1;
			Invalidate();
			base.OnMouseDown(e);
		}

		public void ShowContextMenu()
		{
			// Opens the menu at the mouse position, converted to this control's coordinates.
			if (ContextMenu != null)
				ContextMenu.Show(this, PointToClient(Cursor.Position));
		}

		protected override void OnDoubleClick(System.EventArgs e)
		{
			base.OnDoubleClick(e);
			// Double-clicking does the same as the Edit menu item.
			if (Selected > -1 && OnEdit != null)
			{
				OnEdit(Selected);
			}
		}

	}

}

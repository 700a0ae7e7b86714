using System;
using System.Windows.Forms;

namespace Teltevex.Client.GUI.Menus
{
	/// <summary>
	/// A top menu heading.
	/// </summary>
	public class MenuItemHead : MenuItem
	{
		public MenuItemHead(string Text) : base(Text)
		{
		}
	}

	/// <summary>
	/// A menu item with an icon and a shortcut; Text stays the plain caption, handlers switch on it.
	/// </summary>
	public class MenuItemPlus : MenuItem
	{
		public Tico Icon;
		public string ShortcutText = null;

		public MenuItemPlus(string Text, Tico NewIcon, EventHandler Handler) : base(Text, Handler)
		{
			Icon = NewIcon;
		}

		public MenuItemPlus(string Text, Tico NewIcon, EventHandler Handler, Shortcut NewShortcut, string NewShortcutText) : base(Text, Handler, NewShortcut)
		{
			Icon = NewIcon;
			ShortcutText = NewShortcutText;
		}
	}
}

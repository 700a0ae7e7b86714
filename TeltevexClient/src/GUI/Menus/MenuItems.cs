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
	/// A menu item with a shortcut; Text stays the plain caption, handlers switch on it. The icon and
	/// the shortcut's text are not drawn.
	/// </summary>
	public class MenuItemPlus : MenuItem
	{
		public MenuItemPlus(string Text, Tico NewIcon, EventHandler Handler) : base(Text, Handler)
		{
		}

		public MenuItemPlus(string Text, Tico NewIcon, EventHandler Handler, Shortcut NewShortcut, string NewShortcutText) : base(Text, Handler, NewShortcut)
		{
		}
	}
}

using System.Windows.Forms;

namespace Teltevex.Client.GUI.Menus
{
	/// <summary>
	/// The title line at the top of a menu; it does nothing when clicked.
	/// </summary>
	public class MenuItemTitle : MenuItem
	{
		public MenuItemTitle(string Text) : base(Text)
		{
			Enabled = false;
			DefaultItem = true;
		}
	}
}

/*
 * A text box that adds nothing to TextBox.
 */
using System.Windows.Forms;

namespace Teltevex.Client.GUI.Controls
{
	public class TextPlus : TextBox
	{
	}
}

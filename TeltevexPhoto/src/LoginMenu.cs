using Teltevex.Client;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo
{
	/// <summary>
	/// The pin pad for a direct print: X clears, the tick raises OnPin with the typed Pin. The owner
	/// checks it against DirectPrintPin and CalcPin, the PIN of the receipt.
	/// </summary>
	public class LoginMenu : PinPad
	{
		public event SimpleEventHandler OnPin;

		public string CalcPin = null;

		public LoginMenu()
		{
			Text = Language.Get("DirectPinTitle");
			OnEnter += new SimpleEventHandler(LoginMenu_OnEnter);
			OnCancel += new SimpleEventHandler(LoginMenu_OnCancel);
		}

		private void LoginMenu_OnEnter(object Sender)
		{
			if (OnPin != null)
				OnPin(this);
		}

		private void LoginMenu_OnCancel(object Sender)
		{
			Pin = "";
		}
	}
}

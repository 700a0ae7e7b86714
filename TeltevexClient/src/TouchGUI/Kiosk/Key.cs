namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// A key of the touch keyboards: a button that raises OnSendKey with its SendKeys text as Sender,
	/// when it has one.
	/// </summary>
	public class Key : Button
	{
		public static event SimpleEventHandler OnSendKey;

		public string Send;

		public Key(string NewText, string NewSend)
		{
			Text = NewText;
			Send = NewSend;
			OnClick += new SimpleEventHandler(Key_OnClick);
		}

		private void Key_OnClick(object Sender)
		{
			if (OnSendKey != null && Send != "")
				OnSendKey(Send);
		}
	}
}

/*
 * A question panel that shows help text and a stack of choice buttons. SetChoice sizes and labels
 * the buttons, and the layout is redone straight away. A touch on a button stores that button's
 * text as Value, then notifies OnComplete listeners.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// A question (Text) with its Help and one button per choice; a touch on a choice sets Value
	/// and raises OnComplete.
	/// </summary>
	public class SelectContainer : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		private HelpText MyHelp = new HelpText();
		private List<Button> MyChoices = new List<Button>();
		/// <summary>
		/// How many of MyChoices are in use; the rest stay hidden.
		/// </summary>
		private int MyCount = 0;
		private string MyValue = null;

		public SelectContainer()
		{
			AddRenderControl(MyHelp);
		}

		public string Help
		{
			get { return MyHelp.Text; }
			set { MyHelp.Text = value; }
		}

		public string Value
		{
			get { return MyValue; }
		}

		public void SetChoice(string[] Choices)
		{
			// Value goes back to null, so it only holds an answer picked from the current set of
			// choices.
			MyValue = null;
			MyCount = Choices.Length;
			// Buttons are only ever added, never removed, and they are reused across calls.
			while (MyChoices.Count < MyCount)
			{
				Button B = new Button();
				B.OnClick += new SimpleEventHandler(Choice_OnClick);
				MyChoices.Add(B);
				AddRenderControl(B);
			}
			for (int i = 0; i < MyChoices.Count; i++)
			{
				// Buttons beyond the new count are hidden rather than dropped, so they neither
				// draw nor take touches.
				MyChoices[i].Visible = i < MyCount;
				if (i < MyCount)
					MyChoices[i].Text = Choices[i];
			}
			// The layout is redone at once, because the number of buttons may have changed without
			// the control being resized.
			OnResize(null);
		}

		private void Choice_OnClick(object Sender)
		{
			// Value is the button's caption, so two choices with the same text give the same
			// Value.
			MyValue = ((Button)Sender).Text;
			if (OnComplete != null)
				OnComplete(this);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int W = Width - Style.ShadowWidth - M * 2;
			MyHelp.Bounds = new Rectangle(M, M * 2 + Style.DefaultBarHeight, W, Style.DefaultBarHeight * 2);
			// Choices start below the title bar and the two-bar help area. With the defaults this
			// is 144, and each following button is 84 lower.
			int Top = M * 3 + Style.DefaultBarHeight * 3;
			for (int i = 0; i < MyCount; i++)
				MyChoices[i].Bounds = new Rectangle(M, Top + i * (Style.DefaultBarHeight * 2 + M), W, Style.DefaultBarHeight * 2);
			base.OnResize(e);
		}
	}
}

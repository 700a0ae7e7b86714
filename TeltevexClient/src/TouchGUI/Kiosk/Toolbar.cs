/*
 * The two-button bar shown under the kiosk screens. Its buttons are laid out for the current size,
 * and each touch is passed on as that button's event.
 */
using System;
using System.Drawing;
using Teltevex.Client.GUI;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// The bar under the kiosk's screens: Back on the left, Exit on the right.
	/// </summary>
	public class Toolbar : RenderContainer
	{
		public event SimpleEventHandler OnBack;
		public event SimpleEventHandler OnExit;

		private Button MyBack = new Button();
		private Button MyExit = new Button();

		public Toolbar()
		{
			MyBack.Text = Language.Get("ToolbarBack");
			MyBack.OnClick += new SimpleEventHandler(MyBack_OnClick);
			AddRenderControl(MyBack);

			MyExit.Text = Language.Get("ToolbarExit");
			MyExit.Symbol = Symbols.X;
			// Right alignment places the label and symbol towards the Exit button's right edge.
			MyExit.ButtonAlignment = ButtonAlignments.Right;
			MyExit.OnClick += new SimpleEventHandler(MyExit_OnClick);
			AddRenderControl(MyExit);
		}

		private void MyBack_OnClick(object Sender)
		{
			if (OnBack != null)
				OnBack(this);
		}

		private void MyExit_OnClick(object Sender)
		{
			if (OnExit != null)
				OnExit(this);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			// Buttons are as tall as the bar less its shadow and two margins, and three times as
			// wide. For example, Height 60 gives 30 by 90.
			int H = Height - Style.ShadowWidth - M * 2;
			MyBack.Bounds = new Rectangle(M, M, H * 3, H);
			// Exit ends at the shadow's edge, mirroring Back at the left margin.
			MyExit.Bounds = new Rectangle(Width - Style.ShadowWidth - M - H * 3, M, H * 3, H);
			base.OnResize(e);
		}
	}
}

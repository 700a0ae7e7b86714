using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Client.GUI
{
	/// <summary>
	/// Kiosk mode: full screen without a cursor, a pop-up (ghost) over the form, and the admin pin
	/// pad, opened by three quick touches in the top left corner.
	/// </summary>
	public partial class FullForm : IMessageFilter
	{
		private Control MyGhost;
		private PinPad MyPinPad;
		private bool MyCursorShown = true;
		private int MyCornerTouches;
		private DateTime MyFirstCornerTouch;

		// called by the constructor
		private void InitKiosk()
		{
			if (!MyKiosk)
				return;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			Bounds = Screen.PrimaryScreen.Bounds;
			WindowState = FormWindowState.Maximized;
			Application.AddMessageFilter(this);
			UpdateCursor();
		}

		public void ShowCursor(bool Show)
		{
			if (Show == MyCursorShown)
				return;
			MyCursorShown = Show;
			if (Show)
				Cursor.Show();
			else
				Cursor.Hide();
		}

		/// <summary>
		/// Back to the mode's cursor: none in kiosk mode.
		/// </summary>
		public void UpdateCursor()
		{
			ShowCursor(!MyKiosk);
		}

		/// <summary>
		/// Shows Ghost centred over the form, moved down by YOffset (up when negative).
		/// </summary>
		public void ShowGhost(Control Ghost, int YOffset)
		{
			HideGhost();
			MyGhost = Ghost;
			Ghost.Location = new Point((ClientSize.Width - Ghost.Width) / 2, (ClientSize.Height - Ghost.Height) / 2 + YOffset);
			Controls.Add(Ghost);
			Ghost.Visible = true;
			Ghost.BringToFront();
		}

		public void HideGhost()
		{
			if (MyGhost != null)
			{
				Controls.Remove(MyGhost);
				MyGhost = null;
			}
		}

		/// <summary>
		/// The admin PIN was entered on the pin pad.
		/// </summary>
		public virtual void OnCorrectPin()
		{
		}

		private void ShowPinPad()
		{
			if (MyPinPad == null)
			{
				MyPinPad = new PinPad();
				MyPinPad.OnEnter += new SimpleEventHandler(MyPinPad_OnEnter);
				MyPinPad.OnCancel += new SimpleEventHandler(MyPinPad_OnCancel);
			}
			MyPinPad.Pin = "";
			MyPinPad.Location = new Point((ClientSize.Width - MyPinPad.Width) / 2, (ClientSize.Height - MyPinPad.Height) / 2);
			Controls.Add(MyPinPad);
			MyPinPad.BringToFront();
		}

		private void MyPinPad_OnCancel(object Sender)
		{
			Controls.Remove(MyPinPad);
		}

		private void MyPinPad_OnEnter(object Sender)
		{
			Controls.Remove(MyPinPad);
			if (MyPinPad.Pin == AppSettings.AdminPin)
				OnCorrectPin();
		}

		// three touches within two seconds in the top left corner open the pin pad; corner touches go no further
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			// left button down, or its double click
			if ((m.Msg != 0x201 && m.Msg != 0x203) || IsDisposed)
				return false;
			Control Target = Control.FromHandle(m.HWnd);
			if (Target == null || Target.FindForm() != this || Controls.Contains(MyPinPad))
				return false;
			Point P = PointToClient(Control.MousePosition);
			if (P.X > Style.DefaultBarHeight || P.Y > Style.DefaultBarHeight)
				return false;
			if (MyCornerTouches == 0 || DateTime.Now - MyFirstCornerTouch > TimeSpan.FromSeconds(2))
			{
				MyCornerTouches = 0;
				MyFirstCornerTouch = DateTime.Now;
			}
			MyCornerTouches++;
			if (MyCornerTouches == 3)
			{
				MyCornerTouches = 0;
				ShowPinPad();
			}
			return true;
		}
	}
}

/*
 * A button bar for dialogs. Apply raises OnApply so the owner can read its fields, and Cancel
 * closes whatever form holds the bar. Both buttons stay pinned to the right edge as the bar
 * resizes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client.GUI.Controls
{
	/// <summary>
	/// The bar at the foot of a settings dialog: Apply raises OnApply, Cancel closes the form.
	/// </summary>
	public class InputApply : Panel
	{
		public event SimpleEventHandler OnApply;

		private System.Windows.Forms.Button MyApply = new System.Windows.Forms.Button();
		private System.Windows.Forms.Button MyCancel = new System.Windows.Forms.Button();
		private bool MyShowCancel;

		public InputApply(bool ShowApply, bool ShowCancel)
		{
			MyApply.Text = "Apply";
			MyCancel.Text = "Cancel";
			MyApply.Visible = ShowApply;
			MyCancel.Visible = ShowCancel;
			MyShowCancel = ShowCancel;
			MyApply.Click += new EventHandler(MyApply_Click);
			MyCancel.Click += new EventHandler(MyCancel_Click);
			Controls.Add(MyApply);
			Controls.Add(MyCancel);
		}

		void MyApply_Click(object sender, EventArgs e)
		{
			if (OnApply != null)
				OnApply(this);
		}

		void MyCancel_Click(object sender, EventArgs e)
		{
			Form F = FindForm();
			if (F != null)
				F.Close();
		}

		protected override void OnResize(EventArgs e)
		{
			// Buttons are 80 wide, with 8 pixels between them and from the edge. On a 400-wide bar
			// Cancel spans 312 to 392 and Apply 224 to 304; when Cancel is hidden, Apply takes its
			// place.
			MyCancel.Bounds = new Rectangle(Width - 88, (Height - 26) / 2, 80, 26);
			MyApply.Bounds = new Rectangle(Width - (MyShowCancel ? 176 : 88), (Height - 26) / 2, 80, 26);
			base.OnResize(e);
		}
	}
}

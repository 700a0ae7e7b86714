/*
 * Builds a two-column form from a list of field descriptions and reads it back as one table.
 * Fields are collected with Add, then ShowNoButtons creates a label and an editor for each field
 * and records which editor belongs to which field. OK() walks those pairs, converts each editor's
 * state by field kind and hands the table to InputResult. Custom fields call back through
 * OnCustomInput for a new text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Teltevex.Client.GUI.Controls
{
	/// <summary>
	/// A form of fields (InputValues) under a title. OK() reads every field and raises InputResult
	/// with a table of name to value: string for text, choices and custom fields, long for whole
	/// numbers, double for decimals, bool for tick boxes and Color for colours.
	/// </summary>
	public class InputControl : Panel
	{
		public event InputResultEventHandler InputResult;
		public event CustomInputEventHandler OnCustomInput;

		public Tico Icon = Tico.Settings;

		private List<InputValue> MyValues = new List<InputValue>();
		/// <summary>
		/// Only ShowNoButtons fills the editor table, so calling OK() before it reports an empty
		/// table.
		/// </summary>
		private Dictionary<InputValue, Control> MyEditors = new Dictionary<InputValue, Control>();
		private string MyTitle = null;
		private int RowHeight = 26;

		public InputControl(int NewWidth)
		{
			Width = NewWidth;
			BackColor = SystemColors.Window;
		}

		public void Add(InputValue Value)
		{
			MyValues.Add(Value);
		}

		public void Clear()
		{
			MyValues.Clear();
			MyEditors.Clear();
			Controls.Clear();
		}

		/// <summary>
		/// Lays out the fields under Title, without OK/Cancel buttons of its own (the owner commits with OK()).
		/// </summary>
		public void ShowNoButtons(string Title)
		{
			MyTitle = Title;
			Controls.Clear();
			MyEditors.Clear();
			int Y = 36;
			// The label column takes half the width less 8. At Width 400 the labels are 192 wide,
			// and the editors start at 200 and are 192 wide.
			int LabelWidth = Width / 2 - 8;
			int EditLeft = LabelWidth + 8;
			int EditWidth = Width - EditLeft - 8;
			foreach (InputValue V in MyValues)
			{
				// Note fields become grey text as tall as the measured, wrapped string. They get
				// no editor, so they never appear in OK()'s table.
				if (V.Type == InputValueTypes.Label && !V.IsBool && !V.IsColor)
				{
					Label L = new Label();
					L.Text = V.Value;
					L.ForeColor = SystemColors.GrayText;
					L.Bounds = new Rectangle(8, Y, Width - 16, 10);
					using (Graphics G = CreateGraphics())
						L.Height = (int)G.MeasureString(V.Value ?? "", L.Font, Width - 16).Height + 6;
					Controls.Add(L);
					Y += L.Height + 2;
					continue;
				}
				Label N = new Label();
				N.Text = V.Name;
				N.Image = Icons.Get(V.Icon);
				N.ImageAlign = ContentAlignment.MiddleLeft;
				N.TextAlign = ContentAlignment.MiddleLeft;
				N.Padding = new Padding(20, 0, 0, 0);
				N.Bounds = new Rectangle(8, Y, LabelWidth, RowHeight - 4);
				Controls.Add(N);

				Control E = MakeEditor(V);
				E.Bounds = new Rectangle(EditLeft, Y, EditWidth, RowHeight - 4);
				E.Name = V.Name;
				Controls.Add(E);
				MyEditors[V] = E;
				Y += RowHeight;
			}
			Height = Y + 8;
			Invalidate();
		}

		private Control MakeEditor(InputValue V)
		{
			// The order of these checks decides the editor: tick box, colour, choice list, custom
			// chooser, number, then plain text. OK() tests in the same order to read the value
			// back.
			if (V.IsBool)
			{
				CheckBox C = new CheckBox();
				C.Checked = V.BoolValue;
				return C;
			}
			if (V.IsColor)
			{
				System.Windows.Forms.Button B = new System.Windows.Forms.Button();
				B.BackColor = V.ColorValue;
				B.FlatStyle = FlatStyle.Flat;
				B.Click += new EventHandler(Colour_Click);
				return B;
			}
			if (V.Choices != null)
			{
				ComboBox C = new ComboBox();
				C.DropDownStyle = ComboBoxStyle.DropDownList;
				C.Items.AddRange(V.Choices);
				// A value not in the list shows the first choice.
				int I = Array.IndexOf(V.Choices, V.Value);
				if (C.Items.Count > 0)
					C.SelectedIndex = I < 0 ? 0 : I;
				return C;
			}
			if (V.CustomName != null)
			{
				Panel P = new Panel();
				TextBox T = new TextBox();
				T.Text = V.Value;
				// Typing is blocked unless clearing is allowed; otherwise the text changes only
				// through the chooser button.
				T.ReadOnly = !V.AllowClear;
				System.Windows.Forms.Button B = new System.Windows.Forms.Button();
				B.Text = "...";
				B.Tag = V;
				B.Width = 30;
				B.Dock = DockStyle.Right;
				B.Click += new EventHandler(Custom_Click);
				T.Dock = DockStyle.Fill;
				// The text box is added first so that Custom_Click and OK() find it as Controls[0]
				// of the panel.
				P.Controls.Add(T);
				P.Controls.Add(B);
				return P;
			}
			if (V.Type == InputValueTypes.NumberInt || V.Type == InputValueTypes.NumberDouble)
			{
				NumericUpDown U = new NumericUpDown();
				U.DecimalPlaces = V.Type == InputValueTypes.NumberDouble ? 2 : 0;
				// The limits are set before Value so that the clamp below uses this field's range.
				// Without a range the limits are -1000000 to 1000000.
				U.Minimum = V.HasRange ? V.Min : -1000000;
				U.Maximum = V.HasRange ? V.Max : 1000000;
				double D;
				// The value is parsed in the user's culture first, then in the invariant one; if
				// both fail, D is 0. The result is clamped, so 25 in a 0..10 field shows 10.
				if (!double.TryParse(V.Value, NumberStyles.Float, CultureInfo.CurrentCulture, out D))
					double.TryParse(V.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out D);
				U.Value = Math.Max(U.Minimum, Math.Min(U.Maximum, (decimal)D));
				return U;
			}
			TextBox Box = new TextBox();
			Box.Text = V.Value;
			if (V.HasRange)
				Box.MaxLength = V.Max;
			return Box;
		}

		private void Custom_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.Button B = (System.Windows.Forms.Button)sender;
			InputValue V = (InputValue)B.Tag;
			TextBox T = (TextBox)B.Parent.Controls[0];
			if (OnCustomInput != null)
				T.Text = OnCustomInput(V.CustomName, T.Text);
		}

		private void Colour_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.Button B = (System.Windows.Forms.Button)sender;
			ColorDialog D = new ColorDialog();
			D.Color = B.BackColor;
			if (D.ShowDialog() == DialogResult.OK)
				B.BackColor = D.Color;
		}

		/// <summary>
		/// Reads every field and raises InputResult.
		/// </summary>
		public void OK()
		{
			Hashtable Results = new Hashtable();
			foreach (KeyValuePair<InputValue, Control> P in MyEditors)
			{
				InputValue V = P.Key;
				Control E = P.Value;
				if (V.IsBool)
					Results[V.Name] = ((CheckBox)E).Checked;
				else if (V.IsColor)
					Results[V.Name] = E.BackColor;
				else if (V.Choices != null)
					Results[V.Name] = (string)((ComboBox)E).SelectedItem;
				else if (V.CustomName != null)
					Results[V.Name] = E.Controls[0].Text;
				else if (V.Type == InputValueTypes.NumberInt)
					Results[V.Name] = (long)((NumericUpDown)E).Value;
				else if (V.Type == InputValueTypes.NumberDouble)
					Results[V.Name] = (double)((NumericUpDown)E).Value;
				else
					Results[V.Name] = E.Text;
			}
			if (InputResult != null)
				InputResult(this, Results);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (MyTitle != null)
			{
				e.Graphics.DrawImage(Icons.Get(Icon), 8, 8, 16, 16);
				e.Graphics.DrawString(MyTitle, Art.TitleFont, SystemBrushes.WindowText, 30, 8);
				e.Graphics.DrawLine(Art.Border, 8, 30, Width - 8, 30);
			}
		}
	}
}

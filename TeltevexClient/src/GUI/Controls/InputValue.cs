using System.Drawing;

namespace Teltevex.Client.GUI.Controls
{
	public delegate void InputResultEventHandler(object Sender, System.Collections.Hashtable Results);
	public delegate string CustomInputEventHandler(string Name, string Value);

	public enum InputValueTypes
	{
		Label,
		Text,
		NumberInt,
		NumberDouble
	}

	/// <summary>
	/// One field of an InputControl. The constructor's shape picks the editor: text or number
	/// (with a range), a tick box, a choice from a list, a custom chooser, or a colour.
	/// </summary>
	public class InputValue
	{
		public string Name;
		public string Value;
		public InputValueTypes Type = InputValueTypes.Text;
		public int Min = 0;
		public int Max = int.MaxValue;
		public bool HasRange = false;
		public bool IsBool = false;
		public bool BoolValue;
		public string[] Choices = null;
		/// <summary>
		/// The name handed to the control's OnCustomInput when the field's button is pressed.
		/// </summary>
		public string CustomName = null;
		public bool AllowClear = false;
		public bool IsColor = false;
		public Color ColorValue;
		public Tico Icon = Tico.Element;

		public InputValue(string NewName, string NewValue, InputValueTypes NewType)
		{
			Name = NewName;
			Value = NewValue;
			Type = NewType;
		}

		public InputValue(string NewName, double NewValue, InputValueTypes NewType)
			: this(NewName, NewValue.ToString(), NewType)
		{
		}

		public InputValue(string NewName, int NewMin, int NewMax, string NewValue, InputValueTypes NewType)
			: this(NewName, NewValue, NewType)
		{
			Min = NewMin;
			Max = NewMax;
			HasRange = true;
		}

		public InputValue(string NewName, int NewMin, int NewMax, string NewValue)
			: this(NewName, NewMin, NewMax, NewValue, InputValueTypes.NumberInt)
		{
		}

		public InputValue(string NewName, bool NewValue)
		{
			Name = NewName;
			IsBool = true;
			BoolValue = NewValue;
		}

		public InputValue(string NewName, string NewValue, string[] NewChoices)
			: this(NewName, NewValue, InputValueTypes.Text)
		{
			Choices = NewChoices;
		}

		public InputValue(string NewName, string NewValue, string NewCustomName, bool NewAllowClear)
			: this(NewName, NewValue, InputValueTypes.Text)
		{
			CustomName = NewCustomName;
			AllowClear = NewAllowClear;
		}

		public InputValue(string NewName, Color NewValue)
		{
			Name = NewName;
			IsColor = true;
			ColorValue = NewValue;
		}
	}
}

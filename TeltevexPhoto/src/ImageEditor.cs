/*
 * Edits one photo at a time, as a 24-bit working bitmap that Refresh loads and shrinks, with a
 * scaled preview beside a right-hand column of buttons. Touching a tool makes it MyTool, and
 * PlaceButtons then swaps the tool list for that tool's choices, shown on the eight shared option
 * buttons. Every edit goes through Apply, which puts the previous bitmap on a capped undo list and
 * rebuilds the preview. Frame and text are raised as events and come back through AddFrame and
 * AddText. Save writes the working bitmap to the photo's edit file when it has changed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Teltevex.Photo.Library.PhotoArt;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo
{
	/// <summary>
	/// Edits one photo with the tools PrinterSettings.AllowEdit* switch on; each edit can be undone
	/// as far back as PrinterSettings.Undo. Save writes the edit file that printing then uses.
	/// </summary>
	public class ImageEditor : RenderContainer
	{
		/// <summary>
		/// Raised by the Frame tool; AddFrame is the way to apply the chosen frame.
		/// </summary>
		public event SimpleEventHandler OnFrameChoice;
		/// <summary>
		/// Raised by the first Text option; AddText writes the text at MyTextPoint.
		/// </summary>
		public event SimpleEventHandler OnAddText;
		public event SimpleEventHandler OnComplete;

		private Button MyTrim = new Button();
		private Button MyRotate = new Button();
		private Button MyColour = new Button();
		private Button MyEffects = new Button();
		private Button MyRedEye = new Button();
		private Button MyText = new Button();
		private Button MyFrame = new Button();
		private Button MyUndo = new Button();
		private Button MyDone = new Button();
		// the choices of the open tool, and the way back to the tools
		private Button[] MyOptions = new Button[8];
		private Button MyBack = new Button();
		private HelpText MyHelp = new HelpText();

		/// <summary>
		/// EffectNames, EffectDucks and the cases of ApplyEffect line up index by index (0 to 7),
		/// so all three must keep the same order and length.
		/// </summary>
		private static string[] EffectNames = { "EffectBW", "EffectSepia", "EffectPaint", "EffectCartoon", "EffectMosaic", "EffectCanvas", "EffectPop", "EffectPastel" };
		private static Bitmap[] EffectDucks = { Effects.DuckBW, Effects.DuckSepia, Effects.DuckPaint, Effects.DuckCartoon, Effects.DuckMosaic, Effects.DuckCanvas, Effects.DuckPop, Effects.DuckPastel };

		// the open tool: null for the list of tools
		private Button MyTool = null;
		private PhotoImage MyImage = null;
		/// <summary>
		/// The working photo, always 24-bit once set; the editor owns it and disposes it whenever
		/// it is replaced.
		/// </summary>
		private Bitmap MyBitmap = null;
		private Bitmap MyPreview = null;
		private Rectangle MyPreviewBounds;
		/// <summary>
		/// Earlier bitmaps, oldest first; Undo takes the last one back.
		/// </summary>
		private ArrayList MyUndoList = new ArrayList();
		/// <summary>
		/// Set by Apply and Undo, cleared by Refresh and Save; Save writes nothing while it is
		/// false.
		/// </summary>
		private bool MyChanged = false;
		private ArrayList MyTemplates = new ArrayList();

		/// <summary>
		/// Index of the chosen red-eye option: 0 brown, 1 blue, 2 green, passed to Effects.RedEye
		/// as three flags.
		/// </summary>
		private int MyEye = 0;
		/// <summary>
		/// In pixels of MyBitmap, not of the screen; OnPaint maps it back onto the preview.
		/// </summary>
		private Point MyTextPoint;
		/// <summary>
		/// Index into PrinterSettings.GetTextFontsList().
		/// </summary>
		private int MyFont = 0;
		private FontSizes MyFontSize = FontSizes.Medium;
		private FontColours MyFontColour = FontColours.White;

		public ImageEditor()
		{
			Text = Language.Get("EditTitle");
			AddTool(MyTrim, "EditTrim");
			AddTool(MyRotate, "EditRotate");
			AddTool(MyColour, "EditColour");
			AddTool(MyEffects, "EditEffects");
			AddTool(MyRedEye, "EditRedEye");
			AddTool(MyText, "EditText");
			AddTool(MyFrame, "EditFrame");
			AddTool(MyUndo, "EditUndo");
			AddTool(MyDone, "EditDone");
			MyUndo.Symbol = Symbols.Cancel;
			MyDone.Symbol = Symbols.Ok;
			// The option buttons get no text here; PlaceButtons labels them for the open tool.
			for (int i = 0; i < MyOptions.Length; i++)
			{
				MyOptions[i] = new Button();
				AddTool(MyOptions[i], null);
			}
			AddTool(MyBack, "EditBack");
			MyBack.Symbol = Symbols.Cancel;
			AddRenderControl(MyHelp);
		}

		private void AddTool(Button B, string Key)
		{
			AddRenderControl(B);
			B.ButtonAlignment = ButtonAlignments.Left;
			if (Key != null)
				B.Text = Language.Get(Key);
			// Every button shares one handler, which tells them apart by Sender.
			B.OnClick += new SimpleEventHandler(Tool_OnClick);
		}

		/// <summary>
		/// The crop shapes of the print sizes, one for each ratio, for the Trim tool.
		/// </summary>
		public void UpdateTemplates()
		{
			MyTemplates.Clear();
			for (int i = 0; i < PrinterSettings.SizeCount; i++)
			{
				PrintSize PS = PrinterSettings.GetSize(i);
				// Sizes without both dimensions are skipped, so the ratio never divides by zero.
				if (PS.Width <= 0 || PS.Height <= 0)
					continue;
				double Ratio = PS.Width / PS.Height;
				bool Found = false;
				// A ratio and its inverse are one shape turned round: a size of ratio 1.5 matches
				// a template of 1.5 or of 0.667.
				foreach (Template T in MyTemplates)
					Found |= Math.Abs(T.Ratio - Ratio) < 0.001 || Math.Abs(T.Ratio - 1 / Ratio) < 0.001;
				// Capped at eight because each template needs its own option button.
				if (!Found && MyTemplates.Count < MyOptions.Length)
					MyTemplates.Add(new Template(PS.GetName(), Ratio));
			}
		}

		/// <summary>
		/// Shows photo Index of Images, as last saved when it has an edit file.
		/// </summary>
		public void Refresh(int Index)
		{
			// Disposes the previous photo and its undo history before the new one loads.
			Clear();
			MyImage = Images.Get(Index);
			// A Bitmap built on a stream needs that stream for its lifetime, so To24 copies it and
			// both can be closed at once.
			using (FileStream S = File.OpenRead(PrintMedia.GetFile(MyImage)))
			using (Bitmap Source = new Bitmap(S))
				MyBitmap = To24(Source);
			// Shrink may hand back the same bitmap; only a new one replaces the original, which is
			// then disposed.
			Bitmap Small = Effects.Shrink(MyBitmap);
			if (Small != MyBitmap)
			{
				MyBitmap.Dispose();
				MyBitmap = Small;
			}
			MyTool = null;
			MyChanged = false;
			// Centred, four fifths of the way down: a 1000 x 800 photo gives (500, 640).
			MyTextPoint = new Point(MyBitmap.Width / 2, MyBitmap.Height * 4 / 5);
			UpdatePreview();
		}

		private void Clear()
		{
			foreach (Bitmap B in MyUndoList)
				B.Dispose();
			MyUndoList.Clear();
			if (MyBitmap != null)
				MyBitmap.Dispose();
			MyBitmap = null;
		}

		// a 24 bit copy on white, the form the effects work on
		private static Bitmap To24(Bitmap Source)
		{
			Bitmap B = new Bitmap(Source.Width, Source.Height, PixelFormat.Format24bppRgb);
			using (Graphics G = Graphics.FromImage(B))
			{
				// White first, so transparent parts of the source come out white in the 24-bit
				// copy.
				G.Clear(Color.White);
				G.DrawImage(Source, 0, 0, Source.Width, Source.Height);
			}
			return B;
		}

		/// <summary>
		/// Puts a frame round the photo; the frame moves to the front of the frame list.
		/// </summary>
		public void AddFrame(Frame F)
		{
			// Goes through Apply, so a frame can be undone like any other edit.
			Apply(Effects.AddFrame(MyBitmap, F));
			FrameSettings.MoveFirst(F);
		}

		/// <summary>
		/// Writes T onto the photo at the point last touched with the Text tool.
		/// </summary>
		public void AddText(string T)
		{
			Apply(Effects.AddText(MyBitmap, T, MyTextPoint, MyFont, MyFontSize, MyFontColour));
		}

		/// <summary>
		/// Writes the edited photo to its edit file, when it was changed.
		/// </summary>
		public void Save()
		{
			if (MyImage == null || !MyChanged)
				return;
			// The edit file path comes from the photo's own filename.
			PrinterSettings.SaveBitmap(MyBitmap, PrinterSettings.GetEditFile(MyImage.Filename));
			MyChanged = false;
			// the edited thumbnail is for memory (card) loads only: photos-folder photos stay for the next customer
			if (PrinterSettings.UsePhotosFolder)
				return;
			// The old edited thumbnail is disposed before it is replaced.
			if (MyImage.EditThumb != null)
				MyImage.EditThumb.Dispose();
			MyImage.EditThumb = Effects.Shrink(MyBitmap, 200);
			// Shrink may return MyBitmap itself when the photo is already small. The clone keeps
			// the thumbnail apart from the working bitmap, which later edits dispose.
			if (MyImage.EditThumb == MyBitmap)
				MyImage.EditThumb = (Bitmap)MyBitmap.Clone();
		}

		// the edited photo replaces the current one, which goes on the undo list
		private void Apply(Bitmap Result)
		{
			// Results in any other pixel format are copied to 24-bit, and the original is
			// disposed.
			if (Result.PixelFormat != PixelFormat.Format24bppRgb)
			{
				Bitmap B = To24(Result);
				Result.Dispose();
				Result = B;
			}
			MyUndoList.Add(MyBitmap);
			// Trims from the oldest end. With Undo at 3 and three held, a fourth disposes entry 0.
			// With Undo at 0, the bitmap just added is disposed at once, so the Undo button never
			// shows.
			while (MyUndoList.Count > PrinterSettings.Undo)
			{
				((Bitmap)MyUndoList[0]).Dispose();
				MyUndoList.RemoveAt(0);
			}
			MyBitmap = Result;
			MyChanged = true;
			UpdatePreview();
		}

		private void Tool_OnClick(object Sender)
		{
			// Options are checked first because they share this handler with the tool buttons.
			int Option = Array.IndexOf(MyOptions, Sender);
			if (Option >= 0)
			{
				OnOption(Option);
			}
			else if (Sender == MyFrame)
			{
				if (OnFrameChoice != null)
					OnFrameChoice(this);
			}
			else if (Sender == MyUndo)
			{
				// Only reachable while the list holds something, since PlaceButtons hides Undo on
				// an empty list.
				MyBitmap.Dispose();
				MyBitmap = (Bitmap)MyUndoList[MyUndoList.Count - 1];
				MyUndoList.RemoveAt(MyUndoList.Count - 1);
				// Still counts as a change, so Save writes the reverted photo.
				MyChanged = true;
				UpdatePreview();
			}
			else if (Sender == MyDone)
			{
				if (OnComplete != null)
					OnComplete(this);
			}
			else if (Sender == MyBack)
			{
				MyTool = null;
				PlaceButtons();
			}
			else
			{
				// Any other button (Trim, Rotate, Colour, Effects, Red eye, Text) opens as the
				// current tool.
				MyTool = (Button)Sender;
				if (MyTool == MyText)
					MyTextPoint = new Point(MyBitmap.Width / 2, MyBitmap.Height * 4 / 5);
				PlaceButtons();
			}
		}

		/// <summary>
		/// Option is the position in the list that GetOptions gave for the same tool.
		/// </summary>
		private void OnOption(int Option)
		{
			if (MyTool == MyTrim)
			{
				Apply(Effects.CutToTemplate(MyBitmap, (Template)MyTemplates[Option]));
			}
			else if (MyTool == MyRotate)
			{
				// In the order of the Rotate names: left, right, flip horizontal, flip vertical.
				RotateFlipType[] Types = { RotateFlipType.Rotate270FlipNone, RotateFlipType.Rotate90FlipNone, RotateFlipType.RotateNoneFlipX, RotateFlipType.RotateNoneFlipY };
				// RotateFlip works in place, so it turns a clone; the current bitmap stays whole
				// for the undo list.
				Bitmap B = (Bitmap)MyBitmap.Clone();
				B.RotateFlip(Types[Option]);
				Apply(B);
			}
			else if (MyTool == MyColour)
			{
				switch (Option)
				{
					// Cases 0 and 1 change brightness by plus or minus 20; cases 2 and 3 change
					// contrast.
					case 0: Apply(Effects.Bright(MyBitmap, 20)); break;
					case 1: Apply(Effects.Bright(MyBitmap, -20)); break;
					case 2: Apply(Effects.Contrast(MyBitmap, -20)); break;
					case 3: Apply(Effects.Contrast(MyBitmap, 20)); break;
				}
			}
			else if (MyTool == MyRedEye)
			{
				// Only the colour is recorded; the repair happens when the preview is touched.
				MyEye = Option;
			}
			else if (MyTool == MyText)
			{
				switch (Option)
				{
					case 0:
						if (OnAddText != null)
							OnAddText(this);
						break;
					// Cycles with wrap-around: with three fonts, font 2 goes back to 0.
					case 1: MyFont = (MyFont + 1) % PrinterSettings.GetTextFontsList().Length; break;
					case 2: MyFontSize = (FontSizes)(((int)MyFontSize + 1) % Enum.GetValues(typeof(FontSizes)).Length); break;
					case 3: MyFontColour = (FontColours)(((int)MyFontColour + 1) % Enum.GetValues(typeof(FontColours)).Length); break;
				}
			}
			// Redraws the labels, since the font, size and colour names and the red-eye tick
			// change with the choice.
			PlaceButtons();
		}

		private void ApplyEffect(int Effect)
		{
			switch (Effect)
			{
				case 0: Apply(Effects.GreyScale(MyBitmap)); break;
				case 1: Apply(Effects.Sepia(MyBitmap)); break;
				case 2: Apply(Effects.Paint(MyBitmap)); break;
				case 3: Apply(Effects.Cartoon(MyBitmap)); break;
				case 4: Apply(Effects.Mosaic(MyBitmap)); break;
				case 5: Apply(Effects.Texture(MyBitmap)); break;
				case 6: Apply(Effects.PopArt(MyBitmap)); break;
				case 7: Apply(Effects.Pastel(MyBitmap)); break;
			}
		}

		// the choices of each tool
		private string[] GetOptions()
		{
			// The length of the list sets how many option buttons show; Effects gets none because
			// it uses the duck tiles.
			if (MyTool == MyTrim)
			{
				string[] Names = new string[MyTemplates.Count];
				for (int i = 0; i < Names.Length; i++)
					Names[i] = ((Template)MyTemplates[i]).Name;
				return Names;
			}
			if (MyTool == MyRotate)
				return new string[] { Language.Get("EditRotateLeft"), Language.Get("EditRotateRight"), Language.Get("EditFlipHorizontal"), Language.Get("EditFlipVertical") };
			if (MyTool == MyColour)
				return new string[] { Language.Get("EditBrighter"), Language.Get("EditDarker"), Language.Get("EditMoreContrast"), Language.Get("EditLessContrast") };
			if (MyTool == MyRedEye)
				return new string[] { Language.Get("EyeBrown"), Language.Get("EyeBlue"), Language.Get("EyeGreen") };
			if (MyTool == MyText)
				return new string[] { Language.Get("EditAddText"), Language.Get("EditFont", PrinterSettings.GetTextFontsList()[MyFont]), Language.Get("EditFontSize", MyFontSize.ToString()), Language.Get("EditFontColour", MyFontColour.ToString()) };
			return new string[0];
		}

		// the column of tools on the right
		private Rectangle ToolBounds
		{
			get
			{
				Rectangle R = InnerBounds;
				// A column six bar heights wide on the right, starting below the title bar.
				int W = Style.DefaultBarHeight * 6;
				int Top = R.Top + Style.DefaultMargin * 2 + Style.DefaultBarHeight;
				return new Rectangle(R.Right - Style.ShadowWidth - Style.DefaultMargin - W, Top, W, R.Bottom - Style.ShadowWidth - Style.DefaultMargin - Top);
			}
		}

		private Rectangle PreviewArea
		{
			get
			{
				Rectangle T = ToolBounds;
				// Everything left of the tool column, with a margin on each side.
				return new Rectangle(InnerBounds.Left + Style.DefaultMargin, T.Top, T.Left - InnerBounds.Left - Style.DefaultMargin * 2, T.Height);
			}
		}

		private void PlaceButtons()
		{
			Rectangle T = ToolBounds;
			int H = (int)(Style.DefaultBarHeight * 1.25);
			int Top = T.Top;
			// The tools only show while editing is allowed and no tool is open.
			bool Edit = PrinterSettings.AllowEdit && MyTool == null;
			// Each entry matches the button at the same place in Tools; buttons that are hidden
			// take no space in the stack.
			bool[] Shown = { Edit && PrinterSettings.AllowEditTrim && MyTemplates.Count > 0, Edit && PrinterSettings.AllowEditRotateFlip, Edit && PrinterSettings.AllowEditColor, Edit && PrinterSettings.AllowEditEffects, Edit && PrinterSettings.AllowEditRedEye, Edit && PrinterSettings.AllowEditText, Edit && PrinterSettings.AllowEditFrames && FrameSettings.FrameCount > 0, Edit && MyUndoList.Count > 0 };
			Button[] Tools = { MyTrim, MyRotate, MyColour, MyEffects, MyRedEye, MyText, MyFrame, MyUndo };
			for (int i = 0; i < Tools.Length; i++)
			{
				Tools[i].Visible = Shown[i];
				if (Shown[i])
				{
					Tools[i].Bounds = new Rectangle(T.Left, Top, T.Width, H);
					Top += H + Style.DefaultMargin / 2;
				}
			}
			string[] Options = GetOptions();
			for (int i = 0; i < MyOptions.Length; i++)
			{
				MyOptions[i].Visible = i < Options.Length;
				if (i < Options.Length)
				{
					MyOptions[i].Text = Options[i];
					MyOptions[i].Symbol = MyTool == MyRedEye && MyEye == i ? Symbols.Check : Symbols.None;
					MyOptions[i].Bounds = new Rectangle(T.Left, Top, T.Width, H);
					Top += H + Style.DefaultMargin / 2;
				}
			}
			MyHelp.Visible = MyTool == MyRedEye || MyTool == MyText;
			// The text is set even while the help is hidden; it only shows for Red eye and Text.
			MyHelp.Text = Language.Get(MyTool == MyRedEye ? "EditRedEyeHelp" : "EditTextHelp");
			MyHelp.Bounds = new Rectangle(T.Left, Top, T.Width, Style.DefaultBarHeight * 2);
			MyDone.Visible = MyTool == null;
			MyBack.Visible = MyTool != null;
			// Done and Back share the bottom slot; only one of them is visible.
			MyDone.Bounds = new Rectangle(T.Left, T.Bottom - H, T.Width, H);
			MyBack.Bounds = MyDone.Bounds;
			Invalidate();
		}

		// the tiles of the effects, each with its duck
		private Rectangle GetEffectTile(int Effect)
		{
			Rectangle T = ToolBounds;
			// Two columns and four rows; the space of two bar heights left below keeps them clear
			// of Back. Effect 5 sits in column 1, row 2.
			int W = (T.Width - Style.DefaultMargin / 2) / 2;
			int H = (T.Height - Style.DefaultBarHeight * 2) / 4;
			return new Rectangle(T.Left + (Effect % 2) * (W + Style.DefaultMargin / 2), T.Top + (Effect / 2) * H, W, H - Style.DefaultMargin / 2);
		}

		private void UpdatePreview()
		{
			if (MyPreview != null)
				MyPreview.Dispose();
			MyPreview = null;
			Rectangle A = PreviewArea;
			// Skipped while there is no photo or no area yet, as before the first layout.
			if (MyBitmap != null && A.Width > 0 && A.Height > 0)
			{
				// Scales to fit while keeping the aspect ratio. An area of 600 x 400 with a 1200 x
				// 600 photo gives F = min(0.5, 0.667) = 0.5, so a 600 x 300 preview sits 50 pixels
				// down.
				float F = Math.Min((float)A.Width / MyBitmap.Width, (float)A.Height / MyBitmap.Height);
				int W = Math.Max(1, (int)(MyBitmap.Width * F));
				int H = Math.Max(1, (int)(MyBitmap.Height * F));
				MyPreviewBounds = new Rectangle(A.Left + (A.Width - W) / 2, A.Top + (A.Height - H) / 2, W, H);
				MyPreview = new Bitmap(W, H);
				using (Graphics G = Graphics.FromImage(MyPreview))
					G.DrawImage(MyBitmap, 0, 0, W, H);
			}
			// Also called after every edit, so the Undo button follows the list.
			PlaceButtons();
		}

		protected override void OnResize(EventArgs e)
		{
			UpdatePreview();
			base.OnResize(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (MyBitmap == null)
				return;
			if (MyTool == MyEffects)
			{
				for (int i = 0; i < EffectNames.Length; i++)
				{
					if (GetEffectTile(i).Contains(e.X, e.Y))
						ApplyEffect(i);
				}
			}
			// Maps the touch from preview to photo pixels: with a 600-wide preview of a 1200-wide
			// photo, a touch 150 pixels in gives X = 300.
			if ((MyTool == MyRedEye || MyTool == MyText) && MyPreviewBounds.Contains(e.X, e.Y))
			{
				int X = (e.X - MyPreviewBounds.Left) * MyBitmap.Width / MyPreviewBounds.Width;
				int Y = (e.Y - MyPreviewBounds.Top) * MyBitmap.Height / MyPreviewBounds.Height;
				if (MyTool == MyText)
				{
					MyTextPoint = new Point(X, Y);
					Invalidate();
				}
				else
				{
					// the repair reaches Range pixels round the point, which must stay inside
					int Range = (MyBitmap.Width + MyBitmap.Height) / 180;
					// For a 1200 x 800 photo, Range is 2000 / 180 = 11, so X stays between 11 and
					// 1189.
					X = Math.Max(Range, Math.Min(MyBitmap.Width - Range, X));
					Y = Math.Max(Range, Math.Min(MyBitmap.Height - Range, Y));
					Apply(Effects.RedEye(MyBitmap, X, Y, MyEye == 0, MyEye == 1, MyEye == 2));
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (MyPreview != null)
			{
				// The shadow is the preview's rectangle shifted by ShadowWidth, drawn first so the
				// photo covers it.
				e.Graphics.FillRectangle(Art.ShadowBrush, MyPreviewBounds.Left + Style.ShadowWidth, MyPreviewBounds.Top + Style.ShadowWidth, MyPreviewBounds.Width, MyPreviewBounds.Height);
				e.Graphics.DrawImage(MyPreview, MyPreviewBounds.Location);
			}
			if (MyTool == MyText && MyBitmap != null)
			{
				// The reverse of the touch mapping, so the marker sits where the text will go.
				int X = MyPreviewBounds.Left + MyTextPoint.X * MyPreviewBounds.Width / MyBitmap.Width;
				int Y = MyPreviewBounds.Top + MyTextPoint.Y * MyPreviewBounds.Height / MyBitmap.Height;
				e.Graphics.FillEllipse(Style.HighlightBrush, X - Style.DefaultMargin, Y - Style.DefaultMargin, Style.DefaultMargin * 2, Style.DefaultMargin * 2);
			}
			if (MyTool == MyEffects)
			{
				for (int i = 0; i < EffectNames.Length; i++)
				{
					Rectangle R = GetEffectTile(i);
					// The duck fills the tile above a strip 0.6 bar heights high that holds the
					// effect's name.
					int H = (int)(Style.DefaultBarHeight * 0.6f);
					Art.FillRoundRectangle(e.Graphics, Style.MenuBrush, R, 0.1f);
					Art.DrawImageInMiddle(e.Graphics, EffectDucks[i], new Rectangle(R.Left, R.Top, R.Width, R.Height - H), Style.DefaultMargin / 2);
					Art.DrawTextInCenter(e.Graphics, Language.Get(EffectNames[i]), H * 0.7f, Style.TextBrush, new Rectangle(R.Left, R.Bottom - H, R.Width, H));
				}
			}
		}
	}
}

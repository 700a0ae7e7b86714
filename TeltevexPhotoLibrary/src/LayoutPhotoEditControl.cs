using Teltevex.Client;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	/// <summary>
	/// Edit a LayoutPhoto in the layout tool screen.
	/// </summary>
    public class LayoutPhotoEditControl : RenderContainer
    {

		/// <summary>
		/// Image that is edited by this.
		/// </summary>
		private LayoutPhoto MyImage ;

		/// <summary>
		/// Create new control for editing a LayoutPhoto.
		/// </summary>
		public LayoutPhotoEditControl()
			: base()
		{
			AddRenderControl(MyText);

			AddRenderControl(Replace);
			AddRenderControl(Edit);
			AddRenderControl(Border);
			AddRenderControl(Frame);
			AddRenderControl(Opacity);
			AddRenderControl(Clear);
			AddRenderControl(Delete);
			AddRenderControl(Move);

			Replace.ButtonAlignment = ButtonAlignments.Full;
			Replace.Text = Language.Get("LayoutReplace") ;
			Replace.Symbol = Teltevex.Client.GUI.Symbols.None;
			Replace.OnClick += new SimpleEventHandler(Replace_OnClick);

			Edit.ButtonAlignment = ButtonAlignments.Full;
			Edit.Text = Language.Get("LayoutEdit");
			Edit.Symbol = Teltevex.Client.GUI.Symbols.None;
			Edit.OnClick += new SimpleEventHandler(Edit_OnClick);

			Clear.ButtonAlignment = ButtonAlignments.Full;
			Clear.Text = Language.Get("LayoutClear");
			Clear.Symbol = Teltevex.Client.GUI.Symbols.None;
			Clear.OnClick += new SimpleEventHandler(Clear_OnClick);

			Move.ButtonAlignment = ButtonAlignments.Full;
			Move.Text = Language.Get("LayoutMove");
			Move.Symbol = Teltevex.Client.GUI.Symbols.None;
			Move.OnClick += new SimpleEventHandler(Move_OnClick);

			Border.ButtonAlignment = ButtonAlignments.Full;
			Border.Text = Language.Get("LayoutBorder");
			Border.Symbol = Teltevex.Client.GUI.Symbols.None;
			Border.OnClick += new SimpleEventHandler(Border_OnClick);

			Frame.ButtonAlignment = ButtonAlignments.Full;
			Frame.Text = Language.Get("EditFrame");
			Frame.Symbol = Teltevex.Client.GUI.Symbols.None;
			Frame.OnClick += new SimpleEventHandler(Frame_OnClick);

			Opacity.ButtonAlignment = ButtonAlignments.Full;
			Opacity.Text = Language.Get("LayoutOpacity");
			Opacity.Symbol = Teltevex.Client.GUI.Symbols.None;
			Opacity.OnClick += new SimpleEventHandler(Opacity_OnClick);

			Delete.ButtonAlignment = ButtonAlignments.Full;
			Delete.Text = Language.Get("LayoutDelete");
			Delete.Symbol = Teltevex.Client.GUI.Symbols.None;
			Delete.OnClick += new SimpleEventHandler(Delete_OnClick);

			// Set default size.
			Size = new System.Drawing.Size(900, Style.DefaultMargin * 25);

			MyText.Bounds = new System.Drawing.Rectangle((500 + Style.DefaultMargin * 2) / 2, Style.DefaultMargin, 400 - Style.DefaultMargin * 2, Style.DefaultBarHeight);

			// The two button columns are 2*ButtonWidth + DefaultMargin = 400 wide, and they end
			// one margin from the right edge. With DefaultMargin 10 and Width 900: ButtonWidth
			// 195, Left 490, the second column at 695, ending at 890.
			int ButtonWidth = 200-Style.DefaultMargin/2;
			int Left = this.Width - ButtonWidth - ButtonWidth - Style.DefaultMargin * 2;
			int Top = Style.DefaultMargin * 2 + Style.DefaultBarHeight;

			Replace.Bounds = new System.Drawing.Rectangle(Left, Top, ButtonWidth, (int)(Style.DefaultBarHeight * 1.25));
			Edit.Bounds= new System.Drawing.Rectangle(Left + ButtonWidth + Style.DefaultMargin, Top, ButtonWidth, (int)(Style.DefaultBarHeight * 1.25));

			// Each row is 1.25 bar heights tall, with half a margin between rows. There are four
			// rows of two buttons.
			Top += (int)(Style.DefaultBarHeight * 1.25) + Style.DefaultMargin/2;


			Move.Bounds = new System.Drawing.Rectangle(Left, Top, ButtonWidth, (int)(Style.DefaultBarHeight * 1.25));
			Border.Bounds= new System.Drawing.Rectangle(Left + ButtonWidth + Style.DefaultMargin, Top, ButtonWidth, (int)(Style.DefaultBarHeight * 1.25));
			Top += (int)(Style.DefaultBarHeight * 1.25) + Style.DefaultMargin/2;

			Frame.Bounds = new System.Drawing.Rectangle(Left, Top, ButtonWidth, (int)(Style.DefaultBarHeight * 1.25));
			Opacity.Bounds = new System.Drawing.Rectangle(Left + ButtonWidth + Style.DefaultMargin, Top, ButtonWidth, (int)(Style.DefaultBarHeight * 1.25));
			Top += (int)(Style.DefaultBarHeight * 1.25) + Style.DefaultMargin/2;

			Clear.Bounds = new System.Drawing.Rectangle(Left, Top, ButtonWidth, (int)(Style.DefaultBarHeight * 1.25));
			Delete.Bounds= new System.Drawing.Rectangle(Left + ButtonWidth + Style.DefaultMargin, Top, ButtonWidth, (int)(Style.DefaultBarHeight * 1.25));
		}

		/// <summary>
		/// Edit frame styles of LayoutPhoto.
		/// </summary>
		/// <param name="Sender">EventHandlers sender</param>
		private void Frame_OnClick(object Sender)
		{
			// Every button event passes this control as sender, not the button, so handlers can
			// read MenuImage. With no subscriber a click does nothing.
			if (OnFrame != null)
			{
				OnFrame(this);
			}
		}

		/// <summary>
		/// Edit border of LayoutPhoto.
		/// </summary>
		/// <param name="Sender">EventHandlers sender</param>
		private void Border_OnClick(object Sender)
		{
			if (OnBorder != null)
			{
				OnBorder(this);
			}
		}

		/// <summary>
		/// Edit opacity of LayoutPhoto.
		/// </summary>
		/// <param name="Sender">EventHandlers sender</param>
		private void Opacity_OnClick(object Sender)
		{
			if (OnOpacity != null)
			{
				OnOpacity(this);
			}
		}

		/// <summary>
		/// Get or set the full flag.
		/// </summary>
		public bool Full
		{
			get
			{
				return MyFull;
			}

			set
			{
				MyFull = value;
			}
		}

		/// <summary>
		/// Move button clicked.
		/// </summary>
		/// <param name="Sender">Event sender</param>
		private void Move_OnClick(object Sender)
		{
			if (OnMove != null)
			{
				OnMove(this);
			}
		}

		/// <summary>
		/// Delete button clicked.
		/// </summary>
		/// <param name="Sender">Event sender</param>
		private void Delete_OnClick(object Sender)
		{
			if (OnDelete != null)
			{
				OnDelete(this);
			}
		}

		/// <summary>
		/// Replace image.
		/// </summary>
		/// <param name="Sender">Event sender.</param>
		private void Replace_OnClick(object Sender)
		{
			if (OnReplace != null)
			{
				OnReplace(this);
			}
		}

		/// <summary>
		/// Edit image.
		/// </summary>
		/// <param name="Sender">Event sender.</param>
		private void Edit_OnClick(object Sender)
		{
			if (OnEdit != null)
			{
				OnEdit(this);
			}
		}
		/// <summary>
		/// Clear image.
		/// </summary>
		/// <param name="Sender">Event sender.</param>
		private void Clear_OnClick(object Sender)
		{
			if (OnClear!= null)
			{
				OnClear(this);
			}
		}

		public event SimpleEventHandler OnReplace;
		public event SimpleEventHandler OnEdit;
		public event SimpleEventHandler OnClear;
		public event SimpleEventHandler OnMove;
		public event SimpleEventHandler OnDelete;
		public event SimpleEventHandler OnBorder;
		public event SimpleEventHandler OnFrame;
		public event SimpleEventHandler OnOpacity;

		/// <summary>
		/// Title showing the image file name.
		/// </summary>
		private Title MyText = new Title();

		/// <summary>
		/// Frame button.
		/// </summary>
		private Button Frame = new Button();

		/// <summary>
		/// Replace button.
		/// </summary>
		private Button Replace = new Button();

		/// <summary>
		/// Edit button.
		/// </summary>
		private Button Edit = new Button();
		
		/// <summary>
		/// Clear button.
		/// </summary>
		private Button Clear = new Button();
		
		/// <summary>
		/// Delete button.
		/// </summary>
		private Button Delete = new Button();

		/// <summary>
		/// Border texture selection.
		/// </summary>
		private Button Border = new Button();

		/// <summary>
		/// Opacity button.
		/// </summary>
		private Button Opacity = new Button();

		/// <summary>
		/// Move button.
		/// </summary>
		private Button Move = new Button();
		
		/// <summary>
		/// Full flag.
		/// </summary>
		private bool MyFull = false;


		/// <summary>
		/// Draw the preview of the edited image.
		/// </summary>
		/// <param name="e">Graphics to paint to.</param>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
			base.OnPaint(e);

			int Margin = Style.DefaultMargin / 3;

			// Photo control size.
			System.Drawing.Rectangle B = new System.Drawing.Rectangle(Style.DefaultMargin, Style.DefaultMargin * 2 + Style.DefaultBarHeight, Width-400 - Style.DefaultMargin*3, Height-(Style.DefaultMargin *3 + Style.DefaultBarHeight));

			if (MenuImage != null)
			{
				System.Drawing.Bitmap Image = null;

				if (MenuImage.Image != null)
				{
					// A stored edit takes priority over the original file. Without an image the
					// preset is shown.
					if (MenuImage.EditFilename != null)
					{
						Image = Teltevex.Client.GUI.ImageCache.GetImage(MenuImage.EditFilename);
					}
					else
					{
						Image = Teltevex.Client.GUI.ImageCache.GetImage(MenuImage.Image.Filename);
					}
				}
				else
				{
					Image = Teltevex.Client.GUI.ImageCache.GetImage(MenuImage.Preset);
				}


				// With nothing found in the cache, only the base paint happens.
				if (Image != null)
				{
					float ScaleFactor = 1f;
					if (Image.Width > B.Width)
					{
						ScaleFactor = (float)B.Width / (float)Image.Width;
					}

					// This uses the height after any width scaling, so the smaller factor wins.
					// For a 470x380 box and an 800x600 image, width gives 0.5875, the height would
					// then be 352.5, which fits, so the result is 470x352.5. The preview only ever
					// shrinks; a small image keeps factor 1.
					if (Image.Height * ScaleFactor > B.Height)
					{
						ScaleFactor = (float)B.Height / (float)Image.Height;
					}

					// Centre the scaled image inside the box on both axes.
					System.Drawing.RectangleF Rect = new System.Drawing.RectangleF(B.Left + (B.Width - Image.Width * ScaleFactor) / 2, B.Top + (B.Height - Image.Height * ScaleFactor) / 2, Image.Width * ScaleFactor, Image.Height * ScaleFactor);

					// Filled before the image is drawn, so the white shows only as a Margin-wide
					// rim around it.
					e.Graphics.FillRectangle(System.Drawing.Brushes.White, Rect.Left - Margin, Rect.Top - Margin, Rect.Width + Margin + Margin, Rect.Height + Margin + Margin);
					e.Graphics.DrawImage(Image, Rect);
				}
			}
		}

		/// <summary>
		/// Get or set the menu image to edit. This one is used for menu image renders.
		/// </summary>
		public LayoutPhoto MenuImage
		{
			get
			{
				return MyImage ;
			}

			set
			{
				MyImage = value;
				
				// The value must not be null, because the setter reads its Image at once. Edit and
				// Clear are offered only when a real image is placed; with only a preset, the
				// other buttons stay.
				Edit.Visible = MyImage.Image != null;
				Clear.Visible = MyImage.Image != null;
				MyText.Visible = MyImage.Image != null ;

				// When there is no image the title is hidden, so its old text is left as it was.
				if (MyImage.Image != null)
				{
					MyText.Text = System.IO.Path.GetFileName(MyImage.Image.Filename);
				}
			}
		}
    }
}

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo
{
	/// <summary>
	/// The loaded photos as pages of thumbnails in the browse size of PrinterSettings, with the
	/// folders of the shown Folder first when ShowFolders. Touching a photo raises OnView with its
	/// index in Images; Print and Burn raise OnPrint and OnBurn.
	/// </summary>
	public class ViewImages : RenderContainer
	{
		public event VInt OnView;
		public event SimpleEventHandler OnPrint;
		public event SimpleEventHandler OnBurn;

		private Button MyUp = new Button();
		private Button MyDown = new Button();
		private Button MyPrint = new Button();
		private Button MyBurn = new Button();
		private Progress MyProgress = new Progress();

		private string MyFolder = null;
		private int MyPage = 0;
		// the cells: a folder name (string) or a photo's index in Images (int)
		private ArrayList MyItems = new ArrayList();
		private int Selected = -1;

		public ViewImages()
		{
			Text = Language.Get("ViewTitle");
			AddRenderControl(MyProgress);

			AddRenderControl(MyUp);
			MyUp.Symbol = Symbols.ArrowUp;
			MyUp.OnClick += new SimpleEventHandler(MyUp_OnClick);

			AddRenderControl(MyDown);
			MyDown.Symbol = Symbols.ArrowDown;
			MyDown.OnClick += new SimpleEventHandler(MyDown_OnClick);

			AddRenderControl(MyPrint);
			MyPrint.Symbol = Symbols.Ok;
			MyPrint.Text = Language.Get("ViewPrint");
			MyPrint.OnClick += new SimpleEventHandler(MyPrint_OnClick);

			AddRenderControl(MyBurn);
			MyBurn.Symbol = Symbols.ArrowRight;
			MyBurn.Text = Language.Get("ViewBurn");
			MyBurn.OnClick += new SimpleEventHandler(MyBurn_OnClick);
		}

		/// <summary>
		/// The folder shown, relative to the photos folder; null at the top.
		/// </summary>
		public string Folder
		{
			get { return MyFolder; }
		}

		/// <summary>
		/// Reset goes back to the first page of the top folder (a new load); otherwise the page
		/// is kept and the photos loaded since are added.
		/// </summary>
		public void Refresh(bool Reset)
		{
			if (Reset)
			{
				MyFolder = null;
				MyPage = 0;
			}
			MyItems.Clear();
			for (int i = 0; i < Images.Count; i++)
			{
				PhotoImage PI = Images.Get(i);
				if (PrinterSettings.ShowFolders)
				{
					string Next = PI.GetNextFolder(MyFolder);
					if (Next != null)
					{
						if (!MyItems.Contains(Next))
							MyItems.Insert(CountFolders(), Next);
						continue;
					}
					if ((PI.Folder ?? "") != (MyFolder ?? ""))
						continue;
				}
				MyItems.Add(i);
			}
			if (MyFolder != null)
				MyItems.Insert(0, "..");
			if (MyPage >= Pages)
				MyPage = Pages - 1;
			MyProgress.Text = LoadMedia2.Total.ToString();
			MyProgress.Percent = LoadMedia2.Progress;
			MyProgress.Visible = LoadMedia2.Progress < 100 && LoadMedia2.Total > 0;
			MyBurn.Visible = PrinterSettings.AllowCDBurn;
			MyUp.Visible = Pages > 1;
			MyDown.Visible = Pages > 1;
			Invalidate();
		}

		private int CountFolders()
		{
			int Count = 0;
			while (Count < MyItems.Count && MyItems[Count] is string)
				Count++;
			return Count;
		}

		private int Pages
		{
			get { return Math.Max(1, (MyItems.Count + PrinterSettings.GetBrowseCount() - 1) / PrinterSettings.GetBrowseCount()); }
		}

		private void MyUp_OnClick(object Sender)
		{
			if (MyPage > 0)
				MyPage--;
			Invalidate();
		}

		private void MyDown_OnClick(object Sender)
		{
			if (MyPage < Pages - 1)
				MyPage++;
			Invalidate();
		}

		private void MyPrint_OnClick(object Sender)
		{
			if (OnPrint != null)
				OnPrint(this);
		}

		private void MyBurn_OnClick(object Sender)
		{
			if (OnBurn != null)
				OnBurn(this);
		}

		// the grid: below the title, left of the button column
		private Rectangle Grid
		{
			get
			{
				Rectangle R = InnerBounds;
				int Top = R.Top + Style.DefaultMargin * 2 + Style.DefaultBarHeight;
				return new Rectangle(R.Left + Style.DefaultMargin, Top, R.Width - Style.DefaultMargin * 3 - Style.DefaultBarHeight * 6 - Style.ShadowWidth, R.Bottom - Top - Style.DefaultMargin - Style.ShadowWidth);
			}
		}

		private Rectangle GetCell(int Cell)
		{
			Rectangle G = Grid;
			int W = G.Width / PrinterSettings.GetBrowseWidth();
			int H = G.Height / PrinterSettings.GetBrowseHeight();
			int X = Cell % PrinterSettings.GetBrowseWidth();
			int Y = Cell / PrinterSettings.GetBrowseWidth();
			return new Rectangle(G.Left + X * W, G.Top + Y * H, W - Style.DefaultMargin / 2, H - Style.DefaultMargin / 2);
		}

		protected override void OnResize(EventArgs e)
		{
			Rectangle R = InnerBounds;
			Rectangle G = Grid;
			int W = Style.DefaultBarHeight * 6;
			int H = (int)(Style.DefaultBarHeight * 1.5);
			int Left = G.Right + Style.DefaultMargin;
			MyProgress.Bounds = new Rectangle(R.Right - Style.ShadowWidth - Style.DefaultMargin * 2 - W / 2, R.Top + Style.DefaultMargin + Style.DefaultMargin / 2, W / 2, Style.DefaultBarHeight - Style.DefaultMargin);
			MyUp.Bounds = new Rectangle(Left, G.Top, (W - Style.DefaultMargin) / 2, Style.DefaultBarHeight * 2);
			MyDown.Bounds = new Rectangle(Left + (W + Style.DefaultMargin) / 2, G.Top, (W - Style.DefaultMargin) / 2, Style.DefaultBarHeight * 2);
			MyBurn.Bounds = new Rectangle(Left, G.Bottom - H * 2 - Style.DefaultMargin, W, H);
			MyPrint.Bounds = new Rectangle(Left, G.Bottom - H, W, H);
			base.OnResize(e);
		}

		private int ItemAt(int X, int Y)
		{
			for (int Cell = 0; Cell < PrinterSettings.GetBrowseCount(); Cell++)
			{
				int Index = MyPage * PrinterSettings.GetBrowseCount() + Cell;
				if (Index < MyItems.Count && GetCell(Cell).Contains(X, Y))
					return Index;
			}
			return -1;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Selected = ItemAt(e.X, e.Y);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			int Index = Selected;
			Selected = -1;
			if (Index == -1 || ItemAt(e.X, e.Y) != Index)
			{
				Invalidate();
				return;
			}
			object Item = MyItems[Index];
			if (Item is int)
			{
				if (OnView != null)
					OnView((int)Item);
			}
			else
			{
				// into a folder, or ".." up to the one above
				string Name = (string)Item;
				if (Name == "..")
				{
					int i = MyFolder.LastIndexOf('\\');
					MyFolder = i > 0 ? MyFolder.Substring(0, i) : null;
				}
				else
				{
					MyFolder = MyFolder == null ? Name : MyFolder + "\\" + Name;
				}
				MyPage = 0;
				Refresh(false);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (MyProgress.Visible)
				Art.DrawTextInMiddle(e.Graphics, Language.Get("MediaLoading"), Style.DefaultBarHeight * 0.4f, Style.TextBrush, new Rectangle(InnerBounds.Left + Style.DefaultMargin * 2, MyProgress.Bounds.Top, MyProgress.Bounds.Left - InnerBounds.Left - Style.DefaultMargin * 3, MyProgress.Bounds.Height));
			if (Pages > 1)
				Art.DrawTextInCenter(e.Graphics, (MyPage + 1) + " / " + Pages, Style.DefaultBarHeight * 0.5f, Style.TextBrush, new Rectangle(MyUp.Bounds.Left, MyUp.Bounds.Bottom, MyDown.Bounds.Right - MyUp.Bounds.Left, Style.DefaultBarHeight));
			int NameHeight = PrinterSettings.ShowFileNames ? (int)(Style.DefaultBarHeight * 0.5f) : 0;
			for (int Cell = 0; Cell < PrinterSettings.GetBrowseCount(); Cell++)
			{
				int Index = MyPage * PrinterSettings.GetBrowseCount() + Cell;
				if (Index >= MyItems.Count)
					break;
				Rectangle R = GetCell(Cell);
				Art.FillRoundRectangle(e.Graphics, Index == Selected ? Style.HighlightBrush : Style.MenuBrush, R, 0.1f);
				object Item = MyItems[Index];
				if (Item is string)
				{
					Art.DrawImageInMiddle(e.Graphics, Icons.Get(Tico.Folder), new Rectangle(R.Left, R.Top, R.Width, R.Height - Style.DefaultBarHeight / 2), Style.DefaultMargin);
					Art.DrawTextInCenter(e.Graphics, (string)Item, Style.DefaultBarHeight * 0.35f, Style.TextBrush, new Rectangle(R.Left, R.Bottom - Style.DefaultBarHeight / 2, R.Width, Style.DefaultBarHeight / 2));
					continue;
				}
				PhotoImage PI = Images.Get((int)Item);
				Art.DrawImageInMiddle(e.Graphics, PI.EditThumb ?? PI.Thumb, new Rectangle(R.Left, R.Top, R.Width, R.Height - NameHeight), Style.DefaultMargin / 2);
				if (NameHeight > 0)
					Art.DrawTextInCenter(e.Graphics, PI.GetFileOnly(), NameHeight * 0.7f, Style.TextBrush, new Rectangle(R.Left, R.Bottom - NameHeight, R.Width, NameHeight));
			}
		}
	}
}

/*
 * Lays out the loaded photos in a paged grid of cells, with folder cells mixed in. PagedCells
 * draws and pages the grid through the Count, Columns and Rows overrides. Refresh rebuilds MyItems
 * from Images. With ShowFolders, each subfolder becomes one string cell, placed in front of the
 * photo-index cells, and only photos directly in MyFolder are listed. Touching a cell goes to
 * OnCell, which either raises OnView with the photo's index or changes MyFolder and calls
 * Refresh(false). PaintCell draws a folder icon with its name, or a thumbnail.
 */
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
	public class ViewImages : PagedCells
	{
		public event VInt OnView;
		public event SimpleEventHandler OnPrint;
		public event SimpleEventHandler OnBurn;

		private Button MyPrint = new Button();
		private Button MyBurn = new Button();
		private Progress MyProgress = new Progress();

		private string MyFolder = null;
		// the cells: a folder name (string) or a photo's index in Images (int)
		private ArrayList MyItems = new ArrayList();

		public ViewImages() : base("ViewTitle", 6, Style.DefaultMargin / 2)
		{
			AddRenderControl(MyProgress);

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
			// A reset goes to the top folder and the first page before the list is rebuilt, so the
			// clamp further down sees the new count.
			if (Reset)
			{
				MyFolder = null;
				MyPage = 0;
			}
			// The list is rebuilt from all of Images on every call, so each int cell is an index
			// into Images as it stands now.
			MyItems.Clear();
			for (int i = 0; i < Images.Count; i++)
			{
				PhotoImage PI = Images.Get(i);
				if (PrinterSettings.ShowFolders)
				{
					// A non-null result means the photo sits below MyFolder, and that result
					// becomes its folder cell in place of the photo's own cell.
					string Next = PI.GetNextFolder(MyFolder);
					if (Next != null)
					{
						// Contains keeps one cell per folder. Inserting at CountFolders keeps
						// folders ahead of the photo indices, in the order first seen. For
						// example, photos in A, B and A again give [A, B].
						if (!MyItems.Contains(Next))
							MyItems.Insert(CountFolders(), Next);
						continue;
					}
					// A null folder and an empty folder compare as equal, so top-level photos show
					// when MyFolder is null.
					if ((PI.Folder ?? "") != (MyFolder ?? ""))
						continue;
				}
				MyItems.Add(i);
			}
			// ".." is added after the loop so that it is always the first cell inside a folder.
			if (MyFolder != null)
				MyItems.Insert(0, "..");
			// Pulls the page back when the rebuilt list has fewer pages than before, for example
			// after going up a folder.
			if (MyPage >= Pages)
				MyPage = Pages - 1;
			MyProgress.Text = LoadMedia2.Total.ToString();
			MyProgress.Percent = LoadMedia2.Progress;
			// The bar shows only while a load with files is still under 100 percent.
			MyProgress.Visible = LoadMedia2.Progress < 100 && LoadMedia2.Total > 0;
			MyBurn.Visible = PrinterSettings.AllowCDBurn;
			MyUp.Visible = Pages > 1;
			MyDown.Visible = Pages > 1;
			Invalidate();
		}

		/// <summary>
		/// Counts the string cells at the start of MyItems. This works only while every folder cell
		/// comes before every int cell.
		/// </summary>
		private int CountFolders()
		{
			int Count = 0;
			while (Count < MyItems.Count && MyItems[Count] is string)
				Count++;
			return Count;
		}

		protected override int Count { get { return MyItems.Count; } }
		protected override int Columns { get { return PrinterSettings.GetBrowseWidth(); } }
		protected override int Rows { get { return PrinterSettings.GetBrowseHeight(); } }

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

		/// <summary>
		/// The side column is six bar heights wide, to the right of Grid. For example, with a bar
		/// height of 40 and a margin of 10: W is 240 and H is 60. Up is 115 wide at Left, and Down
		/// starts at Left + 125. Print sits at the bottom of the grid with Burn H plus a margin
		/// above it.
		/// </summary>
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
			// The base class is called after the child bounds are set.
			base.OnResize(e);
		}

		protected override void OnCell(int Index)
		{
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
					// Removes the last path level: "A\B" becomes "A", while "A" has no backslash
					// and goes back to the top (null).
					int i = MyFolder.LastIndexOf('\\');
					MyFolder = i > 0 ? MyFolder.Substring(0, i) : null;
				}
				else
				{
					// Nested folder paths are joined with backslashes, the same form the ".." case
					// takes apart.
					MyFolder = MyFolder == null ? Name : MyFolder + "\\" + Name;
				}
				MyPage = 0;
				// Refresh(false) keeps the MyFolder just set instead of resetting to the top.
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
		}

		protected override void PaintCell(Graphics G, int Index, Rectangle R)
		{
			object Item = MyItems[Index];
			if (Item is string)
			{
				Art.DrawImageInMiddle(G, Icons.Get(Tico.Folder), new Rectangle(R.Left, R.Top, R.Width, R.Height - Style.DefaultBarHeight / 2), Style.DefaultMargin);
				Art.DrawTextInCenter(G, (string)Item, Style.DefaultBarHeight * 0.35f, Style.TextBrush, new Rectangle(R.Left, R.Bottom - Style.DefaultBarHeight / 2, R.Width, Style.DefaultBarHeight / 2));
				return;
			}
			// The name strip is half a bar high and is taken off the thumbnail's area, so there is
			// no strip when ShowFileNames is off.
			int NameHeight = PrinterSettings.ShowFileNames ? (int)(Style.DefaultBarHeight * 0.5f) : 0;
			PhotoImage PI = Images.Get((int)Item);
			// The edited thumbnail is preferred when there is one.
			Art.DrawImageInMiddle(G, PI.EditThumb ?? PI.Thumb, new Rectangle(R.Left, R.Top, R.Width, R.Height - NameHeight), Style.DefaultMargin / 2);
			if (NameHeight > 0)
				Art.DrawTextInCenter(G, PI.GetFileOnly(), NameHeight * 0.7f, Style.TextBrush, new Rectangle(R.Left, R.Bottom - NameHeight, R.Width, NameHeight));
		}
	}
}

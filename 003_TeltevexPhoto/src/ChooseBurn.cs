using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo
{
	/// <summary>
	/// The loaded photos, videos and documents as pages of tiles; touching one puts it on the CD or
	/// takes it off (PhotoImage.Burn). The count and size of the CD come from Images. Ok raises
	/// OnComplete once something is chosen.
	/// </summary>
	public class ChooseBurn : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		private Button MyUp = new Button();
		private Button MyDown = new Button();
		private Button MyOk = new Button();
		private HelpText MyHelp = new HelpText();

		private List<PhotoImage> MyItems = new List<PhotoImage>();
		private int MyTop = 0;

		private Rectangle MyGrid;
		private int MyTile = 1;
		private int MyColumns = 1;
		private int MyRows = 1;

		public ChooseBurn()
		{
			Text = Language.Get("BurnChoose");
			AddRenderControl(MyHelp);

			MyUp.Symbol = Symbols.ArrowUp;
			MyUp.OnClick += new SimpleEventHandler(MyUp_OnClick);
			AddRenderControl(MyUp);
			MyDown.Symbol = Symbols.ArrowDown;
			MyDown.OnClick += new SimpleEventHandler(MyDown_OnClick);
			AddRenderControl(MyDown);

			MyOk.Symbol = Symbols.Ok;
			MyOk.Offset = 4;
			MyOk.OnClick += new SimpleEventHandler(MyOk_OnClick);
			AddRenderControl(MyOk);
		}

		/// <summary>
		/// Reset starts at the first page; without it the lists are only read again, as while the
		/// media loads.
		/// </summary>
		public void Refresh(bool Reset)
		{
			if (Reset)
			{
				MyTop = 0;
			}
			MyItems.Clear();
			for (int i = 0; i < Images.Count; i++)
				MyItems.Add(Images.Get(i));
			for (int i = 0; i < Images.CountVideos; i++)
				MyItems.Add(Images.GetVideo(i));
			for (int i = 0; i < Images.CountDocuments; i++)
				MyItems.Add(Images.GetDocument(i));
			UpdateHelp();
		}

		private void UpdateHelp()
		{
			MyHelp.Text = Language.Get("BurnChooseHelp", Images.CountBurn + " (" + Images.GetBurnSize() + " MB)");
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int B = Style.DefaultBarHeight;
			int W = Width - Style.ShadowWidth;
			int Top = M * 2 + B;
			int Bottom = Height - Style.ShadowWidth - M * 2 - B * 2;

			// the tiles, their page buttons on the right
			MyGrid = new Rectangle(M, Top, W - M * 3 - B * 2, Bottom - Top);
			MyUp.Bounds = new Rectangle(MyGrid.Right + M, Top, B * 2, B * 2);
			MyDown.Bounds = new Rectangle(MyGrid.Right + M, MyGrid.Bottom - B * 2, B * 2, B * 2);

			MyTile = Math.Max(1, MyGrid.Height / 3);
			MyColumns = Math.Max(1, MyGrid.Width / MyTile);
			MyRows = Math.Max(1, MyGrid.Height / MyTile);

			MyOk.Bounds = new Rectangle(W - M - B * 2, Height - Style.ShadowWidth - M - B * 2, B * 2, B * 2);
			MyHelp.Bounds = new Rectangle(M, MyOk.Bounds.Top, MyOk.Bounds.Left - M * 2, B * 2);
			base.OnResize(e);
		}

		private Rectangle GetTile(int i)
		{
			return new Rectangle(MyGrid.Left + (i % MyColumns) * MyTile, MyGrid.Top + (i / MyColumns) * MyTile, MyTile - Style.DefaultMargin, MyTile - Style.DefaultMargin);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int i = 0; i < MyColumns * MyRows && MyTop + i < MyItems.Count; i++)
			{
				PhotoImage PI = MyItems[MyTop + i];
				Rectangle R = GetTile(i);
				Art.FillRoundRectangle(e.Graphics, PI.Burn ? Style.HighlightBrush : Style.MenuBrush, R, 0.1f);
				Art.DrawImageInMiddle(e.Graphics, PI.EditThumb != null ? PI.EditThumb : PI.Thumb, R, Style.DefaultMargin);
				if (PI.Burn)
					Art.DrawSymbol(e.Graphics, Symbols.Check, new Rectangle(R.Right - Style.DefaultBarHeight, R.Top, Style.DefaultBarHeight, Style.DefaultBarHeight), Style.TextBrush);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			for (int i = 0; i < MyColumns * MyRows && MyTop + i < MyItems.Count; i++)
			{
				if (GetTile(i).Contains(e.X, e.Y))
				{
					MyItems[MyTop + i].Burn = !MyItems[MyTop + i].Burn;
					UpdateHelp();
					return;
				}
			}
		}

		private void MyUp_OnClick(object Sender)
		{
			MyTop = Math.Max(0, MyTop - MyColumns * MyRows);
			Invalidate();
		}

		private void MyDown_OnClick(object Sender)
		{
			if (MyTop + MyColumns * MyRows < MyItems.Count)
				MyTop += MyColumns * MyRows;
			Invalidate();
		}

		private void MyOk_OnClick(object Sender)
		{
			if (Images.CountBurn > 0 && OnComplete != null)
				OnComplete(this);
		}
	}
}

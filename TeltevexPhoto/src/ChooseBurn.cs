using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;

namespace Teltevex.Photo
{
	/// <summary>
	/// The loaded photos, videos and documents as pages of tiles; touching one puts it on the CD or
	/// takes it off (PhotoImage.Burn). The count and size of the CD come from Images. Ok raises
	/// OnComplete once something is chosen.
	/// </summary>
	public class ChooseBurn : PhotoTiles
	{
		public ChooseBurn() : base("BurnChoose", 1f)
		{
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
			MyPhotos.Clear();
			for (int i = 0; i < Images.Count; i++)
				MyPhotos.Add(Images.Get(i));
			for (int i = 0; i < Images.CountVideos; i++)
				MyPhotos.Add(Images.GetVideo(i));
			for (int i = 0; i < Images.CountDocuments; i++)
				MyPhotos.Add(Images.GetDocument(i));
			UpdateHelp();
		}

		private void UpdateHelp()
		{
			MyHelp.Text = Language.Get("BurnChooseHelp", Images.CountBurn + " (" + Images.GetBurnSize() + " MB)");
			Invalidate();
		}

		protected override bool CanComplete
		{
			get { return Images.CountBurn > 0; }
		}

		protected override void PaintTile(Graphics G, PhotoImage PI, Rectangle R)
		{
			Art.FillRoundRectangle(G, PI.Burn ? Style.HighlightBrush : Style.MenuBrush, R, 0.1f);
			Art.DrawImageInMiddle(G, PI.EditThumb != null ? PI.EditThumb : PI.Thumb, R, Style.DefaultMargin);
			if (PI.Burn)
				Art.DrawSymbol(G, Symbols.Check, new Rectangle(R.Right - Style.DefaultBarHeight, R.Top, Style.DefaultBarHeight, Style.DefaultBarHeight), Style.TextBrush);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			PhotoImage PI = TileAt(e.X, e.Y);
			if (PI != null)
			{
				PI.Burn = !PI.Burn;
				UpdateHelp();
			}
		}
	}
}

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Controls;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Xunit;
using Button = Teltevex.Client.TouchGUI.Button;
using static Reach;

// The library's touch screens and settings form (issue 5), each driven through its own mouse
// handlers and events as a host program would.
[Collection("ContentFolder")]
public class TouchScreenTests : IDisposable
{
	string Dir = Path.Combine(Path.GetTempPath(), "touch" + Guid.NewGuid().ToString("N")) + "/";

	public TouchScreenTests()
	{
		Directory.CreateDirectory(Dir);
		AppSettings.ContentFolder = Dir;
	}

	// controls made by a test, disposed after it (they listen to static events such as Style.OnStyleChanged)
	System.Collections.Generic.List<Control> Made = new System.Collections.Generic.List<Control>();

	T Make<T>(T C) where T : Control { Made.Add(C); return C; }

	public void Dispose()
	{
		foreach (Control C in Made) C.Dispose();
		try { Directory.Delete(Dir, true); } catch { }
	}

	static void Press(Button B)
	{
		B.OnMouseDown(1, 1);
		B.OnMouseUp(1, 1);
	}

	// an album (21 x 29.7, 2 pages) and Count blank themes, each a page with a photo slot and a text
	Album Albums(int Count)
	{
		string A = Dir + "Albums/";
		Directory.CreateDirectory(A + "Themes/Set");
		File.WriteAllText(A + "Albums.xml", "<albums><album name=\"A4\" width=\"21\" height=\"29.7\" pages=\"2\" /></albums>");
		File.WriteAllText(A + "Events.xml", "<events />");
		File.WriteAllText(A + "Covers.xml", "<covers />");
		for (int i = 0; i < Count; i++)
			File.WriteAllText(A + "Themes/Set/T" + i + ".xml", "<theme name=\"T" + i + "\"><layout width=\"21\" height=\"29.7\" pages=\"2\"><page>"
				+ "<photo left=\"10\" top=\"10\" width=\"80\" height=\"60\" /><text left=\"10\" top=\"80\" width=\"80\" height=\"10\">Hi</text></page></layout></theme>");
		AlbumSettings.Load(A);
		return AlbumSettings.GetAlbum(0);
	}

	string Photo(int i)
	{
		return Reach.Photo(Dir + "p" + i + ".jpg", 100, 80, Color.FromArgb(i * 20, 100, 200));
	}

	[Fact]
	public void SettingsFormCreatesASizeFromTheSizesMenu()
	{
		int Before = PrinterSettings.SizeCount;
		PrinterSettingsForm F = Make(new PrinterSettingsForm());
		F.Show();
		Control List = F.Controls.OfType<TabControl>().Single().TabPages.OfType<RCTabPage>().Single().Controls[0];
		List.ContextMenu.MenuItems.Cast<MenuItem>().Single(M => M.Text == "Create New").PerformClick();
		TabPage Create = F.Controls.OfType<TabControl>().Single().SelectedTab;
		Assert.Equal("Create Size", Create.Text);
		Create.Controls[0].Controls["Name"].Text = "Mug";
		F.Controls.OfType<InputApply>().Single().Controls.OfType<System.Windows.Forms.Button>().Single(B => B.Text == "Apply").PerformClick();
		Assert.Equal(Before + 1, PrinterSettings.SizeCount);
		Assert.Equal("Mug", PrinterSettings.GetSize(Before).Name);
		Assert.Equal(IPrintSizeType.SaveToFolderAndCollectLater, PrinterSettings.GetSize(Before).Type);
		// editing it keeps its variable length
		PrinterSettings.GetSize(Before).AllowVariableLength = true;
		Call(List, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 30, 20 + 32 * Before + 5, 0));
		List.ContextMenu.MenuItems.Cast<MenuItem>().Single(M => M.Text == "Edit").PerformClick();
		Assert.Equal("Edit Size", F.Controls.OfType<TabControl>().Single().SelectedTab.Text);
		F.Controls.OfType<InputApply>().Single().Controls.OfType<System.Windows.Forms.Button>().Single(B => B.Text == "Apply").PerformClick();
		Assert.True(PrinterSettings.GetSize(Before).AllowVariableLength);
		PrinterSettings.RemoveSize(Before);
	}

	[Fact]
	public void InsertMediaReLaysOutWhenBluetoothIsAllowed()
	{
		bool Was = PrinterSettings.AllowBluetooth;
		PrinterSettings.AllowBluetooth = false;
		InsertMedia M = Make(new InsertMedia());
		M.Size = new Size(1000, 700);
		int H = M.InnerBounds.Height;
		PrinterSettings.AllowBluetooth = true;
		Assert.Equal(H + Style.DefaultBarHeight * 3, M.InnerBounds.Height);
		using (Bitmap B = new Bitmap(1000, 700)) M.DrawToBitmap(B, new Rectangle(0, 0, 1000, 700));
		PrinterSettings.AllowBluetooth = Was;
	}

	[Fact]
	public void PromptButtonsRaiseYesAndNo()
	{
		int B = Style.DefaultBarHeight, Y = 300 - Style.DefaultMargin - B;
		string Said = "";
		ConfirmExitControl C = Make(new ConfirmExitControl());
		C.OnYes += S => Said += "yes ";
		C.OnNo += S => Said += "no ";
		Touch(C, 200 - B * 2, Y);
		Touch(C, 200 + B * 2, Y);
		BadCodeControl D = Make(new BadCodeControl());
		D.OnNo += S => Said += "bad-no ";
		Touch(D, 200 + B * 2, Y);
		AlbumSaveChoice A = Make(new AlbumSaveChoice());
		A.Size = new Size(1000, 700);
		A.OnYes += S => Said += "pdf";
		Touch(A, 500 - B * 2, A.InnerBounds.Bottom - Style.DefaultMargin - B);
		Assert.Equal("yes no bad-no pdf", Said);
	}

	[Fact]
	public void TilesRaiseTheirChoiceAndMore()
	{
		Album Al = Albums(4);
		LoadMedia2.Progress = 100;
		AlbumPhotoChoice P = Make(new AlbumPhotoChoice());
		P.Size = new Size(1000, 700);
		int Chosen = -1;
		P.OnSelected += I => Chosen = I;
		Touch(P, 662, 350);
		Assert.Equal(1, Chosen);
		// a press just left of the tiles chooses nothing
		Touch(P, 100, 350);
		Assert.Equal(1, Chosen);

		ThemeOptions T = Make(new ThemeOptions());
		T.Size = new Size(1000, 700);
		T.Refresh(Al);
		string Said = "";
		T.OnSelected += (L, Full) => Said += L.ThemeName + Full + " ";
		T.OnMoreBlank += S => Said += "more";
		Touch(T, 222, 275);
		Touch(T, 952, 360);
		Assert.Equal(AlbumSettings.GetTheme(0).Name + "False more", Said);

		ThemeSubOptions U = Make(new ThemeSubOptions());
		U.Size = new Size(1000, 700);
		U.Refresh(Al, false);
		// the panel is laid out for the 2 x 2 themes: two quarter-width cells and their margins
		Assert.Equal(500, U.InnerBounds.Width);
		Layout Picked = null;
		U.OnSelected += (L, Full) => Picked = L;
		Touch(U, 384, 263);
		Assert.Same(AlbumSettings.GetTheme(0).GetLayout(Al), Picked);
	}

	[Fact]
	public void ImageStripScrollsWhileHeldAndSelectsTheTouchedPhoto()
	{
		Images.Clear();
		for (int i = 0; i < 12; i++) Images.Add(Photo(i), null);
		LoadMedia2.Total = 12;
		RenderContainer R = Make(new RenderContainer());
		R.Size = new Size(1000, 120);
		ImageStrip S = new ImageStrip();
		R.AddRenderControl(S);
		S.Bounds = new Rectangle(0, 0, 1000, 120);
		S.Refresh();
		PhotoImage Got = null;
		S.OnSelected += I => Got = I;
		Touch(R, 191, 60);
		Assert.Same(Images.Get(1), Got);
		// hold the right-hand arrow for a second: it repeats up to the last page (12 - 9)
		MouseEventArgs Arrow = new MouseEventArgs(MouseButtons.Left, 1, 974, 60, 0);
		Call(R, "OnMouseDown", Arrow);
		for (DateTime End = DateTime.Now.AddSeconds(1.2); DateTime.Now < End; ) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
		Call(R, "OnMouseUp", Arrow);
		Touch(R, 96, 60);
		Assert.Same(Images.Get(3), Got);
		// in clip art mode the scroll thumb is the visible share of the clip art, 9.5 of 24
		for (int i = 0; i < 24; i++) Images.AddClipArt(Dir + "p" + i % 12 + ".jpg");
		LoadMedia2.ClipArtTotal = 24;
		S.ClipArt = true;
		int BS = (int)(Style.DefaultBarHeight * 1.3), SH = (int)(9.5f / 24 * (1000 - Style.DefaultMargin / 2 - BS * 4)), White = 0;
		using (Bitmap B = new Bitmap(1000, 120))
		{
			using (Graphics G = Graphics.FromImage(B)) S.Render(G);
			for (int x = 0; x < 1000; x++)
				if (B.GetPixel(x, 120 - Style.DefaultMargin / 2) == Color.FromArgb(255, 255, 255)) White++;
		}
		Assert.InRange(White, SH - Style.DefaultMargin, SH);
		Images.Clear();
	}

	[Fact]
	public void LayoutEditorFillsASlotAndMovesItThroughItsMenus()
	{
		Album Al = Albums(1);
		FullForm F = Make(new FullForm("Album", null, false));
		F.ClientSize = new Size(600, 800);
		RenderContainer R = Make(new RenderContainer());
		R.Bounds = new Rectangle(0, 0, 600, 800);
		F.Controls.Add(R);
		LayoutEditor E = new LayoutEditor(true, false);
		R.AddRenderControl(E);
		E.Bounds = R.Bounds;
		E.Layout = AlbumSettings.GetTheme(0).GetLayout(Al);
		E.Page = 1;
		PhotoImage Img = new PhotoImage(Photo(1), null, 100, 80, DateTime.Now, PhotoImageTypes.Photo);
		E.CurrentImage = Img;
		LayoutPhoto Slot = E.CurrentPage.GetPhoto(0);
		F.Show();
		Application.DoEvents();
		int Paints = 0;
		R.Paint += (s, e) => Paints++;
		// the slot (10,10 80x60 of a 565x800 page at x 17) is centred at 299, 320; the new photo shows at once
		Touch(R, 299, 320);
		Application.DoEvents();
		Assert.Same(Img, Slot.Image);
		Assert.Equal(1, Paints);
		// a photo chosen next replaces it through the photo's menu, and shows before the menu closes
		E.CurrentImage = new PhotoImage(Photo(2), null, 100, 80, DateTime.Now, PhotoImageTypes.Photo);
		Touch(R, 299, 320);
		Paints = 0;
		int Shown = -1;
		E.OnLayoutPhotoReplace += P => Shown = Paints;
		Press(Get<Button>(F.Controls.OfType<LayoutPhotoEditControl>().Single(), "Replace"));
		Assert.Same(E.CurrentImage, Slot.Image);
		Assert.Equal(1, Shown);
		LayoutPhoto Edited = null;
		E.OnLayoutPhotoEdit += P => Edited = P;
		Touch(R, 299, 320);
		Press(Get<Button>(F.Controls.OfType<LayoutPhotoEditControl>().Single(), "Edit"));
		Assert.Same(Slot, Edited);
		Touch(R, 299, 320);
		Press(Get<Button>(F.Controls.OfType<LayoutPhotoEditControl>().Single(), "Move"));
		Assert.Empty(F.Controls.OfType<LayoutPhotoEditControl>());
		// the move pad is centred on the photo; its right arrow is a third of the pad to the right
		Touch(R, 299 + (int)(Style.DefaultBarHeight * 6.5f) / 3, 320);
		Assert.Equal(12, Slot.Left);
		Touch(R, 5, 5);
		// of two texts on one spot, the one drawn last (on top) gets the menu
		LayoutText Over = new LayoutText();
		Over.Left = 10; Over.Top = 80; Over.Width = 80; Over.Height = 10; Over.Text = "Top";
		E.CurrentPage.AddText(Over);
		Touch(R, 299, 680);
		Assert.Same(Over, Get<LayoutText>(Get<Control>(E, "MyTextEditMenu"), "MyText"));
		int Texts = E.CurrentPage.TextCount;
		E.AddText();
		E.AddPhoto();
		Assert.Equal(Texts + 1, E.CurrentPage.TextCount);
		Assert.Equal(2, E.CurrentPage.PhotoCount);
		// a page turn closes the move pad; with nothing open, a host's Next shows the next page at once
		E.Page = 1;
		Application.DoEvents();
		Paints = 0;
		E.Page = 2;
		Application.DoEvents();
		Assert.Equal(1, Paints);
		using (Bitmap B = new Bitmap(600, 800)) R.DrawToBitmap(B, new Rectangle(0, 0, 600, 800));
		// a vertical fold doubles a spread downwards: a new photo is centred on the spread, a new text on the lower page
		E.Layout = new Layout(AlbumSettings.GetTheme(0), 4, 21, 29.7, AlbumFolds.Vertical);
		E.Page = 2;
		E.AddPhoto();
		LayoutPhoto Added = E.CurrentPage.GetPhoto(E.CurrentPage.PhotoCount - 1);
		Assert.Equal(new double[] { 25, 75 }, new double[] { Added.Left, Added.Top });
		E.TwoPages = false;
		E.Page = 3;
		E.AddText();
		LayoutText Caption = E.CurrentPage.GetText(E.CurrentPage.TextCount - 1);
		Assert.Equal(new double[] { 10, 140 }, new double[] { Caption.Left, Caption.Top });
	}
}

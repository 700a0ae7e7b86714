/*
 * Checks the photo library's static settings and worker classes directly, without the kiosk form.
 * It covers printer sizes and order totals, frames, image effects, media loading, album themes and
 * layouts, the FTP uploader and saved albums. Each test gets a fresh temporary content folder set
 * as AppSettings.ContentFolder, and the settings classes read and write their XML files there, so
 * most tests save, load again and compare. Loading and uploading finish in the background, so
 * their results are awaited with Reach.Wait. The FTP test runs a local pyftpdlib server as a child
 * process.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.User;
using Teltevex.Photo.Library;
using Teltevex.Photo.Library.PhotoArt;
using Xunit;
using static Reach;

// The photo library's data and media jobs (issue 4), called as PhotoForm and the settings form call them.
[Collection("ContentFolder")]
public class LibraryDataTests : IDisposable
{
	/// <summary>
	/// A new folder for each test instance; the trailing slash lets file names be joined by plain
	/// concatenation.
	/// </summary>
	string Dir = Path.Combine(Path.GetTempPath(), "lib" + Guid.NewGuid().ToString("N")) + "/";

	public LibraryDataTests()
	{
		Directory.CreateDirectory(Dir);
		// ContentFolder is set before anything loads, so each test's settings files stay apart.
		AppSettings.ContentFolder = Dir;
	}

	/// <summary>
	/// Delete failures are swallowed, so a file still held open does not fail the test.
	/// </summary>
	public void Dispose() { try { Directory.Delete(Dir, true); } catch { } }

	/// <summary>
	/// Returns the first size with this name and time, or null; a null Time matches sizes whose
	/// Time is null.
	/// </summary>
	static PrintSize Find(string Name, string Time)
	{
		for (int i = 0; i < PrinterSettings.SizeCount; i++)
			if (PrinterSettings.GetSize(i).GetName() == Name && PrinterSettings.GetSize(i).Time == Time)
				return PrinterSettings.GetSize(i);
		return null;
	}

	[Fact]
	public void PrinterSettingsRoundTripAndOrderTotals()
	{
		PrinterSettings.Load();
		// The folder has no PrinterSettings.xml, and Load gives 12 sizes; the same 12 must come
		// back after Save and Load.
		Assert.Equal(12, PrinterSettings.SizeCount);
		Find("4 x 6", "1 Hour").TenPrice = 0.12;
		PrinterSettings.SaveJobPrice = 1;
		PrinterSettings.CurrencySymbol = "£";
		PrinterSettings.PromotionPercent = 0;
		PrinterSettings.Save();
		PrinterSettings.Load();
		Assert.Equal("£", PrinterSettings.CurrencySymbol);
		Assert.Equal(0, PrinterSettings.PromotionPercent);
		Assert.Equal(1, PrinterSettings.SaveJobPrice);
		Assert.Equal(12, PrinterSettings.SizeCount);
		PrintSize S = Find("4 x 6", "1 Hour");
		Assert.Equal(new[] { "matt", "gloss" }, S.Options);
		// Ten copies at TenPrice 0.12 plus SaveJobPrice 1 give 1 + 10 × 0.12 = 2.2, compared to
		// six decimal places.
		S.SetCopies(new PhotoImage(Dir + "a.jpg", null, 1, 1, DateTime.Now, PhotoImageTypes.Photo), 10);
		Assert.Equal(10, PrinterSettings.GetTotalCopies());
		Assert.Equal(1 + 10 * 0.12, PrinterSettings.GetTotalPrice(10), 6);
		Assert.True(PrinterSettings.HasSelectedType(IPrintSizeType.SaveToFolderAndCollectLater));
		Assert.False(PrinterSettings.HasSelectedType(IPrintSizeType.SendDirectlyToPrinter));
		// Only one size has copies, so there is one option entry, and it is that size.
		Assert.Equal(1, PrinterSettings.GetTotalOptions());
		Assert.Same(S, PrinterSettings.GetOption(0));
		// With every copy cleared, the total for 0 copies is 0, with no job price added.
		PrinterSettings.IClearCopies();
		Assert.Equal(0, PrinterSettings.GetTotalPrice(0));
		// an orders folder of one's own ends in one "Photo Orders", also when the value read is set again
		PrinterSettings.Folder = Dir + "Orders/";
		// The appended part ends in a backslash, not the forward slash that was passed in.
		Assert.Equal(Dir + "Orders/Photo Orders\\", PrinterSettings.Folder);
		PrinterSettings.Folder = PrinterSettings.Folder;
		Assert.Equal(Dir + "Orders/Photo Orders\\", PrinterSettings.Folder);
	}

	[Fact]
	public void DirectPrinterEntriesPrintDirectAndAddTheirFee()
	{
		// A directprinter entry has no time, so Find with a null Time picks it; its type reads as
		// SendDirectlyToPrinter.
		File.WriteAllText(Dir + "PrinterSettings.xml", "<printer directjobprice=\"0.5\"><sizes><size name=\"Mug\" price=\"4\" /></sizes>"
			+ "<directprinter name=\"Wallet\" price=\"1\" tenprice=\"0.5\" type=\"Off\" /></printer>");
		PrinterSettings.Load();
		PrintSize Wallet = Find("Wallet", null);
		Assert.Equal(IPrintSizeType.SendDirectlyToPrinter, Wallet.Type);
		Wallet.SetCopies(new PhotoImage(Dir + "a.jpg", null, 1, 1, DateTime.Now, PhotoImageTypes.Photo), 12);
		// Each of the 12 copies is charged at tenprice 0.5, not price 1, plus directjobprice 0.5:
		// 0.5 + 6 = 6.5.
		Assert.Equal(0.5 + 12 * 0.5, PrinterSettings.GetTotalPrice(12), 6);
	}

	[Fact]
	public void FramesRoundTripMoveFirstAndRender()
	{
		// The frame picture is lime, so border pixels filled from it show high green.
		Pic(8, 8, Color.Lime).Save(Dir + "wood.png");
		// Eight bezels, one per frame; only frame 0 gets a shadow, and frames 0 to 2 get the
		// picture with ImagePositions 0, 1 and 2 in turn.
		Bezels[] B = { Bezels.InSlope, Bezels.NarrowOutRound, Bezels.InOutSlope, Bezels.None, Bezels.OutRound, Bezels.InRound, Bezels.OutSlope, Bezels.NarrowInSlope };
		File.WriteAllText(Dir + "Frames.xml", "<frames>" + string.Concat(B.Select((Bezel, i) => "<frame width=\"10\" color=\"#FF0000\" bezel=\"" + Bezel + "\""
			+ (i == 0 ? " shadow=\"true\"" : "") + (i < 3 ? " image=\"" + Dir + "wood.png\" imageposition=\"" + (ImagePositions)(i % 3) + "\"" : "") + " />")) + "</frames>");
		// Load, Save and Load again checks that the written file reads back as eight frames.
		FrameSettings.Load(Dir);
		FrameSettings.Save();
		FrameSettings.Load(Dir);
		Assert.Equal(8, FrameSettings.FrameCount);
		Frame Last = FrameSettings.GetFrame(7);
		// MoveFirst is expected to write the new order, since it is checked after a fresh Load:
		// NarrowInSlope, once last, is first.
		FrameSettings.MoveFirst(Last);
		FrameSettings.Load(Dir);
		Assert.Equal(Bezels.NarrowInSlope, FrameSettings.GetFrame(0).Bezel);
		// After the move, frames 0 to 3 are NarrowInSlope, InSlope, NarrowOutRound and InOutSlope,
		// so the first is plain red and the other three carry the picture.
		for (int i = 0; i < 4; i++)
		{
			Frame F = FrameSettings.GetFrame(i);
			Bitmap P = Pic(200, 200, Color.White);
			using (Graphics G = Graphics.FromImage(P))
				FrameSettings.RenderFrame(G, new Rectangle(0, 0, 200, 200), new Rectangle(20, 20, 160, 160), F);
			Assert.Equal(Color.White.ToArgb(), P.GetPixel(100, 100).ToArgb());
			Assert.NotEqual(Color.White.ToArgb(), P.GetPixel(2, 100).ToArgb());
			// A picture frame shows the lime's green at x 10, a plain one its red; the bezel and
			// the pixel go into the failure message.
			Assert.True(F.ImageUrl == null ? P.GetPixel(10, 100).R > 100 : P.GetPixel(10, 100).G > 100, F.Bezel + " " + P.GetPixel(10, 100));
		}
	}

	[Fact]
	public void EffectsChangePixelsAsTheySay()
	{
		// A dark red 400 x 300 base, so each effect's change shows against known channel values.
		Bitmap Img = Pic(400, 300, Color.FromArgb(200, 40, 40));
		Color C = Effects.GreyScale(Img).GetPixel(5, 5);
		Assert.True(C.R == C.G && C.G == C.B);
		C = Effects.Sepia(Img).GetPixel(5, 5);
		Assert.True(C.R > C.G && C.G > C.B);
		// Brightening by 40 lifts green above its 40; a contrast of -25 pulls it below.
		Assert.True(Effects.Bright(Img, 40).GetPixel(5, 5).G > 40);
		Assert.True(Effects.Contrast(Img, -25).GetPixel(5, 5).G < 40);
		// A Square template with ratio 1 cuts 400 x 300 to 300 x 300.
		Assert.Equal(new Size(300, 300), Effects.CutToTemplate(Img, new Template("Square", 1)).Size);
		// Shrinking to 200 keeps the 4:3 shape, giving 200 x 150.
		Assert.Equal(new Size(200, 150), Effects.Shrink(Img, 200).Size);
		// Red-eye at the centre point (200, 150) lowers red there but leaves the pixel at (5, 5)
		// as it was.
		Assert.True(Effects.RedEye(Img, 200, 150, true, false, false).GetPixel(200, 150).R < 150);
		Assert.Equal(Img.GetPixel(5, 5), Effects.RedEye(Img, 200, 150, true, false, false).GetPixel(5, 5));
		// Blue text on white near (200, 150) must give some pixel on row 150 whose blue is more
		// than 50 above its red.
		Bitmap T = Effects.AddText(Pic(400, 300, Color.White), "Hello", new Point(200, 150), 0, FontSizes.Large, FontColours.Blue);
		Assert.Contains(true, Enumerable.Range(100, 200).Select(x => T.GetPixel(x, 150).B > T.GetPixel(x, 150).R + 50));
		System.Xml.XmlDocument Blue = new System.Xml.XmlDocument();
		Blue.LoadXml("<frame width=\"5\" color=\"#0000FF\" />");
		Bitmap F = Effects.AddFrame(Img, new Frame(Blue.DocumentElement));
		// A width 5 frame grows 400 x 300 to 440 x 340, 20 more on each side, so pixel (2, 150)
		// lies in the blue border.
		Assert.Equal(new Size(440, 340), F.Size);
		Assert.Equal(Color.Blue.ToArgb(), F.GetPixel(2, 150).ToArgb());
		// PopArt doubles each side to 800 x 600, while each effect in the loop keeps the size.
		Assert.Equal(new Size(800, 600), Effects.PopArt(Img).Size);
		foreach (Bitmap E in new[] { Effects.Mosaic(Img), Effects.Paint(Img), Effects.Pastel(Img), Effects.Cartoon(Img), Effects.Texture(Img), Correlation.Sharpen(Img), Correlation.Blur(Img) })
			Assert.Equal(Img.Size, E.Size);
		// Blurring one flat colour leaves an inner pixel unchanged.
		Assert.Equal(Img.GetPixel(100, 100), Correlation.Blur(Img).GetPixel(100, 100));
	}

	[Fact]
	public void LoadMediaCopiesCountsAndThumbnails()
	{
		// The card holds three pictures, one video and one document, some in DCIM and some at the
		// top, five files in all.
		string Card = Dir + "card/";
		Directory.CreateDirectory(Card + "DCIM");
		Pic(640, 480, Color.Red).Save(Card + "DCIM/a.jpg", ImageFormat.Jpeg);
		Pic(300, 400, Color.Green).Save(Card + "DCIM/b.jpg", ImageFormat.Jpeg);
		Pic(50, 50, Color.Blue).Save(Card + "c.png", ImageFormat.Png);
		File.WriteAllText(Card + "clip.avi", "video");
		File.WriteAllText(Card + "note.pdf", "document");
		Directory.CreateDirectory(Dir + "ClipArt");
		Pic(20, 20, Color.Black).Save(Dir + "ClipArt/star.png", ImageFormat.Png);
		PrinterSettings.Load();
		int Counted = -1;
		// OnCounted lets the test read Total once the card is counted; each handler is detached
		// right after its Start call so it does not run on later loads.
		Teltevex.Client.GUI.ThreadSafe.VEmpty OnCounted = () => Counted = LoadMedia2.Total;
		LoadMedia2.OnCounted += OnCounted;
		LoadMedia2.Letter = Card;
		LoadMedia2.Start();
		LoadMedia2.OnCounted -= OnCounted;
		// Loading goes on in the background, so the counts are awaited before they are asserted.
		Wait(() => Images.Count == 3 && Images.CountVideos == 1 && Images.CountDocuments == 1 && LoadMedia2.Progress == 100);
		Assert.Equal(5, Counted);
		Assert.Equal(3, Images.Count);
		Assert.Equal(1, Images.CountVideos);
		Assert.Equal(1, Images.CountDocuments);
		Assert.Equal(100, LoadMedia2.Progress);
		// All five files are copied into Temp Images, the video and the document too.
		Assert.Equal(5, Directory.GetFiles(Dir + "Temp Images").Length);
		// The 640 x 480 photo gets a 200 x 150 thumbnail, keeping its 4:3 shape.
		Assert.Equal(new Size(200, 150), Images.Get(LoadMedia2.Temp + "a.jpg").Thumb.Size);
		// the same video or document again is refused and listed once
		Assert.Null(Images.AddVideo(LoadMedia2.Temp + "clip.avi"));
		Assert.Null(Images.AddDocument(LoadMedia2.Temp + "note.pdf"));
		Assert.Equal(1, Images.CountVideos);
		Assert.Equal(1, Images.CountDocuments);
		// Clip art is loaded from the content folder's ClipArt folder, here one picture.
		LoadMedia2.StartClipArt();
		Wait(() => Images.CountClipArt == 1);
		Assert.Equal(1, Images.CountClipArt);

		// Stopping with abort as soon as the card is counted loads nothing.
		OnCounted = () => LoadMedia2.Stop(true);
		LoadMedia2.OnCounted += OnCounted;
		LoadMedia2.Start();
		LoadMedia2.OnCounted -= OnCounted;
		// Images held three photos before this Start, so a count of 0 means the earlier load's
		// photos are gone as well.
		Assert.True(LoadMedia2.Aborted);
		Assert.Equal(0, Images.Count);

		// A card taken out once counted ends that load, and the next card loads.
		OnCounted = () => Directory.Delete(Card, true);
		LoadMedia2.OnCounted += OnCounted;
		LoadMedia2.Start();
		LoadMedia2.OnCounted -= OnCounted;
		// A card removed during its load still ends with Progress 100.
		Assert.Equal(100, LoadMedia2.Progress);
		// A new Letter holding one text file then loads it as one document.
		LoadMedia2.Letter = Dir + "next/";
		Directory.CreateDirectory(LoadMedia2.Letter);
		File.WriteAllText(LoadMedia2.Letter + "note.txt", "");
		LoadMedia2.Start();
		Wait(() => Images.CountDocuments == 1 && LoadMedia2.Progress == 100);
		Assert.Equal(1, Images.CountDocuments);
	}

	[Fact]
	public void AlbumSettingsRoundTripThemesAndPresets()
	{
		// One album, event and cover, and a Travel theme folder whose Blue.xml has two pages, the
		// first using each element type once.
		string A = Dir + "Albums/", T = A + "Themes/Travel/";
		Directory.CreateDirectory(T);
		Pic(10, 10, Color.Blue).Save(T + "bg.png", ImageFormat.Png);
		File.WriteAllText(A + "Albums.xml", "<albums><album name=\"Classic\" width=\"20\" height=\"15\" pages=\"40\" price=\"25\" /></albums>");
		File.WriteAllText(A + "Events.xml", "<events><event name=\"New Year\" day=\"1\" month=\"1\" /></events>");
		File.WriteAllText(A + "Covers.xml", "<covers><cover name=\"Leather\" group=\"A\" price=\"5\" /></covers>");
		File.WriteAllText(T + "Blue.xml", "<theme name=\"Blue\"><layout width=\"20\" height=\"15\" pages=\"2\"><page backcolor=\"#0000FF\" backimage=\"bg.png\">"
			+ "<photo left=\"5\" top=\"5\" width=\"40\" height=\"40\" preset=\"bg.png\" /><image left=\"50\" top=\"5\" width=\"20\" height=\"20\" src=\"bg.png\" />"
			+ "<rectangle left=\"0\" top=\"90\" width=\"100\" height=\"10\" color=\"#FF0000\" /><logo left=\"80\" top=\"80\" width=\"10\" height=\"10\" />"
			+ "<text left=\"5\" top=\"50\" width=\"90\" height=\"10\" fontsize=\"large\">Hello</text><index left=\"5\" top=\"60\" width=\"90\" height=\"20\" />"
			+ "<calendar left=\"5\" top=\"80\" width=\"90\" height=\"10\" month=\"3\" /></page><page /></layout></theme>");
		AlbumSettings.Load(A);
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { AlbumSettings.AlbumCount, AlbumSettings.EventCount, AlbumSettings.CoverCount, AlbumSettings.ThemeCount });
		Theme Blue = AlbumSettings.GetTheme("Blue");
		// GetPage(1) returns the theme's first page element, the one holding one of each element.
		LayoutPage P = Blue.GetLayout(0).GetPage(1);
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, new[] { P.PhotoCount, P.ImageCount, P.RectangleCount, P.LogoCount, P.TextCount, P.IndexCount, P.CalendarCount });
		Assert.NotNull(P.GetImage(0).Image);
		// The theme's XML before saving must equal its XML after Save and Load.
		string Xml = Blue.ToXml();
		AlbumSettings.Save();
		AlbumSettings.Load(A);
		Assert.Equal(Xml, AlbumSettings.GetTheme("Blue").ToXml());
		Assert.Equal(25, AlbumSettings.GetAlbum(0).Price);
		Assert.Equal("New Year", AlbumSettings.GetEvent(1, 1).Name);
		// Renaming to Sky moves the theme into Themes/Sky, and the file keeps its name, Blue.xml.
		AlbumSettings.GetTheme("Blue").Rename("Sky");
		AlbumSettings.GetTheme("Sky").Save();
		Assert.True(File.Exists(A + "Themes/Sky/Blue.xml"));
		// a theme made from a document under a new name shows the preview of its new folder, else of its old one
		System.Xml.XmlDocument Doc = new System.Xml.XmlDocument();
		Doc.LoadXml("<theme name=\"Sky\" image=\"bg.png\" />");
		Assert.NotNull(new Theme(Doc, "Sky").Image);
		Assert.NotNull(new Theme(Doc, "Sea").Image);
		// a name with no allowed character leaves the Themes folder alone
		Directory.CreateDirectory(Dir + "Loose");
		File.WriteAllText(Dir + "Loose/L.xml", "<theme name=\"L\" />");
		new Theme(Dir + "Loose/L.xml").Rename("?");
		Assert.True(File.Exists(A + "Themes/Sky/Blue.xml"));

		// Built from scratch, the four known products get their preset pages.
		Assert.Equal(4, new Layout(Blue, 40, 20, 15, AlbumFolds.None).GetPage(2).PhotoCount);
		Assert.Equal(1, new Layout(Blue, 40, 30, 30, AlbumFolds.Horizontal).GetPage(1).PhotoCount);
		Assert.Equal(1, new Layout(Blue, 13, 22, 31, AlbumFolds.None).GetPage(2).CalendarCount);
		Assert.Equal(1, new Layout(Blue, 26, 29.7, 21, AlbumFolds.Vertical).GetPage(2).CalendarCount);
		// the folded calendar's month sits in the right half of its spread; sizes are saved alike in every culture
		Layout Cal = new Layout(Blue, 26, 29.7, 21, AlbumFolds.Vertical);
		Assert.Equal(105, Cal.GetPage(2).GetCalendar(0).Left);
		System.Globalization.CultureInfo Was = Thread.CurrentThread.CurrentCulture;
		// German culture writes decimals with a comma, so finding 29.7 shows the sizes are written
		// with a point regardless of culture.
		Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			Assert.Contains(" width=\"29.7\"", Cal.ToXml(null, null, false));
			// A new Album's height is 29.7.
			Assert.Contains(" height=\"29.7\"", new Album().ToXml());
		}
		finally { Thread.CurrentThread.CurrentCulture = Was; }
		Layout L = new Layout(Blue, 40, 20, 15, AlbumFolds.None);
		Images.Clear();
		Pic(50, 50, Color.Red).Save(Dir + "r.jpg", ImageFormat.Jpeg);
		Images.Add(Dir + "r.jpg", null);
		// AutoFill puts the only image, r.jpg, into page 1's first photo.
		L.AutoFill();
		Assert.Equal(Dir + "r.jpg", L.GetPage(1).GetPhoto(0).Image.Filename);
	}

	[Fact]
	public void FtpUploaderRetriesARefusedLoginThenUploadsOrders()
	{
		// A loopback port the system has just handed out and released, for the FTP server.
		int Port = FreePort();
		string Server = Dir + "server/";
		Directory.CreateDirectory(Server + "upload/Old Smith 0123");
		// pyftpdlib serves the server folder on that port for user kiosk, with write access (-w);
		// the upload folder already holds an older order folder.
		var Ftp = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("/usr/bin/python3",
			"-m pyftpdlib -i 127.0.0.1 -p " + Port + " -u kiosk -P secret -w -d " + Server) { UseShellExecute = false, RedirectStandardError = true });
		try
		{
			PrinterSettings.Load();
			PrinterSettings.AllowFTP = true;
			PrinterSettings.FTP = Dir + "lab.wftp";
			// The .wftp file holds the server details as base64 of an ftp XML block.
			Func<string, string> Details = Pass => Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("<ftp><server>ftp://127.0.0.1:" + Port
				+ "</server><username>kiosk</username><password>" + Pass + "</password><directory>/upload/</directory></ftp>"));
			// A wrong password first, so the first login is refused.
			File.WriteAllText(PrinterSettings.FTP, Details("wrong"));
			Directory.CreateDirectory(PrinterSettings.Folder + "Smith 0123");
			File.WriteAllText(PrinterSettings.Folder + "Smith 0123/order.xml", "<order />");
			// The pause makes loose.xml newer than the order folder; it is expected to go up last.
			Thread.Sleep(1500);
			File.WriteAllText(PrinterSettings.Folder + "loose.xml", "<order />");
			FTPUploader.Start();
			// the refusal is shown and logged; the uploader tries again once it is closed
			Form Refused = Dialog("FTP Upload");
			// The refusal is also written to Errors.log in the content folder.
			Assert.Contains("FTP Upload", File.ReadAllText(Dir + "Errors.log"));
			// The right password is written before the box is closed, so the next try logs in.
			File.WriteAllText(PrinterSettings.FTP, Details("secret"));
			Close(Refused);
			Wait(() => File.Exists(Server + "upload/Smith 0123/order.xml"), 60);
			// An order folder is removed from the orders folder once it has been uploaded.
			Wait(() => !Directory.Exists(PrinterSettings.Folder + "Smith 0123"));
			Assert.Equal("<order />", File.ReadAllText(Server + "upload/Smith 0123/order.xml"));
			Assert.False(Directory.Exists(PrinterSettings.Folder + "Smith 0123"));
			// the last file, straight in the orders folder, goes up and the orders folder stays
			Wait(() => File.Exists(Server + "upload/loose.xml"), 60);
			Wait(() => FTPUploader.Status == "No files to upload.");
			Assert.True(Directory.Exists(PrinterSettings.Folder));
		}
		finally
		{
			// Stopped and killed in finally, so a failed wait does not leave the uploader or the
			// server running.
			FTPUploader.Stop();
			Ftp.Kill();
		}
	}

	[Fact]
	public void SavingAnAlbumWritesAZipWithAlbumXmlAndPhotos()
	{
		Images.Clear();
		Pic(50, 50, Color.Red).Save(Dir + "r.jpg", ImageFormat.Jpeg);
		Images.Add(Dir + "r.jpg", null);
		// A new empty theme with the same arguments as the earlier layout; AutoFill places r.jpg
		// in it.
		Layout L = new Layout(new Theme(), 40, 20, 15, AlbumFolds.None);
		L.AutoFill();
		LayoutEditor E = new LayoutEditor(true, false);
		E.Layout = L;
		LoadMedia2.Letter = Dir + "card/";
		// The back image set from r.jpg is written with backimagelocation Content, as the check on
		// Album.xml shows.
		E.ChangeBackImage(Dir + "r.jpg", true, true, false);
		// The name "My: Trip!" is saved as My Trip.album, with the colon and exclamation mark
		// dropped.
		Assert.True(E.Save("My: Trip!", "Leather", true));
		using (var Z = new ICSharpCode.SharpZipLib.Zip.ZipFile(Dir + "Saved Albums/My Trip.album"))
		{
			Assert.NotNull(Z.GetEntry("r.jpg"));
			string Xml = new StreamReader(Z.GetInputStream(Z.GetEntry("Album.xml"))).ReadToEnd();
			Assert.Contains("cover=\"Leather\"", Xml);
			Assert.Contains("src=\"r.jpg\"", Xml);
			Assert.Contains("backimage=\"r.jpg\" backimagelocation=\"Content\"", Xml);
		}
		// a save that cannot write its file says so; the box that shows why is closed
		Directory.CreateDirectory(Dir + "Saved Albums/Busy.album");
		// A timer on this thread closes every open Save Album box every 300 ms, so the failing
		// Save's message box does not wait for a user; it is disposed once Save returns.
		var T = new System.Windows.Forms.Timer { Interval = 300 };
		T.Tick += (s, e) => { foreach (Form F in Application.OpenForms.Cast<Form>().Where(X => X.Text == "Save Album").ToArray()) F.Close(); };
		T.Start();
		Assert.False(E.Save("Busy", "Leather", true));
		T.Dispose();
	}
}

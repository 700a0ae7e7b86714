/*
 * Drives the help viewer form through reflection and simulated events, and checks what it shows,
 * how it navigates, and how it searches, prints and downloads. The constructor builds and shows a
 * fresh HelpForm for each test, and Dispose releases it. Helpers reach private controls by field
 * name and call their protected On… handlers directly. Modal windows are handled by OnModal, a
 * UI-thread timer that keeps firing while the dialog's own loop blocks the test. Effects outside
 * the form are checked from outside: opened targets in a log file, printed sheets through
 * pdftotext, and downloads through a local python3 server reached by proxy.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Teltevex.Help;
using Xunit;
using static Reach;

// The help viewer (001) on its shipped content, joined as TeltevexHelp.Main joins it.
// One WinForms test at a time: with the other areas' screens.
[Collection("ContentFolder")]
public class HelpTests : IDisposable
{
	/// <summary>
	/// Root loses its trailing slash so that Path.Combine and the relative "../../../../stubs" step
	/// are built from a plain folder name.
	/// </summary>
	static string Root = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
	static string Stubs = Path.GetFullPath(Path.Combine(Root, "../../../../stubs"));
	static string Opened = Path.GetTempFileName();
	HelpForm Form;

	/// <summary>
	/// xUnit builds a new instance for every test, so the StartsWith check keeps the stubs folder
	/// from being added to PATH again each time; placed first, a program of the opener's name in
	/// that folder is found before any system one.
	/// </summary>
	public HelpTests()
	{
		// the desktop opener's stand-in
		if (!Environment.GetEnvironmentVariable("PATH").StartsWith(Stubs))
			Environment.SetEnvironmentVariable("PATH", Stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
		// The opener writes the targets it is given into this shared temp file, which
		// LinksAndWebSiteOpenThroughTheShell reads back.
		Environment.SetEnvironmentVariable("XDG_OPEN_LOG", Opened);
		Form = new HelpForm(Root, null, false);
		Form.Show();
		// Pumps the message queue once so the form has loaded its first page and laid out before
		// any test reads it.
		Application.DoEvents();
	}

	public void Dispose() { Form.Dispose(); }

	/// <summary>
	/// Viewer sits inside Border, and scrolling moves Border rather than the viewer (see
	/// PageScrollsByWheelAndDrag).
	/// </summary>
	Border Border => Get<Border>(Form, "BorderViewer");
	HelpViewer Viewer => Get<HelpViewer>(Border, "Viewer");
	TreeView Tree => Get<TreeView>(Form, "MyContents");
	Control Finder => Get<Control>(Form, "MySearch");
	/// <summary>
	/// As the tests use them, menu 0 holds Back, Forward and Search in that order, and menu 1 holds
	/// About and then the web site.
	/// </summary>
	MenuItem Item(int Menu, int I) => Form.Menu.MenuItems[Menu].MenuItems[I];
	/// <summary>
	/// Links are child controls of the viewer, matched by name or shown text; First throws when
	/// none matches, which fails the test.
	/// </summary>
	Control Link(string Text) => Viewer.Controls.Cast<Control>().First(C => C.Name == Text || C.Text == Text);
	/// <summary>
	/// Every simulated mouse event is a single click at x 300; only Y and the button vary.
	/// </summary>
	static MouseEventArgs At(int Y, MouseButtons B = MouseButtons.Left) => new MouseEventArgs(B, 1, 300, Y, 0);

	/// <summary>
	/// Loads a page by its file name from the XML folder under Root, without going through the
	/// tree.
	/// </summary>
	void Open(string Page) => Border.Load(Path.Combine(Root, "XML", Page));

	// the viewer's page as drawn on screen
	byte[] Shown()
	{
		// Paints with the viewer's own OnPaint into an offscreen bitmap of its size and returns
		// the PNG bytes, so two calls can be compared byte for byte.
		using (Bitmap B = new Bitmap(Viewer.Width, Viewer.Height))
		using (Graphics G = Graphics.FromImage(B))
		using (MemoryStream M = new MemoryStream())
		{
			Call(Viewer, "OnPaint", new PaintEventArgs(G, new Rectangle(0, 0, B.Width, B.Height)));
			B.Save(M, System.Drawing.Imaging.ImageFormat.Png);
			return M.ToArray();
		}
	}

	// runs Act on the first modal form of the given kind, once it shows; closes any other after 10 s
	static void OnModal(string Kind, Action<Form> Act)
	{
		// A WinForms timer ticks on the UI thread, so it keeps firing inside a modal dialog's
		// message loop while the call that opened the dialog is still blocked.
		Timer T = new Timer { Interval = 300 };
		int Ticks = 0;
		T.Tick += (s, e) =>
		{
			// Kind is matched against the type name of the form, for example DialogForm,
			// ImageViewer or MessageBox.
			Form[] Shown = Application.OpenForms.Cast<Form>().Where(X => X.Modal && X.Visible).ToArray();
			Form F = Shown.FirstOrDefault(X => X.GetType().Name.Contains(Kind));
			// The timer stops before Act, so Act runs once; after 33 ticks of 300 ms (about 10 s)
			// with no match, every visible modal form is closed so a stuck dialog cannot hang the
			// run.
			if (F != null) { T.Stop(); Act(F); }
			else if (++Ticks > 33) { T.Stop(); foreach (Form X in Shown) X.Close(); }
		};
		T.Start();
	}

	// answers the Save dialog with File
	static void SaveAs(string File) => OnModal("DialogForm", F =>
	{
		// Reaches into the framework's file dialog through its private members: owner is the
		// dialog object behind the form and fileNameComboBox holds the file name.
		Get<ComboBox>(Get<object>(F, "owner"), "fileNameComboBox").Text = File;
		F.AcceptButton.PerformClick();
	});

	// the Label of the download dialog, once it says Done
	static Label Download(string Done) => Get<Label>(Wait(() => Application.OpenForms.Cast<Form>()
		.FirstOrDefault(F => F is Teltevex.Client.GUI.DownloadDialog D && Get<Label>(D, "Info").Text.StartsWith(Done))), "Info");

	[Fact]
	public void StartsOnOverview()
	{
		Assert.Equal("Teltevex Help", Form.Text);
		Assert.Equal("Overview", Viewer.Title);
		Assert.Equal("Overview", Tree.SelectedNode.Text);
	}

	[Fact]
	public void ClosesOnce()
	{
		// The assert shows that Close alone, with no separate Dispose call, releases the form.
		Form.Close();
		Assert.True(Form.IsDisposed);
	}

	[Fact]
	public void TreeOpensPagesAndFollowsLinks()
	{
		// Node 1 is a folder; selecting it leaves the viewer on Overview, and only its first child
		// opens a page.
		TreeNode Folder = Tree.Nodes[1];
		Tree.SelectedNode = Folder;
		// OnAfterSelect is called directly with ByMouse, as a user's click would give, instead of
		// relying on SelectedNode to raise it.
		Call(Tree, "OnAfterSelect", new TreeViewEventArgs(Folder, TreeViewAction.ByMouse));
		Assert.Equal("Overview", Viewer.Title);
		Tree.SelectedNode = Folder.Nodes[0];
		Call(Tree, "OnAfterSelect", new TreeViewEventArgs(Folder.Nodes[0], TreeViewAction.ByMouse));
		Assert.Equal("Getting Started", Viewer.Title);
		// a page link, then a type link, each relative to the page's folder
		Call(Link("Help Viewer"), "OnClick", EventArgs.Empty);
		Assert.Equal("Help Viewer", Viewer.Title);
		Assert.Equal("Help Viewer", Tree.SelectedNode.Text);
		Call(Link("SimpleEventHandler"), "OnClick", EventArgs.Empty);
		Assert.Equal("Getting Started", Tree.SelectedNode.Text);
	}

	[Fact]
	public void BackAndForwardWalkTheHistory()
	{
		Open("Getting_Started.xml");
		Call(Link("Help Viewer"), "OnClick", EventArgs.Empty);
		ToolBar Tools = Form.Controls.OfType<ToolBar>().Single();
		// Back on the toolbar (button 0) returns to Getting Started, Back in the menu goes to
		// Overview, Forward in the menu goes to Getting Started and Forward on the toolbar (button
		// 1) goes to Help Viewer, so both routes walk one history.
		Call(Tools, "OnButtonClick", new ToolBarButtonClickEventArgs(Tools.Buttons[0]));
		Item(0, 0).PerformClick();
		Assert.Equal("Overview", Viewer.Title);
		Item(0, 1).PerformClick();
		Assert.Equal("Getting Started", Viewer.Title);
		Assert.Equal("Getting Started", Tree.SelectedNode.Text);
		Call(Tools, "OnButtonClick", new ToolBarButtonClickEventArgs(Tools.Buttons[1]));
		Assert.Equal("Help Viewer", Viewer.Title);
	}

	[Fact]
	public void EveryPartRenders()
	{
		Open("Page_Parts.xml");
		// Page_Parts has five sections whose parts cover 17 distinct part classes; Shown then
		// paints them all, and a part that throws fails the test.
		Assert.Equal(5, Get<ArrayList>(Viewer, "Sections").Count);
		string[] Kinds = Get<ArrayList>(Viewer, "Sections").Cast<object>().SelectMany(S => Get<ArrayList>(S, "Parts").Cast<object>())
			.Select(P => P.GetType().Name).Distinct().ToArray();
		Assert.Equal(17, Kinds.Length);
		Shown();
		// an event with no description; a grid item whose picture stands taller than its words
		XmlNode Node(string Xml) { XmlDocument D = new XmlDocument(); D.LoadXml(Xml); return D.DocumentElement; }
		using (Graphics G = Viewer.CreateGraphics())
		{
			// Parts built directly from XML, outside any page, must still render and report a
			// height.
			var Raised = new Teltevex.Help.Parts.Event(Viewer, Node("<event name=\"Cleared\" type=\"SimpleEventHandler\" />"));
			Raised.Render(G, Viewer.ClientRectangle, 100, 400, false);
			Assert.True(Raised.GetHeight(G, 100, 400) > 0);
			var Item = new Teltevex.Help.Parts.GridItem(Viewer, Node("<griditem title=\"Large\" image=\"Large.png\">Wide.</griditem>"));
			// The bound works out as 600 × 0.35 × 600 / 900 = 140, so at width 600 the item must
			// be at least 140 tall, which its one word of text alone would not make it.
			Assert.True(Item.GetHeight(G, 100, 600) >= 600 * 0.35 * 600 / 900);
		}
	}

	[Fact]
	public void SearchListsAndOpensHits()
	{
		// Search is the third item of the first menu and brings up the MySearch panel.
		Item(0, 2).PerformClick();
		Assert.True(Finder.Visible);
		TextBox Words = Get<TextBox>(Finder, "TB");
		Button Go = Get<Button>(Finder, "SearchButton");
		// Each Result row is an int array whose first element keys the Pages table, which holds a
		// page's file name, so Hits lists file names in result order.
		string[] Hits() => Get<ArrayList>(Finder, "Result").Cast<int[]>().Select(R => (string)Get<Hashtable>(Finder, "Pages")[R[0]]).ToArray();
		Words.Text = "zebra";
		Go.PerformClick();
		// A single missing word and a set of words that matches no page give different messages.
		Assert.Equal("'zebra' could not be found.", Get<object>(Finder, "MyError"));
		Words.Text = "welcome history";
		Go.PerformClick();
		Assert.Equal("No pages found.", Get<object>(Finder, "MyError"));
		Words.Text = "Page";
		// A carriage return typed in the box runs the search just as the button does.
		Call(Words, "OnKeyPress", new KeyPressEventArgs('\r'));
		Assert.Equal(new[] { "Page_Parts.xml", "Help_Viewer.xml", "Overview.xml", "Getting_Started.xml" }, Hits());
		// y 75 lands on the second row, Help_Viewer.xml, which the double click then opens and
		// selects in the tree.
		Call(Finder, "OnMouseDown", At(75));
		Call(Finder, "OnDoubleClick", EventArgs.Empty);
		Assert.Equal("Help Viewer", Viewer.Title);
		Assert.Equal("Help Viewer", Tree.SelectedNode.Text);
	}

	[Fact]
	public void RightClickCopiesText()
	{
		// Moving first sets what lies under the pointer at y 125; the right click then opens the
		// context menu, whose second item, Copy, the test expects to be visible.
		Call(Viewer, "OnMouseMove", At(125));
		Call(Viewer, "OnMouseDown", At(125, MouseButtons.Right));
		MenuItem Copy = Viewer.ContextMenu.MenuItems[1];
		Assert.True(Copy.Visible);
		Copy.PerformClick();
		Assert.StartsWith("Welcome to Teltevex Help.", Clipboard.GetText());
	}

	[Fact]
	public void LargePictureZooms()
	{
		Open("Page_Parts.xml");
		// Scans y 100 to 1099 for the first picture that can zoom, then goes 20 pixels further so
		// the point lies inside it rather than on its edge.
		int Y = Enumerable.Range(100, 1000).First(y => Viewer.GetOver(y) is Teltevex.Help.Parts.Picture P && P.CanZoom) + 20;
		Call(Viewer, "OnMouseMove", At(Y));
		Assert.Equal(Cursors.Hand, Viewer.Cursor);
		bool Shown = false;
		// The modal viewer blocks OnMouseDown until it closes, so Shown is true afterwards only if
		// the viewer appeared during that call.
		OnModal("ImageViewer", F => { Shown = true; Call(F, "OnMouseDown", At(5)); });
		Call(Viewer, "OnMouseDown", At(Y));
		Assert.True(Shown);
	}

	[Fact]
	public void LinksAndWebSiteOpenThroughTheShell()
	{
		Open("Page_Parts.xml");
		// These links act on mouse up, not on click.
		Call(Link("Read the local file"), "OnMouseUp", At(2));
		Call(Link("Open the web page"), "OnMouseUp", At(2));
		Item(1, 1).PerformClick();
		// Three openings are expected: the local file, the web page and the site from the second
		// item of menu 1; the trailing newline makes the site address match as a whole line, not
		// as the start of the help page address.
		string Log = Wait(() => File.ReadAllLines(Opened).Length >= 3 ? File.ReadAllText(Opened) : null);
		Assert.Contains(Path.Combine(Root, "Local/ReadMe.txt"), Log);
		Assert.Contains("http://www.teltevex.com/help", Log);
		Assert.Contains("http://www.teltevex.com\n", Log);
	}

	[Fact]
	public void AboutShowsTitleAndVersion()
	{
		string Text = null;
		// The message box's title and its private msgbox_text field together hold what it shows.
		OnModal("MessageBox", F => { Text = F.Text + Get<string>(F, "msgbox_text"); F.Close(); });
		Item(1, 0).PerformClick();
		Assert.Contains("Teltevex Help", Text);
		Assert.Contains(Teltevex.Client.Tools.Version.ToString(), Text);
	}

	[Fact]
	public void PrintsThePageOverSheets()
	{
		// A printer named PDF must be installed; its output is read from the PDF folder in the
		// home folder.
		Assert.Contains("PDF", System.Drawing.Printing.PrinterSettings.InstalledPrinters.Cast<string>());
		string Out = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PDF");
		// Start excludes PDFs left over from earlier runs, judged by their write time.
		DateTime Start = DateTime.Now;
		Open("Page_Parts.xml");
		byte[] Before = Shown();
		// Armed before the click, this accepts the print dialog that toolbar button 3 opens.
		OnModal("DialogForm", F => F.AcceptButton.PerformClick());
		ToolBar Tools = Form.Controls.OfType<ToolBar>().Single();
		Call(Tools, "OnButtonClick", new ToolBarButtonClickEventArgs(Tools.Buttons[3]));
		// the screen draws the page as it did before the sheets
		Assert.Equal(Before, Shown());
		// the sheets of this page, once written: the large picture is in them
		string Pdf = Wait(() => !Directory.Exists(Out) ? null : Directory.GetFiles(Out, "*.pdf").Where(P => File.GetLastWriteTime(P) >= Start)
			.FirstOrDefault(P => File.ReadAllText(P) is string T && T.Contains("/Width 900") && T.TrimEnd().EndsWith("%%EOF")));
		// every part after the tip and the grid is on a sheet, and each sheet ends with its footer
		string[] Sheets = PdfText("-layout", Pdf).Split('\f').Where(T => T.Trim() != "").ToArray();
		Assert.True(Sheets.Length >= 2);
		for (int I = 0; I < Sheets.Length; I++)
			Assert.EndsWith("Page " + (I + 1), Sheets[I].Trim());
		string All = string.Join("", Sheets);
		// Each IndexOf starts after the previous match, so the listed parts must appear in this
		// order, all after "small man".
		int At = All.IndexOf("small man");
		foreach (string Part in new[] { "red box", "Raised while the page", "Words to pages", "Links", "Title red", "Prints the page.", "Styles group" })
			Assert.True((At = All.IndexOf(Part, At + 1)) > 0, Part);
		// the description's line after its link stands clear of the next part
		string Boxes = PdfText("-bbox", Pdf);
		// The -bbox output gives each word yMin and yMax attributes, with y growing down the page,
		// so the yMax of "lines." being no greater than the yMin of "small" means the two do not
		// overlap.
		double Y(string Word, string Edge) => double.Parse(Regex.Match(Boxes, Edge + "=\"([0-9.]+)\"[^>]*>" + Word + "<").Groups[1].Value);
		Assert.True(Y("lines.", "yMax") <= Y("small", "yMin"));
		// every sheet at the same scale: each footer (a sheet's last "Page") at the same height
		Assert.Single(Boxes.Split(new[] { "<page " }, StringSplitOptions.None).Skip(1)
			.Select(P => Regex.Matches(P, "yMin=\"([0-9.]+)\"[^>]*>Page<").Cast<Match>().Last().Groups[1].Value).Distinct());
	}

	/// <summary>
	/// The "-" output argument makes pdftotext write the text to standard output, where it is read.
	/// </summary>
	static string PdfText(string Option, string Pdf) =>
		Process.Start(new ProcessStartInfo("pdftotext", Option + " \"" + Pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd();

	[Fact]
	public void DownloadsThroughTheServerAndCancels()
	{
		// The server gets a free port and 3000000, the size the first saved file is then expected
		// to have; DOWNLOAD_LOG names the file where it records each request.
		int Port = FreePort();
		string Asked = Path.GetTempFileName(), Saved = Asked + ".zip", Installer = Asked + ".exe";
		var Info = new ProcessStartInfo("python3", Stubs + "/download-server.py " + Port + " 3000000") { UseShellExecute = false };
		Info.EnvironmentVariables["DOWNLOAD_LOG"] = Asked;
		using (Process Server = Process.Start(Info))
		try
		{
			// Gives the server a second to start listening.
			System.Threading.Thread.Sleep(1000);
			// what http_proxy does for the program
			System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("http://127.0.0.1:" + Port, true);
			// With the default proxy set, the hosts named in the page's links are all answered by
			// the local server.
			Open("Page_Parts.xml");
			// SaveAs is armed before the click because the save dialog is modal.
			SaveAs(Saved);
			Call(Link("Download the sample"), "OnMouseUp", At(2));
			Download("The download is complete.");
			Assert.Equal(3000000, new FileInfo(Saved).Length);
			SaveAs(Installer);
			Call(Link("Photo"), "OnClick", EventArgs.Empty);
			// The second download is caught while it is still running; waiting for a second log
			// line makes sure its request reached the server before Stop is pressed.
			Label Progress = Download("Downloading");
			Wait(() => File.ReadAllLines(Asked).Length > 1 ? Asked : null);
			Get<Button>(Progress.Parent, "Stop").PerformClick();
			Download("The download was cancelled.");
			// A cancelled download leaves no installer file behind.
			Assert.False(File.Exists(Installer));
			// Only the part of each logged request before its first '&' is compared.
			Assert.Equal(new[] { "http://www.downloads.example/Files/Sample.zip", "http://www.downloads.example/CreateDownload.aspx?DownloadName=Photo%203" },
				File.ReadAllLines(Asked).Select(L => L.Split('&')[0]));
		}
		finally { Server.Kill(); }
	}

	[Fact]
	public void PageScrollsByWheelAndDrag()
	{
		Open("Page_Parts.xml");
		// One wheel notch down (delta -120) moves the page up 60 pixels; the drag from y 300 to y
		// 270 moves it 30 more, to -90.
		Call(Viewer, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 300, 300, -120));
		Assert.Equal(-60, Border.Top);
		Call(Viewer, "OnMouseDown", At(300));
		Call(Viewer, "OnMouseMove", At(270));
		Call(Viewer, "OnMouseUp", At(270));
		Assert.Equal(-90, Border.Top);
		int Wide = Viewer.Width;
		// Narrowing the form by 200 narrows the viewer by exactly 200.
		Form.Width -= 200;
		Application.DoEvents();
		Assert.Equal(Wide - 200, Viewer.Width);
	}
}

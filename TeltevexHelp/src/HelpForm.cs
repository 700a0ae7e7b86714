/*
 * Hosts the help window: a toolbar above a splitter that pairs a switchable contents and search
 * panel with a scrolling page viewer. Page loads travel as file names. Picking a tree entry or a
 * search result loads XML\<name> under the content folder into the viewer. Each viewer change goes
 * back to the tree so it highlights the page now shown. Menu items and toolbar buttons share one
 * handler that dispatches on the item caption, and closing the window ends this thread's message
 * loop.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Controls;
using Teltevex.Client.GUI.Menus;
using Teltevex.Client.GUI.Tables;

namespace Teltevex.Help
{
	public class HelpForm : FullForm 
	{
		private Border BorderViewer;
		private Scroller2 Box;

		private Teltevex.Client.GUI.Controls.Splitter Split;
		private ContentsTree MyContents;
		private Search MySearch;
		private MultiPanel MP;
		private string MyXML;

		private ToolBarPlus MyTools;

		/// <summary>
		/// ContentFolder must hold an XML subfolder with Contents.xml, Search.xml and the pages.
		/// PageName is a file name inside that subfolder, and null opens Overview.xml.
		/// </summary>
		public HelpForm(string ContentFolder, string PageName, bool FromBackOffice) : base("Teltevex Help", new Icon(typeof(HelpForm), "Help.ico"), false)
		{
			// build tools
			MyTools = new ToolBarPlus();
			Controls.Add(MyTools);

			// build box;
			BorderViewer = new Border(ContentFolder);
			// The viewer raises Change with the page URL as the sender, which BorderViewer_Change
			// casts to string for the tree.
			BorderViewer.Change += new SimpleEventHandler(BorderViewer_Change);

			// build xml
			MyXML = ContentFolder + @"\XML";

			// contents
			MyContents = new ContentsTree(MyXML + @"\Contents.xml");
			MyContents.OnPage += new SimpleEventHandler(MyContents_OnPage);

			// search
			MySearch = new Search(MyXML + @"\Search.xml");
			MySearch.SelectPage += new SimpleEventHandler(MySearch_SelectPage);

			// build layout
			Split = new Teltevex.Client.GUI.Controls.Splitter();
			MP = new MultiPanel();
			Box = new Scroller2();
			Controls.Add(Split);

			// contents
			MP.AddPanel("Contents", MyContents, ScrollBoxTypes.Both);
			MP.AddPanel("Search", MySearch);

			// view
			MP.AddView(new PanelView("Contents", "Contents", "Contents", Tico.ElementSmall, null, PanelViewType.Small));

			// Only Split is added to the form's Controls here; the panel set and the viewer are
			// handed to it as its two sides.
			Split.ControlA = MP;
			Split.ControlB = Box;

			// Index 0 is the Contents view, the only view registered with AddView.
			MP.ShowView(0);

			// box build
			Box.AddBorder(BorderViewer);
			Box.Focus();
			// Pumps pending window messages so the layout and focus are processed before the first
			// page loads.
			Application.DoEvents();

			// first page
			if (PageName == null)
				BorderViewer.Load(MyXML + "\\Overview.xml");
			else
				BorderViewer.Load(MyXML + @"\" + PageName);

			//Menu
			Menu = new MainMenu();

			// main menu
			Menu.MenuItems.Add(new MenuItemHead("&File"));
			Menu.MenuItems.Add(new MenuItemHead("&Help"));

			// file menu
			MenuItem MyFile = Menu.MenuItems[0];
			// Indexes follow the add order above: 0 is File and 1 is Help.
			MenuItem MyHelp = Menu.MenuItems[1];

			MyFile.MenuItems.Add(new MenuItemPlus("Go Back", Tico.ArrowLeftSmall, new EventHandler(OnMenuPress)));
			MyFile.MenuItems.Add(new MenuItemPlus("Go Forward", Tico.ArrowRightSmall, new EventHandler(OnMenuPress)));
			MyFile.MenuItems.Add(new MenuItemPlus("Search", Tico.ElementSmall, new EventHandler(OnMenuPress)));
			MyFile.MenuItems.Add(new MenuItemPlus("Print", Tico.Print, new EventHandler(OnMenuPress), Shortcut.CtrlP, "Ctrl+P"));

			// help menu
			MyHelp.MenuItems.Add(new MenuItemPlus("About", Tico.About, new EventHandler(OnMenuPress), Shortcut.CtrlI, "Ctrl+I"));
			MyHelp.MenuItems.Add(new MenuItemPlus("TELTEVEX.com", Tico.Up, new EventHandler(OnMenuPress)));

			// tools setup
			MyTools.AddButton("Go Back", Tico.ArrowLeftSmall, Menu.MenuItems[0].MenuItems[0]);
			MyTools.AddButton("Go Forward", Tico.ArrowRightSmall, Menu.MenuItems[0].MenuItems[1]);
			MyTools.AddButton("Search", Tico.ElementSmall, Menu.MenuItems[0].MenuItems[2]);
			MyTools.AddButton("Print", Tico.Print, Menu.MenuItems[0].MenuItems[3]);
			MyTools.AddBreak();
			MyTools.AddButton("About", Tico.About, MyHelp.MenuItems[0]);

			// size and position
			ClientSize = new Size(750, 450);
			StartPosition = FormStartPosition.CenterScreen;
			// An explicit call lays out the splitter under the toolbar once every control exists.
			OnResize(null);

		}

		private void BorderViewer_Change(object Sender)
		{
			// highlight contents
			string MyUrl = (string)Sender;
			MyContents.Highlight(MyUrl);
		}

		private void MySearch_SelectPage(object Sender)
		{
			BorderViewer.Load(MyXML + @"\" + Sender);
		}

		public override void OnMenuPress(object Sender, EventArgs e)
		{
			base.OnMenuPress(Sender, e);
			Application.DoEvents();
			// Dispatch goes by caption text, so a caption and its case label must match exactly.
			// Items with no case here do nothing after the base handler.
			switch (((MenuItem)Sender).Text)
			{
				case "Print":
					BorderViewer.Print();
					break;
				case "Go Back":
					BorderViewer.GoBack();
					break;
				case "Go Forward":
					BorderViewer.GoForward();
					break;
				case "Search":
					// Each Search press builds a new Find-type view rather than reusing the
					// Contents view registered at startup.
					MP.ShowView(new PanelView("Search", "Search", "Search", Tico.ElementSmall, null, PanelViewType.Find));
					break;
			}
		}

		static public string GetTitle()
		{
			// Appends Major.Minor to the fixed title, so major 3 and minor 2 end in " 3.2".
			return "Teltevex Help " + Teltevex.Client.Tools.Version.Major + "." + Teltevex.Client.Tools.Version.Minor;
		}

		private void MyContents_OnPage(object Sender)
		{
			// navigate
			BorderViewer.Load(MyXML + @"\" + Sender);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// The guard keeps resizes that arrive before MyTools is assigned away from Split.
			// Split fills the area under the toolbar; with a 450-high client and a 24-high toolbar
			// it starts at 24 and is 426 tall.
			if (MyTools != null)
				Split.Bounds = new Rectangle(0, MyTools.Height, ClientSize.Width, ClientSize.Height - MyTools.Height);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Ends the message loop on this thread, so closing the help window ends that thread's
			// application run.
			Application.ExitThread();

			base.OnClosing(e);
		}
	}
}

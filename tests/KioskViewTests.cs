/*
 * Exercises the kiosk's loading, browsing and editing screens on the shared form, mostly by
 * touching the screens' own buttons and cells through Reach.Touch. Loading comes from real media:
 * a loop-mounted ext2 image for the drive test and a photos folder for the folder test.
 * LoadMedia2's static Total, Progress and Stopped are read to tell when a load has ended. The
 * editing tests put one photo in Images, open it through the view handler into the ImageEditor,
 * and read the editor's private bitmap to check the result. Every test body runs on the kiosk
 * thread inside KioskUI.Do.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.User;
using Teltevex.Photo;
using Teltevex.Photo.Library;
using Xunit;
using gui = Teltevex.Client.TouchGUI;
using static Reach;

// The kiosk's load, view and edit (issue 7) through PhotoForm's own flow and the screens' own touches.
[Collection("ContentFolder")]
public class KioskViewTests : KioskTest
{
	public KioskViewTests()
	{
		// An empty frames file, so FrameSettings.Load finds no frames; the frame test writes its
		// own file and loads it again.
		File.WriteAllText(Dir + "Frames.xml", "<frames />");
		KioskUI.Do(() =>
		{
			FrameSettings.Load();
			Directory.CreateDirectory(LoadMedia2.Temp);
		});
	}

	public override void Dispose()
	{
		// A loop image the drive test left mounted is unmounted before the base class deletes the
		// folder; -q keeps umount quiet when nothing is mounted.
		if (Directory.Exists(Dir + "usb"))
			Run("umount", "-q \"" + Dir + "usb\"");
		base.Dispose();
	}

	static void Run(string File, string Args)
	{
		// Waits for the tool to exit, so a mount, unmount or mkfs has finished before the next
		// step.
		Process.Start(new ProcessStartInfo(File, Args) { UseShellExecute = false }).WaitForExit();
	}

	/// <summary>
	/// These three are read through reflection on every use, so each read gets the field's current
	/// value.
	/// </summary>
	ViewImages View { get { return Get<ViewImages>(Form, "MyViewImages"); } }
	ImageEditor Editor { get { return Get<ImageEditor>(Form, "MyImageEditor"); } }
	Bitmap Edited { get { return Get<Bitmap>(Editor, "MyBitmap"); } }

	void TouchOption(int Option)
	{
		// The touch lands at the centre of the chosen button in the editor's MyOptions array.
		Touch(Editor, Get<gui.Button[]>(Editor, "MyOptions")[Option].Bounds);
	}

	void Edit(int Width, int Height, Color C)
	{
		// The list was cleared by the base constructor, so this photo is index 0, the index passed
		// to MyViewImages_OnView.
		Images.Add(Photo(Dir + "p.png", Width, Height, C), null);
		Call(Form, "MyViewImages_OnView", 0);
		Assert.Same(Editor, Current);
	}

	[Fact]
	public void InsertedDriveLoadsIntoTheViewExitEjectsItAndRemovalStopsTheLoad()
	{
		KioskUI.Do(() =>
		{
			Photo(Dir + "card/a.png", 300, 200, Color.Red);
			Photo(Dir + "card/b.png", 300, 200, Color.Blue);
			File.WriteAllText(Dir + "card/broken.jpg", "not a photo");
			string Mount = Dir + "usb";
			Directory.CreateDirectory(Mount);
			// mkfs.ext2 -d fills a 4M image with the card folder's three files, and mount -o loop
			// then shows it at Dir + usb like an inserted drive.
			Run("mkfs.ext2", "-q -F -d \"" + Dir + "card\" \"" + Dir + "usb.img\" 4M");
			Run("mount", "-o loop \"" + Dir + "usb.img\" \"" + Mount + "\"");
			// the loading bar goes once every file has ended, the broken one too
			Wait(() => Current == View && Images.Count == 2 && !Get<gui.Progress>(View, "MyProgress").Visible);
			// The drive's mount path is what LoadMedia2 loaded from.
			Assert.Equal(Mount, LoadMedia2.Letter);

			// Exit is expected to eject the drive; the wait ends once DriveMonitor no longer lists
			// the mount.
			Call(Form, "Exit");
			Wait(() => !DriveMonitor.GetInsertedDrives().Contains(Mount));
			// a poll of the kiosk's monitor, which then knows the drive is out
			Thread.Sleep(1500);
			Assert.Same(Get<object>(Form, "MyAttract"), Current);

			// taken out while loading
			Run("mount", "-o loop \"" + Dir + "usb.img\" \"" + Mount + "\"");
			Wait(() => Current == View && LoadMedia2.Stopped);
			// Cleared by hand, so the next wait sees only a stop caused by the unmount.
			LoadMedia2.Stopped = false;
			Run("umount", "\"" + Mount + "\"");
			Wait(() => LoadMedia2.Stopped);
		});
	}

	[Fact]
	public void PhotosFolderLoadsOnATouchAndShowsItsFolders()
	{
		KioskUI.Do(() =>
		{
			// set up in Printer Settings (its Apply sets the folder as shown), then a restart
			PrinterSettings.UsePhotosFolder = true;
			PrinterSettings.ShowFolders = true;
			// Setting the folder to its own value does what the settings form's Apply does; after
			// Save and Load it reads back as Dir + My Photos/.
			PrinterSettings.PhotosFolder = PrinterSettings.PhotosFolder;
			PrinterSettings.Save();
			PrinterSettings.Load();
			Assert.Equal(Dir + "My Photos/", PrinterSettings.PhotosFolder);
			Photo(Dir + "My Photos/a.png", 300, 200, Color.Red);
			Photo(Dir + "My Photos/Trip/b.png", 300, 200, Color.Blue);
			// A touch in the attract screen's corner starts the load from the photos folder.
			Touch(Get<Control>(Form, "MyAttract"), new Rectangle(0, 0, 10, 10));
			ArrayList Items = Get<ArrayList>(View, "MyItems");
			// With ShowFolders on, MyItems holds folder names first, then indexes into Images, so
			// the root shows Trip and then a.png.
			Wait(() => Current == View && Items.Count == 2);
			Assert.Equal("Trip", Items[0]);
			Assert.Equal("a.png", Images.Get((int)Items[1]).GetFileOnly());
			// Cell 0 opens Trip, whose list starts with .. for going up; touching .. returns
			// View.Folder to null.
			Touch(View, (Rectangle)Call(View, "GetCell", 0));
			Assert.Equal("Trip", View.Folder);
			Assert.Equal("..", Items[0]);
			Assert.Equal("b.png", Images.Get((int)Items[1]).GetFileOnly());
			Touch(View, (Rectangle)Call(View, "GetCell", 0));
			Assert.Null(View.Folder);
			// an edit is printed from its edit file; the kept photo's thumbnail stays the original for the next customer
			Touch(View, (Rectangle)Call(View, "GetCell", 1));
			Touch(Editor, "MyColour");
			// Option 0 of the colour tool changes the photo, so the back that follows has an edit
			// to save.
			TouchOption(0);
			Call(Form, "MyToolbar_OnBack", Form);
			Assert.True(File.Exists(PrinterSettings.GetEditFile(Images.Get((int)Items[1]).Filename)));
			Assert.Null(Images.Get((int)Items[1]).EditThumb);
		});
	}

	[Fact]
	public void LoadingShowsProgressAndAnEmptyFolderGoesBackToTheStart()
	{
		KioskUI.Do(() =>
		{
			// Total 4 and Progress 50, passed through the form's update handler, show the view's
			// bar at 50 percent; Progress 100 hides it.
			LoadMedia2.Total = 4;
			LoadMedia2.Progress = 50;
			Call(Form, "MyLoadMediaUpdate");
			gui.Progress P = Get<gui.Progress>(View, "MyProgress");
			Assert.True(P.Visible);
			Assert.Equal(50, P.Percent);
			LoadMedia2.Progress = 100;
			Call(Form, "MyLoadMediaUpdate");
			Assert.False(P.Visible);

			PrinterSettings.UsePhotosFolder = true;
			// An empty photos folder ends the load with Total 0 and Stopped set, and the form
			// returns to attract with the view hidden.
			Directory.CreateDirectory(Dir + "My Photos");
			Touch(Get<Control>(Form, "MyAttract"), new Rectangle(0, 0, 10, 10));
			Wait(() => LoadMedia2.Total == 0 && LoadMedia2.Stopped);
			Assert.Same(Get<object>(Form, "MyAttract"), Current);
			Assert.False(View.Visible);
		});
	}

	[Fact]
	public void ViewPagesThePhotosOpensOneAndOffersPrintAndBurn()
	{
		KioskUI.Do(() =>
		{
			// With Large browse size and 16 photos, one MyDown touch pages far enough that cell 0
			// holds the last photo, index 15.
			PrinterSettings.BrowseSize = "Large";
			for (int i = 0; i < 16; i++)
				Images.Add(Photo(Dir + i + ".png", 40, 30, Color.Green), null);
			LoadMedia2.Total = 16;
			LoadMedia2.Progress = 100;
			// TSLoaded is called directly, with Total and Progress set as a finished load leaves
			// them.
			Call(Form, "TSLoaded");
			Assert.Same(View, Current);
			// Burn stays hidden until AllowCDBurn is on and the view is refreshed.
			Assert.False(Get<gui.Button>(View, "MyBurn").Visible);
			Touch(View, "MyDown");
			Touch(View, (Rectangle)Call(View, "GetCell", 0));
			Assert.Same(Editor, Current);
			Assert.Same(Images.Get(15), Get<PhotoImage>(Editor, "MyImage"));

			Call(Form, "MyToolbar_OnBack", Form);
			Assert.Same(View, Current);
			PrinterSettings.AllowCDBurn = true;
			View.Refresh(false);
			Touch(View, "MyBurn");
			Assert.Same(Get<object>(Form, "MyChooseBurn"), Current);
			Call(Form, "MyToolbar_OnBack", Form);
			Touch(View, "MyPrint");
			Assert.Same(Get<object>(Form, "MyChooseImages"), Current);
		});
	}

	[Fact]
	public void EditorTrimsColoursUndoesAsDeepAsAllowedAndSavesTheEditFile()
	{
		KioskUI.Do(() =>
		{
			PrinterSettings.ClearSizes();
			// A single 4 x 6 size is the trim tool's only template, so option 0 on the 900 x 900
			// photo keeps the full height and cuts the width to 900 × 4 / 6 = 600.
			PrinterSettings.AddSize(new PrintSize(null, 4, 6, null, 0, 0, 1, null, null));
			// One undo step: undoing the colour brings back the red, trimmed photo and hides the
			// undo button.
			PrinterSettings.Undo = 1;
			Editor.UpdateTemplates();
			Edit(900, 900, Color.Red);
			Touch(Editor, "MyTrim");
			TouchOption(0);
			Assert.Equal(new Size(600, 900), Edited.Size);
			Touch(Editor, "MyBack");
			Touch(Editor, "MyColour");
			TouchOption(0);
			Assert.NotEqual(Color.Red.ToArgb(), Edited.GetPixel(10, 10).ToArgb());
			Touch(Editor, "MyBack");
			Touch(Editor, "MyUndo");
			Assert.Equal(Color.Red.ToArgb(), Edited.GetPixel(10, 10).ToArgb());
			Assert.False(Get<gui.Button>(Editor, "MyUndo").Visible);

			// Leaving the editor writes the edit file, which holds the 600 x 900 trim, and gives
			// the photo an EditThumb.
			Call(Form, "MyToolbar_OnBack", Form);
			using (FileStream S = File.OpenRead(PrinterSettings.GetEditFile(Images.Get(0).Filename)))
			using (Bitmap B = new Bitmap(S))
				Assert.Equal(new Size(600, 900), B.Size);
			Assert.NotNull(Images.Get(0).EditThumb);
		});
	}

	[Fact]
	public void ChosenFrameGoesRoundThePhotoAndToTheFrontOfTheList()
	{
		KioskUI.Do(() =>
		{
			// Seven plain frames of width 10, so framing the 100 x 100 photo adds 10 on each side,
			// giving 120 x 120.
			File.WriteAllText(Dir + "Frames.xml", "<frames>" + string.Concat(Enumerable.Repeat("<frame width=\"10\" />", 7)) + "</frames>");
			FrameSettings.Load();
			Frame[] Frames = Enumerable.Range(0, 7).Select(FrameSettings.GetFrame).ToArray();
			Edit(100, 100, Color.Red);
			Touch(Editor, "MyFrame");
			FrameChoice F = Get<FrameChoice>(Form, "MyFrameChoice");
			Assert.Same(F, Current);
			// Cell 6 picks the last frame; choosing it moves it to index 0 and writes Frames.xml.
			Touch(F, (Rectangle)Call(F, "GetCell", 6));
			Assert.Same(Editor, Current);
			Assert.Equal(new Size(120, 120), Edited.Size);
			Assert.Same(Frames[6], FrameSettings.GetFrame(0));
			Assert.True(File.Exists(Dir + "Frames.xml"));
		});
	}

	/// <summary>
	/// Xlib calls, used only by the text test to give the form the X keyboard focus directly.
	/// </summary>
	[DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr Name);
	[DllImport("libX11")] static extern int XSetInputFocus(IntPtr Display, IntPtr Window, int Revert, IntPtr Time);
	[DllImport("libX11")] static extern int XCloseDisplay(IntPtr Display);

	[Fact]
	public void TextTypedOnTheTouchKeyboardIsWrittenOnThePhoto()
	{
		KioskUI.Do(() =>
		{
			// With TouchKeyboard on, the text tool's option opens the entry screen together with
			// the on-screen keyboard.
			AppSettings.TouchKeyboard = true;
			Edit(400, 300, Color.Black);
			Touch(Editor, "MyText");
			TouchOption(0);
			gui.TextEntryContainer Entry = Get<gui.TextEntryContainer>(Form, "MyAddText");
			gui.Keyboard Keys = Get<gui.Keyboard>(Form, "MyKeyboard");
			Assert.Same(Entry, Current);
			Assert.True(Keys.Visible);
			// Ok with nothing typed leaves the entry screen open.
			Touch(Entry, "MyOk");
			Assert.Same(Entry, Current);

			// SendKeys types into the window that has the X focus, which a window manager would give
			IntPtr D = XOpenDisplay(IntPtr.Zero);
			// In Xlib, revert 1 is RevertToPointerRoot and a time of zero is CurrentTime.
			XSetInputFocus(D, Form.Handle, 1, IntPtr.Zero);
			XCloseDisplay(D);
			// Shift makes the next letter a capital and types nothing itself
			foreach (string T in new[] { "Shift", "H", "i" })
				Touch(Keys, Get<List<gui.Key>>(Keys, "MyKeys").Single(K => K.Text == T).Bounds);
			// Inside KioskUI.Do, Wait's DoEvents pumps the kiosk's own queue, which lets the typed
			// keys reach the entry.
			Wait(() => Entry.Value == "Hi");
			Touch(Entry, "MyOk");
			Assert.Same(Editor, Current);
			// The text on the black photo must put some bright pixel, with R and G above 200, on
			// row 240 across the 400 pixel width.
			Assert.Contains(Enumerable.Range(0, 400).Select(X => Edited.GetPixel(X, 240)), P => P.R > 200 && P.G > 200);
		});
	}
}

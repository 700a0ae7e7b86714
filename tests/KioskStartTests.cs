/*
 * Drives the one shared kiosk form through its start-up screens. It calls the form's private
 * handlers by name on the kiosk's own thread through KioskUI.Do, then checks which screen
 * MyCurrentMenu holds and which controls are visible. Each test starts from the attract screen
 * with the timeout off, as the KioskTest constructor leaves it. The base Dispose calls Exit again
 * afterwards. The last test instead starts the built program as a separate mono process and checks
 * that it writes no error log.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.User;
using Teltevex.Photo;
using Teltevex.Photo.Library;
using Xunit;
using gui = Teltevex.Client.TouchGUI;
using static Reach;

// The kiosk's start (issue 6): attract, insert media, exit, timeout, back, admin pin pad, quit.
[Collection("ContentFolder")]
public class KioskStartTests : KioskTest
{
	public KioskStartTests()
	{
		// Set before each test, so exit is expected to go through the confirm box; the exit test
		// checks that the box is parented to the form.
		AppSettings.ConfirmExit = true;
	}

	[Fact]
	public void OpensFullScreenOnTheAttractScreen()
	{
		Assert.Equal(FormBorderStyle.None, Form.FormBorderStyle);
		// Full screen is checked as a borderless form exactly the size of the primary screen's
		// bounds.
		Assert.Equal(Screen.PrimaryScreen.Bounds.Size, Form.Size);
		Assert.Same(Get<object>(Form, "MyAttract"), Current);
		Assert.True(((Control)Current).Visible);
		Assert.False(Get<Control>(Form, "MyToolbar").Visible);
	}

	[Fact]
	public void ATouchShowsInsertMediaWithTheToolbar()
	{
		// The attract screen is touched by invoking its protected OnMouseDown with a left press at
		// (50, 50); no mouse up is sent.
		KioskUI.Do(() => Call(Get<object>(Form, "MyAttract"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0)));
		Assert.IsType<InsertMedia>(Current);
		Assert.True(((Control)Current).Visible);
		Assert.True(Get<Control>(Form, "MyToolbar").Visible);
	}

	[Fact]
	public void ExitAsksThenNoStaysAndYesLeaves()
	{
		Control Confirm = Get<Control>(Form, "MyConfirmExit");
		KioskUI.Do(() =>
		{
			// Going to the view screen first lets the No branch be checked as returning to that
			// screen, not to attract.
			Call(Form, "ShowMenu", MenuTypes.ViewImages);
			Call(Form, "MyToolbar_OnExit", Form);
			Assert.Same(Form, Confirm.Parent);
			Call(Form, "MyConfirmExit_OnNo", Confirm);
			// The confirm box counts as closed once it is removed from the form, so its Parent
			// drops to null.
			Assert.Null(Confirm.Parent);
			Assert.Same(Get<object>(Form, "MyViewImages"), Current);
			Call(Form, "MyToolbar_OnExit", Form);
			Call(Form, "MyConfirmExit_OnYes", Confirm);
		});
		Assert.Null(Confirm.Parent);
		Assert.Same(Get<object>(Form, "MyAttract"), Current);
	}

	[Fact]
	public void TheTimeoutReturnsToTheAttractScreen()
	{
		// The screen is expected unchanged after 500 ms and back on attract within a further 3
		// seconds.
		AppSettings.Timeout = 1;
		KioskUI.Do(() => Call(Form, "ShowMenu", MenuTypes.InsertMedia));
		Thread.Sleep(500);
		Assert.IsType<InsertMedia>(Current);
		Wait(() => Current is gui.Attract, 3);
		Assert.Same(Get<object>(Form, "MyAttract"), Current);
	}

	[Fact]
	public void BackWalksTheHistory()
	{
		KioskUI.Do(() =>
		{
			Call(Form, "ShowMenu", MenuTypes.ViewImages);
			Call(Form, "ShowMenu", MenuTypes.ChooseImages);
			Call(Form, "ShowMenu", MenuTypes.PreviewImages);
			// Three screens pushed, then three backs: each back pops one entry, and the third
			// lands on attract.
			Call(Form, "MyToolbar_OnBack", Form);
			Assert.Same(Get<object>(Form, "MyChooseImages"), Current);
			Call(Form, "MyToolbar_OnBack", Form);
			Assert.Same(Get<object>(Form, "MyViewImages"), Current);
			Call(Form, "MyToolbar_OnBack", Form);
		});
		Assert.Same(Get<object>(Form, "MyAttract"), Current);
		// After the last back, the history holds only the Title entry.
		Assert.Equal(new ArrayList { MenuTypes.Title }, Get<object>(Form, "MyHistory"));
	}

	[Fact]
	public void ThePinPadOpensTheControlPanelOnlyForTheAdminPin()
	{
		Form Panel = Get<Form>(Form, "MyControlPanel");
		int Shown = 0;
		// Counts each time the control panel becomes visible and closes it through BeginInvoke, so
		// the close runs after the visibility change has finished rather than inside it.
		EventHandler Close = (s, e) => { if (Panel.Visible) { Shown++; Panel.BeginInvoke(new MethodInvoker(Panel.Close)); } };
		Panel.VisibleChanged += Close;
		try
		{
			// The admin pin with a 9 appended is tried first, so Shown must still be 0 after it
			// and 1 after the real pin.
			foreach (string Pin in new[] { AppSettings.AdminPin + "9", AppSettings.AdminPin })
			{
				gui.PinPad Pad = null;
				KioskUI.Do(() =>
				{
					Call(Form, "ShowPinPad");
					Pad = Get<gui.PinPad>(Form, "MyPinPad");
					Assert.Same(Form, Pad.Parent);
					Pad.Pin = Pin;
					Call(Form, "MyPinPad_OnEnter", Pad);
				});
				// Whether the pin is right or wrong, Enter removes the pad from the form.
				Assert.Null(Pad.Parent);
				Assert.Equal(Pin == AppSettings.AdminPin ? 1 : 0, Shown);
			}
		}
		finally { Panel.VisibleChanged -= Close; }
	}

	[Fact]
	public void QuitClosesTheKiosk()
	{
		ContextMenu Menu = Get<ContextMenu>(Form, "SpareMenu");
		bool Closing = false;
		// the kiosk stays for the other tests
		FormClosingEventHandler Keep = (s, e) => { Closing = true; e.Cancel = true; };
		// Cancelling FormClosing keeps the shared kiosk alive while still recording that Quit
		// tried to close it; the handler is removed in finally so later tests close normally.
		Form.FormClosing += Keep;
		try
		{
			// Quit is found by its text in SpareMenu and clicked on the kiosk's thread; First
			// throws if no item has that text.
			KioskUI.Do(Menu.MenuItems.Cast<MenuItem>().First(M => M.Text == "Quit").PerformClick);
		}
		finally { Form.FormClosing -= Keep; }
		Assert.True(Closing);
	}

	[Fact]
	public void AFreshStartLogsNoError()
	{
		// the program itself, started as the README starts it, with the content folder beside it
		string Log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content/Errors.log");
		// Deleted first, so any log found afterwards was written by this run.
		File.Delete(Log);
		using (System.Diagnostics.Process Kiosk = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", "TeltevexPhoto.exe") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory }))
		{
			// The program gets six seconds, must still be running at the end of them, and is then
			// killed.
			Thread.Sleep(6000);
			Assert.False(Kiosk.HasExited);
			Kiosk.Kill();
		}
		// When the log exists, its text becomes the failure message.
		Assert.False(File.Exists(Log), File.Exists(Log) ? File.ReadAllText(Log) : null);
	}
}

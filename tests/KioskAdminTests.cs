/*
 * Runs the kiosk's CD burn, Bluetooth receiving and admin menu dialogs through PhotoForm, relying
 * on the KioskTest base for the form, its current screen and touches. Menu items are clicked and
 * dialog buttons pressed with BeginInvoke, so a modal dialog they open does not block the test
 * thread; the test then finds the dialog by title and edits its fields on the UI thread through
 * KioskUI.Do. For each test, preferences go to a Preferences.xml in the test folder, and the tests
 * read that file to see what was saved. Shared settings that a test changes are put back in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Client.User;
using Teltevex.Photo;
using Teltevex.Photo.Library;
using Xunit;
using static Reach;

// CD burn, Bluetooth photos and the admin menu (issue 9) through PhotoForm's own flow.
[Collection("ContentFolder")]
public class KioskAdminTests : KioskTest
{
	/// <summary>
	/// The original preferences file name is kept so Dispose can restore it before the base class
	/// tears down.
	/// </summary>
	string OldPreferences = AppSettings.FileName;

	public KioskAdminTests()
	{
		AppSettings.FileName = Dir + "Preferences.xml";
	}

	public override void Dispose()
	{
		AppSettings.FileName = OldPreferences;
		base.Dispose();
	}

	static IEnumerable<MenuItem> Items(Menu.MenuItemCollection C)
	{
		// Flattens the menu tree depth first, so items inside submenus are found by their text
		// too.
		return C.Cast<MenuItem>().SelectMany(I => new[] { I }.Concat(Items(I.MenuItems)));
	}

	// clicks an item of the kiosk's menu (the right-click menu and the control panel's buttons)
	void Click(string Item)
	{
		// BeginInvoke returns at once; an item that opens a modal dialog would otherwise block
		// here until that dialog closed. First throws when no item has the text.
		Form.BeginInvoke(new MethodInvoker(Items(Get<ContextMenu>(Form, "SpareMenu").MenuItems).First(I => I.Text == Item).PerformClick));
	}

	static IEnumerable<Control> All(Control C)
	{
		return C.Controls.Cast<Control>().SelectMany(X => new[] { X }.Concat(All(X)));
	}

	// presses a dialog's button (what it opens next may be modal too)
	static void Press(Form D, string Text)
	{
		// Queued on the dialog for the same reason as Click, since the button may open another
		// modal window.
		D.BeginInvoke(new MethodInvoker(((System.Windows.Forms.Button)All(D).First(B => B is System.Windows.Forms.Button && B.Text == Text)).PerformClick));
	}

	static Control Field(Form D, string Name)
	{
		// Searches all descendants by name; [0] throws when none exists.
		return D.Controls.Find(Name, true)[0];
	}

	[Fact]
	public void ABurnWritesTheChosenPhotosToTheDisc()
	{
		string Disc = Dir + "Disc/";
		// CDWriter.Drives reads TELTEVEX_DISC, so the burn's one drive is this folder and each
		// written photo is copied into it.
		Environment.SetEnvironmentVariable("TELTEVEX_DISC", Disc);
		KioskUI.Do(() =>
		{
			Images.Add(Photo(Dir + "Card/a.png", 64, 48, Color.White), null);
			Images.Add(Photo(Dir + "Card/b.png", 64, 48, Color.White), null);
			Call(Form, "ShowMenu", MenuTypes.ViewImages);
			Call(Form, "MyViewImages_OnBurn", Form);
			ChooseBurn Choose = Get<ChooseBurn>(Form, "MyChooseBurn");
			Assert.Same(Choose, Current);
			// After one touch on tile 0, the asserts expect b.png alone on the disc.
			Touch(Choose, (Rectangle)Call(Choose, "GetTile", 0));
			Touch(Choose, "MyOk");
			Assert.IsType<CDBurnAgreement>(Current);
			Touch((Control)Current, "MyAccept");
			Wait(() => Current == Get<object>(Form, "MyViewImages"));
		});
		Assert.Equal(new[] { "b.png" }, Directory.GetFiles(Disc).Select(Path.GetFileName));
	}

	[Fact]
	public void ABurnToADriveThatIsNotThereFailsOnTheBurner()
	{
		// CDWriter.Drives offers a single folder, so drive "2" is not among them and the burn is
		// expected to log BurnNoDrive with that name.
		PrinterSettings.CDBurnDrive = "2";
		KioskUI.Do(() =>
		{
			Images.Add(Photo(Dir + "Card/a.png", 64, 48, Color.White), null);
			Call(Form, "ShowMenu", MenuTypes.ViewImages);
			// The chooser and agreement screens are skipped by calling their completion handlers
			// directly.
			Call(Form, "MyChooseBurn_OnComplete", Form);
			Call(Form, "MyCDBurnAgreement_OnComplete", Form);
		});
		// The error is awaited from the test thread, outside KioskUI.Do; the Burner screen stays
		// current after the failure.
		Wait(() => File.Exists(Dir + "Errors.log") && File.ReadAllText(Dir + "Errors.log").Contains("CD Burn: " + Language.Get("BurnNoDrive", "2")));
		Assert.IsType<Burner>(Current);
	}

	[Fact]
	public void ABluetoothPhotoShowsThenGoesOnToThePhotos()
	{
		KioskUI.Do(() =>
		{
			// Receiver watches the Bluetooth folder under the content folder and hands each file
			// created or renamed there to Radio.NewPhoto.
			PrinterSettings.AllowBluetooth = true;
			try
			{
				// The photo is drawn elsewhere and moved in, so it arrives in the watched folder
				// complete and in one step.
				File.Move(Photo(Dir + "sent.png", 64, 48, Color.White), Dir + "Bluetooth/sent.png");
				BluetoothImage Shown = Get<BluetoothImage>(Form, "MyBluetoothImage");
				Wait(() => Current == Shown && Shown.CurrentImage != null);
				Touch(Shown, "MyOk");
				// OK goes on to the photos, with the received file added to Images as its first
				// photo.
				Assert.Same(Get<object>(Form, "MyViewImages"), Current);
				Assert.Equal(Dir + "Bluetooth/sent.png", Images.Get(0).Filename);
			}
			finally { PrinterSettings.AllowBluetooth = false; }
		});
	}

	[Fact]
	public void PreferencesAreSavedAndLockTheMenu()
	{
		bool Told = false;
		SimpleEventHandler Heard = S => Told = true;
		AppSettings.OnMenuLockChanged += Heard;
		try
		{
			Click("Preferences");
			Form D = Dialog("Preferences");
			KioskUI.Do(() => ((CheckBox)Field(D, "Menu Lock")).Checked = true);
			Press(D, "Apply");
			Wait(() => !D.Visible);
			// Applying the lock raises OnMenuLockChanged, and the kiosk then has no context menu.
			Assert.True(Told);
			Assert.Null(Form.ContextMenu);
			Assert.Contains("menulock=\"True\"", File.ReadAllText(AppSettings.FileName));
		}
		finally
		{
			AppSettings.OnMenuLockChanged -= Heard;
			// The lock is cleared on the UI thread whatever the outcome, so later tests can still
			// use the menu.
			KioskUI.Do(() => AppSettings.MenuLock = false);
		}
	}

	[Fact]
	public void PrinterSettingsAndTheBluetoothPinAreSaved()
	{
		Click("Printer Settings");
		Form D = Dialog("Printer Settings");
		KioskUI.Do(() => Field(D, "Bluetooth Pin").Text = "4321");
		Press(D, "Apply");
		Wait(() => !D.Visible);
		Assert.True(File.Exists(Dir + "PrinterSettings.xml"));
		// Printer settings also write a PrinterSettings.xml of their own, but the pin is checked
		// in the preferences file.
		Assert.Contains("bluetoothpin=\"4321\"", File.ReadAllText(AppSettings.FileName));
	}

	[Fact]
	public void StylesChangeTheColoursAndAreKept()
	{
		Color Old = Style.PanelColor;
		int Told = 0;
		SimpleEventHandler Heard = S => Told++;
		Style.OnStyleChanged += Heard;
		try
		{
			Click("Styles");
			Form D = Dialog("Styles");
			KioskUI.Do(() => Field(D, "Panel Color").BackColor = Color.Red);
			Press(D, "Apply");
			Wait(() => !D.Visible);
			// Compared by ARGB because Color equality also compares how a colour was named, not
			// only its value.
			Assert.Equal(Color.Red.ToArgb(), Style.PanelColor.ToArgb());
			Assert.True(Told > 0);
			Assert.Contains("#FF0000", File.ReadAllText(AppSettings.FileName));
		}
		finally
		{
			Style.OnStyleChanged -= Heard;
			// Clears the saved styles before the panel colour is restored.
			AppSettings.Styles = "";
			KioskUI.Do(() => Style.PanelColor = Old);
		}
	}

	[Fact]
	public void TheLicenceServerRefusesTheKey()
	{
		Click("License");
		Form D = Dialog("License");
		KioskUI.Do(() => Field(D, "Key").Text = "ABCD-EFGH");
		Press(D, "Apply");
		// the refusal's message box, over the dialog
		Close(Dialog("License", D));
		Wait(() => !D.Visible);
	}

	// an item that PhotoForm hands on to the framework
	[Fact]
	public void AboutShowsTheTitle()
	{
		Click("About");
		Close(Dialog("About Teltevex Photo"));
	}

	[Fact]
	public void AutoUpdateIsSaved()
	{
		MenuItem Item = Get<MenuItem>(Form, "AutoUpdate");
		bool Was = Item.Checked;
		Click("Auto Update");
		Wait(() => Item.Checked != Was);
		Assert.Equal(!Was, AppSettings.AutoUpdate);
		Assert.Contains("autoupdate=\"" + !Was + "\"", File.ReadAllText(AppSettings.FileName));
		// A second click on the UI thread puts the setting back.
		KioskUI.Do(Item.PerformClick);
	}

	[Fact]
	public void TheUpdateCheckSaysWhetherThisVersionIsCurrentAndRunsAtStart()
	{
		string Old = AppSettings.UpdateServer;
		// UpdateServer here is a local file, from which the check reads a version.
		AppSettings.UpdateServer = Dir + "version.txt";
		try
		{
			File.WriteAllText(AppSettings.UpdateServer, Tools.Version.ToString());
			Click("Check For Updates");
			// A file holding the running version gives Up To Date.
			Close(Dialog("Up To Date"));
			// Then a version one major step higher, e.g. 3.0 when running 2.4, gives Update
			// Available.
			File.WriteAllText(AppSettings.UpdateServer, new Version(Tools.Version.Major + 1, 0).ToString());
			AppSettings.AutoUpdate = true;
			FullForm Started = null;
			// With AutoUpdate on, showing a new FullForm runs the check by itself, with no menu
			// click.
			Form.BeginInvoke(new MethodInvoker(() => { Started = new FullForm("Started", Form.Icon, true); Started.Show(); }));
			Close(Dialog("Update Available"));
			KioskUI.Do(Started.Dispose);
		}
		finally
		{
			AppSettings.UpdateServer = Old;
			AppSettings.AutoUpdate = false;
		}
	}
}

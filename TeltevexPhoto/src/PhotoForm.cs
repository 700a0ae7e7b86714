/*
 * Runs a full-screen photo kiosk as a set of child screens stacked in one form, only one of which
 * is visible at a time. ShowMenu switches screens and pushes each one onto MyHistory; the
 * toolbar's Back pops that stack, and Exit clears it and returns to the attract screen. Media
 * loading runs on a worker thread and reports back through static events that are marshalled onto
 * the UI thread with Invoke. The print path runs from view, choose and preview through per-option
 * choices, user details, agreement and an optional pin to printing. The burn path runs from
 * choose-burn through its agreement to the burner. An idle timer calls Exit when it fires.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.User;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Menus;
using gui = Teltevex.Client.TouchGUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Teltevex.Photo.Library.Bluetooth;
using Teltevex.Client.GUI.ThreadSafe;

namespace Teltevex.Photo {
	public class PhotoForm : FullForm {
		
		/// <summary>
		/// Idle timer created by StartTimeout; it is null whenever no timeout is running.
		/// </summary>
		System.Threading.Timer Timeout;
		gui.Attract MyAttract = new gui.Attract();

		/// <summary>
		/// One chosen value per print option, filled in order by MyPrintSubOptions_OnComplete and
		/// passed to printing; TSLoaded and Exit reset it to an empty array.
		/// </summary>
		string[] PrintSubOptions;

		/// <summary>
		/// Position in PrintSubOptions of the option currently shown by ShowSubOption.
		/// </summary>
		int PrintSubOptionIndex;

		MenuItemPlus AutoUpdate;

		/// <summary>
		/// Holds the built menu so AppSettings_OnMenuLockChanged can attach it again after the menu
		/// lock has removed it.
		/// </summary>
		ContextMenu SpareMenu;

		gui.Toolbar MyToolbar = new gui.Toolbar();
		gui.ControlPanel MyControlPanel;
		
		InsertMedia MyInsertMedia = new InsertMedia();
		
		/// <summary>
		/// Screen now visible; ShowMenu hides it before showing the next one.
		/// </summary>
		gui.RenderContainer MyCurrentMenu;

		BluetoothImage MyBluetoothImage = new BluetoothImage();
		ViewImages MyViewImages = new ViewImages();
		ImageEditor MyImageEditor = new ImageEditor();
		ChooseImages2 MyChooseImages = new ChooseImages2();
		PreviewImages MyPreviewImages = new PreviewImages();
		ChooseBurn MyChooseBurn = new ChooseBurn();

		gui.SelectContainer MyPrintSubOptions = new gui.SelectContainer();
		
		gui.TextEntryContainer MyUserName = new gui.TextEntryContainer();
		gui.TextEntryContainer MyUserPhone = new gui.TextEntryContainer();
		gui.TextEntryContainer MyAddText = new gui.TextEntryContainer();

		DriveMonitor MyDriveMonitor = new DriveMonitor();

		gui.Keyboard MyKeyboard = new gui.Keyboard();
		gui.NumericKeyboard MyNumericKeyboard = new gui.NumericKeyboard();

		PrintPhotoAgreement MyPrintPhotoAgreement = new PrintPhotoAgreement();
		CDBurnAgreement MyCDBurnAgreement = new CDBurnAgreement();

		PrintMedia MyPrintMedia = new PrintMedia();
		Burner MyBurner = new Burner();

		LoginMenu MyDirectPrintLogin = new LoginMenu();

		FrameChoice MyFrameChoice = new FrameChoice();

		/// <summary>
		/// Stack of MenuTypes values, one per ShowMenu call except LoadMedia; the last entry is the
		/// current screen and the constructor and Exit leave Title at the bottom.
		/// </summary>
		ArrayList MyHistory = new ArrayList();

		/// <summary>
		/// Not added to Controls; it is shown as an overlay through ShowGhost from
		/// MyToolbar_OnExit.
		/// </summary>
		ConfirmExitControl MyConfirmExit = new ConfirmExitControl();

		public PhotoForm() : base("Teltevex Photo", new Icon(typeof(PhotoForm), "Photo.ico"), true) {
			
			AppSettings.PinpadPosition = PinpadPositions.Centre;
			SetStyle(ControlStyles.UserMouse, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			
			ContextMenu = new ContextMenu();
			
			SpareMenu = new ContextMenu();
			SpareMenu.MenuItems.Add(new MenuItemTitle("Teltevex Photo"));

			SpareMenu.MenuItems.Add(new MenuItemPlus("Preferences", Tico.Edit, new EventHandler(OnMenuPress), Shortcut.F3, "F3"));
			SpareMenu.MenuItems.Add(new MenuItemPlus("Printer Settings", Tico.Admin, new EventHandler(OnMenuPress), Shortcut.F4, "F4"));

			SpareMenu.MenuItems.Add(new MenuItemPlus("Styles", Tico.Custom0, new EventHandler(OnMenuPress), Shortcut.F8, "F8"));
			
			SpareMenu.MenuItems.Add(new MenuItemPlus("License", Tico.Lock, new EventHandler(OnMenuPress)));
			
			SpareMenu.MenuItems.Add(new MenuItemPlus("About", Tico.Info, new EventHandler(OnMenuPress), Shortcut.CtrlI, "Ctrl+I"));
			SpareMenu.MenuItems.Add(new MenuItemPlus("TELTEVEX.com", Tico.Language, new EventHandler(OnMenuPress)));
			
			MenuItem Updates = new MenuItemPlus("Updates", Tico.Update, null);
			SpareMenu.MenuItems.Add(Updates);

			AutoUpdate = new MenuItemPlus("Auto Update", Tico.Update, new EventHandler(OnMenuPress), Shortcut.CtrlShiftW, "Ctrl+Shift+W");

            AutoUpdate.Checked = AppSettings.AutoUpdate;
			
			Updates.MenuItems.Add(AutoUpdate);
			Updates.MenuItems.Add(new MenuItemPlus("Check For Updates", Tico.Language, new EventHandler(OnMenuPress), Shortcut.CtrlW, "Ctrl+W"));
			
			SpareMenu.MenuItems.Add(new MenuItemPlus("Help", Tico.Help, new EventHandler(OnMenuPress), Shortcut.F1, "F1"));
			SpareMenu.MenuItems.Add(new MenuItemPlus("Quit", Tico.Quit, new EventHandler(OnMenuPress), Shortcut.CtrlQ, "Ctrl+Q"));
			
			// Holds every menu item built above, so the control panel and the right-click menu
			// share the same items and handlers.
			MyControlPanel = new ControlPanel(SpareMenu, this.Icon, 4, true);
			AppSettings.OnMenuLockChanged += new SimpleEventHandler(AppSettings_OnMenuLockChanged);
			AppSettings.OnTouchKeyboardChanged += new SimpleEventHandler(AppSettings_OnTouchKeyboardChanged);
			// With the menu lock on, the form has no context menu; SpareMenu stays built for when
			// the lock is lifted.
			if(AppSettings.MenuLock) {
				ContextMenu = null;
			}
			else {
				ContextMenu = SpareMenu;
			}

			((gui.IAttract)MyAttract).OnStart +=new SimpleEventHandler(MyAttract_OnStart);

			// These events are raised from the loading thread, so their handlers re-enter through
			// Invoke.
			Teltevex.Photo.Library.Images.OnUpdate += new VEmpty(MyLoadMediaUpdate);
			LoadMedia2.OnCounted += new VEmpty(LoadMedia2_OnCounted);
			MyBluetoothImage.OnComplete += new SimpleEventHandler(MyBluetoothImage_OnComplete);

			MyViewImages.OnView += new VInt(MyViewImages_OnView);
			MyViewImages.OnPrint += new SimpleEventHandler(MyViewImages_OnPrint);
			MyViewImages.OnBurn += new SimpleEventHandler(MyViewImages_OnBurn);
			MyChooseImages.OnComplete += new SimpleEventHandler(MyChooseImages_OnComplete);
			MyPreviewImages.OnComplete += new SimpleEventHandler(MyPreviewImages_OnComplete);
			MyChooseBurn.OnComplete += new SimpleEventHandler(MyChooseBurn_OnComplete);
			MyPrintSubOptions.OnComplete += new SimpleEventHandler(MyPrintSubOptions_OnComplete);
			MyPrintPhotoAgreement.OnComplete += new SimpleEventHandler(MyPrintPhotoAgreement_OnComplete);
			MyCDBurnAgreement.OnComplete += new SimpleEventHandler(MyCDBurnAgreement_OnComplete);
			MyPrintMedia.OnComplete += new SimpleEventHandler(MyPrintMedia_OnComplete);
			MyBurner.OnComplete += new SimpleEventHandler(MyBurner_OnComplete);

			// Touches on these long-lived screens restart the idle timer, so an active user is not
			// sent back to the title.
			MyChooseImages.MouseDown += new MouseEventHandler(Timeout_MouseDown);
			MyPreviewImages.MouseDown += new MouseEventHandler(Timeout_MouseDown);
			MyChooseBurn.MouseDown+=new MouseEventHandler(Timeout_MouseDown);

			MyFrameChoice.OnComplete += new SimpleEventHandler(MyFrameChoice_OnComplete);

			MyImageEditor.MouseDown += new MouseEventHandler(Timeout_MouseDown);
			MyImageEditor.OnFrameChoice += new SimpleEventHandler(MyImageEditor_OnFrameChoice);
			MyImageEditor.OnAddText += new SimpleEventHandler(MyImageEditor_OnAddText);

			MyDirectPrintLogin.OnPin += new SimpleEventHandler(MyDirectPrintLogin_OnPin);

			MyConfirmExit.OnNo += new SimpleEventHandler(MyConfirmExit_OnNo);
			MyConfirmExit.OnYes += new SimpleEventHandler(MyConfirmExit_OnYes);

			// Every screen is added once; all except MyAttract are hidden below, and ShowMenu
			// changes visibility from then on.
			Controls.Add(MyAttract);
			Controls.Add(MyBluetoothImage);
			Controls.Add(MyInsertMedia);
			Controls.Add(MyToolbar);

			Controls.Add(MyViewImages);
			Controls.Add(MyChooseImages);
			Controls.Add(MyPreviewImages);
			Controls.Add(MyChooseBurn);
			Controls.Add(MyImageEditor);
			Controls.Add(MyPrintSubOptions);
			Controls.Add(MyUserName);
			Controls.Add(MyUserPhone);
			Controls.Add(MyAddText);
			Controls.Add(MyKeyboard);
			Controls.Add(MyNumericKeyboard);
			Controls.Add(MyPrintPhotoAgreement);
			Controls.Add(MyCDBurnAgreement);
			Controls.Add(MyPrintMedia);
			Controls.Add(MyBurner);
			Controls.Add(MyFrameChoice);

			Controls.Add(MyDirectPrintLogin);
			MyDirectPrintLogin.Visible = false;

			MyFrameChoice.Visible = false;

			MyBurner.Visible= false;

			MyPrintMedia.Visible = false;

			MyCDBurnAgreement.Visible = false;

			MyPrintPhotoAgreement.Visible = false;

			MyKeyboard.Visible = false;
			MyNumericKeyboard.Visible = false;

			MyInsertMedia.Visible = false;
			MyBluetoothImage.Visible = false;

			MyToolbar.Visible = false;

			MyViewImages.Visible = false;

			MyImageEditor.Visible = false;

			MyChooseImages.Visible = false;
			MyPreviewImages.Visible = false;
			MyChooseBurn.Visible = false;

			MyPrintSubOptions.Visible = false;

			// choose my options

			MyKeyboard.SingleLine = true;
			MyUserName.Visible = false;
			MyUserName.Text = Language.Get("DetailsName");			
			MyUserName.Help = Language.Get("DetailsNameHelp");
			MyUserName.Required = true;
			MyUserName.OnComplete += new SimpleEventHandler(MyUserName_OnComplete);

			MyUserPhone.Visible = false;
			MyUserPhone.Text = Language.Get("DetailsNumber");			
			MyUserPhone.Help = Language.Get("DetailsNumberHelp");
			MyUserPhone.Required = true;
			MyUserPhone.OnComplete += new SimpleEventHandler(MyUserPhone_OnComplete);

			MyAddText.Visible = false;
			MyAddText.Text = Language.Get("EditText");			
			MyAddText.Help = Language.Get("AddTextHelp");
			MyAddText.Required = true;
			MyAddText.OnComplete += new SimpleEventHandler(MyAddText_OnComplete);

			MyToolbar.OnExit += new SimpleEventHandler(MyToolbar_OnExit);
			MyToolbar.OnBack += new SimpleEventHandler(MyToolbar_OnBack);

			MyImageEditor.OnComplete += new SimpleEventHandler(MyImageEditor_OnComplete);

			// Matches the initial Title history entry below, so the first ShowMenu hides the
			// attract screen.
			MyCurrentMenu = MyAttract;

			BackColor = Style.BackgroundColor;
			Style.OnStyleChanged += new SimpleEventHandler(Style_OnStyleChanged);

			MyDriveMonitor.OnInsertMedia += new DriveChange(MyDriveMonitor_OnInsertMedia);
			MyDriveMonitor.OnRemoveMedia += new DriveChange(MyDriveMonitor_OnRemoveMedia);

			MyHistory.Add(MenuTypes.Title);

			// Lays out all screens before the form is first shown.
			OnResize(null);

			Key.OnSendKey += new SimpleEventHandler(Key_OnSendKey);
			Radio.OnNewPhoto += new NewPhotoHandler(Radio_OnNewPhoto);

			MyAttract.Refresh();
		}
		private void MyConfirmExit_OnYes(object Sender) {
			Exit();
		}
		private void MyConfirmExit_OnNo(object Sender) {
			HideGhost();
		}

		/// <summary>
		/// Raised on the loading thread once counting finishes; TSLoaded must run on the UI thread
		/// because it changes screens.
		/// </summary>
		private void LoadMedia2_OnCounted() {
			if(InvokeRequired) {
				Invoke(new VEmpty(TSLoaded));
			} else {
				TSLoaded();
			}
		}
		private void MyLoadMediaUpdate() {
			Console.WriteLine("Load Media Update");
			if(InvokeRequired) {
				Invoke(new VEmpty(TSUpdate));
			} else {
				TSUpdate();
			}
		}

		/// <summary>
		/// Refreshes the image lists while loading continues; the attract screen is skipped, and
		/// any exception from repainting is ignored.
		/// </summary>
		private void TSUpdate() {
			Console.WriteLine("Progress " + LoadMedia2.Progress);
			MyViewImages.Refresh(false);
			MyChooseBurn.Refresh(false);
			MyChooseImages.Refresh(false, null);
			try {
				if(MyCurrentMenu != null) {
					if(MyCurrentMenu != MyAttract) {
						MyCurrentMenu.Invalidate();
					}
				}
			} catch {}
		}
		/// <summary>
		/// If the media held at least one image the user goes to ViewImages, otherwise the session
		/// ends back at the title.
		/// </summary>
		private void TSLoaded() {
			PrintSubOptions = new string[0];
			if(LoadMedia2.Total > 0) {
				MyViewImages.Refresh(true);
				ShowMenu(MenuTypes.ViewImages);
			} else {
				Exit();
			}
		}

		private void MyDirectPrintLogin_OnPin(object Sender) {
			// Accepts either the configured direct-print pin or the pin that TSPrintPin stored in
			// CalcPin; a wrong entry records an error and clears the field for another try.
			if(MyDirectPrintLogin.Pin == PrinterSettings.DirectPrintPin || MyDirectPrintLogin.Pin == MyDirectPrintLogin.CalcPin) {
				if(InvokeRequired) {
					Invoke(new VEmpty(TSPrintMedia), null);
				} else {
					TSPrintMedia();
				}
			} else {
				Errors.AddError("Direct Pin", "Unable to continue, the pin entered was not correct.", false);
				MyDirectPrintLogin.Pin = "";
			}
		}

		private void MyBluetoothImage_OnComplete(object Sender) {
			
			// Removes every trailing Bluetooth entry so Back from ViewImages does not return to
			// the single-photo screen.
			while(MyHistory.Count > 0 && (MenuTypes)MyHistory[MyHistory.Count - 1] == MenuTypes.Bluetooth) {
				MyHistory.RemoveAt(MyHistory.Count - 1);
			}
						
			MyViewImages.Refresh(false);
			ShowMenu(MenuTypes.ViewImages);
		}

		private void Radio_OnNewPhoto(string Filename, string UserAddress) {
			// In photos-folder mode incoming photos are ignored here.
			if(PrinterSettings.UsePhotosFolder) {
				
			} else {
				if(InvokeRequired) {
					Invoke(new VStringString(TSNewPhoto), Filename, UserAddress);
				} else {
					TSNewPhoto(Filename, UserAddress);
				}
			}
		}

		private void TSNewPhoto(string Filename, string UserAddress) {
			// A photo that arrives while the kiosk is idle starts a new session: the image list
			// and copy counts are cleared, and every other file in the photo's folder is deleted.
			// The path comparison ignores case, and files that cannot be deleted are skipped.
			if(MyCurrentMenu == MyAttract || MyCurrentMenu == MyInsertMedia) {
				Teltevex.Photo.Library.Images.Clear();
				PrinterSettings.IClearCopies();
			
				string dir = Path.GetDirectoryName(Filename);
				
				string[] Files = Directory.GetFiles(dir);
				
				for(int i = 0; i < Files.Length; i++) {
					if(String.Compare(Files[i], Filename, true) != 0) {
						try {
							File.Delete(Files[i]);
						} catch {
							// do nothing
						}
					}
				}
			}
			
			// A photo arriving mid-session is added to the current list instead; either way the
			// Bluetooth screen is shown with its own timeout.
			MyBluetoothImage.CurrentImage = Teltevex.Photo.Library.Images.Add(Filename, null);
			ShowMenu(MenuTypes.Bluetooth);
			MyBluetoothImage.StartTimeout();
		}

		private void MyPreviewImages_OnComplete(object Sender) {
			// Per-option choices are collected only when a save-to-folder or save-as-PDF type is
			// selected. For example, with 2 options, the array gets 2 slots and ShowSubOption is
			// shown twice before moving on to user details.
			if(PrinterSettings.HasSelectedType(Teltevex.Photo.Library.IPrintSizeType.SaveToFolderAndCollectLater) || PrinterSettings.HasSelectedType(Teltevex.Photo.Library.IPrintSizeType.SaveAsPdfAndCollectLater)) {
				int total = PrinterSettings.GetTotalOptions();
				PrintSubOptions = new string[total];
				PrintSubOptionIndex = 0;
				if(total > 0) {
					ShowSubOption();
				} else {
					if(PrinterSettings.RequestUserDetails) {
						ShowMenu(MenuTypes.UserName);
					} else {
						// Skipping details jumps straight to the agreement or printing step, with
						// the name and phone values left empty.
						MyUserPhone_OnComplete(this);
					}
				}
			} else {
				if(PrinterSettings.RequestUserDetails) {
					ShowMenu(MenuTypes.UserName);
				} else {
					MyUserPhone_OnComplete(this);
				}
			}
		}
		/// <summary>
		/// Sender carries the key text; Invoke passes it on to SendKey as that string.
		/// </summary>
		private void Key_OnSendKey(object Sender) {
			if(InvokeRequired) {
				Invoke(new VString(SendKey), Sender);
			} else {
				SendKey((string)Sender);
			}
		} 
		private void SendKey(string Key) {
			try {
				// Any failure to send the key is ignored.
				SendKeys.Send(Key);
			} catch {
			}
		}

		private void MyImageEditor_OnFrameChoice(object Sender) {
			ShowMenu(MenuTypes.FrameChoice);
		}

		private void MyImageEditor_OnAddText(object Sender) {
			ShowMenu(MenuTypes.AddText);
		}

		private void MyFrameChoice_OnComplete(object Sender) {
			// Sender is the chosen frame; Back then returns to the editor, because FrameChoice was
			// pushed on top of EditImage.
			MyImageEditor.AddFrame((Teltevex.Photo.Library.Frame)Sender);
			MyToolbar_OnBack(this);
		}

		private void MyCDBurnAgreement_OnComplete(object Sender) {
			MyBurner.Start();
			ShowMenu(MenuTypes.Burn);
		}

	
		private void MyBurner_OnComplete(object Sender) {
			if(InvokeRequired) {
				Invoke(new VEmpty(TSBurnerComplete));
			} else {
				TSBurnerComplete();
			}
		}
		/// <summary>
		/// Acts only if the burner is still the current screen, so a finish after the user has left
		/// does not change screens. History is popped up to and including ViewImages, and ShowMenu
		/// pushes ViewImages again. For example, [Title, ViewImages, ChooseBurn, CDBurnAgreement,
		/// Burn] becomes [Title] and then [Title, ViewImages].
		/// </summary>
		private void TSBurnerComplete() {
			if((MenuTypes)MyHistory[MyHistory.Count - 1] == MenuTypes.Burn) {
				bool complete = false;
				do {
					complete = (MenuTypes)MyHistory[MyHistory.Count - 1] == MenuTypes.ViewImages;
					MyHistory.RemoveAt(MyHistory.Count - 1);
				} while(!complete);

				ShowMenu(MenuTypes.ViewImages);
			}
		}
		private void MyChooseBurn_OnComplete(object Sender) {
			MyCDBurnAgreement.Refresh();
			ShowMenu(MenuTypes.CDBurnAgreement);
		}
		private void MyViewImages_OnBurn(object Sender) {
			MyChooseBurn.Refresh(true);
			ShowMenu(MenuTypes.ChooseBurn);
		}
		private void Timeout_MouseDown(object sender, MouseEventArgs e) {
			StartTimeout();
		}

		/// <summary>
		/// After printing the session ends, which returns the kiosk to the title.
		/// </summary>
		private void MyPrintMedia_OnComplete(object Sender) {
			if(InvokeRequired) {
				Invoke(new VEmpty(Exit));
			} else {
				Exit();
			}
		}

		private void MyPrintPhotoAgreement_OnComplete(object Sender) {
			// The order date is set before either branch, so the pin receipt and the print job
			// both see it.
			MyPrintMedia.SetOrderDate();
			// The pin step is inserted only when direct-to-printer is selected and a direct-print
			// pin is configured.
			if(PrinterSettings.HasSelectedType(Teltevex.Photo.Library.IPrintSizeType.SendDirectlyToPrinter) && !string.IsNullOrEmpty(PrinterSettings.DirectPrintPin)) {
				if(InvokeRequired) {
					Invoke(new VEmpty(TSPrintPin));
				} else {
					TSPrintPin();
				}
			} else {
				if(InvokeRequired) {
					Invoke(new VEmpty(TSPrintMedia));
				} else {
					TSPrintMedia();
				}
			}
		}
		private void TSPrintPin() {
			// Builds the expected pin from the same options and user details that printing will
			// use, and keeps it as the second pin MyDirectPrintLogin_OnPin accepts.
			string Pin = MyPrintMedia.PinReceipt(PrintSubOptions, MyUserName.Value, MyUserPhone.Value, false);
			Console.WriteLine("NewPin created");
			MyDirectPrintLogin.CalcPin = Pin;
			
			ShowMenu(MenuTypes.PrintPin);
		}
		private void TSPrintMedia() {
			// The print screen is shown before Start. In ShowMenu it hides the toolbar and stops
			// the idle timer, so a running print job is not interrupted by Back or by a timeout.
			ShowMenu(MenuTypes.PrintMedia);
			MyPrintMedia.Start(PrintSubOptions, MyUserName.Value, MyUserPhone.Value, null, null, null, null, false);
		}

		private void MyAddText_OnComplete(object Sender) {
			MyImageEditor.AddText(MyAddText.Value);
			MyToolbar_OnBack(this);
		}

		/// <summary>
		/// End of the details step, also called directly when details are not requested; it shows
		/// the agreement only when one is required.
		/// </summary>
		private void MyUserPhone_OnComplete(object Sender) {
			if(PrinterSettings.RequestAgreement) {
				ShowMenu(MenuTypes.Agreement);
			} else {
				MyPrintPhotoAgreement_OnComplete(MyPrintPhotoAgreement);
			}
		}

		private void MyUserName_OnComplete(object Sender) {
			ShowMenu(MenuTypes.UserPhone);
		}

		private void AppSettings_OnTouchKeyboardChanged(object Sender) {
			OnResize(null);
		}

		private void AppSettings_OnMenuLockChanged(object Sender){
			if(AppSettings.MenuLock) {
				ContextMenu = null;
			} else {
				ContextMenu = SpareMenu;
			}
		}

		private void MyPrintSubOptions_OnComplete(object Sender) {
			// Stores the answer for the current option and moves on. For example, with
			// PrintSubOptions.Length 2, index 0 then 1 reshow this screen, and after index reaches
			// 2 the flow goes on to user details.
			PrintSubOptions[PrintSubOptionIndex] = MyPrintSubOptions.Value;
			PrintSubOptionIndex ++;

			if(PrintSubOptionIndex < PrintSubOptions.Length) {
				ShowSubOption();
			} else {
				if(PrinterSettings.RequestUserDetails) {
					ShowMenu(MenuTypes.UserName);
				} else {
					MyUserPhone_OnComplete(this);
				}
			}
		}
		private void ShowSubOption() {
			// Titles the screen with the option name, adding ", " and the option's time when one
			// is set.
			PrintSize Option = PrinterSettings.GetOption(PrintSubOptionIndex);
			string Name = Option.GetName();
			if(!string.IsNullOrEmpty(Option.Time)) {
				Name = Name + ", " + Option.Time;
			}
			MyPrintSubOptions.Text = Name;
			MyPrintSubOptions.SetChoice(Option.Options);
			MyPrintSubOptions.Help = Language.Get("OptionsHelp");
			ShowMenu(MenuTypes.PrintSubOptions);
		}

		private void MyChooseImages_OnComplete(object Sender) {
			MyPreviewImages.Refresh();
			ShowMenu(MenuTypes.PreviewImages);
		}

		private void MyViewImages_OnPrint(object Sender) {
			MyChooseImages.Refresh(true, MyViewImages.Folder);
			ShowMenu(MenuTypes.ChooseImages);
		}

		/// <summary>
		/// Back clears any pin typed, stops the Bluetooth timeout, saves the editor's work and
		/// stops a running burn before the screen changes.
		/// </summary>
		private void MyToolbar_OnBack(object Sender) {
			MyDirectPrintLogin.Pin = "";
			MyBluetoothImage.StopTimeout();
			if(MyCurrentMenu == MyImageEditor) {
				MyImageEditor.Save();
			} else if(MyCurrentMenu == MyBurner) {
				MyBurner.Stop();
			}
			// get rid of current
			if(MyHistory.Count > 0) {
				MyHistory.RemoveAt(MyHistory.Count - 1);
			}
			if(MyHistory.Count == 0) {
				Exit();
				return;
			} else {
				// get previous
				MenuTypes Target = (MenuTypes)MyHistory[MyHistory.Count - 1];
				MyHistory.RemoveAt(MyHistory.Count - 1);
						
				if(MyHistory.Count == 0) {
					Exit();
					return;
				}
				
				// Skips all per-option screens, so Back from the user details goes to the screen
				// before the first option; PrintSubOptions then gets filled again from the start.
				while(Target == MenuTypes.PrintSubOptions) {
					Target = (MenuTypes)MyHistory[MyHistory.Count - 1];
					MyHistory.RemoveAt(MyHistory.Count - 1);
				}
				ShowMenu(Target);
			}
		}

		private void MyImageEditor_OnComplete(object Sender) {
			MyToolbar_OnBack(null);
		}

		private void MyViewImages_OnView(int Value) {
			MyImageEditor.Refresh(Value);
			ShowMenu(MenuTypes.EditImage);
		}

		/// <summary>
		/// Resets the whole session: timers, history, typed values, loading, burning and option
		/// choices. It then shows the title, which pushes a fresh Title entry, and finally ejects
		/// the media.
		/// </summary>
		private void Exit() {
			
			Console.WriteLine("Exit");
			HideGhost();
			if(MyBluetoothImage != null) {
				MyBluetoothImage.StopTimeout();
			}
			if(MyHistory != null) {
				MyHistory.Clear();
			}
			if(MyDirectPrintLogin != null) {
				MyDirectPrintLogin.Pin = "";
			}
			if(MyUserName != null) {
				MyUserName.Value = "";
			}
			if(MyUserPhone != null) {
				MyUserPhone.Value = "";
			}
			if(MyAddText != null) {
				MyAddText.Value = "";
			}
			LoadMedia2.Stop(true);
			if(MyBurner != null) {
				MyBurner.Stop();
			}
			PrintSubOptions = new string[0];
			// Lets pending window messages run before the title screen is shown.
			Application.DoEvents();
			ShowMenu(MenuTypes.Title);

			if(MyDriveMonitor != null) {
				MyDriveMonitor.Eject();
			}
		}

		/// <summary>
		/// Only a drive in use by the current load stops it; other drives are ignored.
		/// </summary>
		private void MyDriveMonitor_OnRemoveMedia(string Letter) {
			if(!PrinterSettings.UsePhotosFolder) {
				if(Letter == LoadMedia2.Letter) {
					LoadMedia2.Stop(false);
				}
			}
		}

		private void MyDriveMonitor_OnInsertMedia(string Letter) {
			if(PrinterSettings.UsePhotosFolder) {
			} else {
				// A new drive starts loading only while the kiosk is idle, so media inserted
				// mid-session is ignored.
				if(MyCurrentMenu == MyAttract || MyCurrentMenu == MyInsertMedia) {
					LoadMedia2.Letter = Letter;
					if(InvokeRequired) {
						Invoke(new VEmpty(TSLoadMedia));
					} else {
						TSLoadMedia();
					}
				}
			}
		}

		/// <summary>
		/// Loading runs on its own thread; it reports back through LoadMedia2.OnCounted and
		/// Images.OnUpdate, which both marshal to the UI thread.
		/// </summary>
		private void TSLoadMedia() {
			MyImageEditor.UpdateTemplates();
			Thread LoadMediaThread = new Thread(new ThreadStart(LoadMedia2.Start));
			LoadMediaThread.Start();
		}
		protected override void Dispose(bool disposing) {
			if(Timeout != null) {
				Timeout.Dispose();
				Timeout = null;
			}
			if(MyDriveMonitor != null) {
				MyDriveMonitor.Dispose();
				MyDriveMonitor = null;
			}

			base.Dispose (disposing);
		}
		private void MyToolbar_OnExit(object Sender) {
			// A confirm dialog is used unless confirmation is off or the user is still on the
			// insert-media screen. The overlay is raised by half the toolbar height plus the
			// margin. For example, a 768-pixel client height and a margin of 10 give -(92.16 + 10)
			// / 2, which truncates to -51.
			if(AppSettings.ConfirmExit && !(MyCurrentMenu is InsertMedia)) {
				
				ShowGhost(MyConfirmExit, -(int)(((ClientSize.Height * 0.12) + Style.DefaultMargin) / 2));
			} else {
				Exit();
			}
		}

		private void MyAttract_OnStart(object Sender) {
			// In photos-folder mode the folder path is used as the load source in place of a drive
			// letter, except while a burn is showing.
			if(PrinterSettings.UsePhotosFolder) {
				if(MyCurrentMenu != MyBurner) {
					LoadMedia2.Letter = PrinterSettings.PhotosFolder;
					if(InvokeRequired) {
						Invoke(new VEmpty(TSLoadMedia));
					} else {
						TSLoadMedia();
					}
				}
			} else {
				ShowMenu(MenuTypes.InsertMedia);
			}
		}

		/// <summary>
		/// Looks up the control for NewMenu, hides the old screen and shows the new one. It also
		/// shows the text or numeric touch keyboard for the entry screens when touch keyboards are
		/// on, and picks the toolbar and idle timer for the new screen.
		/// </summary>
		private void ShowMenu(MenuTypes NewMenu) {
					
			// LoadMedia is never recorded, so Back never lands on it.
			if(NewMenu != MenuTypes.LoadMedia) {
				MyHistory.Add(NewMenu);
			}
			gui.RenderContainer Old = MyCurrentMenu;
			
			bool UseKeyboard = false;
			bool UseNumpad = false;
			switch(NewMenu) {
				case MenuTypes.Title: {
					MyCurrentMenu = MyAttract;
					break;
										  }
				case MenuTypes.InsertMedia: {
					MyCurrentMenu = MyInsertMedia;
					break;
											}
				case MenuTypes.Bluetooth: {
					MyCurrentMenu = MyBluetoothImage;
					break;
										  }
				case MenuTypes.ViewImages: {
					MyCurrentMenu = MyViewImages;
					break;
										   }
				case MenuTypes.EditImage: {
					MyCurrentMenu = MyImageEditor;
					break;
										  }
				case MenuTypes.PreviewImages: {
					MyCurrentMenu = MyPreviewImages;
					break;
										  }
				case MenuTypes.ChooseImages: {
					MyCurrentMenu = MyChooseImages;
					break;
											 }
				case MenuTypes.ChooseBurn: {
					MyCurrentMenu = MyChooseBurn;
					break;
										   }
				case MenuTypes.PrintSubOptions: {
					MyCurrentMenu = MyPrintSubOptions;
					break;
												}
				case MenuTypes.UserName: {
					MyCurrentMenu = MyUserName;
					
					UseKeyboard = AppSettings.TouchKeyboard;
					break;
										 }
				case MenuTypes.UserPhone: {
					MyCurrentMenu = MyUserPhone;
					
					UseNumpad = AppSettings.TouchKeyboard;
		
					break;
										  }
				case MenuTypes.AddText: {
					MyCurrentMenu = MyAddText;
					
					UseKeyboard = AppSettings.TouchKeyboard;
					break;
										}
				case MenuTypes.Agreement: {
					MyCurrentMenu = MyPrintPhotoAgreement;
					break;
										  }
				case MenuTypes.PrintMedia: {
					MyCurrentMenu = MyPrintMedia;
					break;
										   }
				case MenuTypes.Burn: {
					MyCurrentMenu = MyBurner;
					break;
									 }
				case MenuTypes.CDBurnAgreement: {
					MyCurrentMenu = MyCDBurnAgreement;
					break;
												}
				case MenuTypes.FrameChoice: {
					MyCurrentMenu = MyFrameChoice;
					break;
											}
				case MenuTypes.PrintPin: {
					MyCurrentMenu = MyDirectPrintLogin;
					break;
										 }
			}
			if(Old != null) {
				Old.Visible = false;
			}
			// The title and printing screens have no toolbar, so Back and Exit are not available
			// there.
			MyToolbar.Visible = NewMenu != MenuTypes.Title && NewMenu != MenuTypes.PrintMedia;

			MyCurrentMenu.Visible = true;
			MyCurrentMenu.Focus();

			MyKeyboard.Visible = UseKeyboard;
			MyNumericKeyboard.Visible = UseNumpad;

			// The idle timer runs on every screen except the attract, Bluetooth and printing
			// screens; the burner, being none of those, is timed as well.
			if(MyCurrentMenu != MyAttract && MyCurrentMenu != MyBluetoothImage && MyCurrentMenu != MyPrintMedia || MyCurrentMenu == MyBurner) {
				StartTimeout();
			} else {
				StopTimeout();
			}
		}

		private void Style_OnStyleChanged(object Sender) {
			Invalidate();
		}

		/// <summary>
		/// Shows the control panel as a modal dialog with the cursor visible, then restores the
		/// cursor state.
		/// </summary>
		public override void OnCorrectPin() {
			ShowCursor(true);
			MyControlPanel.ShowDialog();
			UpdateCursor();
			base.OnCorrectPin ();
		}

		public override void OnMenuPress(object Sender, EventArgs e) {
			// The timer is stopped while a menu command runs, so a long dialog such as printer
			// settings cannot end the session behind it.
			StopTimeout();

			switch(((MenuItem)Sender).Text) {
				case "Quit" : {
								  LoadMedia2.Stop(true);
								  break;
							  }
				case "Auto Update" : {
										 // Flips the menu check mark and saves the new value
										 // immediately.
										 AutoUpdate.Checked = !AutoUpdate.Checked;
											AppSettings.AutoUpdate = AutoUpdate.Checked;
											AppSettings.Save();
										break;
									 }
				case "Printer Settings" : {
											 ShowCursor(true);
											 // Printer and app settings are saved after the modal
											 // dialog closes, whether or not anything changed.
											 PrinterSettingsForm Window =  new PrinterSettingsForm();
											 Window.ShowDialog(this);
											 Window.Dispose();
											 PrinterSettings.Save();
											 AppSettings.Save();
											 UpdateCursor();
											 break;
										  }
			}
			// the base's Quit closes the form: after LoadMedia2.Stop, whose DoEvents would eat Mono's quit message
			base.OnMenuPress (Sender, e);
			if(MyCurrentMenu != MyAttract && MyCurrentMenu != MyBluetoothImage && MyCurrentMenu != MyPrintMedia) {
				StartTimeout();
			}
		}
		protected override void OnPaint(PaintEventArgs e) {
			gui.Style.PaintBackground(e.Graphics, ClientSize.Width, ClientSize.Height, false);
		}
		protected override void OnResize(EventArgs e) {
			MyAttract.Size = ClientSize;

			// Toolbar height is 12% of the form height. For example, with 1024x768 and a margin of
			// 10 it is 92, and the shared content rectangle is (10, 10, 1004, 768 - 10 - 92 - 10 -
			// 10 = 646).
			int ToolbarHeight = (int)(Height * 0.12);

			int DefaultMargin = gui.Style.DefaultMargin;

			MyInsertMedia.Bounds = new Rectangle(DefaultMargin, DefaultMargin, ClientSize.Width - DefaultMargin - DefaultMargin, ClientSize.Height - DefaultMargin - ToolbarHeight - DefaultMargin - DefaultMargin);
			
			MyBluetoothImage.Bounds = MyInsertMedia.Bounds;
			
			MyViewImages.Bounds = MyInsertMedia.Bounds;
			MyImageEditor.Bounds = MyInsertMedia.Bounds;
			MyChooseImages.Bounds = MyInsertMedia.Bounds;
			MyPreviewImages.Bounds = MyInsertMedia.Bounds;
			MyChooseBurn.Bounds = MyInsertMedia.Bounds;
			
			MyPrintSubOptions.Bounds = MyInsertMedia.Bounds;
			
			MyPrintPhotoAgreement.Bounds = MyInsertMedia.Bounds;
			MyCDBurnAgreement.Bounds = MyInsertMedia.Bounds;

			MyBurner.Bounds = MyInsertMedia.Bounds;

			MyFrameChoice.Bounds = MyInsertMedia.Bounds;

			MyDirectPrintLogin.Bounds = MyInsertMedia.Bounds;
		// entry
			MyPrintMedia.Size = ClientSize;

			if(AppSettings.TouchKeyboard) {
				// The keyboard takes 45% of the height above the toolbar, and the entry field
				// shrinks to fit above it. With 768 and 92 this gives 304, a field height of 768 -
				// 92 - 40 - 304 = 332 and a keyboard top of 768 - 92 - 304 - 20 = 352. Without
				// touch keyboards the keyboards keep their old bounds, as they stay hidden.
				int KeyboardHeight = (int)((Height - ToolbarHeight) * 0.45);

				MyUserName.Bounds = new Rectangle(DefaultMargin, DefaultMargin, ClientSize.Width - DefaultMargin - DefaultMargin, ClientSize.Height - ToolbarHeight - (DefaultMargin * 4) - KeyboardHeight);
				MyKeyboard.Bounds = new Rectangle(DefaultMargin, Height - ToolbarHeight - KeyboardHeight - DefaultMargin - DefaultMargin, ClientSize.Width - DefaultMargin - DefaultMargin, KeyboardHeight);
				
				MyNumericKeyboard.Bounds = MyKeyboard.Bounds;
			} else {
				MyUserName.Bounds = MyInsertMedia.Bounds;
			}
			MyUserPhone.Bounds = MyUserName.Bounds;
			MyAddText.Bounds = MyUserName.Bounds;

			MyToolbar.Bounds = new Rectangle(DefaultMargin, ClientSize.Height - DefaultMargin - ToolbarHeight, ClientSize.Width - DefaultMargin - DefaultMargin, ToolbarHeight);
			base.OnResize (e);
		}
		public void StopTimeout() {
			if(Timeout != null) {
				Timeout.Dispose();
				Timeout = null;
			}
		}
		/// <summary>
		/// Replaces any running timer. The first tick comes AppSettings.Timeout seconds later, and
		/// if the session is still running, then every 10 seconds. For example, 60 gives a 60000 ms
		/// first delay; zero or less leaves no timer running.
		/// </summary>
		public void StartTimeout() {
			if(Timeout != null) {
				Timeout.Dispose();
				Timeout = null;
			}
			if(AppSettings.Timeout > 0) {
				Timeout = new System.Threading.Timer(new TimerCallback(OnTick), null, 1000 * AppSettings.Timeout, 10000);
			}
		}
		/// <summary>
		/// The timer calls back on a thread-pool thread, so Exit is reached through Invoke on the
		/// UI thread.
		/// </summary>
		private void OnTick(object State) {
			if(InvokeRequired) {
				Invoke(new VEmpty(TSRestart), null);
			} else {
				TSRestart();
			}
		}

		private void TSRestart() {
			Exit();
		}
	}
}

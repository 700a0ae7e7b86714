using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo;
using Teltevex.Photo.Library;
using Xunit;

// The tests reach a program's own fields and handlers by name, on its type or a type it derives
// from, and share these helpers.
static class Reach
{
	// the first method named Name that takes as many arguments
	public static object Call(object O, string Name, params object[] Args)
	{
		for (Type T = O.GetType(); ; T = T.BaseType)
			foreach (MethodInfo M in T.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				if (M.Name == Name && M.GetParameters().Length == Args.Length)
					return M.Invoke(O, Args);
	}

	public static FieldInfo Field(object O, string Name)
	{
		for (Type Of = O.GetType(); ; Of = Of.BaseType)
			if (Of.GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly) is FieldInfo F)
				return F;
	}

	public static T Get<T>(object O, string Name)
	{
		return (T)Field(O, Name).GetValue(O);
	}

	// a touch: mouse down and up at X, Y through the control's own handlers
	public static void Touch(Control C, int X, int Y)
	{
		MouseEventArgs E = new MouseEventArgs(MouseButtons.Left, 1, X, Y, 0);
		Call(C, "OnMouseDown", E);
		Call(C, "OnMouseUp", E);
		Application.DoEvents();
	}

	public static void Touch(Control C, Rectangle R)
	{
		Touch(C, R.X + R.Width / 2, R.Y + R.Height / 2);
	}

	// a touch on the render control (a button) that the screen keeps in field Name
	public static void Touch(Control C, string Name)
	{
		Touch(C, Get<RenderControl>(C, Name).Bounds);
	}

	public static Bitmap Pic(int W, int H, Color C)
	{
		Bitmap B = new Bitmap(W, H, PixelFormat.Format24bppRgb);
		using (Graphics G = Graphics.FromImage(B)) G.Clear(C);
		return B;
	}

	// a photo file of one colour; returns its name
	public static string Photo(string Name, int W, int H, Color C)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Name));
		using (Bitmap B = Pic(W, H, C))
			B.Save(Name);
		return Name;
	}

	// waits up to Seconds, pumping messages, for Got to give a value (true, or not null) and returns it
	public static T Wait<T>(Func<T> Got, int Seconds = 20, [System.Runtime.CompilerServices.CallerLineNumber] int Line = 0)
	{
		T Value = Got();
		for (DateTime End = DateTime.Now.AddSeconds(Seconds); EqualityComparer<T>.Default.Equals(Value, default(T)) && DateTime.Now < End; Value = Got())
		{
			Application.DoEvents();
			Thread.Sleep(50);
		}
		Assert.False(EqualityComparer<T>.Default.Equals(Value, default(T)), "waited at line " + Line);
		return Value;
	}

	public static int FreePort()
	{
		var L = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		L.Start();
		int Port = ((System.Net.IPEndPoint)L.LocalEndpoint).Port;
		L.Stop();
		return Port;
	}

	// the dialog or message box titled Title that is up on any thread, other than Not
	public static Form Dialog(string Title, Form Not = null)
	{
		return Wait(() => Application.OpenForms.Cast<Form>().LastOrDefault(F => F.Visible && F.Text == Title && F != Not));
	}

	// closes it on its own thread
	public static void Close(Form D)
	{
		D.Invoke(new MethodInvoker(D.Close));
		Wait(() => !D.Visible);
	}
}

// One kiosk for all the kiosk tests, made and run on a thread of its own: PhotoForm's workers
// Invoke onto the thread that made it, and every PhotoForm listens to the same static events.
public static class KioskUI
{
	static PhotoForm MyForm;

	// made again when a test has closed it (Quit)
	public static PhotoForm Form
	{
		get
		{
			lock (typeof(KioskUI))
			{
				if (MyForm == null || MyForm.IsDisposed)
					MyForm = Start();
				return MyForm;
			}
		}
	}

	static PhotoForm Start()
	{
		ManualResetEvent Ready = new ManualResetEvent(false);
		PhotoForm Made = null;
		Thread T = new Thread(() =>
		{
			Made = new PhotoForm();
			Made.Shown += (S, E) => Ready.Set();
			Application.Run(Made);
		});
		T.SetApartmentState(ApartmentState.STA);
		T.IsBackground = true;
		T.Start();
		Ready.WaitOne();
		return Made;
	}

	// runs A on the kiosk's thread and rethrows what it throws
	public static void Do(Action A)
	{
		Exception Failed = null;
		Form.Invoke(new MethodInvoker(() => { try { A(); } catch (Exception E) { Failed = E; } }));
		if (Failed != null)
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(Failed).Throw();
	}
}

// What every kiosk test class starts and ends with: a content folder of its own, no timeout,
// the printer settings read from it, no photos, and the kiosk back on its attract screen.
public abstract class KioskTest : IDisposable
{
	protected PhotoForm Form = KioskUI.Form;
	protected string Dir = Path.Combine(Path.GetTempPath(), "kiosk" + Guid.NewGuid().ToString("N")) + "/";

	protected KioskTest()
	{
		Directory.CreateDirectory(Dir);
		AppSettings.ContentFolder = Dir;
		AppSettings.Timeout = 0;
		KioskUI.Do(() =>
		{
			PrinterSettings.Load();
			LoadMedia2.Aborted = false;
			Images.Clear();
			Reach.Call(Form, "Exit");
		});
	}

	public virtual void Dispose()
	{
		AppSettings.Timeout = 0;
		KioskUI.Do(() => Reach.Call(Form, "Exit"));
		try { Directory.Delete(Dir, true); } catch { }
	}

	protected object Current
	{
		get { return Reach.Get<object>(Form, "MyCurrentMenu"); }
	}
}

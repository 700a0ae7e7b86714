using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Teltevex.Client
{
	public delegate void DriveChange(string Letter);

	/// <summary>
	/// Watches the system's drives once a second. A ready drive that was not there when the program
	/// started counts as inserted media; the events come on a worker thread.
	/// </summary>
	public class DriveMonitor : IDisposable
	{
		public event DriveChange OnInsertMedia;
		public event DriveChange OnRemoveMedia;

		// the drives of the machine itself, there before any media was inserted
		private static string[] StartDrives = GetReadyDrives();

		private string[] MyDrives;
		private string MyLast = null;
		private System.Threading.Timer MyTimer;

		public DriveMonitor()
		{
			MyDrives = GetInsertedDrives();
			MyTimer = new System.Threading.Timer(new TimerCallback(Poll), null, 1000, Timeout.Infinite);
		}

		public static string[] GetInsertedDrives()
		{
			List<string> Drives = new List<string>();
			foreach (string D in GetReadyDrives())
			{
				if (Array.IndexOf(StartDrives, D) < 0)
					Drives.Add(D);
			}
			return Drives.ToArray();
		}

		private static string[] GetReadyDrives()
		{
			List<string> Drives = new List<string>();
			foreach (DriveInfo D in DriveInfo.GetDrives())
			{
				if (D.IsReady)
					Drives.Add(D.Name);
			}
			return Drives.ToArray();
		}

		private void Poll(object State)
		{
			string[] Old = MyDrives;
			string[] Now = GetInsertedDrives();
			MyDrives = Now;
			foreach (string D in Old)
			{
				if (Array.IndexOf(Now, D) < 0)
				{
					if (D == MyLast)
						MyLast = null;
					if (OnRemoveMedia != null)
						OnRemoveMedia(D);
				}
			}
			foreach (string D in Now)
			{
				if (Array.IndexOf(Old, D) < 0)
				{
					MyLast = D;
					if (OnInsertMedia != null)
						OnInsertMedia(D);
				}
			}
			lock (this)
			{
				if (MyTimer != null)
					MyTimer.Change(1000, Timeout.Infinite);
			}
		}

		/// <summary>
		/// Asks the system to unmount the last inserted drive, if it is still there.
		/// </summary>
		public void Eject()
		{
			string D = MyLast;
			if (D == null)
				return;
			MyLast = null;
			ProcessStartInfo Info = new ProcessStartInfo("umount", "\"" + D + "\"");
			Info.UseShellExecute = false;
			Process.Start(Info);
		}

		public void Dispose()
		{
			lock (this)
			{
				if (MyTimer != null)
				{
					MyTimer.Dispose();
					MyTimer = null;
				}
			}
		}
	}
}

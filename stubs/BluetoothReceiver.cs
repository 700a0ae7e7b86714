// Stand-in for the Bluetooth receiver (the radio device and its OBEX file transfer), which this
// machine does not have. A file that arrives in the folder <ContentFolder>Bluetooth/ counts as a
// photo sent by a phone and is handed to Radio's OnNewPhoto. Built into Teltevex.Photo.Library.
using System.IO;
using System.Threading;
using Teltevex.Client;

namespace Teltevex.Photo.Library.Bluetooth
{
    internal static class Receiver
    {
        static FileSystemWatcher Watcher = null;

        public static string Folder
        {
            get { return AppSettings.ContentFolder + "Bluetooth" + Path.DirectorySeparatorChar; }
        }

        public static void Start()
        {
            if (Watcher != null)
                return;
            Directory.CreateDirectory(Folder);
            Watcher = new FileSystemWatcher(Folder);
            Watcher.Created += new FileSystemEventHandler(Watcher_Created);
            Watcher.Renamed += new RenamedEventHandler(Watcher_Created);
            Watcher.EnableRaisingEvents = true;
        }

        public static void Stop()
        {
            if (Watcher == null)
                return;
            Watcher.EnableRaisingEvents = false;
            Watcher.Dispose();
            Watcher = null;
        }

        private static void Watcher_Created(object Sender, FileSystemEventArgs e)
        {
            // Waits until the sender has finished writing the file.
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    using (File.Open(e.FullPath, FileMode.Open, FileAccess.Read, FileShare.None)) { }
                    break;
                }
                catch (IOException)
                {
                    Thread.Sleep(100);
                }
            }
            Radio.NewPhoto(e.FullPath, "00:00:00:00:00:00");
        }
    }
}

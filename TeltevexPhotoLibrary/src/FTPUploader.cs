/*
 * Runs one background worker that, on each pass, reads FTP connection details from an XML file and
 * finds the file with the earliest creation time under the configured orders folder. It uploads
 * that file into a remote folder path that copies its local relative path, then deletes the local
 * file and, if now empty, its folder. Start creates the thread and Run loops while IsRunning,
 * while Stop aborts the thread and clears that state. Progress is published through the static
 * Status and UploadPercent fields for other code to read. After an error comes a 10-second wait,
 * and then the loop's usual pause: 2 seconds once a file was found, otherwise 20.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using System.Xml;
using System.Drawing;
using System.Threading;
using System.Collections;
using System.Net.Sockets;

namespace Teltevex.Photo.Library
{
    public class FTPUploader
    {
        /// <summary>
        /// Single connection instance shared by every pass: each upload connects, works and
        /// disconnects on it, and both catch blocks disconnect it after a failure.
        /// </summary>
        static FTP Conn = new FTP();
        /// <summary>
        /// Worker thread handle; Start creates it only while it is null, and Stop sets it back to
        /// null.
        /// </summary>
        static Thread MyThread = null;
        /// <summary>
        /// Checked by Run only at the end of each pass, so clearing it lets the current pass and
        /// its pause finish.
        /// </summary>
        static bool IsRunning = false;
        /// <summary>
        /// Rewritten at each step of Run, so after a failure it shows the last step that was
        /// reached.
        /// </summary>
        public static string Status = "Stopped";
        public static int UploadPercent = 0;
        /// <summary>
        /// Does nothing if already running; otherwise it starts a new thread only when no handle is
        /// held.
        /// </summary>
        public static void Start()
        {
            if (!IsRunning)
            {
                IsRunning = true;
                if (MyThread == null)
                {
                    MyThread = new Thread(new ThreadStart(Run));
                    MyThread.Start();
                    Status = "Waiting";
                }
            } 
        }
        /// <summary>
        /// Each pass of the outer loop uploads at most one file and then pauses before the next
        /// pass.
        /// </summary>
        static void Run()
        {

            do
            {
                UploadPercent = 0;
                // Becomes true once a file is found, which picks the short 2-second pause so any
                // remaining files follow quickly.
                bool DoRetryImmediately = false;
                // While FTP is disabled, a pass does nothing except take the 20-second pause.
                if (PrinterSettings.AllowFTP)
                {
                    Status = "Started";
                    Attract.RedrawConnection(false, System.Drawing.Color.LawnGreen);
                    try
                    {
                        string DetailsFile = PrinterSettings.FTP;
                        if (File.Exists(DetailsFile))
                        {
                            string xml = Tools.Load(DetailsFile);
                            XmlDocument X = new XmlDocument();
                            // The loaded text is trimmed and passed through Tools.UnMix, and only
                            // the result is parsed as XML.
                            xml = Tools.UnMix(xml.Trim());
                            X.LoadXml(xml);
                            string Server = null;
                            string Directory = null;
                            string Username = null;
                            string Password = null;
                            // Reads only direct children of the root, matching names in lower
                            // case; unknown elements are ignored, a repeated element overwrites
                            // the earlier value, and a missing one leaves its variable null.
                            XmlNode N = X.DocumentElement.FirstChild;
                            while (N != null)
                            {
                                switch (N.Name.ToLower())
                                {
                                    case "server":
                                        Server = N.InnerText;
                                        if (Server.ToLower().StartsWith("ftp://"))
                                        {
                                            Server = Server.Substring(6);
                                        }
                                        break;
                                    case "username":
                                        Username = N.InnerText;
                                        break;
                                    case "directory":
                                        Directory = N.InnerText;
                                        // Strips at most one slash from each end, e.g. "/photos/"
                                        // becomes "photos", so ChangeDir gets a path without a
                                        // leading slash.
                                        if (Directory.StartsWith("/"))
                                        {
                                            Directory = Directory.Substring(1);
                                        }
                                        if (Directory.EndsWith("/"))
                                        {
                                            Directory = Directory.Substring(0, Directory.Length - 1);
                                        }
                                        break;
                                    case "password":
                                        Password = N.InnerText;
                                        break;
                                }


                                N = N.NextSibling;
                            }
                            Status = "Server details loaded " + Server + ".";
                            System.Diagnostics.Debug.WriteLine(Server + "," + Directory + "," + Username);
                            // Starts at the current time, so only files created before now can be
                            // picked; FindOldestFile lowers it as it searches.
                            DateTime CreateTime = DateTime.Now;
                            string NextFile = FindOldestFile(PrinterSettings.Folder, ref CreateTime);                            
                            if ((!string.IsNullOrEmpty(NextFile)) && (File.Exists(NextFile)))
                            {
                                Attract.RedrawConnection(true, Color.Yellow);
                                DoRetryImmediately = true;
                                // Path relative to the orders folder, using forward slashes, e.g.
                                // folder "C:\Orders\" and file "C:\Orders\12\a.jpg" give
                                // "12/a.jpg"; if the folder has no trailing separator the result
                                // starts with "/".
                                string SubFile = NextFile.Substring(PrinterSettings.Folder.Length).Replace('\\', '/');
                                Status = "File found to upload : " + SubFile + ". Attempting to connect...";
                                System.Threading.Thread.Sleep(1000);
                                System.Diagnostics.Debug.WriteLine("SubFile=" + SubFile);
                                // SubDir is everything before the last slash, "12" in the example
                                // above, and stays null for a file directly in the orders folder.
                                int si = SubFile.LastIndexOf('/');
                                string SubDir = null;
                                if (si > -1)
                                {
                                    SubDir = SubFile.Substring(0,si);
                                }
                                System.Diagnostics.Debug.WriteLine("SubDir=" + SubDir);
                                System.Diagnostics.Debug.WriteLine("File=" + NextFile);
                                Conn.Connect(Server, Username, Password);
                                Status = "Connected";
                                if (!string.IsNullOrEmpty(Directory))
                                {
                                    System.Diagnostics.Debug.WriteLine("Set Dir=" + Directory);
                                    Conn.ChangeDir(Directory);
                                }
                                Status = "Directory " + Directory + " set.";
                                if (SubDir != null)
                                {
                                    // Walks the remote path one level at a time, creating each
                                    // folder that is not listed and then entering it; empty parts,
                                    // such as the one left by a leading "/", are skipped.
                                    string[] dirs = SubDir.Split(new char[2] {'\\','/'});
                                    for (int w = 0; w < dirs.Length; w++)
                                    {
                                        if (!string.IsNullOrEmpty(dirs[w]))
                                        {
                                            ArrayList currentDirs = Conn.ListDirectories();
                                            bool currentSubdirExists = false;
                                            for (int x = 0; x < currentDirs.Count; x++)
                                            {
                                                System.Diagnostics.Debug.WriteLine("Dir " + currentDirs[x]);
                                                string dname = (string)currentDirs[x];
                                                // Only a listed name equal to the folder name
                                                // counts as an existing folder, so no MakeDir is
                                                // sent for it.
                                                if (dname == dirs[w])
                                                {
                                                    currentSubdirExists = true;
                                                }
                                            }
                                            if (!currentSubdirExists)
                                            {
                                                System.Diagnostics.Debug.WriteLine("Make Dir=/" + dirs[w]);
                                                Conn.MakeDir(dirs[w]);
                                            }
                                            System.Diagnostics.Debug.WriteLine("Dir=/" + dirs[w]);
                                            Conn.ChangeDir(dirs[w]);
                                        }
                                    }
                                }
                                Status = "Sub directory " + SubDir + " set.";
                                // Remote file name is the local file name, written into the remote
                                // folder entered above.
                                Conn.OpenUpload(NextFile, Path.GetFileName(NextFile),false);
                                Attract.RedrawConnection(true, Color.LawnGreen);
                                long doBytes = 0;
                                long totalBytes = 0;
                                int p = 0;
                                FileInfo Fi = new FileInfo(NextFile);
                                long totalFile = Fi.Length;
                                // DoUpload returns the bytes sent per call, and the loop ends once
                                // it returns zero or less; e.g. 512000 of 1024000 bytes gives 50
                                // percent.
                                do
                                {
                                    doBytes = Conn.DoUpload();
                                    totalBytes += doBytes;
                                    Status = "Uploading " + SubFile + " " + Tools.ToMoney(100 * ((double)totalBytes / totalFile)) + "%.";
                                    UploadPercent = (int)Math.Round(100 * ((double)totalBytes / totalFile));
                                    p++;
                                    // Writes a debug line only every 200 chunks to keep the output
                                    // small.
                                    if (p >= 200)
                                    {
                                        p = 0;
                                        System.Diagnostics.Debug.WriteLine("Uploading " + Tools.ToMoney(100 * ((double)totalBytes / totalFile)) + "%");
                                    }
                                } while (doBytes > 0);
                                // The local file is deleted only after the upload loop and
                                // disconnect succeed, so any earlier exception leaves it in place
                                // to be retried on a later pass.
                                Conn.Disconnect();
                                File.Delete(NextFile);
                                Status = "Uploading " + SubFile + " complete.";
                                string Dir = Path.GetDirectoryName(NextFile);
                                // Removes the photo's folder only when it holds no files and no
                                // subfolders, and never the orders folder itself.
                                if ((Dir.TrimEnd('\\', '/') != PrinterSettings.Folder.TrimEnd('\\', '/')) && (System.IO.Directory.GetFiles(Dir).Length == 0) && (System.IO.Directory.GetDirectories(Dir).Length==0)) {
                                    System.IO.Directory.Delete(Dir,true);
                                }
                            }
                            else
                            {
                                Status = "No files to upload.";
                            }
                        }
                        else
                        {
                            Status = "Details not found.";
                        }

                    }
                    catch (SocketException ex)
                    {
                        // Socket failures mark the connection red, log the error and wait 10
                        // seconds before the normal pause.
                        Attract.RedrawConnection(true, Color.Red);
                        try
                        {
                            // Wrapped in its own try so that failing to disconnect an already
                            // broken connection cannot escape the handler.
                            Conn.Disconnect();
                        }
                        catch { }
                        Client.User.Errors.AddError("FTP Upload",ex.Message, true);
                        System.Diagnostics.Debug.WriteLine(ex.Message);
                        Status = "Connection Error " + ex.Message + ". Retry in 10 seconds.";
                        System.Threading.Thread.Sleep(10000);
                    }
                    catch (Exception ex)
                    {
                        Attract.RedrawConnection(true, Color.Red);
                        try
                        {
                            Conn.Disconnect();
                        }
                        catch { }
                        // Messages containing FTP reply code 550 get "Access denied." added to
                        // both the error log entry and the status text.
                        if (ex.Message.Contains("550"))
                        {
                            Client.User.Errors.AddError("FTP Upload", ex.Message + " Access denied.", true);
                            System.Diagnostics.Debug.WriteLine(ex.Message);
                            Status = "Error " + ex.Message + " Access denied. Retry in 10 seconds.";
                        }
                        else
                        {
                            Client.User.Errors.AddError("FTP Upload", ex.Message, true);
                            System.Diagnostics.Debug.WriteLine(ex.Message);
                            Status = "Error " + ex.Message + ". Retry in 10 seconds.";
                        }
                        System.Threading.Thread.Sleep(10000);
                    }                    
                }
                // After an error on a found file this short pause still follows the 10-second
                // wait.
                if (DoRetryImmediately)
                {
                    System.Threading.Thread.Sleep(2000);
                }
                else
                {
                    System.Threading.Thread.Sleep(20000);
                }            
                // Runs once per pass, just before IsRunning is checked again.
                Application.DoEvents();
            } while (IsRunning);
        }

        /// <summary>
        /// Depth-first search in which DT, passed by ref, holds the earliest creation time seen
        /// across the whole tree, and a file replaces the current pick only if strictly older. For
        /// example, a root file created at 10:00 and a subfolder file created at 9:00 set DT to
        /// 9:00 and return the subfolder path. Returns null when nothing is older than the DT
        /// passed in.
        /// </summary>
        private static string FindOldestFile(string Dir, ref DateTime DT)
        {
            string[] Dirs = System.IO.Directory.GetDirectories(Dir);
            string[] Files = System.IO.Directory.GetFiles(Dir);
            FileInfo Fi;
            string OldestFilename = null;
            for (int i = 0; i < Files.Length; i++)
            {
                Fi = new FileInfo(Files[i]);
                if (Fi.CreationTime<DT)
                {
                    DT = Fi.CreationTime;
                    OldestFilename = Files[i];
                }
            }
            string OldestSubFilename = null;
            for (int i = 0; i < Dirs.Length; i++)
            {
                OldestSubFilename = FindOldestFile(Dirs[i],ref DT);
                // A subfolder returns non-null only if it held something older than every file
                // seen before it, so the latest non-null result is the oldest overall.
                if (OldestSubFilename != null)
                {
                    OldestFilename = OldestSubFilename;
                }

            }
            return OldestFilename;
        }
        /// <summary>
        /// Sets the stopped status and red indicator even when the worker was not running.
        /// </summary>
        public static void Stop()
        {
            if (IsRunning)
            {
                if (MyThread != null)
                {
                    // The thread is aborted at once, even partway through an upload, so a file in
                    // transfer stays on disk for the next Start.
                    MyThread.Abort();
                    MyThread = null;
                }
                IsRunning = false;
            }
            Status = "Stopped";
            Attract.RedrawConnection(false, Color.Red);
        }
    }
}

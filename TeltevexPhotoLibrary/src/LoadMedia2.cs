#if DEBUG
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI.ThreadSafe;

namespace Teltevex.Photo.Library
{
    public class LoadMedia2
    {
        private static string MyLetter = null;
        private static bool MyStopped = true;
        private static bool MyClipArtLoaded = false;
        private static bool MyClipArtStopped = true;
        private static bool MyAborted = false;
        private static DateTime LastClear = new DateTime(0);
        private static DateTime StartTime;
        private static int MyTotal = 0;
        private static int MyProgress = 0;
        private static int MyClipArtTotal = 0;
        private static int MyEnded = 0;
        private static int MyStarted = 0;

        private static Dictionary<string, string> MyVideoFormats = LoadVideoFormats();
        private static Dictionary<string, string> MyImageFormats = LoadImageFormats();
        private static Dictionary<string, string> MyDocumentFormats = LoadDocumentFormats();

        public static event VEmpty OnCounted;

        public static int ClipArtTotal { get { return MyClipArtTotal; } set { MyClipArtTotal = value; } }
        public static int Total { get { return MyTotal; } set { MyTotal = value; } }
        public static int Progress { get { return MyProgress; } set { MyProgress = value; } }

        private static bool MyBusy = false;
        private static bool Busy { get { return MyBusy; } set { MyBusy = value; } }

        public static string Temp
        {
            get
            {
                return AppSettings.ContentFolder + @"Temp Images\";
            }
        }

        public static bool Stopped { get { return MyStopped; } set { MyStopped = value; Application.DoEvents(); Progress = 0; } }
        public static bool Aborted { get { return MyAborted; } set { MyAborted = value; Application.DoEvents(); } }
        public static bool ClipArtStopped { get { return MyClipArtStopped; } set { MyClipArtStopped = value; Application.DoEvents(); } }

        public static string Letter { get { return MyLetter; } set { MyLetter = value; } }

        public static void StartClipArt()
        {
            if (!MyClipArtLoaded)
            {
                Application.DoEvents();
                MyClipArtLoaded = true;
                ThreadStart ts = new ThreadStart(RunClipArt);
                Thread t = new Thread(ts);
                t.Start();
            }
        }
        public static void Start()
        {
            Application.DoEvents();
            if (Stopped)
            {
                StartTime = DateTime.Now;
                Console.WriteLine("Start Loading Media");
                Stopped = false;
                Aborted = false;
                Run();
            }
        }
        public static void Stop(bool Abort)
        {
            Application.DoEvents();
            if (!Stopped)
            {
                Console.WriteLine("Stop Loading Media");
                Console.WriteLine(Images.Count + " " + Images.CountDocuments + " " + Images.CountVideos + " of " + MyTotal);
                Console.WriteLine(DateTime.Now - StartTime);
                Stopped = true;
                if (Abort)
                {
                    Aborted = true;
                }
                Progress = 100;
                Thread.Sleep(500);
                Application.DoEvents();
                Images.SendUpdate();
            }
        }
        private static void Run()
        {
            try
            {
                Teltevex.Client.User.Reports.Count("Customer");
                Progress = 0;
                MyEnded = 0;
                MyStarted = 0;
                DateTime Now = DateTime.Today;
                if (!PrinterSettings.UsePhotosFolder || Now > LastClear)
                {
                    Images.Clear();
                    LastClear = Now;
                }
                PrinterSettings.IClearCopies();

                //delete temp directory
                if (Directory.Exists(Temp))
                {
                    try
                    {
                        Directory.Delete(Temp, true);
                    }
                    catch
                    {
                        try
                        {
                            string[] Files = Directory.GetFiles(Temp);
                            for (int x = 0; x < Files.Length; x++)
                            {
                                try
                                {
                                    File.SetAttributes(Files[x], FileAttributes.Normal);
                                    File.Delete(Files[x]);
                                }
                                catch
                                { }
                            }
                        }
                        catch
                        { }
                    }
                }

                //create directory if needed
                if (!Directory.Exists(Letter))
                {
                    Directory.CreateDirectory(Letter);
                }
                Console.WriteLine("Count " + Letter);
                Total = CountDirectory(Letter);
                if (Total > 1000)
                {
                    Total = 1000;
                }
                Console.WriteLine("Counted " + Total);
                if (OnCounted != null)
                {
                    OnCounted();
                }
                if (!Stopped && Total == 0)
                {
                    Stop(false);
                }
                else if (!Stopped)
                {
                    LoadDirectory(Letter);
                    Application.DoEvents();
                    if (!Stopped)
                    {
                        Stop(false);
                    }
                }
            }
            catch (Exception E)
            {
                Teltevex.Client.User.Errors.AddError("Load Media", E.ToString(), false);
                Stop(false);
            }

        }
        private static void RunClipArt()
        {
            try
            {
                MyClipArtStopped = false;
                System.Diagnostics.Debug.WriteLine(AppSettings.ContentFolder + @"ClipArt\");
                ClipArtTotal = CountClipArtDirectory(AppSettings.ContentFolder + @"ClipArt\");
                if (ClipArtTotal > 1000)
                {
                    ClipArtTotal = 1000;
                }
                Console.WriteLine("Counted ClipArt " + ClipArtTotal);
                if (ClipArtTotal > 0)
                {
                    LoadClipArtDirectory(AppSettings.ContentFolder + @"ClipArt\");
                }
            }
            catch (Exception E)
            {
                Teltevex.Client.User.Errors.AddError("Load Clip Art Media", E.ToString(), false);
            }

        }
        private static void LoadImage(object NewImage)
        {
            string[] Values = (string[])NewImage;
            try
            {
                Images.Add(Values[0], Values[1]);
                Progress = (int)(100f * ((float)(Images.Count + Images.CountDocuments + Images.CountVideos) / (float)Total));
            }
            catch
            { }
            Ended();
        }
        private static void LoadClipArtImage(object NewImage)
        {
            try
            {
                Images.AddClipArt((string)NewImage);
            }
            catch
            { }
        }
        private static void LoadVideo(object NewImage)
        {
            try
            {
                FileInfo f = new FileInfo((string)NewImage);
                if (f.Length < 300 * 1024 * 1024)
                {
                    Images.AddVideo((string)NewImage);
                }
                Progress = (int)(100f * ((float)(Images.Count + Images.CountDocuments + Images.CountVideos) / (float)Total));
            }
            catch
            { }
            Ended();
        }
        private static void LoadDocument(object NewImage)
        {
            try
            {
                FileInfo f = new FileInfo((string)NewImage);
                if (f.Length < 300 * 1024 * 1024)
                {
                    Images.AddDocument((string)NewImage);
                }
                Progress = (int)(100f * ((float)(Images.Count + Images.CountDocuments + Images.CountVideos) / (float)Total));
            }
            catch
            { }
            Ended();
        }
        // each file counted in Total ends here, loaded or not: the last one to end, after every
        // other file has set its figure, completes the progress and tells the screens
        private static void Ended()
        {
            if (Interlocked.Increment(ref MyEnded) >= Total)
            {
                Progress = 100;
                Images.SendUpdate();
            }
        }
        private static void LoadDirectory(string Dir)
        {
            if (Stopped)
            {
                return;
            }

            if (Temp.StartsWith(Dir))
            {
                return;
            }
            string Name = null;
            string Output = null;
            string ext = null;
            string[] Files = Directory.GetFiles(Dir);
            string[] Directories = Directory.GetDirectories(Dir);
            int x = 0;

            if(!Directory.Exists(Temp))
            {
                try
                {
                    Directory.CreateDirectory(Temp);
                }
                catch
                { }
            }

            try
            {
                for (int y = 0; y < Directories.Length; y++)
                {
                    LoadDirectory(Directories[y]);
                    if (Stopped)
                    {
                        Console.WriteLine("Stopped");
                        return;
                    }
                }
                for (int y = 0; y < Files.Length; y++)
                {
                    if (MyStarted >= 1000)
                    {
                        return;
                    }
                    ext = Path.GetExtension(Files[y]).ToLower();
                    if (MyImageFormats.ContainsKey(ext))
                    {
                        MyStarted++;
                        Name = Path.GetFileName(Files[y]);
                        Output = Temp + Name;
                        if (File.Exists(Output))
                        {
                            x = 1;
                            do
                            {
                                x++;
                                Output = Temp + Name.Substring(0, Name.Length - ext.Length) + " (" + x + ")" + ext;
                            } while (File.Exists(Output));
                        }
                        if (PrinterSettings.UsePhotosFolder)
                        {
                            string[] Values = new string[2];
                            Values[0] = Files[y];
                            LoadImage(Values);
                        }
                        else
                        {
                            if (File.Exists(Files[y]))
                            {
                                File.Copy(Files[y], Output);
                                File.SetAttributes(Output, FileAttributes.Normal);
                                ParameterizedThreadStart ts = new ParameterizedThreadStart(LoadImage);
                                Thread t = new Thread(ts);
                                t.Priority = ThreadPriority.BelowNormal;
                                string[] Values = new string[2];
                                Values[0] = Output;
                                Values[1] = Files[y];
                                t.Start(Values);
                            }
                        }
                    }
                    else if (MyVideoFormats.ContainsKey(ext))
                    {
                        MyStarted++;
                        Name = Path.GetFileName(Files[y]);
                        Output = Temp + Name;
                        if (File.Exists(Output))
                        {
                            x = 1;
                            do
                            {
                                x++;
                                Output = Temp + Name.Substring(0, Name.Length - ext.Length) + " (" + x + ")" + ext;
                            } while (File.Exists(Output));
                        }
                        if (PrinterSettings.UsePhotosFolder)
                        {
                            LoadVideo(Files[y]);
                        }
                        else
                        {
                            if (File.Exists(Files[y]))
                            {
                                File.Copy(Files[y], Output);
                                File.SetAttributes(Output, FileAttributes.Normal);
                                ParameterizedThreadStart ts = new ParameterizedThreadStart(LoadVideo);
                                Thread t = new Thread(ts);
                                t.Start(Output);
                            }
                        }
                    }
                    else if (MyDocumentFormats.ContainsKey(ext))
                    {
                        MyStarted++;
                        Name = Path.GetFileName(Files[y]);
                        Output = Temp + Name;
                        if (File.Exists(Output))
                        {
                            x = 1;
                            do
                            {
                                x++;
                                Output = Temp + Name.Substring(0, Name.Length - ext.Length) + " (" + x + ")" + ext;
                            } while (File.Exists(Output));
                        }
                        if (PrinterSettings.UsePhotosFolder)
                        {
                            LoadDocument(Files[y]);
                        }
                        else
                        {
                            if (File.Exists(Files[y]))
                            {
                                File.Copy(Files[y], Output);
                                File.SetAttributes(Output, FileAttributes.Normal);
                                ParameterizedThreadStart ts = new ParameterizedThreadStart(LoadDocument);
                                Thread t = new Thread(ts);
                                t.Start(Output);
                            }
                        }
                    }
                    Application.DoEvents();
                    if (Stopped)
                    {
                        Console.WriteLine("Stopped");
                        return;
                    }
                }
            }
            catch
            { }

        }
        private static void LoadClipArtDirectory(string Dir)
        {
            if (ClipArtStopped)
            {
                return;
            }

            if (Temp.StartsWith(Dir))
            {
                return;
            }
            string Name = null;
            string Output = null;
            string ext = null;
            string[] Files = Directory.GetFiles(Dir);
            string[] Directories = Directory.GetDirectories(Dir);
            int x = 0;

            try
            {
                for (int y = 0; y < Directories.Length; y++)
                {
                    LoadClipArtDirectory(Directories[y]);
                    if (ClipArtStopped)
                    {
                        Console.WriteLine("ClipArt Stopped");
                        return;
                    }
                }
                for (int y = 0; y < Files.Length; y++)
                {
                    if (Images.CountClipArt >= 1000)
                    {
                        return;
                    }
                    ext = Path.GetExtension(Files[y]).ToLower();
                    if (MyImageFormats.ContainsKey(ext))
                    {
                        Name = Path.GetFileName(Files[y]);
                        Output = Temp + Name;
                        if (File.Exists(Output))
                        {
                            x = 1;
                            do
                            {
                                x++;
                                Output = Temp + Name.Substring(0, Name.Length - ext.Length) + " (" + x + ")" + ext;
                            } while (File.Exists(Output));
                        }
                        LoadClipArtImage(Files[y]);
                    }
                    Application.DoEvents();
                    if (ClipArtStopped)
                    {
                        Console.WriteLine("ClipArt Stopped");
                        return;
                    }
                }
            }
            catch
            { }

        }
        private static void SaveImage(object Value)
        {
            try
            {
                object[] Values = (object[])Value;
                MemoryStream Original = (MemoryStream)Values[0];
                String Filename = (String)Values[1];

                Original.Seek(0, SeekOrigin.Begin);

                BinaryWriter Writer = new BinaryWriter(System.IO.File.OpenWrite(Filename));

                int B;
                byte[] Bytes = new byte[1024];
                do
                {
                    B = Original.Read(Bytes, 0, 1024);
                    Writer.Write(Bytes, 0, B);
                } while (B > 0);

                Writer.Close();

                File.SetAttributes(Filename, FileAttributes.Normal);

                string[] Values2 = new string[2];
                Values2[0] = Filename;
                LoadImage(Values2);
            }
            catch
            { }
        }
        private static int CountDirectory(string Dir)
        {
            if (Temp.StartsWith(Dir))
            {
                return 0;
            }

            int Count = 0;

            String ext = null;
            string[] Files = Directory.GetFiles(Dir);

            if(!Directory.Exists(Temp))
            {
                try
                {
                    Directory.CreateDirectory(Temp);
                }
                catch
                { }
            }

            for (int y = 0; y < Files.Length; y++)
            {
                ext = Path.GetExtension(Files[y]).ToLower();
                if (MyImageFormats.ContainsKey(ext))
                {
                    Count += 1;
                }
                else if (MyVideoFormats.ContainsKey(ext))
                {
                    Count += 1;
                }
                else if (MyDocumentFormats.ContainsKey(ext))
                {
                    Count += 1;
                }
                Application.DoEvents();
                if (Stopped)
                {
                    Console.WriteLine("Stopped");
                    return -1;
                }
            }
            string[] Directories = Directory.GetDirectories(Dir);
            for (int y = 0; y < Directories.Length; y++)
            {
                Count += CountDirectory(Directories[y]);
                if (Stopped)
                {
                    Console.WriteLine("Stopped");
                    return -1;
                }
            }
            return Count;
        }
        private static int CountClipArtDirectory(string Dir)
        {
            if (Temp.StartsWith(Dir))
            {
                return 0;
            }

            int Count = 0;

            string ext = null;
            string[] Files = Directory.GetFiles(Dir);

            if(!Directory.Exists(Temp))
            {
                Directory.CreateDirectory(Temp);
            }

            for (int y = 0; y < Files.Length; y++)
            {
                ext = Path.GetExtension(Files[y]).ToLower();
                if (MyImageFormats.ContainsKey(ext))
                {
                    Count += 1;
                }
                Application.DoEvents();
                if (ClipArtStopped)
                {
                    Console.WriteLine("Clip Art Stopped");
                    return -1;
                }
            }
            string[] Directories = Directory.GetDirectories(Dir);
            for (int y = 0; y < Directories.Length; y++)
            {
                Count += CountClipArtDirectory(Directories[y]);
                if (ClipArtStopped)
                {
                    Console.WriteLine("Clip Art Stopped");
                    return -1;
                }
            }
            return Count;
        }
        private static Dictionary<string, string> LoadVideoFormats()
        {
            Dictionary<string, string> Formats = new Dictionary<string, string>();
            Formats.Add(".3g2", null);
            Formats.Add(".3gp", null);
            Formats.Add(".3gp2", null);
            Formats.Add(".3gpp", null);
            Formats.Add(".3mm", null);
            Formats.Add(".60d", null);
            Formats.Add(".aep", null);
            Formats.Add(".ajp", null);
            Formats.Add(".amv", null);
            Formats.Add(".asf", null);
            Formats.Add(".asx", null);
            Formats.Add(".avb", null);
            Formats.Add(".avi", null);
            Formats.Add(".avs", null);
            Formats.Add(".bik", null);
            Formats.Add(".bix", null);
            Formats.Add(".box", null);
            Formats.Add(".byu", null);
            Formats.Add(".cvc", null);
            Formats.Add(".d2v", null);
            Formats.Add(".dce", null);
            Formats.Add(".dif", null);
            Formats.Add(".dir", null);
            Formats.Add(".divx", null);
            Formats.Add(".dv", null);
            Formats.Add(".dvr-ms", null);
            Formats.Add(".dxr", null);
            Formats.Add(".eye", null);
            Formats.Add(".fcp", null);
            Formats.Add(".flc", null);
            Formats.Add(".fli", null);
            Formats.Add(".flv", null);
            Formats.Add(".flx", null);
            Formats.Add(".gl", null);
            Formats.Add(".grasp", null);
            Formats.Add(".gvi", null);
            Formats.Add(".gvp", null);
            Formats.Add(".ifo", null);
            Formats.Add(".imovieproject", null);
            Formats.Add(".ivf", null);
            Formats.Add(".ivs", null);
            Formats.Add(".izz", null);
            Formats.Add(".izzy", null);
            Formats.Add(".lsf", null);
            Formats.Add(".lsx", null);
            Formats.Add(".m1v", null);
            Formats.Add(".m2v", null);
            Formats.Add(".m4e", null);
            Formats.Add(".m4u", null);
            Formats.Add(".m4v", null);
            Formats.Add(".mjp", null);
            Formats.Add(".mkv", null);
            Formats.Add(".moov", null);
            Formats.Add(".mov", null);
            Formats.Add(".movie", null);
            Formats.Add(".mp4", null);
            Formats.Add(".mpe", null);
            Formats.Add(".mpeg", null);
            Formats.Add(".mpg", null);
            Formats.Add(".mpv2", null);
            Formats.Add(".msh", null);
            Formats.Add(".mswmm", null);
            Formats.Add(".mvb", null);
            Formats.Add(".mvc", null);
            Formats.Add(".nvc", null);
            Formats.Add(".ogm", null);
            Formats.Add(".omf", null);
            Formats.Add(".prproj", null);
            Formats.Add(".prx", null);
            Formats.Add(".qt", null);
            Formats.Add(".qtch", null);
            Formats.Add(".rm", null);
            Formats.Add(".rmvb", null);
            Formats.Add(".rp", null);
            Formats.Add(".rts", null);
            Formats.Add(".sbk", null);
            Formats.Add(".scm", null);
            Formats.Add(".smil", null);
            Formats.Add(".smv", null);
            Formats.Add(".spl", null);
            Formats.Add(".srt", null);
            Formats.Add(".ssm", null);
            Formats.Add(".svi", null);
            Formats.Add(".swf", null);
            Formats.Add(".swi", null);
            Formats.Add(".tivo", null);
            Formats.Add(".ts", null);
            Formats.Add(".vdo", null);
            Formats.Add(".vf", null);
            Formats.Add(".vfw", null);
            Formats.Add(".vid", null);
            Formats.Add(".viewlet", null);
            Formats.Add(".viv", null);
            Formats.Add(".vivo", null);
            Formats.Add(".vob", null);
            Formats.Add(".vro", null);
            Formats.Add(".wcp", null);
            Formats.Add(".wm", null);
            Formats.Add(".wmd", null);
            Formats.Add(".wmv", null);
            Formats.Add(".wmx", null);
            Formats.Add(".wvx", null);
            Formats.Add(".yuv", null);
            return Formats;
        }
        private static Dictionary<string, string> LoadImageFormats()
        {
            Dictionary<string, string> Formats = new Dictionary<string,string>();
            Formats.Add(".bmp", null);
            Formats.Add(".jpg", null);
            Formats.Add(".jpeg",null);
            Formats.Add(".png", null);
            Formats.Add(".tif", null);
            Formats.Add(".tiff", null);
            Formats.Add(".gif", null);
            return Formats;
        }
        private static Dictionary<string, string> LoadDocumentFormats()
        {
            Dictionary<string, string> Formats = new Dictionary<string,string>();
            Formats.Add(".doc", null);
            Formats.Add(".txt", null);
            Formats.Add(".rtf", null);
            Formats.Add(".pdf", null);
            Formats.Add(".xls", null);
            Formats.Add(".ppt", null);
            return Formats;
        }
    }
}
#endif

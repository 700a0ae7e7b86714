/*
 * Keeps a static, process-wide catalogue of loaded media: photos, clip art, videos and documents,
 * each held as a PhotoImage with a thumbnail that fits within 200 pixels and its recorded width
 * and height. Each Add method loads the file or a placeholder picture, builds the thumbnail,
 * appends the entry to its list, indexes it by path and raises OnUpdate. Photos, videos and
 * documents share the MyFiles path index, while clip art has its own. Sort and RefreshSort reorder
 * the photo and clip art lists in place, so index-based Get calls follow the order left by the
 * last sort.
 */
#define DEBUG
using System;
using System.Collections.Generic;
using System.Drawing; 
using System.IO;
using System.Drawing.Imaging;
using mjd_2.GUI;
using Teltevex.Photo.Library.PhotoArt;
using Teltevex.Client.Video;
using Teltevex.Client;
using Teltevex.Client.User;
using Teltevex.Client.GUI.ThreadSafe;

namespace Teltevex.Photo.Library
{
    public class Images
    {
        /// <summary>
        /// Placeholder picture for every video thumbnail, loaded on the first AddVideo call and
        /// then reused; Clear does not dispose it.
        /// </summary>
        private static Bitmap MovieImage = null;
        /// <summary>
        /// Photos in display order; RefreshSort reorders this list in place, so an index can point
        /// to a different photo after any add.
        /// </summary>
        private static List<PhotoImage> MyImages = new List<PhotoImage>();
        private static List<PhotoImage> MyClipArtImages = new List<PhotoImage>();
        private static List<PhotoImage> MyVideos = new List<PhotoImage>();
        private static List<PhotoImage> MyDocuments = new List<PhotoImage>();

        /// <summary>
        /// Path index for photos, videos and documents together; keys are the path strings exactly
        /// as passed in, compared with the default case-sensitive comparer.
        /// </summary>
        private static Dictionary<string, PhotoImage> MyFiles = new Dictionary<string, PhotoImage>();
        /// <summary>
        /// Path index for clip art only, kept apart from MyFiles.
        /// </summary>
        private static Dictionary<string, PhotoImage> MyClipArtFiles = new Dictionary<string, PhotoImage>();

        /// <summary>
        /// Clear resets this to 1; nothing else in this class reads or changes it.
        /// </summary>
        public static int Copies = 1;

        /// <summary>
        /// With None, RefreshSort does nothing and the lists keep insertion order.
        /// </summary>
        private static ImageSortTypes MySort = ImageSortTypes.None;

        /// <summary>
        /// Backing chain for OnUpdate; SendUpdate and the Add methods invoke this field directly.
        /// </summary>
        private static VEmpty MyOnUpdate;
        /// <summary>
        /// Lock-free add and remove: read the current chain, build a new one, and swap it in only
        /// if no other thread changed MyOnUpdate in between; otherwise retry.
        /// </summary>
        public static event VEmpty OnUpdate
        {
            add
            {
                VEmpty VE, VE2;
                do
                {
                    VE = MyOnUpdate;
                    // Combining with a null chain yields just the new handler, so the first
                    // subscriber needs no special case.
                    VE2 = (VEmpty)Delegate.Combine(VE, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref MyOnUpdate, VE2, VE) != VE);
            }
            remove
            {
                VEmpty VE, VE2;
                do
                {
                    VE = MyOnUpdate;
                    // Removing the last handler leaves null, which makes SendUpdate and the Add
                    // methods skip raising the event.
                    VE2 = (VEmpty)Delegate.Remove(VE, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref MyOnUpdate, VE2, VE) != VE);
            }
        }

        /// <summary>
        /// Resets usage counters to 0 for photos and clip art only, so a following Usage sort sees
        /// ties and leaves their order unchanged; videos and documents are not touched.
        /// </summary>
        public static void ClearUsage()
        {
            int Count = MyImages.Count;
            for (int i = 0; i < Count; i++)
            {
                MyImages[i].Usage = 0;
            }
            Count = MyClipArtImages.Count;
            for (int i = 0; i < Count; i++)
            {
                MyClipArtImages[i].Usage = 0;
            }
        }

        /// <summary>
        /// Raises OnUpdate with no arguments; when nobody subscribes, nothing happens.
        /// </summary>
        public static void SendUpdate()
        {
            if (MyOnUpdate != null) MyOnUpdate();
        }

        public static ImageSortTypes Sort
        {
            get { return MySort; }
            set
            {
                // The lists are re-sorted only when the mode actually changes; after changing data
                // such as Usage under the same mode, call RefreshSort directly.
                if (MySort != value)
                {
                    MySort = value;
                    RefreshSort();
                }
            }
        }

        /// <summary>
        /// Bubble sort: each pass swaps neighbours that are out of order and passes repeat until
        /// one makes no swap. Swaps need a strict comparison, so equal items keep their relative
        /// order. Example with Usage sort and usages 1, 3, 2: pass one swaps to 3, 1, 2 and then to
        /// 3, 2, 1; pass two swaps nothing and the loop ends.
        /// </summary>
        public static void RefreshSort()
        {
            if (MySort != ImageSortTypes.None)
            {
                bool bChanged = false;
                bool Swap = false;
                // Count is read once per list, so the list must not gain or lose items while the
                // sort runs.
                int Count = MyImages.Count;
                PhotoImage PI = null;
                do
                {
                    bChanged = false;
                    for (int i = 0; i < Count - 1; i++)
                    {                                              
                        Swap = false;
                        switch (MySort)
                        {
                            case ImageSortTypes.Name:
                                {
                                    // Name order is ascending by file name without folder,
                                    // ignoring case.
                                    if (string.Compare(MyImages[i].GetFileOnly(), MyImages[i + 1].GetFileOnly(), true) == 1)
                                        Swap = true;
                                }
                                break;
                            case ImageSortTypes.Date:
                                // Date order is ascending, so the oldest creation time comes
                                // first.
                                if (MyImages[i].CreatedDate > MyImages[i + 1].CreatedDate)
                                    Swap = true;
                                break;
                            case ImageSortTypes.Orientation:
                                // Orientation order is descending by width over height: a 400 by
                                // 200 photo (2.0) comes before a 200 by 400 one (0.5).
                                if (((float)MyImages[i].Width / (float)MyImages[i].Height) < ((float)MyImages[i + 1].Width / (float)MyImages[i + 1].Height))
                                    Swap = true;
                                break;
                            case ImageSortTypes.Size:
                                // Size order is descending by pixel area, computed as an int
                                // product of width and height.
                                if ((MyImages[i].Width * MyImages[i].Height) < (MyImages[i + 1].Width * MyImages[i + 1].Height))
                                    Swap = true;
                                break;
                            case ImageSortTypes.Usage:
                                // Usage order is descending, so the most used item comes first.
                                if ((MyImages[i].Usage) < (MyImages[i + 1].Usage))
                                    Swap = true;
                                break;
                        }
                        if (Swap)
                        {
                            PI = MyImages[i];
                            MyImages[i] = MyImages[i + 1];
                            MyImages[i + 1] = PI;
                            bChanged = true;
                        }
                    }
                }
                while (bChanged);
                // Clip art is sorted by the same rules as photos, in its own list.
                Count = MyClipArtImages.Count;
                do
                {
                    bChanged = false;
                    for (int i = 0; i < Count - 1; i++)
                    {
                        Swap = false;
                        switch (MySort)
                        {
                            case ImageSortTypes.Name:
                                {
                                    if (string.Compare(MyClipArtImages[i].GetFileOnly(), MyClipArtImages[i + 1].GetFileOnly(), true) == 1)
                                        Swap = true;
                                }
                                break;
                            case ImageSortTypes.Date:
                                if (MyClipArtImages[i].CreatedDate > MyClipArtImages[i + 1].CreatedDate)
                                    Swap = true;
                                break;
                            case ImageSortTypes.Orientation:
                                if (((float)MyClipArtImages[i].Width / (float)MyClipArtImages[i].Height) < ((float)MyClipArtImages[i + 1].Width / (float)MyClipArtImages[i + 1].Height))
                                    Swap = true;
                                break;
                            case ImageSortTypes.Size:
                                if ((MyClipArtImages[i].Width * MyClipArtImages[i].Height) < (MyClipArtImages[i + 1].Width * MyClipArtImages[i + 1].Height))
                                    Swap = true;
                                break;
                            case ImageSortTypes.Usage:
                                if ((MyClipArtImages[i].Usage) < (MyClipArtImages[i + 1].Usage))
                                    Swap = true;
                                break;
                        }
                        if (Swap)
                        {
                            PI = MyClipArtImages[i];
                            MyClipArtImages[i] = MyClipArtImages[i + 1];
                            MyClipArtImages[i + 1] = PI;
                            bChanged = true;
                        }
                    }
                }
                while (bChanged);
            }
        }
        /// <summary>
        /// Counts entries flagged for burning among photos, videos and documents, not clip art. New
        /// entries start with Burn set, so every added item counts until a caller clears its flag.
        /// </summary>
        public static int CountBurn
        {
            get
            {
                int Count = 0;
                for (int i = 0; i < MyImages.Count; i++)
                {
                    if (MyImages[i] != null)
                        if (MyImages[i].Burn) Count++;
                }
                for (int i = 0; i < MyVideos.Count; i++)
                {
                    if (MyVideos[i] != null)
                        if (MyVideos[i].Burn) Count++;
                }
                for (int i = 0; i < MyDocuments.Count; i++)
                {
                    if (MyDocuments[i] != null)
                        if (MyDocuments[i].Burn) Count++;
                }
                return Count;
            }
        }

        /// <summary>
        /// Number of Add calls currently decoding a photo; Add waits while it is above 2.
        /// </summary>
        private static int MyAddImageBusy = 0;
        private static int AddImageBusy
        {
            get
            { return MyAddImageBusy; }
            set
            { MyAddImageBusy = value; }
        }

        /// <summary>
        /// Callback that GetThumbnailImage requires; returning false never asks it to stop.
        /// </summary>
        private static bool ThumbnailAbort()
        {
            return false;
        }

        /// <summary>
        /// Loads a photo and returns its thumbnail, or null on failure or abort. When
        /// UsePhotosFolder is set, a path already in MyFiles returns its stored thumbnail without
        /// loading again. Otherwise a repeated path is appended to MyImages again, while MyFiles
        /// keeps the first entry.
        /// </summary>
        public static Bitmap Add(string NewImage, string NewDriveImage)
        {
            PhotoImage PI;
            if (PrinterSettings.UsePhotosFolder)
            {
                if (MyFiles.ContainsKey(NewImage))
                {
                    PI = MyFiles[NewImage];
                    return PI.Thumb;
                }
            }
            // Sleeps and pumps Windows messages while waiting, so other queued work, including
            // further Add calls, can run and finish meanwhile.
            while (AddImageBusy > 2)
            {
                System.Threading.Thread.Sleep(200); //give time to other process to play.
                System.Windows.Forms.Application.DoEvents();
            }
            // Checked after waiting and before the increment, so an aborted call leaves the busy
            // count unchanged.
            if (LoadMedia2.Aborted) return null;
            AddImageBusy++;
            Bitmap b = null;
            try
            {
                System.Diagnostics.Debug.WriteLine("Add Image " + NewImage);
                FileInfo fi = new FileInfo(NewImage);
                // A Bitmap loaded from a file keeps that file open until disposed, which is why b
                // is disposed before the smaller copy is saved over the same path below.
                b = new Bitmap(NewImage.Replace('\\', '/'));
                int Width = b.Width;
                int Height = b.Height;
                //if we are not printer/database anything this big, scale it down with a html resize preset to the screen size.
                float ImageScale = 1.0F;
                // Fits width first, then height. With a limit of 2000, a 4000 by 3000 photo scales
                // by 0.5 to 2000 by 1500; a 3000 by 5000 photo starts at 0.667, but 5000 times
                // that is over 2000, so it becomes 0.4 and gives 1200 by 2000.
                int MaxResolution = PrinterSettings.GetMaxResolution();
                if (b.Width > MaxResolution)
                {
                    ImageScale = (float)MaxResolution / (float)b.Width;
                }
                if (b.Height * ImageScale > MaxResolution)
                {
                    ImageScale = (float)MaxResolution / (float)b.Height;
                }
                // Only outside photos-folder mode is the oversized file replaced on disk with the
                // reduced copy and its attributes reset to Normal; the recorded Width and Height
                // then describe the reduced picture.
                if ((ImageScale < 1.0f) && (!PrinterSettings.UsePhotosFolder))
                {
                    Bitmap bb = new Bitmap(b, (int)(b.Width * ImageScale), (int)(b.Height * ImageScale));
                    b.Dispose();
                    b = bb;
                    Width = b.Width;
                    Height = b.Height;
                    PrinterSettings.SaveBitmap(bb, NewImage);
                    System.IO.File.SetAttributes(NewImage, FileAttributes.Normal);
                }
                // The thumbnail uses the same two-step fit with a 200-pixel limit: 1200 by 2000
                // first gives 0.167, then 2000 times that exceeds 200, so 0.1 yields 120 by 200.
                ImageScale = 1.0f;
                if (b.Width > 200)
                {
                    ImageScale = (float)200 / b.Width;
                }
                if (b.Height * ImageScale > 200)
                {
                    ImageScale = (float)200 / b.Height;
                }
                Bitmap Thumb = (Bitmap)b.GetThumbnailImage((int)(b.Width * ImageScale), (int)(b.Height * ImageScale), ThumbnailAbort, System.IntPtr.Zero);
                b.Dispose();

                Teltevex.Client.GUI.Native.FlushMemory();
                // The busy count drops once decoding is done, before the entry is listed and
                // subscribers run.
                AddImageBusy--;
                // The file's UTC creation time becomes the key for the Date sort.
                PI = new PhotoImage(NewImage, Thumb, Width, Height, fi.CreationTimeUtc, PhotoImageTypes.Photo);
                MyImages.Add(PI);
                // The first entry stored for a path stays in MyFiles; later duplicates only reach
                // the list.
                if (!MyFiles.ContainsKey(NewImage))
                {
                    MyFiles.Add(NewImage, PI);
                }
                // Re-sorting before the event means subscribers see the new photo already in its
                // sorted position.
                RefreshSort();

                if (MyOnUpdate != null)
                {
                    // A short pause and a message pump run before subscribers are called.
                    System.Threading.Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                    MyOnUpdate();
                }
                return Thumb;
            }
            catch (Exception exp)
            {
                // Disposal errors are swallowed so the original failure is the one reported.
                if (b != null)
                {
                    try
                    {
                        b.Dispose();
                    }
                    catch
                    {
                    }
                }
                Errors.AddError("Add Image", exp.Message, false);
                // Restores the busy count so waiting callers are not held up by a failed load.
                AddImageBusy--;
                return null;
            }
        }

        /// <summary>
        /// Loads a clip art file and returns its thumbnail, or null on failure. Unlike Add, it has
        /// no duplicate short-circuit and no busy gate, never rewrites the file, and draws the
        /// thumbnail with Graphics.DrawImage instead of GetThumbnailImage.
        /// </summary>
        public static Bitmap AddClipArt(string NewImage) 
        {
            try
            {
                FileInfo fi = new FileInfo(NewImage);
                Bitmap b = new Bitmap(NewImage.Replace('\\', '/'));
                int Width = b.Width;
                int Height = b.Height;
                float ImageScale = 1.0F;
                int MaxResolution = PrinterSettings.GetMaxResolution();
                if (b.Width > MaxResolution)
                {
                    ImageScale = (float)MaxResolution / (float)b.Width;
                }
                if (b.Height * ImageScale > MaxResolution)
                {
                    ImageScale = (float)MaxResolution / (float)b.Height;
                }

                ImageScale = 1.0f;
                if (b.Width > 200)
                {
                    ImageScale = (float)200 / b.Width;
                }
                if (b.Height * ImageScale > 200)
                {
                    ImageScale = (float)200 / b.Height;
                }
                Bitmap Thumb = new Bitmap((int)(b.Width * ImageScale), (int)(b.Height * ImageScale));
                Graphics g = Graphics.FromImage(Thumb);
                g.DrawImage(b, 0, 0, Thumb.Width, Thumb.Height);
                g.Dispose();
                // The source is disposed right after drawing, which releases the file; the entry
                // keeps only the thumbnail.
                b.Dispose();
                PhotoImage PI = new PhotoImage(NewImage, Thumb, Width, Height, fi.CreationTimeUtc, PhotoImageTypes.Photo);
                MyClipArtImages.Add(PI);
                if (!MyClipArtFiles.ContainsKey(NewImage))
                {
                    MyClipArtFiles.Add(NewImage, PI);
                }
                RefreshSort();
                if (MyOnUpdate != null) MyOnUpdate();
                return Thumb;
            }
            catch (Exception exp)
            {
                Errors.AddError("Add Clip Art Image", exp.Message, false);
                return null;
            }
        }
        /// <summary>
        /// Lists a video using the shared placeholder picture as its thumbnail, so the recorded
        /// Width and Height are the placeholder's, not the video's. Unlike photos, videos are not
        /// re-sorted after adding.
        /// </summary>
        public static Bitmap AddVideo(string NewImage)
        {
            PhotoImage PI;
            if (PrinterSettings.UsePhotosFolder)
            {
                if (MyFiles.ContainsKey(NewImage))
                {
                    PI = MyFiles[NewImage];
                    return PI.Thumb;
                }
            }
            try
            {
                FileInfo fi = new FileInfo(NewImage);

                if (MovieImage == null)
                {
                    // Read from a resource named Movie.png looked up beside the PhotoArt.Effects
                    // type, then cached in MovieImage for later calls.
                    MovieImage = new Bitmap(typeof(PhotoArt.Effects), "Movie.png");
                }
                float ImageScale = 1.0f;
                if (MovieImage.Width > 200) ImageScale = (float)200 / MovieImage.Width;
                if (MovieImage.Height * ImageScale > 200) ImageScale = (float)200 / MovieImage.Height;
                int Width = MovieImage.Width;
                int Height = MovieImage.Height;
                Bitmap Thumb = new Bitmap((int)(MovieImage.Width * ImageScale), (int)(MovieImage.Height * ImageScale));
                Graphics g = Graphics.FromImage(Thumb);
                g.DrawImage(MovieImage, 0, 0, Thumb.Width, Thumb.Height);
                g.Dispose();

                PI = new PhotoImage(NewImage, Thumb, Width, Height, fi.CreationTimeUtc, PhotoImageTypes.Video);
                // Add throws when the path is already in MyFiles, so the catch reports it, the
                // call returns null and the video is not listed twice.
                MyFiles.Add(NewImage, PI);
                MyVideos.Add(PI);
                if (MyOnUpdate != null) MyOnUpdate();
                return Thumb;
            }
            catch (Exception exp)
            {
                Errors.AddError("Add Video", exp.Message, false);
                return null;
            }
        }

        /// <summary>
        /// Lists a document with a fixed 321 by 450 page size and the shared document icon as
        /// thumbnail. The fit gives 200/321, then 450 times that is about 280, so the scale becomes
        /// 200/450 and the thumbnail is about 142 by 200.
        /// </summary>
        public static Bitmap AddDocument(string NewImage)
        {
            System.Diagnostics.Debug.WriteLine("Add Doc" + Path.GetFileName(NewImage));
            PhotoImage PI;
            if (PrinterSettings.UsePhotosFolder)
            {
                if (MyFiles.ContainsKey(NewImage))
                {
                    PI = MyFiles[NewImage];
                    return PI.Thumb;
                }
            }
            try
            {
                FileInfo fi = new FileInfo(NewImage);

                float ImageScale = 1.0f;
                int Width = 321;
                int Height = 450;
                if (Width > 200) ImageScale = (float)200 / Width;
                if (Height * ImageScale > 200) ImageScale = (float)200 / Height;
                Bitmap Thumb = new Bitmap((int)(Width * ImageScale), (int)(Height * ImageScale));
                Graphics g;
                // Drawing happens under a lock on the shared icon bitmap, so threads that also
                // lock it never draw from it at the same time.
                lock (PlusIcons.Document)
                {
                    g = Graphics.FromImage(Thumb);
                    g.DrawImage(PlusIcons.Document, 0, 0, (int)(Width * ImageScale), (int)(Height * ImageScale));
                    g.Dispose();
                }
                PI = new PhotoImage(NewImage, Thumb, Width, Height, fi.CreationTimeUtc, PhotoImageTypes.Document);
                // As with videos, a path already in MyFiles makes Add throw, so the call reports
                // the error and returns null without listing the document.
                MyFiles.Add(NewImage, PI);
                MyDocuments.Add(PI);
                if (MyOnUpdate != null) MyOnUpdate();
                return Thumb;
            }
            catch (Exception exp)
            {
                Errors.AddError("Add Document", exp.Message, false);
                return null;
            }
        }

        /// <summary>
        /// Adds up the file sizes of entries flagged Burn and returns whole megabytes, rounded up.
        /// For photos, the edited copy from PrinterSettings.GetEditFile is measured when it exists.
        /// Example: files totalling 5,500,000 bytes give about 5.25 MB, returned as 6. A file
        /// missing on disk makes FileInfo.Length throw, which is not caught here and reaches the
        /// caller.
        /// </summary>
        public static int GetBurnSize()
        {
            long Size = 0;
            PhotoImage PI = null;
            string NewImage;

            // Count is the photo count property at the end of the class.
            for (int i = 0; i < Count; i++)
            {
                PI = MyImages[i];
                if (PI != null)
                {
                    if (PI.Burn)
                    {
                        string EditFile = PrinterSettings.GetEditFile(PI.Filename);
                        if (File.Exists(EditFile))
                        {
                            NewImage = EditFile;
                        }
                        else
                        {
                            NewImage = PI.Filename;
                        }
                        FileInfo fi = new FileInfo(NewImage);
                        Size += fi.Length;
                    }
                }
            }
            for (int i = 0; i < CountVideos; i++)
            {
                PI = MyVideos[i];
                if (PI != null)
                {
                    if (PI.Burn)
                    {
                        FileInfo fi = new FileInfo(PI.Filename);
                        Size += fi.Length;
                    }
                }
            }
            for (int i = 0; i < CountDocuments; i++)
            {
                PI = MyDocuments[i];
                if (PI != null)
                {
                    if (PI.Burn)
                    {
                        FileInfo fi = new FileInfo(PI.Filename);
                        Size += fi.Length;
                    }
                }
            }
            // Bytes are divided by 1024 twice in float arithmetic and the ceiling is cast to int.
            return (int)Math.Ceiling(Size/1024.00F/1024.00F);
        }
        /// <summary>
        /// Index follows the current sort order; out-of-range indexes give null instead of
        /// throwing.
        /// </summary>
        public static PhotoImage Get(int Index)
        {
            if (Index < 0 || Index >= MyImages.Count) return null;
            return MyImages[Index];
        }
        /// <summary>
        /// Looks up the shared index, so this can return a photo, video or document entry; the key
        /// must match the stored path exactly.
        /// </summary>
        public static PhotoImage Get(string Filename)
        {
            if (MyFiles.ContainsKey(Filename))
            {
                return MyFiles[Filename];
            }
            return null;
        }
        public static PhotoImage GetClipArt(int Index)
        {
            if (Index < 0 || Index >= MyClipArtImages.Count) return null;
            return MyClipArtImages[Index];
        }

        public static PhotoImage GetClipArt(string Filename)
        {
            if (MyClipArtFiles.ContainsKey(Filename))
            {
                return MyClipArtFiles[Filename];
            }
            return null;
        }
        public static PhotoImage GetVideo(int Index)
        {
            if (Index < 0 || Index >= MyVideos.Count) return null;
            return MyVideos[Index];
        }
        public static PhotoImage GetDocument(int Index)
        {
            if (Index < 0 || Index >= MyDocuments.Count) return null;
            return MyDocuments[Index];
        }

        /// <summary>
        /// Disposes thumbnails and empties photos, videos, documents and MyFiles, and resets
        /// Copies. Clip art, its index and MovieImage are left as they are. Thumbnails earlier
        /// returned by the Add methods are these same objects, so callers still holding them get
        /// disposed bitmaps.
        /// </summary>
        public static void Clear()
        {
            MyFiles.Clear();
            Copies = 1;
            PhotoImage PI;
            for (int i = 0; i < (MyImages.Count); i++)
            {
                PI = MyImages[i];
                if (PI != null)
                {
                    PI.Thumb.Dispose();
                    if (PI.EditThumb != null)
                    {
                        PI.EditThumb.Dispose();
                    }
                }
            }
            MyImages.Clear();
            for (int i = 0; i < (MyVideos.Count); i++)
            {
                PI = MyVideos[i];
                if (PI != null)
                {
                    PI.Thumb.Dispose();
                    if (PI.EditThumb != null)
                    {
                        PI.EditThumb.Dispose();
                    }
                }
            }
            MyVideos.Clear();
            for (int i = 0; i < (MyDocuments.Count); i++)
            {
                PI = MyDocuments[i];
                if (PI != null)
                {
                    PI.Thumb.Dispose();
                    if (PI.EditThumb != null)
                    {
                        PI.EditThumb.Dispose();
                    }
                }
            }
            MyDocuments.Clear();
        }
        public static int Count { get { return MyImages.Count; } }
        public static int CountClipArt { get { return MyClipArtImages.Count; } }
        public static int CountVideos { get { return MyVideos.Count; } }
        public static int CountDocuments { get { return MyDocuments.Count; } }
    }
    /// <summary>
    /// One catalogue entry: path, thumbnail, recorded size, creation time, burn flag and usage
    /// counter, all as public fields.
    /// </summary>
    public class PhotoImage
    {
        public System.DateTime CreatedDate;
        public string Filename = null;
        public string Folder = null;
        public Bitmap Thumb = null;
        /// <summary>
        /// Clear disposes this when set; nothing in this file assigns it.
        /// </summary>
        public Bitmap EditThumb = null; //WILL ONLY BE USED FOR MEMORY LOADS
        /// <summary>
        /// Starts true, so each new entry is counted by CountBurn and GetBurnSize until a caller
        /// clears it.
        /// </summary>
        public bool Burn = true;
        public PhotoImageTypes Type = PhotoImageTypes.Photo;
        public int Width = 0;
        public int Height = 0;
        /// <summary>
        /// Sort key for the Usage order and reset by ClearUsage; nothing in this file increments
        /// it.
        /// </summary>
        public int Usage = 0;
        /// <summary>
        /// Cache for GetFileOnly, filled on first call.
        /// </summary>
        private string MyFileOnly = null;
        public PhotoImage(string NewFilename, Bitmap NewImage, int NewWidth, int NewHeight,
            System.DateTime NewCreatedDate, PhotoImageTypes NewType)
        {
            CreatedDate = NewCreatedDate;
            // In photos-folder mode, Folder becomes the file's directory relative to PhotosFolder,
            // with backslashes. Example: with PhotosFolder C:\Photos, a file in
            // C:\Photos\Family\Trip gives Folder \Family\Trip, leading separator kept. A directory
            // outside PhotosFolder gives null.
            if (Teltevex.Photo.Library.PrinterSettings.UsePhotosFolder)
            {
                Folder = System.IO.Path.GetDirectoryName(NewFilename).Replace('/', '\\');
                if (Folder.StartsWith(PrinterSettings.PhotosFolder.Replace('/', '\\')))
                {
                    // Cutting by the original PhotosFolder length works because replacing slashes
                    // does not change the length.
                    Folder = Folder.Substring(PrinterSettings.PhotosFolder.Length);
                }
                else
                {
                    Folder = null;
                }
            }
            Type = NewType;
            Filename = NewFilename;
            Thumb = NewImage;
            Width = NewWidth;
            Height = NewHeight;
        }
        /// <summary>
        /// Returns the file name without its folder, computed once from Filename and cached.
        /// </summary>
        public string GetFileOnly()
        {
            if (MyFileOnly == null)
            {
                MyFileOnly = System.IO.Path.GetFileName(Filename);
            }
            return MyFileOnly;
        }
        /// <summary>
        /// Returns the first folder name below Base within this entry's Folder, or null. Example:
        /// Folder \Family\Trip with Base \Family leaves \Trip, then Trip; a null Base gives Family.
        /// It returns null when Folder is null, lies outside Base, or equals Base.
        /// </summary>
        public string GetNextFolder(string Base)
        {
            if (Base == null) Base = "";
            string f = Folder;
            if (f == null) return null;
            if (f.StartsWith(Base))
            {
                f = f.Substring(Base.Length);
            }
            else
            {
                return null;

            }
            // Only one leading separator is removed, so a Base that ends in a backslash and one
            // that does not give the same result.
            if (f.StartsWith("\\"))
            {
                f = f.Substring(1);
            }
            int i = f.IndexOf('\\');
            if (i > -1)
            {
                f = f.Substring(0, i);
            }
            if (f == "") f = null;
            return f;
        }
    }
}

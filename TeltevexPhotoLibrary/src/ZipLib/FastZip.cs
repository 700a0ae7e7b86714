using System.IO;

namespace Teltevex.Photo.Library.ZipLib.Zip
{
    /// <summary>
    /// Zips a folder, handed on to SharpZipLib's FastZip. Paths may use either separator.
    /// </summary>
    public class FastZip
    {
        public void CreateZip(string ZipFileName, string SourceDirectory, bool Recurse, string FileFilter)
        {
            new ICSharpCode.SharpZipLib.Zip.FastZip().CreateZip(ZipFileName.Replace('\\', Path.DirectorySeparatorChar),
                SourceDirectory.Replace('\\', Path.DirectorySeparatorChar), Recurse, FileFilter);
        }
    }
}

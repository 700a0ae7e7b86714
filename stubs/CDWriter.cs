// Stand-in for the CD/DVD writer drive: the machine has no burner, so a burn writes the chosen
// files into a folder that stands for the disc (the folder named by TELTEVEX_DISC, else
// <temp>/TeltevexDisc). It offers one drive.
using System;
using System.IO;

namespace Teltevex.Photo {
	public class CDWriter {

		string Disc;

		public static string[] Drives {
			get {
				string Folder = Environment.GetEnvironmentVariable("TELTEVEX_DISC");
				if(string.IsNullOrEmpty(Folder)) {
					Folder = Path.Combine(Path.GetTempPath(), "TeltevexDisc");
				}
				return new string[] { Folder };
			}
		}

		public CDWriter(string Drive) {
			Disc = Drive;
			Directory.CreateDirectory(Disc);
		}

		public void Write(string Filename) {
			File.Copy(Filename, Path.Combine(Disc, Path.GetFileName(Filename)), true);
		}
	}
}

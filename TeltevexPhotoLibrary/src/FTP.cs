using System;
using System.Collections;
using System.IO;
using FluentFTP;

namespace Teltevex.Photo.Library
{
    /// <summary>
    /// An FTP connection for FTPUploader, handed on to FluentFTP. A file is sent in chunks:
    /// OpenUpload, then DoUpload until it returns 0.
    /// </summary>
    public class FTP
    {
        FtpClient Client = null;
        Stream Local = null;
        Stream Remote = null;
        byte[] Buffer = new byte[32768];

        /// <summary>
        /// Server is a host name, optionally followed by ":port".
        /// </summary>
        public void Connect(string Server, string Username, string Password)
        {
            int Port = 21;
            int i = Server.LastIndexOf(':');
            if (i > -1)
            {
                Port = int.Parse(Server.Substring(i + 1));
                Server = Server.Substring(0, i);
            }
            Client = new FtpClient(Server, Username, Password, Port);
            Client.Connect();
        }

        public void ChangeDir(string Dir)
        {
            Client.SetWorkingDirectory(Dir);
        }

        /// <summary>
        /// Names of the folders in the current folder.
        /// </summary>
        public ArrayList ListDirectories()
        {
            ArrayList Dirs = new ArrayList();
            foreach (FtpListItem Item in Client.GetListing())
            {
                if (Item.Type == FtpObjectType.Directory)
                {
                    Dirs.Add(Item.Name);
                }
            }
            return Dirs;
        }

        public void MakeDir(string Dir)
        {
            Client.CreateDirectory(Dir);
        }

        /// <summary>
        /// Opens LocalFile for reading and RemoteFile in the current folder for writing; with
        /// Resume the upload appends to what the server already holds.
        /// </summary>
        public void OpenUpload(string LocalFile, string RemoteFile, bool Resume)
        {
            Local = File.OpenRead(LocalFile);
            if (Resume)
            {
                Remote = Client.OpenAppend(RemoteFile, FtpDataType.Binary);
            }
            else
            {
                Remote = Client.OpenWrite(RemoteFile, FtpDataType.Binary);
            }
        }

        /// <summary>
        /// Sends the next chunk and returns its length; 0 means the file is sent and closed.
        /// </summary>
        public long DoUpload()
        {
            int Read = Local.Read(Buffer, 0, Buffer.Length);
            if (Read > 0)
            {
                Remote.Write(Buffer, 0, Read);
                return Read;
            }
            CloseUpload();
            return 0;
        }

        private void CloseUpload()
        {
            if (Local != null)
            {
                Local.Dispose();
                Local = null;
            }
            if (Remote != null)
            {
                Remote.Dispose();
                Remote = null;
                FtpReply Reply = Client.GetReply();
                if (!Reply.Success)
                {
                    throw new IOException(Reply.Code + " " + Reply.Message);
                }
            }
        }

        public void Disconnect()
        {
            if (Local != null)
            {
                Local.Dispose();
                Local = null;
            }
            if (Remote != null)
            {
                Remote.Dispose();
                Remote = null;
            }
            if (Client != null)
            {
                Client.Dispose();
                Client = null;
            }
        }
    }
}

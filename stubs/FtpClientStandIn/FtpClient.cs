// Stand-in for the System.Net.FtpClient library, which is not served here: only the members that
// briteLix's ManageDeployments calls, each handed on to the served FluentFTP package.
using System.IO;
using System.Linq;

namespace System.Net.FtpClient
{
    public enum FtpDataConnectionType
    {
        AutoPassive
    }

    public enum FtpFileSystemObjectType
    {
        File,
        Directory
    }

    public class FtpListItem
    {
        public FtpFileSystemObjectType Type { get; set; }
        public string Name { get; set; }
        public DateTime Modified { get; set; }
    }

    public class FtpClient : IDisposable
    {
        private readonly FluentFTP.FtpClient _client = new FluentFTP.FtpClient();

        public string Host
        {
            get { return _client.Host; }
            set { _client.Host = value; }
        }

        public int Port
        {
            get { return _client.Port; }
            set { _client.Port = value; }
        }

        public NetworkCredential Credentials
        {
            get { return _client.Credentials; }
            set { _client.Credentials = value; }
        }

        public FtpDataConnectionType DataConnectionType
        {
            get { return FtpDataConnectionType.AutoPassive; }
            set { _client.Config.DataConnectionType = FluentFTP.FtpDataConnectionType.AutoPassive; }
        }

        // Connects on first use, as the original client did.
        private FluentFTP.FtpClient Connected()
        {
            if (!_client.IsConnected)
            {
                _client.Connect();
            }
            return _client;
        }

        public FtpListItem[] GetListing(string path)
        {
            return Connected().GetListing(path).Select(item => new FtpListItem
            {
                Name = item.Name,
                Modified = item.Modified,
                Type = item.Type == FluentFTP.FtpObjectType.Directory ? FtpFileSystemObjectType.Directory : FtpFileSystemObjectType.File
            }).ToArray();
        }

        public bool DirectoryExists(string path)
        {
            return Connected().DirectoryExists(path);
        }

        public void CreateDirectory(string path)
        {
            Connected().CreateDirectory(path);
        }

        // FluentFTP always removes the folder's contents, which is what force asks for.
        public void DeleteDirectory(string path, bool force)
        {
            Connected().DeleteDirectory(path);
        }

        public Stream OpenWrite(string path)
        {
            return Connected().OpenWrite(path);
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}

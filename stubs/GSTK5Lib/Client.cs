// Stand-in for the render-server client of the COM graphics-server toolkit GSTK5Lib
// (TitleManager.getClient()). It holds the address and the connection flag; no server is reached.
namespace GSTK5Lib
{
    public class Client
    {
        private string _address;
        private int _lastPreviewId;

        internal bool IsConnected { get; private set; }

        public void setServerAddress(string address)
        {
            _address = address;
        }

        public void connect()
        {
            if (string.IsNullOrWhiteSpace(_address))
                throw new System.InvalidOperationException("No server address set.");
            IsConnected = true;
        }

        public void disconnect()
        {
            IsConnected = false;
        }

        public int previewGenerateID()
        {
            return ++_lastPreviewId;
        }

        public void previewGetSequenceImageFiles(int previewId, string filePattern)
        {
        }

        public void previewGetStillImageFile(int previewId, string fileName)
        {
        }

        public void writeRenderPicture()
        {
        }

        public string getServerVersion()
        {
            return string.Empty;
        }
    }
}

// Stand-in for GSTK5Lib.TitleManager of the COM graphics-server toolkit. The toolkit (and the
// render server it commands) is a host program that does not exist here: this plain stand-in
// keeps one client and creates titles on it, so the code of BRARETEC.WelleNo runs; nothing is rendered.
namespace GSTK5Lib
{
    public class TitleManager
    {
        private readonly Client _client = new Client();

        public event IGSCmdEvents_onCommandEventHandler onCommand;

        public event IGSCmdEvents_onDisconnectEventHandler onDisconnect;

        public Client getClient()
        {
            return _client;
        }

        /// <summary>
        /// Titles can only be created while the client is connected, as on the real server.
        /// </summary>
        public title createTitleInChannel(string name, int channel)
        {
            if (!_client.IsConnected)
                throw new System.InvalidOperationException("Not connected to a render server.");
            return new title();
        }

        public Animation createAnimation()
        {
            return new Animation();
        }

        public AnimationOptions createAnimationOptions()
        {
            return new AnimationOptions();
        }

        /// <summary>
        /// The stand-in is no toolkit release: it reports version 0.
        /// </summary>
        public string getToolkitVersion()
        {
            return "0.00";
        }
    }
}

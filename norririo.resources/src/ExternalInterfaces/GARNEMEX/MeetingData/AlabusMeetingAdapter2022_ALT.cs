/*
 * Holds the Alabus server and the login credentials supplied at construction for meeting data
 * requests; SetServer replaces only the server.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dradetra.Athletics.Enums;
using System.Security.AccessControl;
using norririo.resources.Enums;

namespace norririo.resources.ExternalInterfaces.GARNEMEX.MeetingData
{
    public class AlabusMeetingAdapter2022_ALT
    {
        #region Fields

        private string _user;
        private string _pass;

        private AlabusServer _server;

        #endregion

        #region Methods

        public AlabusMeetingAdapter2022_ALT(AlabusServer server, string user, string pass)
        {
            _user = user;
            _pass = pass;

            _server = server;
        }

        /// <summary>
        /// The user and password stay as given to the constructor.
        /// </summary>
        public void SetServer(AlabusServer server)
        {
            _server = server;
        }

        #endregion
    }
}

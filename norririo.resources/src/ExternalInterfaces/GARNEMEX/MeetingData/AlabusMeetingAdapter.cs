/*
 * Talks to an Alabus server over HTTP with the stored user credentials. The server can be changed
 * later through SetServer. One call fetches the list of competitions from a three-line text
 * export. Another posts a meeting id and deserializes the returned XML into a MeetDataset, keeping
 * a copy of the raw response on disk. The two calls handle errors differently: the dataset
 * download logs and returns null, while the list download lets exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using norririo.resources.ExternalInterfaces.GARNEMEX.AlabusBaseData;

namespace norririo.resources.ExternalInterfaces.GARNEMEX.MeetingData
{
    public class AlabusMeetingAdapter
    {
        string _user = "";
        string _pass = "";
        AlabusServer _server;
        public AlabusMeetingAdapter(AlabusServer server, string user, string pass)
        {
            _user = user;
            _pass = pass;
            _server = server;
        }

        /// <summary>
        /// Later downloads use the new server; the stored credentials stay the same.
        /// </summary>
        public void SetServer(AlabusServer server) { _server = server; }

        public MeetDataset DownloadCompetition(AlabusCompetition ac)
        {
            using (WebClient client = new WebClient())
            {
                try
                {

                    // The system default proxy, when present, is given the current Windows user's
                    // credentials; the server login set below is separate.
                    var defaultWebProxy = WebRequest.DefaultWebProxy;
                    if (defaultWebProxy != null)
                    {
                        defaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                        client.Proxy = defaultWebProxy;
                    }

                    client.Encoding = Encoding.UTF8;

                    NetworkCredential loginCredential = new NetworkCredential(_user, _pass);
                    client.Credentials = loginCredential;
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    string postData = "meetingid=" + ac.id;
                    // The meeting id is sent as a form-encoded POST body, and the response is read
                    // as UTF-8 text.
                    string DownloadString = client.UploadString(AlabusServerHelper.ToBaseUrl(_server) + "/rest/Event/Athletica/MeetingData", postData);

                   XmlSerializer xm = new XmlSerializer(typeof(MeetDataset));

                    MeetDataset md;
                    // The downloaded text is turned back into ISO-8859-1 bytes so the serializer
                    // can read it from a stream.
                    using (MemoryStream ms = new MemoryStream(Encoding.GetEncoding("iso-8859-1").GetBytes(DownloadString)))
                    {
                        md = (MeetDataset)xm.Deserialize(ms);
                    }

                    try
                    {
                        // Under the user's Personal folder, NORRIRIO\Temporary is created if
                        // missing, and AlabusCompetition.xml there is overwritten on each
                        // download.
                        var tempdir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO", "Temporary");
                        GlobalListener.Instance.NotifyGlobalLog(this, "Set Temporary Folder to: " + tempdir, GlobalLogLevel.Core);
                        if (!Directory.Exists(tempdir))
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, "Folder " + tempdir + " not exisiting, creating" , GlobalLogLevel.Core);
                            Directory.CreateDirectory(tempdir);
                        }

                        File.WriteAllText(Path.Combine(tempdir, "AlabusCompetition.xml"), DownloadString);
                    }
                    catch (Exception ex)
                    {
                        // A failed save is only logged; the parsed dataset is still returned.
                        GlobalListener.Instance.NotifyGlobalLog(this, "ERROR Saving Alabus Competition to Temp. Folder:" + System.Environment.NewLine + ex, GlobalLogLevel.Core);
                    }
                    return md;
                }
                catch (Exception ex)
                {
                    // Network, HTTP and XML errors all end here, so callers must handle a null
                    // result.
                    GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Core);
                    return null;
                }
            }
        }

        public List<AlabusCompetition> DownloadCompetitionList()
        {
            var ret = new List<AlabusCompetition>();

            // This method has no catch block, so connection failures, short field lists and
            // unparsable dates throw to the caller.
            using (WebClient client = new WebClient())
            {
                var defaultWebProxy = WebRequest.DefaultWebProxy;
                if (defaultWebProxy != null)
                {
                    defaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                    client.Proxy = defaultWebProxy;
                }

                client.Encoding = Encoding.UTF8;

                NetworkCredential loginCredential = new NetworkCredential(_user, _pass);
                client.Credentials = loginCredential;
                // Lines are split on CRLF, CR or LF with empty entries kept, so a trailing newline
                // produces a fourth, empty element.
                var DownloadString = client.DownloadString(AlabusServerHelper.ToBaseUrl(_server) + "/rest/Event/Athletica/ExportMeetingList").Split(new string [] {"\r\n", "\r", "\n" }, StringSplitOptions.None);
                // Anything other than exactly three lines yields an empty list instead of an
                // error.
                if (DownloadString.Length == 3)
                {
                    // The three lines hold ids, names and start dates, each colon-separated and
                    // matched by position. For example, "Control=12:15" and
                    // "Name=\"Cup\":\"Open\"" give two items, 12 named Cup and 15 named Open.
                    var ids = DownloadString[0].Replace("Control=","").Split(':');
                    var name = DownloadString[1].Replace("Name=","").Split(':');
                    var datum = DownloadString[2].Replace("Startdate=", "").Split(':');
                    // The id count drives the loop; the name and date lists must have at least as
                    // many entries or indexing throws.
                    for (int i = 0; i < ids.Count(); i++)
                    {
                        var item = new AlabusCompetition() { id = ids[i], EventName = name[i]  ,StartDate = DateTime.ParseExact(datum[i],"dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture)};
                        // Removes the double quotes that wrap each name in the export.
                        item.EventName = item.EventName.Trim(new char[] { '"' });
                        ret.Add(item);
                    }
                }
                return ret;
            }
        }
    }
}

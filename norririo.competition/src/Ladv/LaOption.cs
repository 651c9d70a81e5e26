/*
 * Fetches a LADV registration document over HTTP, checks that it names at least one standard
 * event, deserializes it into a registration object and then maps that object into a target
 * Competition. One WebClient instance serves both the download and the upload paths.
 * ImportLadvToDatabase stores the source and the target, runs registration.getEntity with the
 * status callback, shows any exception in a message box and then raises OnLadvImportFinished.
 * Subscribers are therefore told the import has finished whether or not the mapping succeeded.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using norririo.resources;
using System.Windows;
using WPFLocalizeExtension.Extensions;
using norririo.resources.Exceptions;

namespace norririo.competition.Ladv
{
    /// <summary>
    /// Thrown when a downloaded registration document cannot be used, carrying a message meant for
    /// the user.
    /// </summary>
    public class LadvException : Exception
    {
        public LadvException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Raised when an import into the target competition has finished.
    /// </summary>
    public delegate void LadvImportFinished();

    public class LadvCommunicator
    {
        /// <summary>
        /// Shared by DownloadData and UploadString, so the encoding set in DownloadData also stays
        /// in effect for later uploads.
        /// </summary>
        private readonly WebClient wc = new WebClient();

        public string SettingsPath { get; set; }

        public resources.Helper.setStatusDelegate setStatus { get; set; }

        /// <summary>
        /// Source and target of the most recent ImportLadvToDatabase call; each call overwrites
        /// them.
        /// </summary>
        private registration import_source;

        private Competition import_target;

        /// <summary>
        /// Assigned only when getEntity returns without throwing; after a failed import it still
        /// holds the previous result. It is null if the result is not a Competition.
        /// </summary>
        public Competition import_result { get; private set; }

        public Exception LastException { get; set; }

        /// <summary>
        /// Raised at the end of every ImportLadvToDatabase call, including calls whose mapping
        /// threw.
        /// </summary>
        public event LadvImportFinished OnLadvImportFinished;

        public registration GetLadv(string url)
        {
            var xmlString = DownloadData(url);
            // A plain substring test on the raw text, done before deserializing; a document
            // without "standardevent" anywhere is rejected with a LadvException.
            if (!xmlString.Contains("standardevent"))
                throw new LadvException("Keinen Bewerb gefunden, möglicherweise veraltete XML Version. Bitte Meldungs XML 0.7 nutzen");


            registration result = null;
            if (xmlString != null)
            {
                // Deserializes the whole text into the registration root type.
                result = Helper.XmlHelper.XmlDeserializeFromString<registration>(xmlString);
            }
            return result;
        }

        private string DownloadData(string uri)
        {
            string dataString = "";
            try
            {
                // Forces UTF-8 decoding of the response, whatever the server reports.
                wc.Encoding = Encoding.UTF8;
                dataString = wc.DownloadString(new Uri(uri));
            }
            catch (Exception)
            {
                throw;
            }

            return dataString;
        }



        /// <summary>
        /// The response is read as four fields separated by semicolons. A third field other than
        /// "0" raises BradaTroException carrying the fourth field. For example, "12;a;0;b" passes.
        /// </summary>
        private string UploadString(string uri, string request)
        {
            string result = wc.UploadString(new Uri(uri), "PUT", request);
            // The pattern is not anchored, and the greedy second group absorbs extra semicolons:
            // "1;a;b;0;x" gives "0" as the third group and "x" as the fourth. A response with
            // fewer than three semicolons does not match, so group 3 is empty and the call throws
            // with an empty message.
            var regex = new System.Text.RegularExpressions.Regex(@"(\d*);(.*);(.*);(.*)");
            var m = regex.Match(result);

            if (m.Groups[3].Value != "0")
            {
                throw new BradaTroException(m.Groups[4].Value);
            }

            return result;
        }

        public bool ImportLadvToDatabase(registration atr, Competition target)
        {
            this.import_source = atr;

            this.import_target = target;

            try
            {
                // Passes no parent entity, so the registration object has to resolve its own
                // children. The cast yields null if the mapping returns anything other than a
                // Competition.
                this.import_result = import_source.getEntity(import_target, null, setStatus) as Competition;
            }
            catch (Exception e)
            {
                // Shows the exception in a localized message box and then continues, so the finish
                // event below still fires.
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:error_colon") + Environment.NewLine + e);
            }

            if (OnLadvImportFinished != null)
            {
                OnLadvImportFinished();
            }

            // Returns true even when the mapping threw; callers learn of a failure only through
            // the message box.
            return true;
        }
    }
}

/*
 * Shape of the upload response body, which UploadFile parses to read the stored file's guid as a
 * Guid.
 */
using System;

namespace Dradetra.ExternalCommunication.LanvitorDvd
{
    public class DvdHookPayload
    {
        public string   event_id { get; set; }
        public string   type     { get; set; }
        public string   md5      { get; set; }
        public Guid     guid     { get; set; }
        public string   name     { get; set; }
        public string   system   { get; set; }
    }
}

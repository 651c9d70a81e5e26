/*
 * Carries a remote API call's outcome: an error flag with message and code, one remote id and URL,
 * and Guid-keyed maps of remote ids and URLs.
 */
using System;
using System.Collections.Generic;

namespace norririo.resources.Dto.LiveResultsLink {
    public class LapApiReturn {
        public bool Error { get; set; }
        public string Message { get; set; }
        public int Code { get; set; }
        public int RemoteId { get; set; }
        public string RemoteURL { get; set; }
        public Dictionary<Guid, int> RemoteIdDict { get; set; }
        public Dictionary<Guid, string> RemoteURLDict { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace norririo.torrazo
{
    /// <summary>
    /// Holder details and licensed modules of a licence, whatever file format it came from.
    /// </summary>
    public class LicenseContent
    {
        public string Organisation { get; set; }
        public string Maincontact { get; set; }
        public DateTime ValidDate { get; set; }
        public List<NorririoModule> Modules { get; set; }
        public string Email { get; set; }
        public string Country { get; set; }
        public string GoverningBody { get; set; }
    }
}

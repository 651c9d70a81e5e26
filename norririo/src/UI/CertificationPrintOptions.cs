/*
 * Holds two on/off switches that shape how certifications are printed.
 */
namespace norririo.UI
{
    public class CertificationPrintOptions
    {
        public bool PrintOnlyHeatEntries { get; set; }
        public bool PrintAllRelayMembers { get; set; }
    }
}

/*
 * Properties a print host exposes: the print collection, version and product strings, and license
 * flag, name and object.
 */
using Statistica.Printing;
using norririo.resources;

namespace Statistica
{
    public interface IPrintHost
    {
        Printings Printings { get; set; }

        string VersionString { get; set; }
        string ProductName { get; set; }

        bool IsLicensed { get; set; }
        string LicenseName { get; set; }
        NorririoLicense License { get; set; }
    }
}

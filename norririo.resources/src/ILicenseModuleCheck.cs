/*
 * License check contract: test one module, or whether any module in a list is licensed.
 */
using System.Collections.Generic;
using norririo.torrazo;

namespace norririo.resources
{
    public interface ILicenseModuleCheck
    {
        bool IsModuleLicensed(NorririoModule module);
        bool IsAnyModuleLicensed(List<NorririoModule> modules);
    }
}

/*
 * Loads a license file, first as an asymmetric license and otherwise in the legacy plain-text
 * format, then answers module queries from whichever one loaded. LoadFromFile has to be called
 * first; until then CheckAnyModulesLicensed returns Invalid and IsModuleLicensed returns false.
 */
using System;
using norririo.torrazo.LegacyLicense;
using norririo.resources;

namespace norririo.torrazo
{
    public class LicenseManager
    {
        private LegacyLicense.LegacyLicense _legacyLicense;
        private AsymmetricLicense.AsymmetricLicense _asymmetricLicense;
        public LicenseContent LicenseContent { get; set; }
        public string Filecode { get; set; }

        public bool LoadFromFile(string licensePath)
        {
            if (System.IO.File.Exists(licensePath))
            {
                _asymmetricLicense = AsymmetricLicense.AsymmetricLicense.FromFile(licensePath);
                if (_asymmetricLicense != null)
                {
                    this.LicenseContent = _asymmetricLicense.Content;
                    this.Filecode = _asymmetricLicense.Filecode;
                    return true;
                }
            }
            // From this year on the legacy format is not tried and loading fails. Before it, a
            // missing file reaches LegacyLicense.FromFile, which throws FileNotFoundException.
            if (DateTime.Now.Year >= 2025) return false;
            _legacyLicense = LegacyLicense.LegacyLicense.FromFile(licensePath);
            if (_legacyLicense != null)
            {
                LicenseContent = _legacyLicense;
                Filecode = _legacyLicense.Filecode;
                return true;
            }
            
            return false;
        }

        public bool IsDemo()
        {
            return IsModuleLicensed(NorririoModule.Demo);
        }

        public LicenseState CheckAnyModulesLicensed(params NorririoModule[] modules)
        {
            // The asymmetric license is consulted first, and the legacy one only when no
            // asymmetric license is set.
            if (_asymmetricLicense != null)
            {
                return _asymmetricLicense.CheckAnyModulesLicensed(modules);
            }
            if (_legacyLicense != null)
            {
                return _legacyLicense.CheckAnyModulesLicensed(modules);
            }
            else
            {
                return LicenseState.Invalid;
            }
        }

        /// <summary>
        /// True only for exactly Valid; Expired, Invalid, None and ModuleMissing all give false.
        /// </summary>
        public bool IsModuleLicensed(params NorririoModule[] modules)
        {
            if (this.CheckAnyModulesLicensed(modules) == LicenseState.Valid)
            {
                return true;
            }
            return false;
        }
    }
}

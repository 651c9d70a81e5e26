using System.IO;
using norririo.resources;

namespace norririo.torrazo.AsymmetricLicense
{
    /// <summary>
    /// A licence signed with the maker's private key. The public key that verifies the signature is
    /// not part of this code, so no file or content can be verified: FromFile and FromContent return
    /// null (unusable) for every input, and no module is ever reported as licensed.
    /// </summary>
    public class AsymmetricLicense
    {
        private AsymmetricLicense()
        {
            LicenseState = LicenseState.Invalid;
        }

        public LicenseContent Content { get; private set; }
        public string Filecode { get; private set; }
        public LicenseState LicenseState { get; private set; }

        /// <summary>
        /// Reads a licence file; null when the file is missing or cannot be verified.
        /// </summary>
        public static AsymmetricLicense FromFile(string licensePath)
        {
            if (string.IsNullOrEmpty(licensePath) || !File.Exists(licensePath)) return null;
            return FromContent(File.ReadAllText(licensePath));
        }

        /// <summary>
        /// Reads a licence from its text (e.g. a server download); null when it cannot be verified,
        /// which without the verification key is always the case.
        /// </summary>
        public static AsymmetricLicense FromContent(string content)
        {
            return null;
        }

        public LicenseState CheckAnyModulesLicensed(params NorririoModule[] modules)
        {
            // An unverified licence never reaches Valid, so it reports its own state for any module.
            return LicenseState;
        }
    }
}

/*
 * Reads a plain-text license file into a LegacyLicense, turns its comma-separated legacy module
 * codes into NorririoModule values through LegacyModuleMap, and computes a LicenseState once
 * during loading. FromFile fills the fields and then calls CheckLicence. CheckLicence rebuilds a
 * string from organisation, main contact, raw module codes and valid date plus a constant, hashes
 * it and compares the hash with the stored file code. Later CheckAnyModulesLicensed calls rely on
 * that cached state, so field changes made after loading are not re-checked. The static isUtf8
 * flag is shared by all instances and reflects the most recent FromFile call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;
using MoreLinq;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.torrazo.LegacyLicense
{
    /// <summary>
    /// Represents a legacy license read from a plain text license file
    /// </summary>
    public class LegacyLicense : LicenseContent
    {
        /// <summary>
        /// not so secret secret
        /// </summary>
        private const string SECRET = "LEGACY_LICENSE_SECRET_PLACEHOLDER";

        /// <summary>
        /// Raw codes exactly as written in the file, including empty, duplicate or unknown ones,
        /// kept because CheckLicence hashes these rather than the mapped Modules.
        /// </summary>
        private List<string> _legacyModules;
        /// <summary>
        /// Static, so it holds the encoding detected for whichever file was loaded last;
        /// CheckLicence reads it to choose which hash to try first.
        /// </summary>
        private static bool isUtf8 = false;
        /// <summary>
        /// Filled once by FromFile; CheckAnyModulesLicensed returns it as is whenever it is not
        /// Valid.
        /// </summary>
        private LicenseState _licenseState;
        
        /// <summary>
        /// Internal constructor, used by FromFile to create instances.
        /// </summary>
        internal LegacyLicense()
        {
        }
    

        /// <summary>
        /// The file mask of the license, should match the calculated value of the license content, including the current date
        /// </summary>
        internal string Filecode { get; set; }

        /// <summary>
        /// Given a full path, file will be loaded as a license instance
        /// </summary>
        /// <param name="licenseFile">license file path</param>
        /// <returns>an initilized license instance from a valid file, or null in case of an invalid or empty license file</returns>
        internal static LegacyLicense FromFile(string licenseFile)
        {
            // Reset before detection so a UTF-8 result from an earlier load does not carry over.
            isUtf8 = false;
            
            if (!File.Exists(licenseFile))
            {
                throw new FileNotFoundException(licenseFile + " not found");
            }

            var lines = File.ReadAllLines(licenseFile, Encoding.Default);
            foreach (var line in lines)
            {
                // Text first decoded with the default code page; if any line contains these
                // characters, which typically show up when UTF-8 bytes are read as a single-byte
                // code page, the file is reread as UTF-8 and the flag is set.
                if (line.Contains("Ã") || line.Contains("±"))
                {
                    lines = File.ReadAllLines(licenseFile, Encoding.UTF8);
                    isUtf8 = true;
                    break;
                }
            }
            
            var license = new LegacyLicense();
            license.Organisation = lines[0];
            license.Maincontact = lines[1];
            license.ValidDate = DateTime.ParseExact(lines[2], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            
            // Split keeps empty entries, so "RUN,,REG" yields "RUN", "" and "REG".
            var legacyModules = lines[3].Split(',');
            license._legacyModules = new List<string>();
            foreach (var legacyModule in legacyModules)
            {
                license._legacyModules.Add(legacyModule);
            }
            
            license.Filecode = lines[4];

            try
            {
                if (lines.Length > 5)
                {
                    license.Email = lines[5];
                }

                if (lines.Length > 6)
                {
                    license.Country = lines[6];
                }

                if (lines.Length > 7)
                {
                    license.GoverningBody = lines[7];
                }
            }
            catch (Exception ex)
            {

            }

            // Each code takes the first map entry with an equal code, so "LANVITOR" always becomes
            // LANVITOR and never LANVITORKiLa; an empty code maps to NULL, and Distinct collapses
            // duplicates such as "RUN,RUN" to one RUN.
            license.Modules = (from l in legacyModules
                    select LegacyModuleMap.legacyMap.FirstOrDefault(legacy => legacy.Item2 == l).Item1).Distinct().ToList();
            // Distinct leaves at most one NULL, so this single Remove clears it.
            license.Modules.Remove(NorririoModule.NULL);
            // Must run last, because CheckLicence reads Modules, Filecode and the other fields set
            // above.
            license._licenseState = license.CheckLicence();
            return license;
        }

        /// <summary>
        /// Returns a non-Valid cached state unchanged. Otherwise the result is Valid as soon as one
        /// requested module is in Modules, and ModuleMissing when none is, including when the
        /// request list is empty.
        /// </summary>
        internal LicenseState CheckAnyModulesLicensed(List<NorririoModule> modules)
        {
            if (this._licenseState != LicenseState.Valid) return this._licenseState;
            if (this.Modules == null || this.Modules.Count == 0) return LicenseState.ModuleMissing;
            foreach (var module in modules)
            {
                if (Modules.Contains(module))
                {
                    return LicenseState.Valid;
                }      
            }

            return LicenseState.ModuleMissing;
        }

        /// <summary>
        /// Check if instance license matches any of the license states
        /// </summary>
        /// <param name="modules">Array of LicenseStates to check against</param>
        /// <returns>true if instance License matches any of the license states</returns>
        internal LicenseState CheckAnyModulesLicensed(params NorririoModule[] modules)
        {
            return CheckAnyModulesLicensed(modules.ToList());
        }

        /// <summary>
        /// Performs some checks on the license validity
        /// </summary>
        /// <returns>a valid LicenseState, according to current date and internal checks</returns>
        internal LicenseState CheckLicence()
        {
            // Missing organisation or contact, or no mapped modules, gives None before expiry or
            // hash are checked.
            if (string.IsNullOrEmpty(this.Organisation) || string.IsNullOrEmpty(this.Maincontact) || !this.Modules.Any())
            {
                return LicenseState.None;
            }

            // For example, organisation "A", contact "B" and codes RUN and REG give "AB" +
            // "RUN,REG" + the date in yyyy-MM-dd form, and the constant is then appended.
            string license = Organisation + Maincontact + _legacyModules.ToDelimitedString(",") + ValidDate.ToString("yyyy-MM-dd");
            license += SECRET;

            // Compared with today's date, so the valid date itself still counts; expiry is tested
            // before the hash, so an expired file reports Expired even when its code does not
            // match.
            if (ValidDate < DateTime.Now.Date)
            {
                return LicenseState.Expired;
            }
            // The hash is tried with the detected encoding and then with the other one, so a code
            // produced under either encoding is accepted.
            if (string.Equals(MD5Generator.GetMD5Hash(license, isUtf8), this.Filecode))
            {
                return LicenseState.Valid;
            }
            if (string.Equals(MD5Generator.GetMD5Hash(license, !isUtf8), this.Filecode))
            {
                return LicenseState.Valid;
            }

            return LicenseState.Invalid;
        }
    }

    /// <summary>
    /// Pairs each module with its legacy file code; entry order matters because FromFile takes the
    /// first pair whose code matches.
    /// </summary>
    internal static class LegacyModuleMap
    {
        internal static List<(NorririoModule mitem, string item)> legacyMap = new List<(NorririoModule, string)>
        {
            (NorririoModule.NULL,string.Empty),
            (NorririoModule.NORRIRIO,"TF3"),
            (NorririoModule.RUN,"RUN"),
            (NorririoModule.RegistrationManager,"REG"),
            (NorririoModule.DisplayBoardServer,"DIBO"),
            (NorririoModule.SUI,"SUI"),
            (NorririoModule.GER,"GER"),
            (NorririoModule.NED,"NED"),
            (NorririoModule.AUT,"AUT"),
            (NorririoModule.LUX,"LUX"),
            (NorririoModule.SLO,"SLO"),
            (NorririoModule.LANVITOR,"LANVITOR"),
            (NorririoModule.LANVITORKiLa,"LANVITOR"),
            (NorririoModule.GARNEMEX,"GARNEMEX"),
            (NorririoModule.SwissAthleticsBeta,"SUIBETA"),
            (NorririoModule.InterNetwork,"INET"),
            (NorririoModule.Developer,"IMP"),
            (NorririoModule.Alpha,"ALPHA"),
            (NorririoModule.Beta,"BETA"),
            (NorririoModule.RTNM,"RTNM"),
            (NorririoModule.DisplayBoardRulerBoard,"DBRB"),
            (NorririoModule.DisplayBoardTechnicalClient,"DBTEC"),
            (NorririoModule.DisplayBoardTimingClient,"DBTIC"),
            (NorririoModule.LiveBoard,"LIBO"),
            (NorririoModule.LiveBoardTV,"GFX"),
            (NorririoModule.DisplayBoardServerNDI,"DIBONDI"),
            (NorririoModule.DisplayBoardServerGFX,"DIBOGFX"),
            (NorririoModule.Para,"PARA"),
            (NorririoModule.PaymentManager,"PAYM"),
            (NorririoModule.LAP,"LAP"),
            (NorririoModule.PhotoFinishImages,"PFI"),
            (NorririoModule.DradeZaService,"STSER"),
            (NorririoModule.TestServers,"TESTSERVERS"),
            (NorririoModule.CsvExport,"CSEX"),
            (NorririoModule.DradetraServicePartner,"SSP"),
            (NorririoModule.AccountingLinesExport,"ALEX"),
            (NorririoModule.Demo,"DEMO"),
            (NorririoModule.AutoTic,"ATIC"),
            (NorririoModule.KNAU,"KNAU"),
            (NorririoModule.FLA,"FLA"),
        };
    }
}

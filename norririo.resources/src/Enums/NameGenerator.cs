using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources.Annotations;

namespace norririo.resources.Enums {
    /// <summary>
    /// Only a set of flags. GenerateName reads each one on every call, and ShorteningChar only
    /// matters when ShortFirstname is set.
    /// </summary>
    public class NameStyle {
        /// <summary>
        /// Normalize Firstname: first letter upper case; after "-" first letter upper case, rest lower case
        /// Normalize Lastname: all upper case except first letter: first letter upper case; after "-" first letter upper case, rest lower case
        /// </summary>
        public bool NormalizeNames { get; set; }
        /// <summary>
        /// Firstname before Lastname
        /// </summary>
        public bool FirstnameFirst { get; set; }
        /// <summary>
        /// Firstname in upper case
        /// </summary>
        public bool CapsedFirstname { get; set; }
        /// <summary>
        /// Lastname in upper case
        /// </summary>
        public bool CapsedLastname { get; set; }
        /// <summary>
        /// Shorten Firstname to first letter
        /// </summary>
        public bool ShortFirstname { get; set; }
        /// <summary>
        /// Delimiter between Firstname and Lastname
        /// </summary>
        public string Delimiter { get; set; } = " ";
        /// <summary>
        /// Shortening Char, e.g. "." or ""
        /// </summary>
        public string ShorteningChar { get; set; } = ".";
    }

    /// <summary>
    /// A class to auto generate readable names from firstname and lastname
    /// </summary>
    public static class NameGenerator {

        /// <summary>
        /// Generate a name without an Infix from firstname and lastname, using the given style
        /// </summary>
        /// <param name="firstname">Firstname</param>
        /// <param name="lastname">Lastname</param>
        /// <param name="style">Style of the name</param>
        /// <returns>Generated Name. E.g. <example>Lastname, Firstname</example>. Null if lastname is null or empty/whitespace.</returns>
        public static string GenerateName(
            string firstname,
            string lastname,
            NameStyle style
            ) {
            // Passes null for both infix and nation.
            return GenerateName(firstname, lastname, null, null, style);
        }

        /// <summary>
        /// Generate a name without Infix and nation from firstname and lastname, using the given style
        /// </summary>
        /// <param name="firstname">Firstname</param>
        /// <param name="lastname">Lastname</param>
        /// <param name="infix">Infix</param>
        /// <param name="style">Style of the name</param>
        /// <returns>Generated Name.  E.g. <example>Vd Lastname, Firstname</example>. Null if lastname is null or empty/whitespace.</returns>
        public static string GenerateName(
            string firstname,
            string lastname,
            [CanBeNull] string infix,
            NameStyle style
            ) {
            // Passes null for nation.
            return GenerateName(firstname, lastname, infix, null, style);
        }

        /// <summary>
        /// Generate a name from firstname and lastname, using the given style
        /// </summary>
        /// <param name="style">Basic style of the name</param>
        /// <param name="firstname">Firstname</param>
        /// <param name="lastname">Lastname</param>
        /// <param name="infix">Infix</param>
        /// <param name="nation">Nation</param>
        /// <returns>Generated Name.  E.g. <example>Vd Lastname GER, Firstname</example>. Null if lastname is null or empty/whitespace.</returns>
        public static string GenerateName(
            string firstname,
            string lastname,
            [CanBeNull] string infix,
            [CanBeNull] string nation,
            NameStyle style
            ) {
            // style is dereferenced here, so a null style throws NullReferenceException.
            return GenerateName(firstname, lastname, infix, nation,
                                        style.FirstnameFirst, style.CapsedFirstname, style.CapsedLastname,
                                        style.ShortFirstname, style.NormalizeNames,
                                        style.Delimiter, style.ShorteningChar
                                        );
        }

        /// <summary>
        /// Generate a name from firstname and lastname, using the given style
        /// </summary>
        /// <param name="firstname">Firstname</param>
        /// <param name="lastname">Lastname</param>
        /// <param name="infix">Infix</param>
        /// <param name="nation">Nation</param>
        /// <param name="firstnameFirst">Firstname before Lastname</param>
        /// <param name="capsedFirstname">Firstname in upper case</param>
        /// <param name="capsedLastname">Lastname in upper case</param>
        /// <param name="shortFirstname">Shorten Firstname to first letter</param>
        /// <param name="normalizeNames">Normalize Firstname: first letter upper case; after "-" first letter upper case, rest lower case;
        ///                             Normalize Lastname: all upper case except first letter: first letter upper case; after "-" first letter upper case, rest lower case;</param>
        /// <param name="delimiter">Delimiter between Firstname and Lastname</param>
        /// <param name="shorteningChar">Shortening Char, e.g. "." or ""</param>
        /// <returns>Generated Name.  E.g. <example>Vd Lastname GER, Firstname</example>. Null if lastname is null or empty/whitespace.</returns>
        public static string GenerateName(
            string firstname, 
            string lastname, 
            [CanBeNull] string infix,
            [CanBeNull] string nation,
            bool firstnameFirst,
            bool capsedFirstname,
            bool capsedLastname,
            bool shortFirstname, 
            bool normalizeNames,
            string delimiter = " ",
            string shorteningChar = "."
            ) {
            
            //if lastname is invalid, return null
            if(String.IsNullOrWhiteSpace(lastname))
                return null;
            
            //if firstname is invalid, assume it equals ""
            if (firstname == null)
                firstname = "";

            //Normalize Names to "Proper Cased" -> Xxxx
            if (normalizeNames) {
                // lastname is known to be non-blank and firstname non-null here; only infix needs
                // the null check on the next line. Normalising runs before capitalising, so the
                // capitals flags always win.
                firstname = firstname.ToProper();
                lastname = lastname.ToProper();
                infix = infix != null ? infix.ToProper() : null;
            }

            //Uppercase names in accordance to kwargs
            if(capsedFirstname)
                firstname = firstname.ToUpperInvariant();
            // ToUpperInvariant gives the same result on every machine regardless of culture. The
            // infix follows the lastname's capitalisation, not the firstname's.
            if (capsedLastname) {
                lastname = lastname.ToUpperInvariant();

                infix = infix?.ToUpperInvariant();
            }
            

            //Short Firstname if wanted
            if(shortFirstname && !String.IsNullOrWhiteSpace(firstname))
                firstname = firstname[0] + shorteningChar;
            

            // Firstname is by now empty, whole, or its first char plus shorteningChar ("Anna" with
            // "." gives "A."). A leading space is kept as that first char, because only blank
            // names skip shortening. Firstname-first order is firstname, infix, lastname;
            // otherwise infix, lastname, firstname.
            var arr = firstnameFirst
                    ? new List<string> { firstname, infix, lastname }
                    : new List<string> { infix, lastname, firstname };

            // A null infix and an empty firstname still reach the join as list entries.
            return arr.ToDelimitedString(delimiter, true, true);

        }
    }
}

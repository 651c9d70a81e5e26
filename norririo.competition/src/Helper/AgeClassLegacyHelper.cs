/*
 * Extension methods that turn an age class's Short code into other code schemes. The switches
 * compare the upper-cased Short, so a null Short throws in the first two methods. ToSwissShort
 * instead guards against a null class or Short.
 */
using System;
using norririo.resources;

namespace norririo.competition.Helper {
	public static class AgeClassLegacyHelper {
		/// <summary>
		/// Both the "xJU" and the "xU" spellings map to the same legacy code. Unmatched codes are
		/// returned unchanged, in their original casing.
		/// </summary>
		public static string ToLegacyShort(this Class ageClass) {
			switch (ageClass.Short.ToUpper()) {
				case "MJU20":
				case "MU20":
					return "MJA";

				case "MJU18":
				case "MU18":
					return "MJB";

				case "MJU16":
				case "MU16":
					return "SA";

				case "MJU14":
				case "MU14":
					return "SB";

				case "WJU20":
				case "WU20":
					return "WJA";

				case "WJU18":
				case "WU18":
					return "WJB";

				case "WJU16":
				case "WU16":
					return "SIA";

				case "WJU14":
				case "WU14":
					return "SIB";

				default:
					return ageClass.Short;
			}
		}

		/// <summary>
		/// Folds single-year classes into two-year summary bands, except U10, which takes the four
		/// ages 6–9. Any other code yields an empty string.
		/// </summary>
		public static string ToSwissSummaryClass(this Class ageClass) {
			switch (ageClass.Short.ToUpper()) {
				case "M6":
				case "M7":
				case "M8":
				case "M9":
					return "U10M";

				case "W6":
				case "W7":
				case "W8":
				case "W9":
					return "U10W";

				case "M10":
				case "M11":
					return "U12M";

				case "W10":
				case "W11":
					return "U12W";

				case "M12":
				case "M13":
					return "U14M";

				case "W12":
				case "W13":
					return "U14W";

				case "M14":
				case "M15":
					return "U16M";

				case "W14":
				case "W15":
					return "U16W";

				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Pads codes to four characters. For example, "M14" becomes "M14_", and a four-character
		/// code passes through unchanged. Any other length is logged as an error and returned
		/// as-is.
		/// </summary>
		public static string ToSwissShort(this Class ageClass) {
			if (ageClass == null || ageClass.Short == null) {
				return "";
			}

			if (ageClass.Short.Length == 4) {
				return ageClass.Short;
			}

			if (ageClass.Short.Length == 3) {
				return ageClass.Short + "_";
			}

			GlobalListener.Instance.NotifyGlobalLog(nameof(AgeClassLegacyHelper), "SwissShort Generator found unusable Classcode", GlobalLogLevel.Error);

			return ageClass.Short;
		}
	}
}

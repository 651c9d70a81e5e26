/*
 * Tests age classes given as inclusive year ranges (start, end). A class counts as a subclass when
 * its range lies inside the parent's range without being identical. The fixed-band checks compare
 * against hard-coded two-year bands, and each SubClass variant accepts a narrower range inside its
 * band. The gender overload adds a gender filter on top of the same range test.
 */
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Helper {
	public static class AgeClassHelper {
		public static bool IsSameClass(int c1Start, int c1End, int c2Start, int c2End) {
			return (c1Start == c2Start) && (c1End == c2End);
		}

		/// <summary>
		/// Example: parent 10–11 with sub 11–11 gives true, sub 10–11 gives false because equal
		/// ranges are excluded, and sub 9–11 gives false.
		/// </summary>
		public static bool IsSubClassOf(int parentStart, int parentEnd, int subStart, int subEnd) {
			return subStart >= parentStart && subEnd <= parentEnd && (!IsSameClass(parentStart, parentEnd, subStart, subEnd));
		}

		/// <summary>
		/// A Mixed parent accepts any sub gender unless allowAllGenderForMixed is false, in which
		/// case only Mixed subs qualify. Any other parent requires an exactly equal gender. Only
		/// after the gender check passes is the range test applied.
		/// </summary>
		public static bool IsSubClassOf(int parentStart, int parentEnd, Gender parentGender, int subStart, int subEnd, Gender subGender, bool allowAllGenderForMixed = true) {
			if (parentGender == Gender.Mixed) {
				if (allowAllGenderForMixed == false) {
					if (subGender != Gender.Mixed) {
						return false;
					}
				}
			}
			else if (parentGender != subGender) {
				return false;
			}

			return IsSubClassOf(parentStart, parentEnd, subStart, subEnd);
		}

		public static bool IsU8(int start, int end) {
			return start == 6 && end == 7;
		}

		/// <summary>
		/// True only for a range inside 6–7 other than 6–7 itself, for example 7–7. The other
		/// SubClass methods follow the same pattern for their own bands.
		/// </summary>
		public static bool IsU8SubClass(int start, int end) {
			return start >= 6 && end <= 7 && !IsU8(start, end);
		}

		public static bool IsU10(int start, int end) {
			return start == 8 && end == 9;
		}

		public static bool IsU10SubClass(int start, int end) {
			return start >= 8 && end <= 9 && !IsU10(start, end);
		}

		public static bool IsU12(int start, int end) {
			return start == 10 && end == 11;
		}

		public static bool IsU12SubClass(int start, int end) {
			return start >= 10 && end <= 11 && !IsU12(start, end);
		}

		public static bool IsU14(int start, int end) {
			return start == 12 && end == 13;
		}

		public static bool IsU14SubClass(int start, int end) {
			return start >= 12 && end <= 13 && !IsU14(start, end);
		}

		public static bool IsU16(int start, int end) {
			return start == 14 && end == 15;
		}

		public static bool IsU16SubClass(int start, int end) {
			return start >= 14 && end <= 15 && !IsU16(start, end);
		}

		public static bool IsU18(int start, int end) {
			return start == 16 && end == 17;
		}

		public static bool IsU23(int start, int end) {
			return start == 20 && end == 22;
		}

		public static bool IsU20(int start, int end) {
			return start == 18 && end == 19;
		}

		public static bool IsParaU20(int start, int end) {
			return start == 17 && end == 19;
		}

		/// <summary>
		/// The range 14–16 overlaps the U16 band (14–15), so one range can only match one exact
		/// check, but 14–16 is not a U16 subclass.
		/// </summary>
		public static bool IsU17(int start, int end) {
			return start == 14 && end == 16;
		}
	}
}

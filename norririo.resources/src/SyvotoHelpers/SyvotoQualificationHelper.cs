/*
 * Renders a Syvoto qualification as its short display mark through one switch. It never throws,
 * because unmatched values fall through to an empty string.
 */
using SyvotoS = SyvotoStructure.Enums;

namespace norririo.resources.SyvotoHelpers
{
    public static class SyvotoQualificationHelper
    {
        /// <summary>
        /// Case matters: "Q" and "q" are different marks. None and unknown values both give
        /// an empty string.
        /// </summary>
        public static string ToLocalString(this SyvotoS.SyvotoQualification q)
        {
            switch (q)
            {
                case SyvotoS.SyvotoQualification.None:
                    return "";
                case SyvotoS.SyvotoQualification.QRight:
                    return "Q";
                case SyvotoS.SyvotoQualification.QSmall:
                    return "q";
                case SyvotoS.SyvotoQualification.QJury:
                    return "qJ";
                case SyvotoS.SyvotoQualification.QReferee:
                    return "qR";
                // QLot gives "qD", not "qL", and QMoveUp appends a plus to q.
                case SyvotoS.SyvotoQualification.QLot:
                    return "qD";
                case SyvotoS.SyvotoQualification.QMoveUp:
                    return "q+";
                case SyvotoS.SyvotoQualification.QWildcard:
                    return "qWC";
                // Passed and PLot use a v mark; PLot adds + in the same way QMoveUp does.
                case SyvotoS.SyvotoQualification.Passed:
                    return "v";
                case SyvotoS.SyvotoQualification.PLot:
                    return "v+";
                default:
                    return "";
            }
        }
    }
}

using SyvotoS = SyvotoStructure.Enums;

namespace norririo.resources.SyvotoHelpers
{
    /// <summary>
    /// Turns a qualification mark into the short mark shown next to a result.
    /// </summary>
    public static class SyvotoQualificationHelper
    {
        /// <summary>
        /// Case matters: "Q" and "q" are different marks. NotDefined and unknown values both give
        /// an empty string.
        /// </summary>
        public static string ToLocalString(this SyvotoS.SyvotoQualification q)
        {
            switch (q)
            {
                case SyvotoS.SyvotoQualification.NotDefined:
                    return "";
                case SyvotoS.SyvotoQualification.Qualified:
                    return "Q";
                case SyvotoS.SyvotoQualification.QualifiedByResult:
                    return "q";
                case SyvotoS.SyvotoQualification.CarriedForward:
                    return "qJ";
                case SyvotoS.SyvotoQualification.ReplacedBy:
                    return "qR";
                case SyvotoS.SyvotoQualification.RequalifiedAfterDisq:
                    return "qD";
                case SyvotoS.SyvotoQualification.RequalifiedAfterAppeal:
                    return "q+";
                case SyvotoS.SyvotoQualification.AutoqualifiedWinner:
                    return "qWC";
                case SyvotoS.SyvotoQualification.DirectWin:
                    return "v";
                case SyvotoS.SyvotoQualification.WinnerAfterAppeal:
                    return "v+";
                default:
                    return "";
            }
        }
    }
}

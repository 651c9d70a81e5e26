using System.ComponentModel;

namespace SyvotoStructure.Enums
{
    /// <summary>
    /// Indicator that tells if the entry should qualify for the next round and how it did.
    /// </summary>
    public enum SyvotoQualification
    {
        /// <summary>
        /// None = Not qualified
        /// </summary>
        [Description("Not qualified")]
        None = 0,
        /// <summary>
        /// QRight = Qualified by right (record, reaching a qualification standard or other rights, like host country, veterans, etc.)
        /// </summary>
        [Description("Qualified by right (Q)")]
        QRight = 1, // WA_code Q Qualification by right
        /// <summary>
        /// QSmall = Qualification on time or distance (sprint and distance events and jumps/throws) - only Top will play for the final
        /// </summary>
        [Description("Qualified on time or distance (q)")]
        QSmall = 2, // WA_code q Qualification by time or distance
        /// <summary>
        /// QJury = Qualification through a jury
        /// </summary>
        [Description("Qualified by jury (qJ)")]
        QJury = 3, // WA_code qJ Qualification by jury
        /// <summary>
        /// QReferee = Qualification through a Referee
        /// </summary>
        [Description("Qualified by referee (qR)")]
        QReferee = 4, // WA_code qR Qualification by referee
        /// <summary>
        /// QLot = Qualification through Drawing-lots
        /// </summary>
        [Description("Qualified by Draw (qD)")]
        QLot = 5, // WA_code qD Qualification by drawing lots
        /// <summary>
        /// QMoveUp = Qualification through Moving up
        /// </summary>
        [Description("Qualified by moving up (q+)")]
        QMoveUp = 6, // WA_code q+ Qualification by moving up
        /// <summary>
        /// QWildcard = Qualification through WildCard
        /// </summary>
        [Description("Qualified by wildcard")]
        QWildcard = 7, // WA_code w Qualification by wildcard
        /// <summary>
        /// Passed = Renounced by athlete
        /// </summary>
        [Description("Renounced by athlete")]
        Passed = 8, // WA_Code v Renounced by athlete
        /// <summary>
        /// PLot = Renounced by athlete through lot
        /// </summary>
        [Description("Renounced by Draw (v+)")]
        PLot = 9 // WA_code v+ Renounced by drawing lots
    }
}

using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Age class of one competition; every field that is not a string or bool is nullable, so
    /// missing JSON values stay null instead of zero.
    /// </summary>
    public class NetworkJsonClass : NetworkJsonEntity
    {
        public string SecondaryName { get; set; }

        /// <summary>
        ///     ID of the competition in which the competition is used
        /// </summary>
        public Guid? CompetitionID { get; set; }

        /// <summary>
        ///     The short for the indiviual consisting of the gender and age prefix.
        ///     E.g. Short "M" and age prefix "U15" leads to this Short "MU15"
        /// </summary>
        public string Short { get; set; }

        /// <summary>
        ///     Startage for this age group
        /// </summary>
        public int? Start { get; set; }

        /// <summary>
        ///     Endage for this age group
        /// </summary>
        public int? End { get; set; }

        /// <summary>
        ///     Name of the age group. E.g "U20"
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Gender of the class.
        /// </summary>
        public Gender? Gender { get; set; }

        /// <summary>
        ///     Flag wehter the individual is supposed to be shown on displays and competition-independent results
        /// </summary>
        public bool? Official { get; set; }

        /// <summary>
        ///     The Order in which the Age Group is presented in (e.g. in the relative printout contest sheets)
        /// </summary>
        public int? Order { get; set; }

        /// <summary>
        ///     Optional for Para-Athletes; represents the classification code
        /// </summary>
        public string ParaClassification { get; set; }

        /// <summary>
        /// Non-nullable, so a payload without this field reads back as false.
        /// </summary>
        public bool ExcludeFromSplitPrint { get; set; }
    }
}

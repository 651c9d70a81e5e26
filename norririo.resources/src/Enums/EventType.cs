namespace norririo.resources.Enums
{
    /// <summary>
    /// The numbers are implicit (GenericRun 0 to TechnicalRun 18). AlabusEventType refers to them
    /// by number, for example Endurance = 5, Cup = 7 and SprintRun = 10, so reordering breaks that
    /// mapping.
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// 10Js
        /// </summary>
        GenericRun,
        /// <summary>
        /// 30Js
        /// </summary>
        VerticalJump,
        /// <summary>
        /// 40Js
        /// </summary>
        HorizontalJump,
        /// <summary>
        /// 50Js
        /// </summary>
        Throw,
        /// <summary>
        /// 60Js
        /// </summary>
        Multi,
        /// <summary>
        /// 70Js
        /// </summary>
        Endurance,
        /// <summary>
        /// 20Js
        /// </summary>
        DMM,
        /// <summary>
        /// SwissAthleticsCup
        /// 80Js
        /// </summary>
        Cup,
        /// <summary>
        /// 90Js
        /// </summary>
        Children,
        /// <summary>
        /// 61Ks, 62Ks
        /// </summary>
        MultiTeam,
        /// <summary>
        /// 11Ks
        /// </summary>
        SprintRun,
        /// <summary>
        /// 12Ks
        /// </summary>
        RoundRun,
        /// <summary>
        /// 13Ks
        /// </summary>
        HurdleRun,
        /// <summary>
        /// 81Ks, 82Ks
        /// </summary>
        MultiCup,
        /// <summary>
        /// 71Ks, 72Ks
        /// </summary>
        EnduranceTeam,
        /// <summary>
        /// 41Ks, 42Ks
        /// </summary>
        KiLaTeam,
        /// <summary>
        /// 14Ks
        /// </summary>
        PursuitRun,
        /// <summary>
        /// 15Ks
        /// </summary>
        TechnicalRun,
        /// <summary>
        /// 73Js
        /// </summary>
        NonMeasuredEndurance = 20
    }
}

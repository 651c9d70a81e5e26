namespace norririo.competition.UiHelper
{
    /// <summary>
    /// Outcome of the qualification check of a round (Round.QualificationStatus).
    /// </summary>
    public enum ExecutionStatusFlags
    {
        OK,
        /// <summary>Same as OK (the spelling the print check uses).</summary>
        OkExecution = OK,
        /// <summary>More qualifiers than places in the next round.</summary>
        Quali_TooMuchQ,
        /// <summary>Fewer qualifiers than places in the next round.</summary>
        Quali_NotEnoughQ,
        /// <summary>Equal results at the qualification line: a draw is needed.</summary>
        NeedsDraw,
        /// <summary>The round can run, but qualifiers are still missing.</summary>
        ExecutionWithMissingQualifiers
    }
}

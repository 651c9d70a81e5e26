namespace norririo.resources
{
    /// <summary>
    /// Life-cycle of a round or heat as the live board follows it, in order, so states compare
    /// with &gt;=.
    /// </summary>
    public enum RoundStates
    {
        New,
        Started,
        FirstCheckSubmitted,
        EvaluationCompleted,
        Finalized
    }
}

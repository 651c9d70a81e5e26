namespace norririo.resources.Enums
{
    /// <summary>
    /// enum RoundType has discrete values. 
    /// Thou, the round types Final and Run_ABFinal are to be used for ranking. 
    /// </summary>
    public enum RoundType
    {
        /// <summary>
        /// ST_Vorr（Tech）
        /// </summary>
        Tech_PreEndRound,
        /// <summary>
        /// ST_Quali（Tech）
        /// </summary>
        Tech_Qualification,
        /// <summary>
        /// ST_Vorl（direct）
        /// </summary>
        Run_TimedHeats,
        /// <summary>
        /// ST_Vorl（with F）
        /// </summary>
        Run_PreliminaryHeats,
        /// <summary>
        /// ST_Zwisch
        /// </summary>
        Run_IntermediateHeats,
        /// <summary>
        /// ST_Halb
        /// </summary>
        Run_ABFinal,
        /// <summary>
        /// ST_Final
        /// </summary>
        Final
    }
}

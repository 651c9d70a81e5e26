namespace Dradetra.Athletics.Enums
{ 
    public enum CompetitionEnvironment
    {
        /// <summary>
        /// Indoor is zero, so an unset value reads as indoor.
        /// </summary>
        Indoor=0,
        Outdoor=1


    }

    /// <summary>
    /// per definition a competition is a sport facility
    /// 
    /// </summary>
    public enum CompetitionType
    {
        /// <summary>
        /// Explicit numbers; stored values depend on them staying fixed.
        /// </summary>
        Stadium_Competition = 0,
        Multievent_Competition = 1,
        Team_Competition = 2,
        Kids_Athletic_Competition = 3,
        Endurance_Competition = 4
    }
}

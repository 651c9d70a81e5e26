namespace norririo.resources.Printing
{
    /// <summary>
    /// City is 0 and the default club order.
    /// </summary>
    public enum ClubSorting
    {
        City,
        RegionCity,
        Clubname,
        RegionClubname,
        SecondaryClubname
    }

    /// <summary>
    /// Bib is 0, so printouts sort by bib unless told otherwise.
    /// </summary>
    public enum CompetitorSorting
    {
        Bib,
        Name,
        Class
    }

    /// <summary>
    /// Automatic is 0 and leaves the split decision open.
    /// </summary>
    public enum HeatSplit
    {
        Automatic,
        Split,
        NoSplit
    }

    /// <summary>
    /// Implemented by views that hand their print settings to the printing code.
    /// </summary>
    public interface IPrintDispatchingHost
    {
        PrintDispatching PrintDispatching { get; }
    }

    /// <summary>
    /// The values are implicit, so the licensed member sits at 6, and Gender and Class follow it at
    /// 7 and 8.
    /// </summary>
    public enum ListSorting
    {
        Bib,
        Nation,
        Club,
        Region,
        EntryValue,
        Name,
        /// <summary>
        /// Needs Athletics module license
        /// </summary>
		[Internationalization.LicenseDecorator(torrazo.NorririoModule.Athletics)]
        SwissAthleticsChampionshipOrder,
        Gender,
        Class
    }
    /// <summary>
    /// Header is 0; the numbers follow the declaration order.
    /// </summary>
    public enum PrintBlockType
    {
        Header,
        SubHeader,
        Content,
        Empty,
        Group
    }

    /// <summary>
    /// Time is 0 and the default round order.
    /// </summary>
    public enum RoundSorting
    {
        Time,
        Eventtype,
        Squad
    }

    /// <summary>
    /// The values are implicit. SwissAthleticsChampionshipOrder is 8 and None is 9, so inserting a
    /// member above them renumbers both.
    /// </summary>
    public enum ValueSelection
    {
        /// <summary>
        /// SB only if newer
        /// </summary>
        EntryValue,
        /// <summary>
        /// SB only if newer, no additional info (SZ or time of start...)
        /// </summary>
        EntryValueWithoutInfo,
        SBandPB,
        /// <summary>
        /// Needed for list for DE selections etc.
        /// </summary>
        EntryValueWithoutQualification,
        /// <summary>
        /// Needed for list for DE selections etc.
        /// </summary>
        SBandPBWithRanking,
        /// <summary>
        /// Needed for list of pre-round eval (DE, final lists) with additional ranking columns for selected competition inc. 
        /// </summary>
        SBandPBWithRankingAndPreRound,
        /// <summary>
        /// Needed for list of pre-round eval (SGT, SVM, final lists) without additional ranking columns
        /// </summary>
        SBandPBAndPreRound,
        PreRoundOnly,
        /// <summary>
        /// Needs Athletics module license
        /// </summary>
		[Internationalization.LicenseDecorator(torrazo.NorririoModule.Athletics)]
        SwissAthleticsChampionshipOrder,
        None
    }
}

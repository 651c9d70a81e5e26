namespace Dradetra.Athletics.Enums
{
    public enum CompetitionOrganizationType
    {
        /// <summary>
        /// Unknown is zero, so an unset organization type reads as Unknown.
        /// </summary>
        Unknown = 0,
        Club = 1,
        RelayAlliance = 2,
        ClubAlliance = 3,
        City = 4,
        Nation = 5
    }

    public enum CompetitorType
    {
        /// <summary>
        /// No explicit values: Single is 0, Relay 1, Team 2, so reordering changes stored numbers.
        /// </summary>
        Single,
        Relay,
        Team
    }

    /// <summary>
    /// States the Athlete-Entry-States
    /// </summary>
    public enum EntryCheckStatus
    {
        /// <summary>
        /// Implicit numbering from 0; inserting a member shifts every later value.
        /// </summary>
        NotApproved,
        Rejected,
        InReview,
        Approved,
        PerformanceControlled,
        Canceled
    }

   public enum EntryEditor
    {
        Unknown,
        NORRIRIO,
        RegistrationManager,
        Online
    }

    public enum EntryState
    {
        /// <summary>
        /// None is 0, the state of an entry with nothing recorded.
        /// </summary>
        None,
        Set,
        Finished,
        Dnf,
        Can,
        Dns,
        Dsq,
        // seeding states that norririo.competition's Competitor.RelaySeeding/RelaySeedingTooltip look for
        NETRaceSeeding,
        NETTimeSeeding
    }
    /// <summary>
    /// Evaluations are calculated on an actual basis.The can be ranked and put into order.
    /// distance or time or points
    /// </summary>
    public enum EvaluationCalculation
    {//Times, Distances, Points
        Time,//Race on time
        Rank //Race on distance or points vs points
    }
    public enum EvaluationKeyType
    {
        Team,
        NationOfCompetitor,
        NationOfClub,
        Region,
        District,
        Area,
        Club,
        FreeEval,
        Category
    }
    /// <summary>
    /// Fullfillment, Summary, Evaluation types.
    /// 
    /// </summary>
    public enum EvaluationType
    {
        Single_Event_Competition,//Eval on EventEntry Order
        Multi_Event_Competition,//Eval on Heatorder
        Endurance_Event_Competition,//Eval on Heatorder /Lanenumber+Heat

        Team_Event_Competition,
        Kila_Competition,
        KiLa_SingleCompetitorEvent,
        KiLa_SingleTeamEvent,
        NedAthleticsChamps, //Used for three day competition
        TmpMultiTeam1,
        TmpMultiTeam2
    }
    public enum EventEnvironment
    {
        /// <summary>
        /// FollowCompetition is 0, so an unset event inherits the competition environment; Indoor
        /// is 1, not 0 as in CompetitionEnvironment.
        /// </summary>
        FollowCompetition =0,
        Indoor,
        Outdoor
    }

    public enum EventType
    {//Performance group
        /// <summary>
        /// Numbers are explicit and 18 and 19 are unused; the extension helpers switch on these
        /// members, so a new kind must be added there too.
        /// </summary>
        GenericRun = 0,
        VerticalJump = 1,
        HorizontalJump = 2,
        Throw = 3,
        Multi=4,
        Endurance=5,
        DMM =6,
        Cup =7,
        Children=8,
        MultiTeam = 9,
        SprintRun = 10,
        RoundRun = 11,
        HurdleRun = 12,
        MultiCup = 13,
        EnduranceTeam = 14,
        KiLaTeam = 15,  // german: Kinderleichtathletik 
        PursuitRun = 16,
        TechnicalRun = 17,
        NonMeasuredEndurance = 20 // non measured e.g. by time or distance; just points for order of finish
    }
    public enum ExecutionInfoEnum
    {
        /// <summary>
        /// The TJ_ members carry their number as the value, e.g. TJ_9M is 9.
        /// </summary>
        Undefined = 0,
        HT_Left=1,
        HT_Right =2,
        TJ_5M =5,
        TJ_7M = 7,
        TJ_9M = 9,
        TJ_11M = 11,
        TJ_13M = 13
    }
    public enum ExternalIdProvider
    {
        BradaTro2,
        NorteNo,
        LANVITOR_DVD,
        GARNEMEX_Alabus,
        GARNEMEX_UKC,
        KNAU_Volta,
        WorldAthletics,
        Tilastopaja,
        LADV,
        KNAU_AtletiekNu,
        GARNEMEX_Nachwuchssprint,
        GARNEMEX_Nachwuchs1000,
        GARNEMEX_AthleticCup,
        EAA_ODF_Code,
        PerfDb,
        LANVITOR_DSD,//Interne ID beim LANVITOR.
        SelleLix,
        Helon,
        /// <summary>
        /// The earlier members count up from 0 to 17, so SelleLix_EXR is set to 18, the next free
        /// value; new members after it continue from 19.
        /// </summary>
        SelleLix_EXR = 18,
        /// <summary>
        /// Event id on the result sharing portal (norririo's ResultQRContentBlock prints its link as QR code).
        /// </summary>
        NORRIRIO_SHARE = 19,
        /// <summary>
        /// Competitions with this id get their extra names ensured before broker clients connect (norririo's ucBrokerserver).
        /// </summary>
        AW = 20,
    }
    public enum FeeItemType
    {
        PerAthlete,
        PerEntry,
        PerEvaluation
    }
    /// <summary>
    /// Gender-Type is absolute same as IoC-Gender
    /// </summary>
    public enum Gender { @Male, Female, @Mixed }
    public enum HeatgroupState
    {
        HeatSet = 0,
        StartlistOfficial = 1,
        InProgress = 2,
        Finished = 3
    }

    public enum IntermediateType
    {
        Finish,
        Round,
        km,
        Mixed,
        Other,
        // Split points of the timing client's live intermediates: two-lap split, one- and
        // two-lap split, start of the finish straight (no split).
        TwoLapTime,
        BothTimes,
        StraightStartTime
    }

    public enum NationPrintout
    {
        NationCode,
        ClubRegionCode
    }

    public enum PointTableType
    {
        /// <summary>
        /// Starts at 1, so a zero value matches no member; the rest count on to RankingPoints at 9.
        /// </summary>
        Formula =1,
        Table,
        Addition,
        Average,
        Manual,
        Cup,
        ReversedAddition,
        None,
        RankingPoints
    }

    public enum PointTableUnit
    {
        Sec,
        Cm,
        M
    }

    /// <summary>
    /// contains all record Types known to man. 
    /// to orient for certain players and not for others this record is included
    /// </summary>
    public enum RecordType
    {
        /// <summary>
        /// Members are implicitly numbered in order; Other and PAR come after Area.
        /// </summary>
        WR,//world
        AR,//continental Asia, USA, CAC NorthCentreAmerica, SAM, Europe, Oceanya,CIS who-formerunion-records
        NR,//National
        MR,//mixed 
        SR,//Senior 
        Regional,
        Club,
        District,
        Area

        , Other,

        PAR,//Paralympics
        AreaCalc // continental by World Athletics areas, NACAC and CONSUDATLE counted as one (norririo.competition's TrackingRecordItem)
    }

    public enum Regulations
    {
        International,
        Lanvitor,
        Oelv,
        LuxFLA,
        Garnemex,
        Knau,
        Spv,
        Lbfa,
        VariationFAR,
        VariationIAAFIAABindingTimesMeters2020,
        VariationIAAFIAAIndoorBindingTimes2025
    }


    /// <summary>
    /// Results are Calculated on an actual basis later. Default empty or formatted 11.93, 6.53m, 6911,941 T
    /// </summary>
    public enum ResultType
    {

        /**
 * -----> SortBy  ResultCode ascending then OrderOfFinish ascending 
 *Numeric Result an Time recorded sortorder fifo acc. Eval-order (or Startorder if no time/distance) e.g.: 1,2 10.6; DNS, 1 DQD, 3 10.88; 
 *DNS 13, 9.88, LF
 */
        Time,

        /**
         * Ranking if Result-Type number and unit(cm, m, no timeunit) -----> SortBy  ResultCode Descending then OrderOfFinish descending 
         * e.g.  ,10 6.53m, 1 6.53m, 10 6.38; DQD, NM, NM, NM, NM, NM, NM, NM, NM, NM, NM  0;1;2;3;4;5;6;7;8;9;10;11
         */

        Meters,

        /**
         *  -----> SortBy   Point, points
         e.g.  1 6911,942 BR, 1 6911,942 BR, 1 6911,942 BR, 2 5215,24, 2 5215,24, 2 5215,24 
         * Point  no time unit
         * hail type of HP-> Mehrkampf handled like a time.
         */

        Points
    }
    public enum RoundState
    {
        /// <summary>
        /// The values rise in the order a round moves through, so later states compare greater.
        /// </summary>
        None = 0,
        RoundSet = 1,
        StartlistSetting = 2,
        StartlistSet = 3,
        StartlistOfficial = 4,
        InProgress = 5,
        Finished = 6,
        ResultsOfficial = 7,
        CertificatePrinted = 8
    }
    public enum RoundType
    {
        /// <summary>
        /// qualifcation for pre round
        /// </summary>
        Tech_PreEndRound,//German: Vorkampf
        /// <summary>
        /// qualifcation 
        /// </summary>
        Tech_Qualification,//Qualifikation

        /// <summary>
        /// a race against the clock
        /// </summary>
        Run_TimedHeats, //Zeitläufe
        Run_PreliminaryHeats, //Vorläufe
        Run_IntermediateHeats, //Zwischenläufe
        Run_ABFinal,//A-B Finalläufe
        Final,// Final
        SpeedTrap,
        Fadeoff
    }
    public enum SetMode
    {
        Single,
        Double,
        Groups,
        Mass,
        // start-list setting modes that the start-list modes test on Round.EffectiveSetMode
        Auto,
        Manual,
        None,
        ExactSeedResult,
        PerformanceNoMix,
        PerformanceWithMix,
        SimpleMultiSetting,
        OrderByTechnicalEntryValue,
        PointsCombine,
        Zeit
    }
    public enum TimelineType
    {
        /// <summary>
        /// no time recorded for the event
        /// </summary>
        Unknown,
        DefinedStarttime,
        RealStarttime,
        Intermediate,
        Finishtime,
        NettoFinishtime
    }
    public enum TimingDevice
    {
        None,
        Photofinish,//Foto Zielkamera
        Manual,//Handstopp
        Videotimer,
        Semiautomatic
    }
    public enum WaitingListStatus
    {
        Approved,
        OnWaitingList,
        Denied
    }
}

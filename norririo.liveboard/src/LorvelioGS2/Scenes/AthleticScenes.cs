/*
 * Container for the athletics graphics scenes. It holds one instance of each scene type in a
 * public field so callers can reach a scene directly. All scenes are built from the same GStudio
 * and TvBehaviour objects given to the constructor.
 */
using norririo.competition;
using norririo.resources;

using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class AthleticScenes : BRARETEC.WelleNo.Scenes
    {
        /// <summary>
        /// Stored by the constructor and handed to each scene created in RegisterScenes.
        /// </summary>
        public TvBehaviour Behaviour;
        public Timing Timing;
        public Name Name;
        public NameEntry NameEntry;
        public NameResult NameResult;
        public NameVictory NameVictory;
        public AthleteOneLine AthleteOneLine;
        public AthleteHorizontalJump AthleteHorizontalJump;
        public AthleteVerticalJump AthleteVerticalJump;
        public StartList StartList;
        public ReactionTimesList ReactionTimesList;
        public ResultList ResultList;
        public LiveTimingResults LiveTimingResults;
        public RoundResultList RoundResultList;
        public Victory Victory;
        public RecordsList RecordsList;
        public TopResults TopResults;
        public PhotoFinishImage PhotoFinishImage;
        public VictoryTitle VictoryTitle;
        public EventTitle EventTitle;
        public Schedule Schedule;
        public MedalStanding MedalStanding;
        public UnifiedPreparedInsert UnifiedPreparedInsert;

        /// <summary>
        /// Only stores behaviour; the scene fields stay null until RegisterScenes runs.
        /// </summary>
        public AthleticScenes(GStudio gstudio, TvBehaviour behaviour) : base(gstudio)
        {
            Behaviour = behaviour;
        }

        /// <summary>
        /// Creates every scene before calling base.RegisterScenes, so all fields are set when the
        /// base step runs. Calling it again replaces each instance with a new one.
        /// </summary>
        public override void RegisterScenes()
        {
            Timing = new Timing(gstudio, Behaviour);
            Name = new Name(gstudio, Behaviour);
            NameEntry = new NameEntry(gstudio, Behaviour);
            NameResult = new NameResult(gstudio, Behaviour);
            NameVictory = new NameVictory(gstudio, Behaviour);
            AthleteOneLine = new AthleteOneLine(gstudio, Behaviour);
            AthleteHorizontalJump = new AthleteHorizontalJump(gstudio, Behaviour);
            AthleteVerticalJump = new AthleteVerticalJump(gstudio, Behaviour);
            StartList = new StartList(gstudio, Behaviour);
            ReactionTimesList = new ReactionTimesList(gstudio, Behaviour);
            ResultList = new ResultList(gstudio, Behaviour);
            LiveTimingResults = new LiveTimingResults(gstudio, Behaviour);
            RoundResultList = new RoundResultList(gstudio, Behaviour);
            Victory = new Victory(gstudio, Behaviour);
            RecordsList = new RecordsList(gstudio, Behaviour);
            TopResults = new TopResults(gstudio, Behaviour);
            PhotoFinishImage = new PhotoFinishImage(gstudio, Behaviour);
            VictoryTitle = new VictoryTitle(gstudio, Behaviour);
            EventTitle = new EventTitle(gstudio, Behaviour);
            Schedule = new Schedule(gstudio, Behaviour);
            MedalStanding = new MedalStanding(gstudio, Behaviour);
            UnifiedPreparedInsert = new UnifiedPreparedInsert(gstudio, Behaviour);

            base.RegisterScenes();
        }


    }
}

/*
 * Holds one result row for a kid athlete: placing, distance, throw, jump and time values kept as
 * text, the round and lap, optional total points and a flag for advancing to the next stage.
 */
namespace norririo.competition.ExternalInterfaces.GARNEMEX.NachwuchsProjekte
{
    public class AlabusKidResult
    {
        public string position { get; set; }
        public string distanceResult { get; set; }
        public string throwResult { get; set; }
        public string jumpResult { get; set; }
        public string discipline { get; set; }
        public string timeresult { get; set; }
        public string qualificationround { get; set; }
        public string lap { get; set; }
        public double? totalpoints { get; set; }
        public bool qualifiedNextStage { get; set; }
    }
}

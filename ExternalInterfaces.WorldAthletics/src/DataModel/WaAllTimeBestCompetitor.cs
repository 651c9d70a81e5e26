namespace ExternalInterfaces.WorldAthletics.DataModel
{
    /// <summary>
    /// Competitor of a toplist row (WaAllTimeBestResult.competitor); the names match the JSON keys.
    /// </summary>
    public class WaAllTimeBestCompetitor
    {
        public string name { get; set; }
        public string nationality { get; set; }
    }
}

/*
 * Carries eleven definition tables as raw Newtonsoft JObject values, one property per table, with
 * no typed mapping of their contents. Every property stays null until a caller assigns it.
 */
namespace norririo.competition.JsonData
{
    using Newtonsoft.Json.Linq;

    public class BradaTro3DefinitionsCarrier
    {
        public JObject Classes { get; set; }
        public JObject Events { get; set; }
        public JObject EventsClasses { get; set; }
        public JObject EvaluationClasses { get; set; }
        public JObject EvaluationEvents { get; set; }
        public JObject Mastersfactors { get; set; }
        public JObject Nations { get; set; }
        public JObject Pointtables { get; set; }
        public JObject Points { get; set; }
        public JObject Countries { get; set; }
        public JObject IntermediateTimes { get; set; }
    }
}

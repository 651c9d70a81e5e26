/*
 * Markable list entry pairing an event class with an evaluation class, starting unmarked.
 */
namespace norririo.competition.JsonHelper
{
    public class JsonEventClassItem
    {
        public bool IsMarked { get; set; } = false;
        public norririo.jsondata.EventClass EventClass { get; set; }
        public norririo.jsondata.EvaluationClass EvaluationClass { get; set; }
    }
}

/*
 * Markable list entry holding a single event, starting unmarked.
 */
namespace norririo.competition.JsonHelper
{
    public class JsonEventItem
    {
        public bool IsMarked { get; set; } = false;
        public norririo.jsondata.Event Event { get; set; }

    }
}

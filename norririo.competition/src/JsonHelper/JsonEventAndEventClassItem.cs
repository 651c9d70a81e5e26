/*
 * Markable pairing of an event and an event class. EventClassInfo joins the long name and the
 * class code with " - ", and a null side becomes blank, e.g. "Sprint - ".
 */
namespace norririo.competition.JsonHelper
{
    public class JsonEventAndEventClassItem
    {
        public bool IsMarked { get; set; } = false;
        public norririo.jsondata.Event Event { get; set; }

        public norririo.jsondata.EventClass Class { get; set; }

        public string EventClassInfo { get { return Event?.Longname + " - " + Class?.ClassCode; } }

        public JsonEventAndEventClassItem()
        {

        }
    }
}

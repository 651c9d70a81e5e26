/*
 * Markable list entry wrapping a class definition. A new item starts unmarked and custom, holds a
 * fresh non-official class, and displays as that class's long name.
 */
namespace norririo.competition.JsonHelper
{
    public class JsonClassItem
    {
        public bool IsMarked { get; set; } = false;
        public bool IsCustom { get; set; } = true;
        public norririo.jsondata.Class Class { get; set; }

        public JsonClassItem()
        {
            Class = new norririo.jsondata.Class() { Official = false };
        }

        public override string ToString()
        {
            return Class.Longname;
        }
    }
}

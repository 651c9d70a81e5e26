/*
 * Holds one name in plain, short and long forms, with no logic.
 */
namespace norririo.resources
{
    public class ExtraName
    {
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string LongName { get; set; }
    }
}

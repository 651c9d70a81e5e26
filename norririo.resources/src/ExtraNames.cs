/*
 * Groups a plain name string with several ExtraName sets, each a separate settable property with
 * no logic.
 */
namespace norririo.resources
{
    public class ExtraNames
    {
        public string NameNoGender { get; set; }
        public ExtraName Print { get; set; }
        public ExtraName DisplayBoard { get; set; }
        public ExtraName TVGfx { get; set; }
        public ExtraName DradeZa_TVGfx { get; set; }
        public ExtraName Full { get; set; }
    }
}

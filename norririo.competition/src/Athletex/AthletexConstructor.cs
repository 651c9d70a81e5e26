/*
 * Holds a name and version pair, both plain strings.
 */
namespace norririo.competition.Athletex
{
    public class AthletexConstructor
    {
        public string name { get; set; }
        public string version { get; set; }
    }
}

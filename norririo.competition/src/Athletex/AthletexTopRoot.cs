/*
 * Root wrapper that holds the single ATHLETEX object of an import.
 */
namespace norririo.competition.Athletex
{
    public class AthletexTopRoot
    {
        public Athletex ATHLETEX { get; set; }
    }
}

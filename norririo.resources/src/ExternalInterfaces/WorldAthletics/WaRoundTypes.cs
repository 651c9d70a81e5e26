/*
 * Round labels kept as string constants; the values contain spaces and mixed case, such as "Final
 * A-B", so any comparison with them has to match exactly.
 */
namespace norririo.resources.ExternalInterfaces.WorldAthletics
{
    public static class WaRoundTypes
    {
        public const string FINAL = "Final";
        public const string FINAL_AB = "Final A-B";
        public const string Semifinal = "Semifinal";
        public const string Quarterfinal = "Quarterfinal";
        public const string Round_1 = "Round 1";
        public const string Qualification = "Qualification";
        public const string Group = "Group";
        public const string Preliminary_Round = "Preliminary Round";
        public const string Extra_Race = "Extra Race";
    }
}

/*
 * Fixed round-type labels for comparing against result data; a match must be exact text, so "Final
 * A-B" never equals FINAL.
 */
using Newtonsoft.Json;
using System.Net.Http;

namespace ExternalInterfaces.WorldAthletics.Results
{
    public static class WaRoundTypes
    {
        public const string FINAL = "Final";
        public const string FINAL_AB = "Final A-B";
        public const string Semifinal = "Semifinal";
        public const string Quarterfinal = "Quarterfinal";
        public const string Round_1 = "Round 1";
        public const string Qualification = "Qualification";
        /// <summary>
        /// Case and spacing are part of each label.
        /// </summary>
        public const string Group = "Group";
        public const string Preliminary_Round = "Preliminary Round";
        public const string Extra_Race = "Extra Race";
    }
}

/*
 * Holds the data describing a discovered module instance (version, names, universe, competitions
 * and an optional serie identifier), with ToString giving a one-line summary.
 */
using System;
using MoreLinq;

namespace norririo.resources
{
    public class NorririoBeaconData
    {
        public ModuleVersion Version { get; set; }


        public string DNSName { get; set; }
        public string Name { get; set; }
        public string Universe { get; set; }
        public string[] Competitions { get; set; }

        public string CompetitionNames
        {
            get
            {
                if (Competitions == null)
                    return "";
                // Joins the entries with MoreLinq, so {"A","B"} becomes "A, B"; a null array gives
                // an empty string.
                return Competitions.ToDelimitedString(", ");
            }
        }

        public Guid? SerieGuid { get; set; }

        public override string ToString()
        {
            return $"{Name}/{DNSName} Universe: {Universe} Version {Version}";
        }

    }
}

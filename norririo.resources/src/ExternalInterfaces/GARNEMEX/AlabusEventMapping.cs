using System;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.resources.ExternalInterfaces.GARNEMEX
{
    /// <summary>
    /// One row of the federation-to-NORRIRIO event table: an Alabus discipline code, the NORRIRIO event code
    /// it maps to, an optional implement height or weight, an optional class restriction and the
    /// environment it applies to.
    /// </summary>
    public class AlabusEventMapping
    {
        public AlabusEventMapping(string alabus, string norririo, decimal? heightWeight, string classOnly, MappingEnvironment environment)
        {
            Alabus = alabus;
            Norririo = norririo;
            HeightWeight = heightWeight;
            ClassOnly = classOnly;
            Environment = environment;
        }

        /// <summary>
        /// The form AlabusEventMappingTable is written in: disc is the Alabus code, EventCode the
        /// norririo code, HorizontalMeasurePoint the hurdle height or implement weight, discipline
        /// the only class the mapping holds for.
        /// </summary>
        public AlabusEventMapping(string disc, string EventCode, int? HorizontalMeasurePoint = null, string discipline = null,
            MappingEnvironment MappingEnvironment = MappingEnvironment.All)
            : this(disc, EventCode, (decimal?)HorizontalMeasurePoint, discipline, MappingEnvironment)
        {
        }

        public AlabusEventMapping()
        {

        }
        
        public string Alabus { get; set; }
        public string Norririo { get; set; }
        public decimal? HeightWeight { get; set; }
        public string ClassOnly { get; set; }
        public MappingEnvironment Environment { get; set; }

        /// <summary>
        /// All matches either environment; any other value never matches.
        /// </summary>
        public bool EmvironmentMatches(CompetitionEnvironment norririoEnvironment)
        {
            switch (Environment)
            {
                case MappingEnvironment.All:
                    return true;
                case MappingEnvironment.Indoor:
                    return norririoEnvironment == CompetitionEnvironment.Indoor;
                case MappingEnvironment.Outdoor:
                    return norririoEnvironment == CompetitionEnvironment.Outdoor;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Unlike EmvironmentMatches, an All mapping returns false here, so callers can prefer a
        /// row bound to exactly one environment.
        /// </summary>
        public bool EmvironmentMatchesExact(CompetitionEnvironment norririoEnvironment)
        {
            switch (Environment)
            {
                case MappingEnvironment.Indoor:
                    return norririoEnvironment == CompetitionEnvironment.Indoor;
                case MappingEnvironment.Outdoor:
                    return norririoEnvironment == CompetitionEnvironment.Outdoor;
                default:
                    return false;
            }

        }

        /// <summary>
        /// A mapping without HeightWeight accepts any value; with one set, only an exact decimal
        /// match counts.
        /// </summary>
        public bool HeightWeightMatches(decimal heightWeight)
        {
            if (HeightWeight != null)
            {
                return HeightWeight == heightWeight;
            }

            return true;


        }
    }
}

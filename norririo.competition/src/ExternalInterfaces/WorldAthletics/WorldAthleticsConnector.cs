using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ExternalInterfaces.WorldAthletics;
using ExternalInterfaces.WorldAthletics.DataModel;
using NLog;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.ExternalInterfaces.WorldAthletics
{
    /// <summary>
    /// The World Athletics service as the competition uses it: the queries of the base connector, plus
    /// competitors found or created by their WA id and their season and personal bests.
    /// </summary>
    public class WorldAthleticsConnector : WorldAthleticsBaseConnector
    {
        public WorldAthleticsConnector() : base(new HttpClient(), LogManager.GetCurrentClassLogger())
        {
        }

        /// <summary>
        /// The competitor of the competition with this WA id; else one created from the athlete the
        /// service returns; null when the service knows no such athlete.
        /// </summary>
        public async Task<Competitor> CreateOrFindCompetitorByWaId(int waId, Competition comp)
        {
            string id = waId.ToString(CultureInfo.InvariantCulture);
            Competitor competitor = comp.Competitors.FirstOrDefault(c => c.WorldAthleticsId == id);
            if (competitor != null)
            {
                return competitor;
            }

            WorldAthleticsAthlete athlete = await SearchAthleteByWaId(waId);
            if (athlete == null)
            {
                return null;
            }

            competitor = new Competitor(comp.Serie)
            {
                Competition = comp,
                WorldAthleticsId = id,
                Firstname = athlete.firstName,
                Lastname = athlete.lastName,
                Nation = athlete.nationality,
                Gender = athlete.sex == "W" || athlete.sex == "F" ? Gender.Female : Gender.Male
            };
            Match year = Regex.Match(athlete.birthDate ?? "", @"\d{4}");
            if (year.Success)
            {
                competitor.Yob = int.Parse(year.Value, CultureInfo.InvariantCulture);
            }

            competitor.UpdateNavigation();
            return competitor;
        }

        /// <summary>
        /// Sets season and personal best of every entry of the competitor from the bests the service
        /// holds for the entry's event; an entry whose event has no WA definition or no best keeps
        /// its values.
        /// </summary>
        public async Task UpdateAllCompetitorSbPb(Competitor competitor)
        {
            List<WorldAthleticsAthleteBest> bests = await AthleteBests(competitor.WorldAthleticsId);
            WorldAthleticsAthleteBest best = bests?.FirstOrDefault();
            if (best == null)
            {
                return;
            }

            foreach (Entry e in competitor.Entries)
            {
                Event ev = e.Round.Event;
                var definition = WorldAthleticsEventDefinitionTable.GetDefinition(ev.InternationalShort, ev.DynamicCompetitionEnvironment == CompetitionEnvironment.Indoor, competitor.Gender);
                if (definition == null)
                {
                    continue;
                }

                SeasonsPersonalBest sb = best.seasonsBests?.FirstOrDefault(b => b.eventId == definition.id);
                if (sb != null)
                {
                    e.Seasonbest = ToRawValue(ev, sb.result);
                }

                SeasonsPersonalBest pb = best.personalBests?.FirstOrDefault(b => b.eventId == definition.id);
                if (pb != null)
                {
                    e.Personalbest = ToRawValue(ev, pb.result);
                }
            }
        }

        /// <summary>
        /// Times become milliseconds ("1:45.32" gives 105320), distances and points their number.
        /// Marks after the value (such as "h" or "A") are dropped.
        /// </summary>
        private static double ToRawValue(Event ev, string result)
        {
            string value = Regex.Match(result ?? "", @"[\d:.]+").Value;
            if (EventTypeHelper.isRun(ev.Type))
            {
                return TextHelper.TimestringToMilliseconds(value);
            }

            return double.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}

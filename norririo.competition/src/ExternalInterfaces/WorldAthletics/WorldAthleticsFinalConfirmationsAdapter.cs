/*
 * Applies World Athletics final confirmation records to the start flags of entries already present
 * in a competition. Records are grouped by their ODF code, and each code is resolved through an
 * OdfEventMapper into an event and class code that is matched against the competition's series
 * events. For each record in a matched group, the competitor and the entry in the event's first
 * round are found, Start is set from the confirmation status and the change is stamped. Anything
 * that cannot be matched is logged and skipped, and the distinct changed entries are returned to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using norririo.competition.ExternalInterfaces.ODF;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using ExternalInterfaces.WorldAthletics.FinalConfirmation;

namespace norririo.competition.ExternalInterfaces.WorldAthletics
{
    public class WorldAthleticsFinalConfirmationsAdapter
    {
        /// <summary>
        /// Created once in the constructor and reused for every group.
        /// </summary>
        private OdfEventMapper _odfEventMapper;

        public WorldAthleticsFinalConfirmationsAdapter()
        {
            this._odfEventMapper = new OdfEventMapper();
        }

        /// <summary>
        /// Records with a blank odfrsc are dropped before grouping. An unresolved or unmatched code
        /// skips only its own group, but a Multi event throws and ends the call, leaving entries
        /// from earlier groups already modified.
        /// </summary>
        public async Task<List<Entry>> UpdateConfirmationsOnly(Competition comp, List<WorldAthleticsFinalConfirmation> entries)
        {
            List<Entry> entrysToUpdate = new List<Entry>();
   // Transform in Events
            List<IGrouping<string, WorldAthleticsFinalConfirmation>> events = entries.Where(g => !String.IsNullOrWhiteSpace(g.odfrsc)).GroupBy(g => g.odfrsc).ToList();

            foreach (IGrouping<string, WorldAthleticsFinalConfirmation> evODF in events)
            {
                // Get Event and Class from ODF Resolver
                EventClassGender evg = this._odfEventMapper.GetNorririoCodeFromODF(evODF.Key);
                if (evg == null)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to find Resolve Event " + evODF.Key + " in Competition " + comp.Name, GlobalLogLevel.Error);
                    continue;
                }

                // Hack for Mixed in OWG World Rankings X MIX
                if (evg.ClassCode == "X") evg.ClassCode = "MIX";

                // Get Event
                Event ev = comp.Serie.Events.Where(e => string.Equals(e.InternationalShort, (evg.EventCode), StringComparison.InvariantCultureIgnoreCase)).Where(e => e.Classes.Select(c => c.Short.ToUpper()).Contains(evg.ClassCode.ToUpper())).FirstOrDefault();
                // An event matches when its InternationalShort equals the event code and one of
                // its classes has the class code, both ignoring case. The first such event is
                // used.
                if (ev == null)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, $"Unable to find Event {evODF.Key} resolved to {evg} in Competition {comp.Name}", GlobalLogLevel.Error);
                    continue;
                }

                // get Class
                Class waClass = ev.Classes.Where(c => String.Equals(c.Short, evg.ClassCode, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                if (ev.Type == EventType.Multi) throw new Exception("No Multi Entries implemented");

                // Only entries of the first round are updated.
                Round r = ev.FirstRound;

                foreach (WorldAthleticsFinalConfirmation worldAthleticsEntry in evODF)
                {
                    if (worldAthleticsEntry.athleteId == null)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "WA Entry without Athlete id found", GlobalLogLevel.Error);
                        continue;
                    }

                    // Only Single competitors with a non-blank WorldAthleticsId are considered,
                    // compared with the string form of athleteId.
                    Competitor competitor = comp.Competitors.Where(d => !String.IsNullOrWhiteSpace(d.WorldAthleticsId) && d.Type == CompetitorType.Single).Where(d => d.WorldAthleticsId == worldAthleticsEntry.athleteId.ToString()).FirstOrDefault();
                    if (competitor == null)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, $"Unable to find Competitor with WorldAthleticsID {worldAthleticsEntry.athleteId}", GlobalLogLevel.Error);
                        continue;
                    }

                    // A bib mismatch is only logged, and the record is still applied.
                    if (!String.IsNullOrWhiteSpace(worldAthleticsEntry.bib) && worldAthleticsEntry.bib != competitor.Bib)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "WA sent different Bib for " + competitor.Name, GlobalLogLevel.Error);
                    }

                    // Find Entry of Competitor
                    SingleEntry entry = null;

                    // For relays, the first entry of the record's country is taken regardless of
                    // athlete, so several records of one team land on the same entry and the last
                    // status wins.
                    if (r.Event.IsRelayEvent)
                    {
                        entry = r.SingleEntries.Where(s => s.Competitor.Nation == worldAthleticsEntry.countryCode).FirstOrDefault();
                    }
                    else
                    {
                        entry = r.SingleEntries.Where(s => s.Competitor == competitor).FirstOrDefault();
                    }

                    if (entry == null)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Unable to find Entry for " + competitor.Name, GlobalLogLevel.Error);
                        continue;
                    }

                    // Anything other than exactly "Y", including null or "y", sets Start to false.
                    entry.Start = worldAthleticsEntry.confirmationStatus == "Y";

                    entry.StartChangedDateTime = System.DateTime.Now;
                    entry.StartChangedEditor = EntryEditor.Unknown;

                   // Relay records can share one entry, so the check keeps each entry in the
                   // result only once.
                   if (!entrysToUpdate.Contains(entry)) entrysToUpdate.Add(entry);
                }
            }
            return entrysToUpdate;
        }
    }
}

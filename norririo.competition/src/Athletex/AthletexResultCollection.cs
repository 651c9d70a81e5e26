/*
 * Groups a competition's exported results into four lists: single-event entries of individual
 * competitors, their multi-event totals, relay entries and club teams of multi-event evaluations.
 * Each list is filled by one query over competitors or events, and every item becomes an
 * AthletexResult.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.Athletex
{
    public class AthletexResultCollection : AthletexObject
    {
        #region attributes
        public List<AthletexResult> SINGLE { get; set; }
        public List<AthletexResult> RELAYS { get; set; }
        public List<AthletexResult> MULTIEVENTS { get; set; }
        public List<AthletexResult> MULTITEAM { get; set; }
        #endregion attributes
        #region constructors
        public AthletexResultCollection() : base() { }

        public AthletexResultCollection(Competition c, setStatusDelegate setStatus = null) : base(c)
        {
            setStatus?.Invoke("Creating AthletexResultsCollection", 5);
            this.SINGLE = new List<AthletexResult>();
            this.RELAYS = new List<AthletexResult>();
            this.MULTIEVENTS = new List<AthletexResult>();
            this.MULTITEAM = new List<AthletexResult>();
            // Only entries of single-event types are taken here, and entries without a heat group
            // are skipped.
            foreach (var se in c.Competitors.Where(com => com.Type == CompetitorType.Single)
                .SelectMany(set => set.SingleEntries).Where(e => EventTypeHelper.isSingleEvent(e.Round.Event.Type))
                .Where(e => e.HeatGroup != null))
            {
                this.SINGLE.Add(new AthletexResult(se, setStatus));
            }
            // Multi entries of individual competitors whose event type is Multi; no heat group
            // filter applies to them.
            foreach (var se in c.Competitors.Where(com => com.Type == CompetitorType.Single)
               .SelectMany(set => set.MultiEntries).Where(e => e.Round.Event.Type == EventType.Multi))
            {
                this.MULTIEVENTS.Add(new AthletexResult(se, setStatus));
            }
            // Relay entries need a heat group but are not filtered by event type.
            foreach (var se in c.Competitors.Where(com => com.Type == CompetitorType.Relay)
                .SelectMany(rel => rel.SingleEntries).Where(e => e.HeatGroup != null))
            {
                this.RELAYS.Add(new AthletexResult(se, setStatus));
            }
            // Only club-keyed evaluations of type Multi_Event_Competition produce team results.
            foreach (var alt in c.Events.SelectMany(aa => aa.AlternativeEvaluations.Where(ae => ae.Type == Dradetra.Athletics.Enums.EvaluationType.Multi_Event_Competition && ae.Key == EvaluationKeyType.Club)))
            {
                // Teams are generated first and then scored; the list returned by
                // CalcAePointsAndRanks is what gets exported.
                var teams = alt.GenerateAeTeams();
                teams = alt.CalcAePointsAndRanks(teams);
                foreach (var team in teams)
                {
                    this.MULTITEAM.Add(new AthletexResult(team, setStatus));
                }
            }
        }
        #endregion constructors
    }
}

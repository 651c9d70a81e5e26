/*
 * Converts an in-memory meeting into a SyvotoCompetition object graph. FromNorririoCompetition
 * drives the build in this order: base data through SetBaseCompetitionData, then clubs with their
 * competitors, then each event with its age groups, sub-events and entries, and finally
 * combined-event and endurance team rankings from the alternative evaluations, appended as extra
 * events. Single entries are mapped by FromSingleEntry and then mapped again in place, while multi
 * entries and ranking entries are built inline. Entries refer to competitors, age groups and child
 * entries only by id strings. Ranking entries look up their club among the clubs already exported,
 * so clubs have to be built before the evaluations are processed.
 */
using SyvotoStructure;
using SyvotoStructure.Enums;
using MoreLinq;
using Dradetra.Athletics.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.SyvotoHelpers;
using norririo.resources.Enums;
using norririo.resources.Helper;

namespace norririo.competition.Syvoto
{
    /// <summary>
    /// Builds an Syvoto exchange-format competition from a meeting: base data, clubs with athletes,
    /// events with age groups and entries, then combined-event and endurance rankings as extra
    /// events.
    /// </summary>
    public class NorririoSyvotoAdapter
    {
        /// <summary>
        /// Copies the meeting-level fields onto the target. Ids become strings, and the environment
        /// is translated through the helper into the target enum. Nothing here depends on clubs or
        /// events, so it can run first.
        /// </summary>
        private static void SetBaseCompetitionData(SyvotoCompetition athComp, Competition comp)
        {
            athComp.OriginalSource = "DRADETRA Track and Field 3";
            // CreatedAt is taken from the meeting start, not from the current clock, so repeated
            // exports of the same meeting carry the same creation stamp.
            athComp.CreatedAt = comp.Start;
            athComp.Id = comp.Id.ToString();
            athComp.Name = comp.Name;
            athComp.WorldRankingCompetition = comp.WorldRankingCompetition;
            athComp.Start = comp.Start;
            athComp.End = comp.End;
            athComp.Town = comp.Town;
            athComp.Nation = comp.Country;
            athComp.Environment = SyvotoEnvironmentHelper.FromCompetitionEnvironment(comp.Environment);

            // BradaTro entries
            athComp._GER_Id = comp.BradaTroIds.FirstOrDefault();

            // The report object is attached empty, and nothing else in this class fills it.
            athComp.Report = new SyvotoReport();
            // This overwrites the _GER_Id set from BradaTroIds just above, so the external id lookup
            // wins whenever both are present.
            athComp._GER_Id = comp.GetExternalId(ExternalIdProvider.LANVITOR_DSD);
            // Each provider is looked up on its own, and whatever GetExternalId returns is written
            // unchanged into the matching field.
            athComp._NED_Id = comp.GetExternalId(ExternalIdProvider.KNAU_AtletiekNu);
            athComp._WA_Id = comp.GetExternalId(ExternalIdProvider.WorldAthletics);
        }

        /// <summary>
        /// Maps one single entry to an Syvoto entry. Ranks, round type, round and heat times, squad,
        /// attempts and relay legs are all filled in here. Throws for a round type outside the
        /// mapped set.
        /// </summary>
        public static SyvotoEntry FromSingleEntry(SingleEntry se)
        {
            SyvotoEntry athEntry = new SyvotoEntry();
            // State, id, competitor and age group are copied straight from the source. Competitor
            // and EventClass are read without a null check, so both must be set on every entry
            // passed in.
            athEntry.State = SyvotoEntryStateHelper.FromEntryState(se.State);
            athEntry.Id = se.Id.ToString();
            athEntry.CompetitorId = se.Competitor.Id.ToString();
            athEntry.AgegroupId = se.EventClass.Id.ToString();
            
            // A missing round, heat or age-group rank is written as 0, so in the output a null
            // rank and a real 0 look the same.
            if (se.Roundrank != null)
            {
                athEntry.RoundRank = se.Roundrank;
            }
            else
            {
                athEntry.RoundRank = 0;
            }

            if (se.Grouprank != null)
            {
                athEntry.HeatRank = se.Grouprank;
            }
            else
            {
                athEntry.HeatRank = 0;
            }

            if (se.Classrank != null)
            {
                athEntry.AgegroupRank = se.Classrank;
            }
            else
            {
                athEntry.AgegroupRank = 0;
            }

            // Most round types map one to one, with two exceptions. Final becomes Run_Final or
            // Tech_Final depending on whether the event is a run. Run_TimedHeats on a non-run
            // event is exported as Tech_Final. For example, a high jump final and a long jump
            // timed round both end up as Tech_Final.
            switch (se.Round.Type)
            {
                case RoundType.Run_PreliminaryHeats:
                    athEntry.RoundType = SyvotoRoundType.Run_PreliminaryHeats;
                    break;
                case RoundType.Run_IntermediateHeats:
                    athEntry.RoundType = SyvotoRoundType.Run_IntermediateHeats;
                    break;
                case RoundType.Run_ABFinal:
                    athEntry.RoundType = SyvotoRoundType.Run_ABFinal;
                    break;
                case RoundType.Final:
                    athEntry.RoundType = EventTypeHelper.isRun(se.Round.Event.Type) ? SyvotoRoundType.Run_Final : SyvotoRoundType.Tech_Final;
                    break;
                case RoundType.Tech_PreEndRound:
                    athEntry.RoundType = SyvotoRoundType.Tech_PreEndRound;
                    break;
                case RoundType.Tech_Qualification:
                    athEntry.RoundType = SyvotoRoundType.Tech_Qualification;
                    break;
                case RoundType.Run_TimedHeats:
                    if(EventTypeHelper.isRun(se.Round.Event.Type))
                    {
                        athEntry.RoundType = SyvotoRoundType.Run_TimedHeats;
                    }
                    else
                    {
                        athEntry.RoundType = SyvotoRoundType.Tech_Final;
                    }

                    break;
                default:
                    // Any new RoundType value makes the whole export fail until it is mapped here
                    // and in the two copies in FromNorririoCompetition.
                    throw new ArgumentOutOfRangeException();
            }

            // SINGLE ENTRY DATA
            athEntry.RoundDateTime = new DateTime(
                se.Round.Date.Year,
                se.Round.Date.Month,
                se.Round.Date.Day,
                se.Round.Time.Hours,
                se.Round.Time.Minutes,
                se.Round.Time.Seconds);

            // Lane, heat number and heat start are set only when the entry belongs to a heat
            // group. The heat start joins the round's calendar date with the heat's time of day,
            // so a heat listed after midnight still carries the round's date. Both the round and
            // heat timestamps keep whole seconds only.
            if (se.HeatGroup != null)
            {
                athEntry.Lane = se.PositionForDisplay;
                athEntry.Heat = se.HeatGroup.HeatNr.ToString();
                athEntry.HeatDateTime = new DateTime(
                    se.Round.Date.Year,
                    se.Round.Date.Month,
                    se.Round.Date.Day,
                    se.HeatGroup.Time.Hours,
                    se.HeatGroup.Time.Minutes,
                    se.HeatGroup.Time.Seconds);
            }
            // The squad is exported by name only, and only when one is assigned.
            if (se.Squad != null)
            {
                athEntry.Squad = se.Squad.Name;
            }

            // Attempts always starts as an empty list. Run events add exactly one performance,
            // technical events add one per result, and any other event type leaves the list empty.
            athEntry.Attempts = new List<SyvotoPerformance>();
            if (EventTypeHelper.isRun(se.Round.Event.Type))
            {
                // The single run performance is added before any of its values are known. An entry
                // without a positive best time therefore still exports one empty attempt that is
                // not marked as best.
                var pRun = new SyvotoPerformance();
                athEntry.Attempts.Add(pRun);
                if (se.Best.Value > 0)
                {
                    try
                    {
                        double laenge = se.Best.Value;
                        // runden_param is 10, so the value is rounded up to the next multiple of
                        // 10 before being read as milliseconds. For example, 10234 gives
                        // ceiling(1023.4) = 1024, times 10 = 10240 ms, or 10.24 s. A value already
                        // on a multiple, such as 10240, stays unchanged.
                        int runden_param = (int)Math.Pow(10, 1);
                        laenge = Math.Ceiling(1 * laenge / runden_param) * runden_param;
                        var ts = TimeSpan.FromMilliseconds(laenge);
                        pRun.TimePerformance = ts;
                        pRun.IsBest = true;
                        pRun.FormattedPerformance = se.Best.PrintString(true, false);
                    }
                    catch (Exception ex)
                    { //real time exception
                        // If building the TimeSpan throws, for instance for a value too large for
                        // it, the printed best goes into the entry comment instead.
                        // TimePerformance, IsBest and FormattedPerformance all stay unset, because
                        // the exception fires before they are assigned.
                        athEntry.Comment = se.Best.PrintString(true, false);
                    }
                }

                // The net finish time goes through the same round-up to 10 ms. A conversion
                // failure is swallowed and simply leaves NettoTimePerformance empty.
                if (se.NettoFinishtime != null)
                {
                    try
                    {
                        double laenge = se.NettoFinishtime.Value;
                        int runden_param = (int)Math.Pow(10, 1);
                        laenge = Math.Ceiling(1 * laenge / runden_param) * runden_param;
                        var ts = TimeSpan.FromMilliseconds(laenge);
                        pRun.NettoTimePerformance = ts;
                    }
                    catch (Exception ex)
                    { //real time exception
                    }
                }

                // Wind for a run comes from the heat group, not from the individual result, so
                // every runner in a heat gets the same value.
                if (se.HeatGroup?.Wind != null)
                {
                    pRun.Wind = se.HeatGroup.Wind;
                }

                // Relay legs are listed only for relay events that have at least one member.
                // Members without a competitor are skipped, and the rest are emitted in leg order.
                // Substitutes are included but marked as not participating.
                if (se.Round.Event.IsRelayEvent && se.RelayMembers != null && se.RelayMembers.Any())
                {
                    athEntry.SubPerformances = new List<SyvotoSubPerformance>();
                    var relayMembers = from r in se.RelayMembers
                                       where r.Competitor != null
                                       orderby r.Order
                                       select r;
                    foreach (var relay in relayMembers)
                    {
                        athEntry.SubPerformances.Add(new SyvotoSubPerformance
                        {
                            Order = relay.Order,
                            ChildCompetitorId = relay.Competitor.Id.ToString(),
                            IsParticipating = !relay.IsSubstitute
                        });
                    }
                }
            }
            else if (EventTypeHelper.isTechnicalEvent(se.Round.Event.Type))
            {
                // For vertical jumps, one performance is produced per result that has a non-blank
                // tries string, and other results are dropped. The height's Order is used as the
                // attempt number unchanged, with no offset. The raw tries string goes into Detail.
                if (se.Round.Event.Type == EventType.VerticalJump)
                {
                    foreach (var result in se.OrderedResults)
                    {
                        if (!string.IsNullOrWhiteSpace(result.Highjumptries))
                        {
                            var res = new SyvotoPerformance
                            {
                                DistancePerformance = result.Height?.Value,
                                Attempt = result.Height.Order,
                                Detail = result.Highjumptries
                            };
                            // The best attempt is recognised by comparing each result with se.Best
                            // using ==, so only the result equal to it gets IsBest.
                            if (se.Best == result)
                            {
                                res.IsBest = true;
                            }
                            athEntry.Attempts.Add(res);

                        }
                    }
                }
                else
                {
                    // Every other technical result becomes an attempt, even failed or passed ones.
                    // The attempt number is the zero-based Order plus one, so Order 0 becomes
                    // attempt 1.
                    foreach (var result in se.OrderedResults)
                    {
                        var res = new SyvotoPerformance
                        {
                            Wind = result.Wind,
                            Attempt = result.Order + 1,
                            FormattedPerformance = result.PrintString(false)
                        };
                        // Negative values act as markers. -1 is written as the detail "x" and -2
                        // as "-", and neither gets a distance. Only positive values become a
                        // distance, so 0 or any other negative produces an attempt with neither
                        // detail nor distance.
                        if (result.Value == -1)
                        {
                            res.Detail = "x";
                        }
                        else if (result.Value == -2)
                        {
                            res.Detail = "-";
                        }
                        else if (result.Value > 0)
                        {
                            res.DistancePerformance = (decimal?)result.Value;
                        }

                        if (se.Best == result)
                        {
                            res.IsBest = true;
                        }
                        if (se.Best == result)
                        {
                            res.IsBest = true;
                        }
                        athEntry.Attempts.Add(res);
                    }
                }
            }

            return athEntry;
        }
        /// <summary>
        /// Builds the whole export: base data, clubs, the regular events with their entries, then
        /// combined-event rankings and endurance rankings appended after all regular events. An
        /// entry with an unmapped round type throws ArgumentOutOfRangeException, and no partial
        /// competition is returned.
        /// </summary>
        public static SyvotoCompetition FromNorririoCompetition(Competition comp)
        {
            SyvotoCompetition athComp = new SyvotoCompetition();
            // Base data is set first because it touches only meeting-level fields.
            SetBaseCompetitionData(athComp,comp);

            // Base competition data
            athComp.Clubs = new List<SyvotoClub>();

            
            // Clubs
            foreach (var club in comp.Clubs)
            {
                // Each club is added to the list before its fields are filled. The ranking entries
                // near the end match clubs against this Id string.
                var athClub = new SyvotoClub();
                athComp.Clubs.Add(athClub);
                athClub.Name = club.Name;
                athClub.Id = club.Id.ToString();
                athClub.Nation = club.Nation;
                athClub.Type = SyvotoClubTypeHelper.FromClubType(club.Type);

                // Regionencode für GER-Vereine
                if (club.Nation == "GER")
                {
                    // Only clubs whose Nation is exactly "GER" get a region. Any other value,
                    // including a different spelling or case, leaves _GER_Region unset.
                    athClub._GER_Region = club.Region;
                }
                
                athClub.Competitors = new List<SyvotoCompetitor>();
                foreach (var competitor in club.Competitors)
                {
                    var athCompetitor = new SyvotoCompetitor();

                    // Competitor type is translated through its helper. The competitor is then
                    // added to its club before the remaining fields are copied.
                    athCompetitor.Type = SyvotoCompetitorTypeHelper.FromCompetitorType(competitor.Type);

                    athClub.Competitors.Add(athCompetitor);
                    athCompetitor.Id = competitor.Id.ToString();
                    athCompetitor.Firstname = competitor.Firstname;
                    athCompetitor.Infix = competitor.Infix;
                    athCompetitor.Postfix = competitor.Postfix;
                    athCompetitor.Prefix = competitor.Prefix;
                    // The source's Lastname is exported as Name. The prefix, infix and postfix
                    // parts are passed through unchanged.
                    athCompetitor.Name = competitor.Lastname;
                    athCompetitor.Bib = competitor.Bib;
                    // The source's Info1 text becomes the competitor comment.
                    athCompetitor.Comment = competitor.Info1;
                    athCompetitor.Nation = competitor.Nation;
                    // Year, month and day of birth are each copied only when positive. A 0 in any
                    // part leaves that field unset instead of exporting 0, so a competitor with
                    // only a year of birth exports just YoB.
                    if (competitor.Yob > 0)
                    {
                        athCompetitor.YoB = competitor.Yob;
                    }
                    if (competitor.Mob > 0)
                    {
                        athCompetitor.MoB = competitor.Mob;
                    }
                    if (competitor.Dob > 0)
                    {
                        athCompetitor.DoB = competitor.Dob;
                    }
                    athCompetitor.Gender = SyvotoGenderHelper.FromGender(competitor.Gender);
                    // The same Code value fills both _GER_Id and _LUX_Id.
                    athCompetitor._GER_Id = competitor.Code;
                    athCompetitor._LUX_Id = competitor.Code;
                    // An empty Guid is exported as null, so an unset guid is left out rather than
                    // written out.
                    athCompetitor._Dradetra_Guid = competitor.DradetraGuid != Guid.Empty ? competitor.DradetraGuid : null;
                    athCompetitor._GER_Guid = competitor.GuidCode;
                    athCompetitor._WA_Id = competitor.WorldAthleticsId;
                    athCompetitor._NED_Id = competitor.NEDExternalId;
                }
            }

            athComp.Events = new List<SyvotoEvent>();
            foreach (var ev in comp.Events)
            {
                var athEvent = new SyvotoEvent();
                athComp.Events.Add(athEvent);
                athEvent.Id = ev.Id.ToString();
                // The short code comes from InternationalShort and Official from
                // IsPerformanceDatabaseEvent. The environment is taken per event from
                // DynamicCompetitionEnvironment, not from the meeting, so one meeting can export
                // events with different environments.
                athEvent.Shortcode = ev.InternationalShort;
                athEvent.Longname = ev.Name;
                athEvent.Official = ev.IsPerformanceDatabaseEvent;
                athEvent.Environment = SyvotoEnvironmentHelper.FromCompetitionEnvironment(ev.DynamicCompetitionEnvironment);
                athEvent.Agegroups = new List<SyvotoAgegroup>();

                // Each event class becomes an age group whose Id matches the AgegroupId written on
                // the entries below.
                foreach (var eventClass in ev.EventsClasses)
                {
                    var athAgeGroup = new SyvotoAgegroup();
                    athEvent.Agegroups.Add(athAgeGroup);

                    athAgeGroup.Id = eventClass.Id.ToString();
                    athAgeGroup.Gender = SyvotoGenderHelper.FromGender(eventClass.Class.Gender);
                    athAgeGroup.Shortcode = eventClass.Class.Short;
                    athAgeGroup.Longname = eventClass.Class.Name;
                    athAgeGroup.FromAge = eventClass.Class.Start;
                    athAgeGroup.ToAge = eventClass.Class.End;
                    // Height and weight are set only when their flag is on. If the stored value
                    // has a fraction, the int cast truncates it toward zero.
                    if (eventClass.HasHeight)
                    {
                        athAgeGroup.Height = (int)eventClass.Height;
                    }

                    if (eventClass.HasWeight)
                    {
                        athAgeGroup.Weight = (int)eventClass.Weight;
                    }
                }

                // Sub-events are emitted only when the event has children, sorted by their Order.
                // Otherwise Children is not assigned here.
                if (ev.Children.Any())
                {
                    athEvent.Children = new List<SyvotoSubEvent>();
                    var enumerable = from c in ev.Children orderby c.Order select c;
                    foreach (var child in enumerable)
                    {
                        var athSubEvent = new SyvotoSubEvent
                                              {
                                                  ChildEventId = child.Child.Id.ToString(),
                                                  Order = child.Order
                                              };
                        athEvent.Children.Add(athSubEvent);
                    }
                }
                athEvent.Entries = new List<SyvotoEntry>();
                // Each single entry is first mapped by FromSingleEntry and then mapped again
                // below. The second pass reassigns the same fields from the same sources. It also
                // adds Handtime, the non-detailed vertical jump case, and the NotAdmitted state
                // for entries outside a heat group.
                foreach (var se in ev.SingleEntries)
                {
                    var athEntry = FromSingleEntry(se);
                    athEvent.Entries.Add(athEntry);



                    athEntry.State = SyvotoEntryStateHelper.FromEntryState(se.State);
                    athEntry.Id = se.Id.ToString();
                    athEntry.CompetitorId = se.Competitor.Id.ToString();
                    athEntry.AgegroupId = se.EventClass.Id.ToString();

                    // Same round-type mapping as in FromSingleEntry, and an unknown type throws
                    // here as well.
                    switch (se.Round.Type)
                    {
                        case RoundType.Run_PreliminaryHeats:
                            athEntry.RoundType = SyvotoRoundType.Run_PreliminaryHeats;
                            break;
                        case RoundType.Run_IntermediateHeats:
                            athEntry.RoundType = SyvotoRoundType.Run_IntermediateHeats;
                            break;
                        case RoundType.Run_ABFinal:
                            athEntry.RoundType = SyvotoRoundType.Run_ABFinal;
                            break;
                        case RoundType.Final:
                            athEntry.RoundType = EventTypeHelper.isRun(se.Round.Event.Type) ? SyvotoRoundType.Run_Final : SyvotoRoundType.Tech_Final;
                            break;
                        case RoundType.Tech_PreEndRound:
                            athEntry.RoundType = SyvotoRoundType.Tech_PreEndRound;
                            break;
                        case RoundType.Tech_Qualification:
                            athEntry.RoundType = SyvotoRoundType.Tech_Qualification;
                            break;
                        case RoundType.Run_TimedHeats:
                            if(EventTypeHelper.isRun(se.Round.Event.Type))
                            {
                                athEntry.RoundType = SyvotoRoundType.Run_TimedHeats;
                            }
                            else
                            {
                                athEntry.RoundType = SyvotoRoundType.Tech_Final;
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // SINGLE ENTRY DATA
                    athEntry.RoundDateTime = new DateTime(
                        se.Round.Date.Year,
                        se.Round.Date.Month,
                        se.Round.Date.Day,
                        se.Round.Time.Hours,
                        se.Round.Time.Minutes,
                        se.Round.Time.Seconds);

                    if (se.Squad != null)
                    {
                        athEntry.Squad = se.Squad.Name;
                    }
                    
                    // Ranks and attempts are rebuilt only for entries that have a heat group.
                    // Inside this block the attempts list is replaced with a fresh one, discarding
                    // the attempts FromSingleEntry produced for this entry.
                    if (se.HeatGroup != null)
                    {
                        athEntry.Lane = se.PositionForDisplay;
                        athEntry.Heat = se.HeatGroup.HeatNr.ToString();
                        athEntry.HeatDateTime = new DateTime(
                            se.Round.Date.Year,
                            se.Round.Date.Month,
                            se.Round.Date.Day,
                            se.HeatGroup.Time.Hours,
                            se.HeatGroup.Time.Minutes,
                            se.HeatGroup.Time.Seconds);

                        if (se.Roundrank != null)
                        {
                            athEntry.RoundRank = se.Roundrank;
                        }
                        else
                        {
                            athEntry.RoundRank = 0;
                        }

                        if (se.Grouprank != null)
                        {
                            athEntry.HeatRank = se.Grouprank;
                        }
                        else
                        {
                            athEntry.HeatRank = 0;
                        }

                        if (se.Classrank != null)
                        {
                            athEntry.AgegroupRank = se.Classrank;
                        }
                        else
                        {
                            athEntry.AgegroupRank = 0;
                        }
                        
                        // From here, run and technical attempts are built as in FromSingleEntry,
                        // with the differences noted below.
                        athEntry.Attempts = new List<SyvotoPerformance>();
                        if (EventTypeHelper.isRun(se.Round.Event.Type))
                        {
                            var pRun = new SyvotoPerformance();
                            athEntry.Attempts.Add(pRun);
                            if (se.Best.Value > 0)
                            {
                                try
                                {
                                    double laenge = se.Best.Value;
                                    int runden_param = (int)Math.Pow(10, 1);
                                    laenge = Math.Ceiling(1 * laenge / runden_param) * runden_param;
                                    var ts = TimeSpan.FromMilliseconds(laenge);
                                    pRun.TimePerformance = ts;
                                    pRun.IsBest = true;
                                    pRun.FormattedPerformance = se.Best.PrintString(true, false);
                                    // Handtime is true only when the best performance's Resolution
                                    // equals 1. Any other resolution exports Handtime as false.
                                    pRun.Handtime = se.Best.Resolution==1; // 0.01sec should be fully automatic
                                }
                                catch (Exception ex)
                                { //real time exception
                                    athEntry.Comment = se.Best.PrintString(true, false);
                                }
                            }

                            // The net time again rounds up to a multiple of 10 ms before becoming
                            // a TimeSpan. Failures are swallowed, so NettoTimePerformance just
                            // stays empty.
                            if (se.NettoFinishtime != null)
                            {
                                try
                                {
                                    double laenge = (double)se.NettoFinishtime;
                                    int runden_param = (int)Math.Pow(10, 1);
                                    laenge = Math.Ceiling(1 * laenge / runden_param) * runden_param;
                                    var ts = TimeSpan.FromMilliseconds(laenge);
                                    pRun.NettoTimePerformance = ts;
                                }
                                catch (Exception ex)
                                { //real time exception
                                }
                            }
                            
                            if (se.HeatGroup?.Wind != null)
                            {
                                pRun.Wind = se.HeatGroup.Wind;
                            }
                        }
                        else if (EventTypeHelper.isTechnicalEvent(se.Round.Event.Type))
                        {
                            // The vertical-jump export depends on the meeting's DetailedExecution
                            // flag. Without detailed execution, only a single stored result is
                            // exported, as one best attempt with its value and printed form. With
                            // zero or several results, no attempt is added at all. With detailed
                            // execution, per-height attempts are built exactly as in
                            // FromSingleEntry.
                            if (se.Round.Event.Type == EventType.VerticalJump)
                            {
                                if(!se.Round.Event.Competition.DetailedExecution)
                                {
                                    if(se.OrderedResults.Count ==1)
                                    {
                                        // FirstOrDefault is safe here because the count was just
                                        // checked to be exactly one.
                                        var pIns = new SyvotoPerformance 
                                        { 
                                            DistancePerformance = (decimal?)se.OrderedResults.FirstOrDefault().Value,
                                            IsBest = true,
                                            FormattedPerformance = se.OrderedResults.FirstOrDefault().PrintString() 
                                        };
                                        athEntry.Attempts.Add(pIns);
                                    }
                                }
                                else
                                {
                                    foreach (var result in se.OrderedResults)
                                    {
                                        if (!string.IsNullOrWhiteSpace(result.Highjumptries))
                                        {
                                            var res = new SyvotoPerformance
                                            {
                                                DistancePerformance = result.Height?.Value,
                                                Attempt = result.Height.Order,
                                                Detail = result.Highjumptries
                                            };
                                            if (se.Best == result)
                                            {
                                                res.IsBest = true;
                                            }
                                            athEntry.Attempts.Add(res);

                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Horizontal jumps and throws keep the same marker handling: -1
                                // becomes "x", -2 becomes "-", and positive values become
                                // distances.
                                foreach (var result in se.OrderedResults)
                                {
                                    var res = new SyvotoPerformance
                                    {
                                        Wind = result.Wind,
                                        Attempt = result.Order + 1,
                                        FormattedPerformance = result.PrintString(false)
                                    };
                                    if (result.Value == -1)
                                    {
                                        res.Detail = "x";
                                    }
                                    else if (result.Value == -2)
                                    {
                                        res.Detail = "-";
                                    }
                                    else if (result.Value > 0)
                                    {
                                        res.DistancePerformance = (decimal?)result.Value;
                                    }

                                    if (se.Best == result)
                                    {
                                        res.IsBest = true;
                                    }
                                    if (se.Best == result)
                                    {
                                        res.IsBest = true;
                                    }
                                    athEntry.Attempts.Add(res);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Entries without a heat group are marked NotAdmitted, overriding the
                        // state mapped earlier. They still keep the ranks and attempts that
                        // FromSingleEntry gave them.
                        athEntry.State = SyvotoEntryState.NotAdmitted;
                    }

                    // Relay legs are rebuilt for every relay entry with members, whether or not it
                    // has a heat group. This replaces any list FromSingleEntry set, and in this
                    // pass it does not depend on the event being a run.
                    if (se.Round.Event.IsRelayEvent && se.RelayMembers != null && se.RelayMembers.Any())
                    {
                        athEntry.SubPerformances = new List<SyvotoSubPerformance>();
                        var relayMembers = from r in se.RelayMembers
                                           where r.Competitor != null
                                           orderby r.Order
                                           select r;
                        foreach (var relay in relayMembers)
                        {
                            athEntry.SubPerformances.Add(new SyvotoSubPerformance
                            {
                                Order = relay.Order,
                                ChildCompetitorId = relay.Competitor.Id.ToString(),
                                IsParticipating = !relay.IsSubstitute
                            });
                        }
                    }
                }

                // Multi entries are mapped inline and never go through FromSingleEntry.
                foreach (var se in ev.MultiEntries)
                {
                    var athEntry = new SyvotoEntry();
                    athEvent.Entries.Add(athEntry);
                    athEntry.Id = se.Id.ToString();
                    athEntry.State = SyvotoEntryStateHelper.FromEntryState(se.State);
                    // A multi entry whose state translates to NotAdmitted is exported as
                    // WasRunning, so no multi entry ever leaves this method marked NotAdmitted.
                    if(athEntry.State == SyvotoEntryState.NotAdmitted)
                    {
                        athEntry.State = SyvotoEntryState.WasRunning;
                    }
                    athEntry.CompetitorId = se.Competitor.Id.ToString();
                    athEntry.AgegroupId = se.EventClass.Id.ToString();

                    // Multi entries carry a round rank and an age-group rank, but never a heat
                    // rank.
                    if (se.Roundrank != null)
                    {
                        athEntry.RoundRank = se.Roundrank;
                    }
                    else
                    {
                        athEntry.RoundRank = 0;
                    }
                    
                    if (se.Classrank != null)
                    {
                        athEntry.AgegroupRank = se.Classrank;
                    }
                    else
                    {
                        athEntry.AgegroupRank = 0;
                    }

                    // The same round-type mapping again, using the multi entry's round.
                    switch (se.Round.Type)
                    {
                        case RoundType.Run_PreliminaryHeats:
                            athEntry.RoundType = SyvotoRoundType.Run_PreliminaryHeats;
                            break;
                        case RoundType.Run_IntermediateHeats:
                            athEntry.RoundType = SyvotoRoundType.Run_IntermediateHeats;
                            break;
                        case RoundType.Run_ABFinal:
                            athEntry.RoundType = SyvotoRoundType.Run_ABFinal;
                            break;
                        case RoundType.Final:
                            athEntry.RoundType = EventTypeHelper.isRun(se.Round.Event.Type) ? SyvotoRoundType.Run_Final : SyvotoRoundType.Tech_Final;
                            break;
                        case RoundType.Tech_PreEndRound:
                            athEntry.RoundType = SyvotoRoundType.Tech_PreEndRound;
                            break;
                        case RoundType.Tech_Qualification:
                            athEntry.RoundType = SyvotoRoundType.Tech_Qualification;
                            break;
                        case RoundType.Run_TimedHeats:
                            if (EventTypeHelper.isRun(se.Round.Event.Type))
                            {
                                athEntry.RoundType = SyvotoRoundType.Run_TimedHeats;
                            }
                            else
                            {
                                athEntry.RoundType = SyvotoRoundType.Tech_Final;
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    
                    // A multi entry always has exactly one attempt, holding its total BestValue as
                    // points and marked as best.
                    athEntry.Attempts = new List<SyvotoPerformance>();
                    athEntry.Attempts.Add(new SyvotoPerformance
                                          {
                                              PointsPerformance = (decimal)se.BestValue,
                                              IsBest = true
                                          });
                    
                    // Sub-performances are built only when the entry has children. For team
                    // events, getMultiPoints fills contribEntries, which is then used as the
                    // counting set, and GetOrderedTeamEntries supplies all members. For Multi
                    // events, every child entry both participates and counts. For any other event
                    // type both lists stay empty, and an empty SubPerformances list is exported.
                    if (se.Children != null && se.Children.Any())
                    {
                        var participationEntries = new List<Entry>();
                        athEntry.SubPerformances = new List<SyvotoSubPerformance>();
                        var contribEntries = new List<Entry>();
                        if (EventTypeHelper.isTeamEvent(se.Round.Event.Type))
                        {
                            var notContributingEntries = new List<Entry>();
                            se.getMultiPoints(ref contribEntries, ref notContributingEntries, 100);
                            participationEntries = se.GetOrderedTeamEntries(100).ToList();
                        }
                        else if (se.Round.Event.Type == EventType.Multi)
                        {
                            participationEntries = se.Children.Select(m => m.ChildEntry ).ToList();
                            contribEntries = participationEntries;
                        }

                        // Null members are skipped, so a missing child entry produces no
                        // sub-performance instead of throwing.
                        foreach (var item in participationEntries
                            .Where(s => s != null))
                        {
                            var subPerformance = new SyvotoSubPerformance();
                            // ChildEntryId comes from whichever of MultiEntry or SingleEntry the
                            // item is. An item of neither type gets no ChildEntryId.
                            if (item is MultiEntry) { subPerformance.ChildEntryId = ((MultiEntry)item).Id.ToString(); }
                            if (item is SingleEntry) { subPerformance.ChildEntryId = ((SingleEntry)item).Id.ToString(); }

                            // Each child's points are computed relative to this parent entry, so
                            // the same child can show different points under different parents.
                            subPerformance.PointsPerformance = (decimal?)item.getMultiPoints(se, 100);
                            // The format "#,0.#" groups thousands and keeps at most one decimal.
                            // Under an English culture, 6543.25 prints as 6,543.3 and 0 prints as
                            // 0. A null value gives an empty string.
                            subPerformance.FormattedPerformance = $"{subPerformance.PointsPerformance:#,0.#}";
                            // IsParticipating tests membership with Contains. For Multi events
                            // both lists are the same list, so every exported child is
                            // participating.
                            subPerformance.IsParticipating = contribEntries.Contains(item);

                            athEntry.SubPerformances.Add(subPerformance);
                        }
                    }

                }
            }
            
            // Combined-event rankings come from alternative evaluations of type
            // Multi_Event_Competition whose Key equals 0.
            var mehrkampfe = comp.AlternativeEvaluations.Where(ae => ae.Type==EvaluationType.Multi_Event_Competition && ae.Key==0).ToList();
            if (mehrkampfe.Any())
            {
                foreach (var mehrkampf in mehrkampfe)
                {
                    // An evaluation becomes an event only when GenerateAeTeams() returns at least
                    // one team. The teams are generated again below, with a null argument, before
                    // points and ranks are calculated.
                    if (mehrkampf.GenerateAeTeams().Count > 0)
                    {
                        var athEvent = new SyvotoEvent();
                        athComp.Events.Add(athEvent);

                        // The synthetic event id is the evaluation id negated, so evaluation 12
                        // becomes "-12". This keeps it apart from regular event ids as long as
                        // those are positive.
                        athEvent.Id = (mehrkampf.Id * -1).ToString();
                        athEvent.Official = true;
                        athEvent.Shortcode = "MULT";
                        athEvent.Longname = mehrkampf.Name;
                        // Ranking events are always official and take the meeting's environment,
                        // since no single event supplies one.
                        athEvent.Environment = SyvotoEnvironmentHelper.FromCompetitionEnvironment(comp.Environment);


                        // EventClasses
                        athEvent.Agegroups = new List<SyvotoAgegroup>();
                        // Age groups come straight from the evaluation's classes and carry no
                        // height or weight.
                        foreach (var eventClass in mehrkampf.Classes)
                        {
                            var athAgeGroup = new SyvotoAgegroup();
                            athEvent.Agegroups.Add(athAgeGroup);

                            athAgeGroup.Id = eventClass.Id.ToString();
                            athAgeGroup.Gender = SyvotoGenderHelper.FromGender(eventClass.Gender);
                            athAgeGroup.Shortcode = eventClass.Short;
                            athAgeGroup.Longname = eventClass.Name;
                            athAgeGroup.FromAge = eventClass.Start;
                            athAgeGroup.ToAge = eventClass.End;
                        }

                        var entries = mehrkampf.GenerateAeTeams(null);
                        // The list returned by CalcAePointsAndRanks replaces the generated one,
                        // and its Points and Rank values are what gets exported.
                        entries = mehrkampf.CalcAePointsAndRanks(entries);

                        athEvent.Entries = new List<SyvotoEntry>();

                        foreach (var entry in entries)
                        {
                            var athEntry = new SyvotoEntry();
                            athEvent.Entries.Add(athEntry);
                            // The club is matched by id string against the clubs exported above.
                            // If none matches, ClubId stays unset but ClubOrder is still written.
                            var ath_club = athComp.Clubs.FirstOrDefault(c => c.Id == entry.Club.Id.ToString());
                            if (ath_club != null)
                            {
                                athEntry.ClubId = ath_club.Id;
                            } 
                            athEntry.ClubOrder = entry.ClubOrder;
                            // Every ranking entry is exported as WasRunning, whatever the states
                            // of its members.
                            athEntry.State = SyvotoEntryState.WasRunning;


                            // Mehrkampf Rank  Team event Rank
                            athEntry.RoundRank = entry.Rank;

                            athEntry.Attempts = new List<SyvotoPerformance>();
                            var ath_Performance = new SyvotoPerformance();
                            ath_Performance.IsBest = true;
                            // "#.##" shows up to two decimals with no thousands separator, and 0
                            // prints as an empty string. For example, 1234.5 becomes "1234.5".
                            ath_Performance.FormattedPerformance = $"{entry.Points:#.##}";
                            ath_Performance.PointsPerformance = (decimal?)entry.Points;
                            athEntry.Attempts.Add(ath_Performance);
                            
                            // The ranking is dated to the end day of the evaluation's competition,
                            // at midnight, with no time of day.
                            athEntry.RoundDateTime =new DateTime( entry.AlternativeEvaluation.Competition.End.Year, entry.AlternativeEvaluation.Competition.End.Month, entry.AlternativeEvaluation.Competition.End.Day);

                            athEntry.SubPerformances = new List<SyvotoSubPerformance>();
                            // MoreLinq's Index() pairs each item with its zero-based position, so
                            // Order runs 1, 2, 3 in the order of entry.Entries. Each member entry
                            // is listed as participating, with its BestValue as points.
                            foreach (var multiEntry in entry.Entries.Index())
                            {
                                var athSubPerform = new SyvotoSubPerformance();
                                athSubPerform.Order = multiEntry.Key + 1;
                                athSubPerform.ChildEntryId = multiEntry.Value.Id.ToString();

                                athSubPerform.IsParticipating = true;
                                athSubPerform.PointsPerformance = (decimal?)multiEntry.Value.BestValue;
                                athSubPerform.FormattedPerformance = $"{multiEntry.Value.BestValue:#.##}";
                                athEntry.SubPerformances.Add(athSubPerform);
                            }
                        }
                    }
                }
            }

            // Endurance rankings are evaluations of type Endurance_Event_Competition keyed by
            // Team, sorted by the Order of their first event. Evaluations without events have a
            // null key and sort first.
            var enduranceEvents = comp.AlternativeEvaluations
                .Where(ae => ae.Type == EvaluationType.Endurance_Event_Competition &&
                             ae.Key == EvaluationKeyType.Team)
                .OrderBy(ae => ae.Events.FirstOrDefault()?.Order).ToList();

            if (enduranceEvents.Any())
            {
                foreach (var eeEvent in enduranceEvents)
                {
                    // As with combined events, an evaluation without at least one team produces no
                    // event.
                    if (eeEvent.GenerateAeTeams().Count > 0)
                    {
                        var athEvent = new SyvotoEvent();
                        athComp.Events.Add(athEvent);
                        athEvent.Official = true;
                        athEvent.Id = (eeEvent.Id * -1).ToString();
                        // Endurance rankings get the fixed short code "ERUNT" and, like the
                        // combined ones, a negated evaluation id.
                        athEvent.Shortcode = "ERUNT";
                        athEvent.Longname = eeEvent.Name;
                        athEvent.Environment = SyvotoEnvironmentHelper.FromCompetitionEnvironment(comp.Environment);


                        // EventClasses
                        athEvent.Agegroups = new List<SyvotoAgegroup>();
                        foreach (var eventClass in eeEvent.Classes)
                        {
                            var athAgeGroup = new SyvotoAgegroup();
                            athEvent.Agegroups.Add(athAgeGroup);

                            athAgeGroup.Id = eventClass.Id.ToString();
                            athAgeGroup.Gender = SyvotoGenderHelper.FromGender(eventClass.Gender);
                            athAgeGroup.Shortcode = eventClass.Short;
                            athAgeGroup.Longname = eventClass.Name;
                            athAgeGroup.FromAge = eventClass.Start;
                            athAgeGroup.ToAge = eventClass.End;
                        }


                        // Teams are generated from the first round of the evaluation's first
                        // event, or from null when it has no events.
                        var entries = eeEvent.GenerateAeTeams(eeEvent.Events.FirstOrDefault()?.FirstRound);
                        entries = eeEvent.CalcAePointsAndRanks(entries);
                        athEvent.Entries = new List<SyvotoEntry>();

                        foreach (var entry in entries)
                        {
                            var athEntry = new SyvotoEntry();
                            athEvent.Entries.Add(athEntry);
                            var ath_club= athComp.Clubs.FirstOrDefault(c=>c.Id==entry.Club.Id.ToString());
                            if(ath_club!=null)
                            {
                                athEntry.ClubId = ath_club.Id;
                            } 
                            athEntry.ClubOrder = entry.ClubOrder;
                            athEntry.State = SyvotoEntryState.WasRunning;
                            athEntry.RoundRank = entry.Rank;


                            athEntry.Attempts = new List<SyvotoPerformance>();
                            var ath_Performance = new SyvotoPerformance();
                            ath_Performance.IsBest = true;
                            // With Rank calculation, Points is exported as points in "#,0.##"
                            // format. Otherwise Points is read as a time in milliseconds: for
                            // example, 3723000 becomes a TimeSpan of 1:02:03 and is formatted by
                            // TextHelper.GetTimeHoursString.
                            if (eeEvent.Calculation == EvaluationCalculation.Rank)
                            {
                                ath_Performance.FormattedPerformance = $"{entry.Points:#,0.##}";
                                ath_Performance.PointsPerformance = (decimal?)entry.Points;
                            }
                            else
                            {
                                ath_Performance.FormattedPerformance = TextHelper.GetTimeHoursString(entry.Points);
                                ath_Performance.TimePerformance =
                                    TimeSpan.FromMilliseconds(entry.Points);
                            }
                            
                            athEntry.Attempts.Add(ath_Performance);
                            athEntry.RoundDateTime =  new DateTime( entry.AlternativeEvaluation.Competition.End.Year, entry.AlternativeEvaluation.Competition.End.Month, entry.AlternativeEvaluation.Competition.End.Day);
                            athEntry.SubPerformances = new List<SyvotoSubPerformance>();
                            // Counted and uncounted single entries are each numbered from 1 by
                            // Index(), so orders repeat across the two groups. Three counted and
                            // two uncounted members give 1, 2, 3 followed by 1, 2. Counted members
                            // are participating.
                            foreach (var countedSingleEntry in entry.CountedSingleEntries.Index())
                            {
                                var athSubPerform = new SyvotoSubPerformance();
                                athSubPerform.Order = countedSingleEntry.Key + 1;
                                athSubPerform.ChildEntryId =
                                    countedSingleEntry.Value.Id.ToString();
                                athSubPerform.IsParticipating = true;
                                // Each leg time is BestValue read directly as milliseconds,
                                // without the 10 ms round-up used for single entries. The
                                // formatted text comes from Best.PrintString.
                                athSubPerform.TimePerformance = TimeSpan.FromMilliseconds(countedSingleEntry.Value
                                    .BestValue);

                                athSubPerform.FormattedPerformance = countedSingleEntry.Value.Best.PrintString();
                                athEntry.SubPerformances.Add(athSubPerform);
                            }

                            // Uncounted members are still listed so the team's full line-up is
                            // visible, but with IsParticipating false.
                            foreach (var countedSingleEntry in entry.UncountedSingleEntries.Index())
                            {
                                var athSubPerform = new SyvotoSubPerformance();
                                athSubPerform.Order = countedSingleEntry.Key + 1;
                                athSubPerform.ChildEntryId =
                                    countedSingleEntry.Value.Id.ToString();
                                athSubPerform.IsParticipating = false;
                                athSubPerform.TimePerformance = TimeSpan.FromMilliseconds(countedSingleEntry.Value
                                    .BestValue);

                                athSubPerform.FormattedPerformance = countedSingleEntry.Value.Best.PrintString();
                                athEntry.SubPerformances.Add(athSubPerform);
                            }
                        }
                    }
                }
            }

            // Ranking events sit after all regular events in the list, combined-event rankings
            // before endurance rankings.
            return athComp;
        }
    }
}

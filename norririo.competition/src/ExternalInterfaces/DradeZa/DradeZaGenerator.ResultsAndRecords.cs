/*
 * Builds result and record documents for the DradeZa interface from competition data.
 * GeneratePhaseResult and GenerateUnitResult choose a race, throw/long or height document shape
 * from the event type and fill it through the GenerateXxxInformation/GenerateXxxResults overloads.
 * GenerateNewRecords exports records that are bound to an entry. GenerateRecords exports
 * entry-less records of one record type, together with historical athletes built from them. Both
 * record exports convert each record with GetSTRecordFromNorririoRecord, which returns null for
 * records it cannot map, and those records are then left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using norririo.competition.ExternalInterfaces.DradeZa.Model;
using norririo.competition.ExternalInterfaces.ODF;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using MoreLinq;

namespace norririo.competition.ExternalInterfaces.DradeZa
{
    public partial class DradeZaGenerator
    {
        /// <summary>
        /// Builds the phase-level document for a round. The document key comes from the round's ODF
        /// code, and the status comes from the round state. Event types not listed in the switch
        /// throw NotImplementedException.
        /// </summary>
        public ResultRoot GeneratePhaseResult(Round rd)
        {
            var st = new ResultRoot();

            st.DocumentKey = _odfMapper.GetCodeForRound(rd);
            st.DocumentKeyType = DocumentKeyType.Phase;
            st.ResultStatus = GetResultStatusFromRound(rd);

            // Holds one heat group code per heat group, in the order of rd.HeatGroups.
            st.RelatedUnits = new List<string>();

            foreach (HeatGroup hg in rd.HeatGroups)
            {
                st.RelatedUnits.Add(_odfMapper.GetCodeForHeatgroup(hg));
            }

            // Both run case groups set the same fields. The relay flag only decides between Relay
            // and Race, and the race generators receive the whole round.
            switch (rd.Event.Type)
            {
                case EventType.GenericRun:
                case EventType.SprintRun:
                case EventType.RoundRun:
                case EventType.HurdleRun:
                    if (rd.Event.IsRelayEvent)
                    {
                        st.EventType = AthEventType.Relay;
                    }
                    else
                    {
                        st.EventType = AthEventType.Race;
                    }

                    st.RaceInformation = GenerateRaceInformation(rd);
                    st.RaceResults = GenerateRaceResults(rd);
                    break;
                case EventType.HorizontalJump:
                case EventType.Throw:
                    st.EventType = AthEventType.ThrowLong;

                    // A round with exactly one heat group is filled through the heat group
                    // overloads. Any other count, including zero, goes to the round overloads.
                    if (rd.HeatGroups.Count == 1)
                    {
                        st.ThrowLongInformation = GenerateThrowLongInformation(rd.HeatGroups.FirstOrDefault());
                        st.ThrowLongResults = GenerateThrowLongResults(rd.HeatGroups.FirstOrDefault());
                    }
                    else
                    {
                        st.ThrowLongInformation = GenerateThrowLongInformation(rd);
                        st.ThrowLongResults = GenerateThrowLongResults(rd);
                    }
                    break;
                case EventType.VerticalJump:
                    st.EventType = AthEventType.Height;
                    // Uses the same single-heat-group split as the throw/long case above.
                    if (rd.HeatGroups.Count == 1)
                    {
                        st.HeightInformation = GenerateHeightInformation(rd.HeatGroups.FirstOrDefault());
                        st.HeightResults = GenerateHeightResults(rd.HeatGroups.FirstOrDefault());
                    }
                    else
                    {
                        st.HeightInformation = GenerateHeightInformation(rd);
                        st.HeightResults = GenerateHeightResults(rd);
                    }
                    break;
                case EventType.Endurance:
                case EventType.PursuitRun:
                case EventType.TechnicalRun:
                    if (rd.Event.IsRelayEvent)
                    {
                        st.EventType = AthEventType.Relay;
                    }
                    else
                    {
                        st.EventType = AthEventType.Race;
                    }

                    st.RaceInformation = GenerateRaceInformation(rd);
                    st.RaceResults = GenerateRaceResults(rd);
                    break;
                default:
                    throw new NotImplementedException();
            }

            return st;
        }

        /// <summary>
        /// Builds the unit-level document for one heat group. It uses the same event type dispatch
        /// as GeneratePhaseResult but always calls the heat group overloads. Event types not listed
        /// in the switch throw NotImplementedException.
        /// </summary>
        public ResultRoot GenerateUnitResult(HeatGroup hg)
        {
            var st = new ResultRoot();

            st.DocumentKey = _odfMapper.GetCodeForHeatgroup(hg);
            st.DocumentKeyType = DocumentKeyType.Unit;

            switch (hg.Round.Event.Type)
            {
                case EventType.GenericRun:
                case EventType.SprintRun:
                case EventType.RoundRun:
                case EventType.HurdleRun:
                    if (hg.Round.Event.IsRelayEvent)
                    {
                        st.EventType = AthEventType.Relay;
                    }
                    else
                    {
                        st.EventType = AthEventType.Race;
                    }

                    st.RaceInformation = GenerateRaceInformation(hg);
                    st.RaceResults = GenerateRaceResults(hg);
                    break;
                case EventType.HorizontalJump:
                case EventType.Throw:
                    st.EventType = AthEventType.ThrowLong;
                    st.ThrowLongInformation = GenerateThrowLongInformation(hg);
                    st.ThrowLongResults = GenerateThrowLongResults(hg);
                    break;
                case EventType.VerticalJump:
                    st.EventType = AthEventType.Height;
                    st.HeightInformation = GenerateHeightInformation(hg);
                    st.HeightResults = GenerateHeightResults(hg);
                    break;
                case EventType.Endurance:
                case EventType.PursuitRun:
                case EventType.TechnicalRun:
                    if (hg.Round.Event.IsRelayEvent)
                    {
                        st.EventType = AthEventType.Relay;
                    }
                    else
                    {
                        st.EventType = AthEventType.Race;
                    }

                    st.RaceInformation = GenerateRaceInformation(hg);
                    st.RaceResults = GenerateRaceResults(hg);
                    break;
                default:
                    throw new NotImplementedException();
            }

            // Unlike the phase document, the status here can also be Protested, and it depends on
            // the round as well as the heat group's own state.
            st.ResultStatus = GetResultStatusFromHeatgroup(hg);

            return st;
        }

        /// <summary>
        /// Exports only records that have an Entry, under a fixed competition document key. Records
        /// that the converter rejects are skipped, so the list may be empty.
        /// </summary>
        public RecordsRoot GenerateNewRecords(Competition comp)
        {
            var st = new RecordsRoot();

            st.DocumentKey = "ATH-------------------------------";
            st.DocumentKeyType = DocumentKeyType.Competition;
            st.Records = new List<Model.Record>();

            // The Entry filter is the opposite of the one in GenerateRecords, so a record appears
            // in only one of the two exports.
            foreach (Record rec in comp.Records.Where(r => r.Entry != null))

            {
                var srec = GetSTRecordFromNorririoRecord(rec);
                if (srec != null) st.Records.Add(srec);
            }

            return st;
        }

        /// <summary>
        /// Returns null for record types other than WR, AR, NR and MR. It also returns null when no
        /// record of the requested type survives conversion, so callers must handle a missing
        /// document.
        /// </summary>
        [norririo.resources.Annotations.CanBeNull]
        public RecordsRoot GenerateRecords(Competition comp, RecordType type)
        {
            var st = new RecordsRoot();

            switch (type)
            {
                case RecordType.WR:
                    st.DocumentKey = "WORLD";
                    break;
                case RecordType.AR:
                    st.DocumentKey = "EUROPE";
                    break;
                case RecordType.NR:
                    st.DocumentKey = "NATIONAL";
                    break;
                case RecordType.MR:
                    st.DocumentKey = "MEETING";
                    break;
                default:
                    return null;
            }

            st.DocumentKeyType = DocumentKeyType.RecordRegionType;
            st.Records = new List<Model.Record>();
            st.HistoricalAthletes = new List<AthleteParticipant>();

            // Groups are numbered by Index from zero, and that position becomes the historical
            // athlete id. Example: records Id 5 "A", Id 2 "B", Id 7 "A" sort to 2,5,7, which gives
            // groups B{2} and A{5,7}. The groups are ordered by first Id, so B gets index 0 ("H0")
            // and A gets index 1 ("H1").
            foreach (var cl in comp.Records.Where(r => r.Entry == null) // new records are not exported here
                                           .OrderBy(r => r.Id)
                                           .GroupBy(r => r.CompetitorFullname) // group by competitor name
                                           .OrderBy(c => c.FirstOrDefault()?.Id)
                                           .Index()) // iterate and index all athletes
            {
                if (!cl.Value.Any()) continue;
                // The athlete's data is taken from the group's lowest-Id record. An athlete is
                // added for every group, even if none of its records has the requested type.
                var athlete = GetHistoricalAthleteFromRecord(cl.Value.FirstOrDefault(), cl.Key.ToString());
                st.HistoricalAthletes.Add(athlete);

                foreach (var rec in cl.Value)
                {
                    // Records without a ResolverTracker would be rejected by the converter anyway.
                    // This check also drops records of other types.
                    if (rec.ResolverTracker != null && rec.ResolverTracker.RecordType == type) // filter by records with the desired type
                    {
                        var srec = GetSTRecordFromNorririoRecord(rec);
                        if (srec != null)
                        {
                            // For entry-less records the converter leaves ParticipantId unset.
                            // Here it is pointed at the historical athlete of the group.
                            srec.ParticipantId = athlete.Id;
                            st.Records.Add(srec);
                        }
                    }
                }
            }

            if (!st.Records.Any())
            {
                return null;
            }

            return st;
        }

        /// <summary>
        /// Builds a historical athlete. The BirthDate is the year alone, or year-MM-DD when both
        /// month and day are positive; for example, Yob 1990, Mob 3, Dob 7 gives "1990-03-07". The
        /// year is not zero-padded. The Id is "H" plus the given index. Genders other than Male,
        /// Female and Mixed leave GenderId unset.
        /// </summary>
        private AthleteParticipant GetHistoricalAthleteFromRecord(Record rec, string athleteId)
        {
            var athlete = new AthleteParticipant();

            athlete.BirthDate = rec.CompetitorYob.ToString();

            if (rec.CompetitorMob > 0 && rec.CompetitorDob > 0)
            {
                athlete.BirthDate += "-" + (rec.CompetitorMob).ToString("D2") + "-" + (rec.CompetitorDob).ToString("D2");
            }

            athlete.FirstName = rec.CompetitorFirstName;
            athlete.LastName = rec.CompetitorLastName;
            athlete.Id = "H" + athleteId;

            switch (rec.Gender)
            {
                case Gender.Male:
                    athlete.GenderId = "M";
                    break;
                case Gender.Female:
                    athlete.GenderId = "F";
                    break;
                case Gender.Mixed:
                    athlete.GenderId = "X";
                    break;
                default:
                    break;
            }

            athlete.OrganizationId = rec.CompetitorNation;
            athlete.FederationId = rec.CompetitorWorldAthleticsId;
            athlete.Names = new AthleteParticipantNames();
            athlete.Names.TVG = rec.ExtraNames?.DradeZa_TVGfx?.ToDradeZa();
            athlete.Names.SCB = rec.ExtraNames?.DisplayBoard?.ToDradeZa();
            return athlete;
        }

        /// <summary>
        /// Returns null when the record has no ResolverTracker. It also returns null for an
        /// entry-less record whose event is found in the JSON store but matches no competition
        /// event. If no store event matches at all, the record is still returned, with Result and
        /// EventId left unset.
        /// </summary>
        [norririo.resources.Annotations.CanBeNull]
        private Model.Record GetSTRecordFromNorririoRecord(Record rec)
        {
            var strec = new Model.Record();

            // This is set before the ResolverTracker check, but it is lost when that check returns
            // null.
            if (rec.SingleEntry?.HeatGroup != null)
            {
                strec.CurrentCompetitionUnitId = _odfMapper.GetCodeForHeatgroup(rec.SingleEntry?.HeatGroup);
            }

            if (rec.ResolverTracker == null) return null;

            // The invariant culture keeps the date in a fixed year-month-day form whatever the
            // current culture is.
            strec.Date = rec.Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            strec.Equalled = null;
            strec.IsShared = null;


            if (rec.Entry != null)
            {
                strec.IsFromCurrentCompetition = true;
                strec.IsPending = true;
                strec.ParticipantId = rec.Entry.Competitor.ObjId.ToString();
                // Comma decimal separators become periods; for example, "10,52" becomes "10.52".
                // The format comes from the entry's event.
                strec.Result = rec.OutputValue(rec.Entry.Round.Event.ValueFormat).Replace(",", ".");
                strec.EventId = _odfMapper.GetCodeForEvent(rec.Entry.Round.Event);
            }
            else
            {
                // Takes the first store event whose short name or international short name equals
                // the record's, ignoring case. Its measure type then formats the result.
                var jev = StaticJsonStore.JEvents.Values.FirstOrDefault(je => je.Shortname.ToLower() == rec.EventShort.ToLower() || je.ShortnameInternational.ToLower() == rec.EventShortInternational.ToLower());

                if (jev != null)
                {
                    strec.Result = rec.OutputValue(jev.strTypeMeasure).Replace(",", ".");
                    // A competition event matches only if its international short name equals the
                    // record's, ignoring case, its gender is equal, and it has a class whose short
                    // name equals the record's class. The first match in event order wins.
                    var compev = rec.Competition?.Events.Where(ev => string.Equals(ev.InternationalShort, rec.EventShortInternational, StringComparison.InvariantCultureIgnoreCase) && ev.Gender == rec.Gender && ev.Classes.Any(c => string.Equals(c.Short, rec.ClassShort, StringComparison.InvariantCultureIgnoreCase))).FirstOrDefault();
                    if (compev != null)
                    {
                        strec.EventId = _odfMapper.GetCodeForEvent(compev);
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            strec.Location = rec.Location_Town;
            strec.LocationCountry = rec.Location_Nation;

            strec.Names = new RecordNames();
            strec.Names.TVG = rec.ExtraNames?.DradeZa_TVGfx?.ToDradeZa();
            strec.Names.SCB = rec.ExtraNames?.DisplayBoard?.ToDradeZa();

            // Order is always 1 here. Equalled and IsShared are always left null above.
            strec.Order = 1;
            strec.OrganizationId = rec.CompetitorNation;
            strec.SubTypeId = rec.TypeValue;
            // TypeId comes from the tracker's print code, while SubTypeId comes from the record's
            // own TypeValue.
            strec.TypeId = rec.ResolverTracker.PrintCode;

            strec.FederationId = rec.CompetitorWorldAthleticsId;

            return strec;
        }

        /// <summary>
        /// Maps round states to document statuses. All states before the official start list, and
        /// any state not listed, give Initial. Both ResultsOfficial and CertificatePrinted give
        /// Official.
        /// </summary>
        private ResultStatus GetResultStatusFromRound(Round rd)
        {
            switch (rd.State)
            {
                case RoundState.None:
                case RoundState.RoundSet:
                case RoundState.StartlistSetting:
                case RoundState.StartlistSet:
                    return ResultStatus.Initial;

                case RoundState.StartlistOfficial:
                    return ResultStatus.StartList;

                case RoundState.InProgress:
                    return ResultStatus.Live;

                case RoundState.Finished:
                    return ResultStatus.Unofficial;

                case RoundState.ResultsOfficial:
                case RoundState.CertificatePrinted:
                    return ResultStatus.Official;

                default:
                    return ResultStatus.Initial;
            }
        }

        /// <summary>
        /// The checks are ordered by priority. A protest on the round overrides everything, then an
        /// official round state, and only then the heat group's own state.
        /// </summary>
        private ResultStatus GetResultStatusFromHeatgroup(HeatGroup hg)
        {
            if (hg.Round.Protest)
            {
                return ResultStatus.Protested;
            }

            // Relies on RoundState ordering: any round state at or after ResultsOfficial marks every heat
            // group official regardless of its own state.
            if (hg.Round.State >= RoundState.ResultsOfficial)
            {
                return ResultStatus.Official;
            }

            // States not listed here, for example any state before HeatSet, fall back to Initial.
            switch (hg.State)
            {
                case HeatgroupState.HeatSet:
                    return ResultStatus.Initial;
                case HeatgroupState.StartlistOfficial:
                    return ResultStatus.StartList;
                case HeatgroupState.InProgress:
                    return ResultStatus.Live;
                case HeatgroupState.Finished:
                    return ResultStatus.Unofficial;
                default:
                    return ResultStatus.Initial;
            }
        }
    }
}

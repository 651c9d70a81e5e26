/*
 * Writes two comma-separated files of para-athletics results, one for individual events and one
 * for relays, to targetPath. Events are walked by Order, rounds in GetRoundsOrdered order, heat
 * groups by HeatNr, and entries in GetRanking order. Each entry whose competitor carries a para
 * classification becomes one row. For relays it is enough that any one member carries one. Rows go
 * to one of two StringBuilders chosen by IsRelayEvent, and every field is wrapped in double
 * quotes. Both files are written only after the whole walk, even if they hold just the header
 * line.
 */
using MoreLinq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using norririo.competition.Helper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.ImportExport
{
    public class IpcExport
    {
        public void ExportToIPCFormat(Competition competition, string targetPath)
        {
            string sep = ",";
            string mark = "\"";

            // The individual header has 17 columns. Row fields below are appended in exactly this
            // order, so any added or moved column must change both places.
            StringBuilder resultsIndivid = new StringBuilder();
            resultsIndivid.Append($"{mark}Discipline{mark}");
            resultsIndivid.Append($"{sep}{mark}Gender{mark}");
            resultsIndivid.Append($"{sep}{mark}Event Type{mark}");
            resultsIndivid.Append($"{sep}{mark}Phase/Unit{mark}");
            resultsIndivid.Append($"{sep}{mark}Eligible Classes{mark}");
            resultsIndivid.Append($"{sep}{mark}SDMS ID{mark}");
            resultsIndivid.Append($"{sep}{mark}Family Name{mark}");
            resultsIndivid.Append($"{sep}{mark}Given Name{mark}");
            resultsIndivid.Append($"{sep}{mark}NPC{mark}");
            resultsIndivid.Append($"{sep}{mark}Class{mark}");
            resultsIndivid.Append($"{sep}{mark}Date{mark}");
            resultsIndivid.Append($"{sep}{mark}Rank{mark}");
            resultsIndivid.Append($"{sep}{mark}IRM{mark}");
            resultsIndivid.Append($"{sep}{mark}Time{mark}");
            resultsIndivid.Append($"{sep}{mark}Width{mark}");
            resultsIndivid.Append($"{sep}{mark}Points{mark}");
            resultsIndivid.Append($"{sep}{mark}Wind{mark}");
            resultsIndivid.Append(Environment.NewLine);

            // The relay header has 26 columns: five shared columns, NPC, four blocks of four
            // member columns, then Date, Rank, IRM and Time.
            StringBuilder resultsRelay = new StringBuilder();
            resultsRelay.Append($"{mark}Discipline{mark}");
            resultsRelay.Append($"{sep}{mark}Gender{mark}");
            resultsRelay.Append($"{sep}{mark}Event Type{mark}");
            resultsRelay.Append($"{sep}{mark}Phase/Unit{mark}");
            resultsRelay.Append($"{sep}{mark}Eligible Classes{mark}");
            resultsRelay.Append($"{sep}{mark}NPC{mark}");
            resultsRelay.Append($"{sep}{mark}SDMS ID 1{mark}");
            resultsRelay.Append($"{sep}{mark}Family Name 1{mark}");
            resultsRelay.Append($"{sep}{mark}Given Name 1{mark}");
            resultsRelay.Append($"{sep}{mark}Class 1{mark}");
            resultsRelay.Append($"{sep}{mark}SDMS ID 2{mark}");
            resultsRelay.Append($"{sep}{mark}Family Name 2{mark}");
            resultsRelay.Append($"{sep}{mark}Given Name 2{mark}");
            resultsRelay.Append($"{sep}{mark}Class 2{mark}");
            resultsRelay.Append($"{sep}{mark}SDMS ID 3{mark}");
            resultsRelay.Append($"{sep}{mark}Family Name 3{mark}");
            resultsRelay.Append($"{sep}{mark}Given Name 3{mark}");
            resultsRelay.Append($"{sep}{mark}Class 3{mark}");
            resultsRelay.Append($"{sep}{mark}SDMS ID 4{mark}");
            resultsRelay.Append($"{sep}{mark}Family Name 4{mark}");
            resultsRelay.Append($"{sep}{mark}Given Name 4{mark}");
            resultsRelay.Append($"{sep}{mark}Class 4{mark}");
            resultsRelay.Append($"{sep}{mark}Date{mark}");
            resultsRelay.Append($"{sep}{mark}Rank{mark}");
            resultsRelay.Append($"{sep}{mark}IRM{mark}");
            resultsRelay.Append($"{sep}{mark}Time{mark}");
            resultsRelay.Append(Environment.NewLine);

            foreach (Event ev in competition.Events.OrderBy(ev => ev.Order))
            {
                foreach (Round ro in ev.GetRoundsOrdered())
                {
                    foreach (HeatGroup hg in ro.HeatGroups.OrderBy(hg => hg.HeatNr))
                    {
                        List<SingleEntry> ss = hg.GetRanking(true).ToList();

                        foreach (SingleEntry sen in ss)
                        {
                            // The target builder is chosen once per entry, and all later appends
                            // for this row go to it.
                            StringBuilder current = resultsIndivid;

                            if (ev.IsRelayEvent)
                            {
                                current = resultsRelay;
                            }

                            // Entries without any para classification produce no row at all. A
                            // relay with no members is also skipped, because All returns true on
                            // an empty sequence.
                            if (ev.IsRelayEvent)
                            {
                                if (sen.RelayMembers.All(rms => string.IsNullOrWhiteSpace(rms.Competitor.ParaClassification)))
                                {
                                    continue;
                                }
                            }
                            else if (string.IsNullOrWhiteSpace(sen.Competitor.ParaClassification))
                            {
                                continue;
                            }

                            // Discipline column: "Track" for run event types and "Field" for
                            // everything else, based on the heat group's event.
                            current.Append(mark);

                            current.Append(EventTypeHelper.isRun(hg.Round.Event.Type) ? "Track" : "Field");

                            current.Append(mark);
                            current.Append(sep);
                            current.Append(mark);

                            // Uses the entry's own Competitor, which for relays is the team entry.
                            // A gender outside the three cases appends nothing and leaves an empty
                            // quoted field.
                            switch (sen.Competitor.Gender)
                            {
                                case Gender.Male:
                                    current.Append("Men");
                                    break;

                                case Gender.Female:
                                    current.Append("Women");
                                    break;

                                case Gender.Mixed:
                                    current.Append("Universal");
                                    break;
                            }

                            current.Append(mark);
                            current.Append(sep);
                            current.Append(mark);

                            // Event Type column. Six field codes are spelled out directly. Other
                            // codes are looked up case-insensitively by international short name
                            // in the JSON event store, and if no match is found the event's own
                            // Name is used.
                            switch (ev.InternationalShort)
                            {
                                case "SP":
                                    current.Append("Shot Put");
                                    break;

                                case "LJ":
                                    current.Append("Long Jump");
                                    break;

                                case "HJ":
                                    current.Append("High Jump");
                                    break;

                                case "JT":
                                    current.Append("Javelin Throw");
                                    break;

                                case "DT":
                                    current.Append("Discus Throw");
                                    break;

                                case "CT":
                                    current.Append("Club Throw");
                                    break;

                                default:
                                    norririo.jsondata.Event jevent = StaticJsonStore.JEvents.Values.FirstOrDefault(j => string.Equals(j.ShortnameInternational, ev.InternationalShort, StringComparison.InvariantCultureIgnoreCase));
                                    if (jevent != null)
                                    {
                                        current.Append(jevent.Longname);
                                        break;
                                    }
                                    current.Append(ev.Name);
                                    break;
                            }

                            current.Append(mark);
                            current.Append(sep);
                            current.Append(mark);

                            // Phase/Unit column. Only qualification groups and heats carry the
                            // heat number, for example "Heat 2". Semifinals and finals are written
                            // without a number, and any unlisted round type becomes "HG".
                            switch (ro.Type)
                            {
                                case RoundType.Tech_Qualification:
                                    current.Append("Group " + hg.HeatNr);
                                    break;

                                case RoundType.Run_PreliminaryHeats:
                                case RoundType.Run_TimedHeats:
                                    current.Append("Heat " + hg.HeatNr);
                                    break;

                                case RoundType.Run_IntermediateHeats:
                                    current.Append("Semifinal");
                                    break;

                                case RoundType.Tech_PreEndRound:
                                case RoundType.Final:
                                case RoundType.Run_ABFinal:
                                    current.Append("Final");
                                    break;

                                default:
                                    current.Append("HG");
                                    break;
                            }

                            current.Append(mark);
                            current.Append(sep);
                            current.Append(mark);

                            // Eligible Classes column: the distinct, non-blank para
                            // classifications of all classes in the event, joined by "/". For
                            // example, classes A, A and B give "A/B". This value is the same for
                            // every row of the event.
                            string classes = ev.Classes.Where(c => !string.IsNullOrWhiteSpace(c.ParaClassification)).Select(c => c.ParaClassification).Distinct().ToDelimitedString("/");
                            current.Append(classes);
                            current.Append(mark);

                            // Relay rows continue with the team nation, then exactly four member
                            // blocks so the column count matches the 26-column header.
                            if (ev.IsRelayEvent)
                            {
                                current.Append(sep);
                                current.Append(mark);
                                current.Append(sen.Competitor.Nation);
                                current.Append(mark);
                                var rm = sen.GetRelayMembersOrdered();
                                // Members beyond the fourth are not written. Missing positions get
                                // four empty quoted fields, and a member with no Competitor gets
                                // empty values through the null-conditional operator.
                                for (int i = 0; i < 4; i++)
                                {
                                    if (rm.Count >= i + 1)
                                    {
                                        RelayMember member = rm[i];
                                        current.Append(sep);
                                        current.Append(mark);
                                        current.Append(member.Competitor?.SdmsId);
                                        current.Append(mark);
                                        current.Append(sep);
                                        current.Append(mark);
                                        current.Append(member.Competitor?.Lastname);
                                        current.Append(mark);
                                        current.Append(sep);
                                        current.Append(mark);
                                        current.Append(member.Competitor?.Firstname);
                                        current.Append(mark);
                                        current.Append(sep);
                                        current.Append(mark);
                                        current.Append(member.Competitor?.GetParaClassificationForEventType(true));
                                        current.Append(mark);
                                    }
                                    else
                                    {
                                        current.Append(sep);
                                        current.Append(mark);
                                        current.Append(mark);
                                        current.Append(sep);
                                        current.Append(mark);
                                        current.Append(mark);
                                        current.Append(sep);
                                        current.Append(mark);
                                        current.Append(mark);
                                        current.Append(sep);
                                        current.Append(mark);
                                        current.Append(mark);
                                    }
                                }
                            }
                            else
                            {
                                // Individual rows: SDMS ID, family name, given name, NPC, then
                                // class. This order matches the header columns that follow
                                // Eligible Classes.
                                current.Append(sep);
                                current.Append(mark);
                                current.Append(sen.Competitor?.SdmsId);
                                current.Append(mark);
                                current.Append(sep);
                                current.Append(mark);
                                current.Append(sen.Competitor?.Lastname);
                                current.Append(mark);
                                current.Append(sep);
                                current.Append(mark);
                                current.Append(sen.Competitor?.Firstname);
                                current.Append(mark);
                                current.Append(sep);
                                current.Append(mark);
                                current.Append(sen.Competitor?.Nation);
                                current.Append(mark);
                                current.Append(sep);
                                current.Append(mark);
                                current.Append(sen.Class?.ParaOrShort);
                                current.Append(mark);
                            }

                            current.Append(sep);
                            current.Append(mark);
                            // The date is written in a fixed yyyy-MM-dd format for every row of
                            // the round.
                            current.Append(ro.Date.ToString("yyyy-MM-dd"));
                            current.Append(mark);
                            current.Append(sep);
                            current.Append(mark);
                            // Rank stays empty whenever the entry is in a fail state, so a rank
                            // and an IRM code never appear together.
                            if (!sen.HasFailState())
                            {
                                current.Append(sen.Grouprank);
                            }
                            current.Append(mark);
                            current.Append(sep);
                            current.Append(mark);
                            // IRM column. Both Can and Dns are written as "DNS". A fail state not
                            // listed here leaves the field empty.
                            if (sen.HasFailState())
                            {
                                switch (sen.State)
                                {
                                    case EntryState.Dnf:
                                        current.Append("DNF");
                                        break;
                                    case EntryState.Can:
                                        current.Append("DNS");
                                        break;
                                    case EntryState.Dns:
                                        current.Append("DNS");
                                        break;
                                    case EntryState.Dsq:
                                        current.Append("DQ");
                                        break;
                                }
                            }
                            else if (!EventTypeHelper.isRun(ev.Type))
                            {
                                if (sen.Best == null)
                                {
                                    current.Append("NM");
                                }
                                else if (ev.Type == EventType.HorizontalJump)
                                {
                                    if (sen.Best.oCount == 0 || sen.Best.Value <= 0)
                                    {
                                        current.Append("NM");
                                    }
                                }
                                else if ((ev.Type == EventType.Throw || ev.Type == EventType.Multi) && sen.Best.Value <= 0)
                                {
                                    current.Append("NM");
                                }
                            }

                            current.Append(mark);
                            current.Append(sep);
                            current.Append(mark);
                            // Time is filled only for run events with a best mark. Commas are
                            // replaced by periods so that a culture's decimal comma is not
                            // mistaken for the field separator.
                            if (EventTypeHelper.isRun(ev.Type) && sen.Best != null)
                            {
                                // With resolution 1 the plain time string is appended; otherwise
                                // the two-decimal string is used.
                                if (sen.Best.Resolution == 1)
                                {
                                    current.Append(sen.Best.GetTimeString(false).Replace(",", "."));
                                }
                                else
                                {
                                    current.Append(sen.Best.GetTimeString(false, 2).Replace(",", "."));
                                }
                            }

                            current.Append(mark);

                            // Width, Points and Wind exist only in the individual file, so relay
                            // rows end after Time.
                            if (!ev.IsRelayEvent)
                            {
                                current.Append(sep);
                                current.Append(mark);
                                if (sen.Best != null && !EventTypeHelper.isRun(ev.Type))
                                {
                                    // Width is written only in the cases where IRM did not get
                                    // "NM". With "F", a value of 5.2 becomes "5.20", and any
                                    // decimal comma is turned into a period.
                                    if (ev.Type == EventType.HorizontalJump)
                                    {
                                        if (sen.Best.oCount > 0 && sen.Best.Value > 0)
                                        {
                                            current.Append(sen.Best.Value.ToString("F").Replace(",", "."));
                                        }
                                    }
                                    else if ((ev.Type == EventType.Throw || ev.Type == EventType.Multi) && sen.Best.Value > 0)
                                    {
                                        current.Append(sen.Best.Value.ToString("F").Replace(",", "."));
                                    }
                                }
                                current.Append(mark);
                                current.Append(sep);
                                current.Append(mark);
                                // Points are filled for events that have a parent, or whose points
                                // table id is "66". Several point strings are joined with commas,
                                // which stays inside one field because the quotes enclose it.
                                if (!ev.HasNoParent || ev.PointsTable?.id == "66")
                                {
                                    List<string> ml = sen.getMultiPointsStringList(true);
                                    if (ml.Count > 0)
                                    {
                                        current.Append(ml.ToDelimitedString(","));
                                    }
                                }
                                current.Append(mark);
                                current.Append(sep);
                                current.Append(mark);
                                // Wind is only written when the event records wind. Field entries
                                // use the wind of their best mark, and only when that mark's value
                                // is not negative. Run events, and field entries whose best mark
                                // has no wind, fall back to the heat group's wind.
                                if (ev.Wind)
                                {
                                    if (!EventTypeHelper.isRun(ev.Type) && sen.Best?.Wind != null)
                                    {
                                        var tw = TextHelper.FormatWind((double?)sen.Best.Wind, false);
                                        if (sen.Best != null && sen.Best.Value >= 0)
                                        {
                                            current.Append(tw);
                                        }
                                    }
                                    else
                                    {
                                        if (hg.Wind.HasValue)
                                        {
                                            // The three-section format writes one decimal with an
                                            // explicit minus sign. For example, -0.3 becomes
                                            // "-0.3", while a value that rounds to zero, such as
                                            // -0.04, becomes "0.0" rather than "-0.0".
                                            current.Append(hg.Wind.Value.ToString("0.0;-0.0;0.0").Replace(",", "."));
                                        }
                                    }
                                }
                                current.Append(mark);
                            }

                            current.Append(Environment.NewLine);
                        }
                    }
                }
            }
            // Both files are overwritten on every call, and only after all rows are built, so an
            // exception during the walk leaves any previous files in place.
            File.WriteAllText(Path.Combine(targetPath, "IPC-IndividualResults.csv"), resultsIndivid.ToString(), Encoding.Default);
            File.WriteAllText(Path.Combine(targetPath, "IPC-RelayResults.csv"), resultsRelay.ToString(), Encoding.Default);
        }
    }
}

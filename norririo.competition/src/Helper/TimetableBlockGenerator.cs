/*
 * Builds timetable blocks for display or printing from a competition's rounds. The GenerateBlocks
 * overloads decide the grouping: one block per session when sessions are given, otherwise one
 * block per calendar day, and both paths fill each block through GenerateTimetableBlock. That
 * method emits a row either per heat group or per round item, with localized status texts looked
 * up from resource keys built from the state name. Medal ceremonies can be appended as extra rows,
 * and OrderedLines sorts rows by date and time when read.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Dradetra.Athletics.Enums;
using BRARETEC;
using norririo.resources.Internationalization;

namespace norririo.competition.Helper
{
    public static class TimetableBlockGenerator
    {

        /// <summary>
        /// A null or empty session list falls back to per-day blocks from the whole competition;
        /// otherwise every session becomes its own block.
        /// </summary>
        public static List<TimetableBlock> GenerateBlocks(Competition comp, List<Session>? sessions = null, bool useHeats = false , bool includeCeremony = false)
        {

            if (sessions.IsNullOrEmtpy())
            {
                return GenerateBlocks(comp, useHeats, includeCeremony);
            }
            else
            {
                return GenerateBlocks(sessions, useHeats, includeCeremony);
            }
        }

        public static List<TimetableBlock> GenerateBlocks(List<Session> sessions, bool useHeats = false, bool includeCeremony = false)
        {
            var blocks = new List<TimetableBlock>();

            foreach (var session in sessions)
            {
                TimetableBlock block = GenerateBlocks(session, useHeats, includeCeremony);
                blocks.Add(block);
            }
            return blocks;

        }

        public static TimetableBlock GenerateBlocks(Session session, bool useHeats = false, bool includeCeremony = false)
        {
            var block = GenerateTimetableBlock(session.GetRoundItems(), useHeats);
            block.Name = session.Name;

            if (includeCeremony)
            {
                // Date and time of day are tested separately: a ceremony must fall on a day from
                // StartDate to EndDate and at a time from StartTime to EndTime, so a ceremony at
                // 08:00 is left out of a session running 09:00 to 18:00 on any of its days.
                var medalevents = session.Competition.Events.Where(e => e.IsMedalEvent
                 && e.CeremonyDate.Date >= session.StartDate.Date && e.CeremonyDate.Date <= session.EndDate.Date
                 && e.CeremonyTime >= session.StartTime && e.CeremonyTime <= session.EndTime);

                foreach (var medalevent in medalevents)
                {
                    TimetableLine line = new TimetableLine()
                    {
                        Date = medalevent.CeremonyDate,
                        Time = medalevent.CeremonyTime,
                        ClassString = medalevent.getClassesString(),
                        EventName = medalevent.Name + " " + "norririo.resources:printing:ceremony".GetLocalizedValue<string>(),
                    };

                    // Ceremony rows are appended after the round rows; read OrderedLines to get
                    // them in time order.
                    block.Lines.Add(line);
                }
            }

            return block;
        } 

        public static TimetableBlock GenerateTimetableBlock(List<RoundItem> roundItems, bool useHeats = false)
        {
            TimetableBlock block = new TimetableBlock();

            if (useHeats)
            {
                // Round items without a round or event are skipped; each heat group of the rest
                // becomes one row.
                foreach (var heat in roundItems.Where(r => r.Round != null && r.Round.Event != null).SelectMany(r => r.HeatGroups).ToList())
                {
                    // EntriesCount is left empty for a heat with no real competing entries rather
                    // than showing 0.
                    var line = new TimetableLine()
                    {
                        EventName = heat.Round.Event.NameWithInfo,
                        CallroomTime = heat.CallroomTime,
                        ClassString = heat.Round.Event.getClassesString(),
                        Date = heat.Round.Date,
                        Time = heat.Time,
                        EntriesCount = heat.RealCompetingSingleEntries.Count > 0 ?heat.RealCompetingSingleEntries.Count.ToString() : "",
                        HeatOrRoundName = heat.Name
                    };

                    // The resource key ends in the heat state name, e.g. state HeatSet looks up
                    // HeatgroupState_HeatSet.
                    string status = ("norririo.resources:printing:HeatgroupState_" + heat.State.ToString()).GetLocalizedValue<string>();
                    // A heat marked HeatSet that has no real competing entries gets a separate
                    // pseudo-state text instead.
                    if (
                            heat.State == HeatgroupState.HeatSet && heat.RealCompetingSingleEntries.Count == 0
                        )
                    {
                        status = "norririo.resources:printing:HeatgroupPseudoState_HeatSet".GetLocalizedValue<string>();
                    }
                    line.Status = status;

                    block.Lines.Add(line);
                }


            }
            else
            {
                // Without heats there is one row per round item; its entries count is always
                // printed, so an empty round shows 0, and the callroom time is the time-of-day
                // part of the round's callroom moment for that squad.
                foreach (var round in roundItems.Where(r => r.Round != null && r.Round.Event != null).ToList())
                {
                    var evname = round.Round.Event.NameWithInfo;

                    var line = new TimetableLine()
                    {
                        EventName = evname,
                        CallroomTime = round.Round.GetCallroomDateTime(round.Squad).TimeOfDay,
                        ClassString = round.Round.Event.getClassesString(),
                        Date = round.Round.Date,
                        Time = round.StartTime,
                        EntriesCount = round.SingleEntries.Count().ToString(),
                        HeatOrRoundName = round.RoundOrSquadName,
                        Status = ("norririo.resources:printing:RoundState_" + round.State.ToString()).GetLocalizedValue<string>()
                    };

                    block.Lines.Add(line);
                }
            }
            return block;
        }

        /// <summary>
        /// Block pro Tag
        /// </summary>
        public static List<TimetableBlock> GenerateBlocks(Competition comp, bool useHeats = false, bool includeCeremony = false)
        {
            List<TimetableBlock> blocks = new List<TimetableBlock>();
            // Rounds are ordered by date and grouped by calendar day, so each day with at least
            // one round yields one block, in chronological order; days without rounds get no
            // block.
            foreach (var singleround in comp.SingleRounds.Where(r => r.Round != null && r.Round.Event != null).OrderBy(r => r.Date).GroupBy(r => r.Date.Date))
            {
                TimetableBlock block = GenerateTimetableBlock(singleround.ToList(), useHeats);

                // A group is never empty, so a first round is always there; the format drops its
                // time and prints the weekday name followed by day, month and year in the current
                // culture.
                var date_no_time = singleround.Select(r => r.Round).FirstOrDefault().Date;
                var dateStr = date_no_time.ToString("dddd, dd.MM.yyyy");

                block.Name = dateStr;

                if (includeCeremony)
                {
                    // Here ceremonies are matched by calendar day only, with no time window, and
                    // their rows are dated at the start of that day.
                    var medalevents = comp.Events.Where(e => e.IsMedalEvent && e.CeremonyDate.Date == singleround.Key);
                    foreach (var medalevent in medalevents)
                    {
                        TimetableLine line = new TimetableLine()
                        {
                            Date = singleround.Key,
                            Time = medalevent.CeremonyTime,
                            ClassString = medalevent.getClassesString(),
                            EventName = medalevent.Name + " " + "norririo.resources:printing:ceremony".GetLocalizedValue<string>(),
                        };

                        block.Lines.Add(line);
                    }
                }

                blocks.Add(block);
            }

            return blocks;
        }

    }


    public class TimetableBlock
    {
        public TimetableBlock()
        {
            Lines = new List<TimetableLine> ();
        }

        public string? Name
        {
            get;
            set;
        }


        public List<TimetableLine> Lines
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a new sorted copy on every read while Lines keeps insertion order, so new rows
        /// must be added to Lines.
        /// </summary>
        public List<TimetableLine> OrderedLines
        {
            get
            {
                return Lines.OrderBy(l => l.Date).ThenBy(l => l.Time).ToList();
            }
        }


    }
    public class TimetableLine
    {
        public DateTime Date
        {
            get;
            set;
        }

        public TimeSpan Time
        {
            get;
            set;
        }

        public string? EventName
        {
            get;
            set;
        }

        public string? ClassString
        {
            get;
            set;
        }

        public string? HeatOrRoundName
        {
            get;
            set;
        }

        public string? Status
        {
            get;
            set;
        }

        public string? EntriesCount
        {
            get;
            set;
        }

        public TimeSpan? CallroomTime
        {
            get;
            set;
        }
    }
}

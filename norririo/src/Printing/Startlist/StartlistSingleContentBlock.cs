/*
 * Renders the content rows of a single-event start list for one heat group. The constructor orders
 * the group's real competing entries by heat position and sub-position, sets LineCount to their
 * number and fixes the column widths on rt_Template. The birth and club columns are sized
 * differently for national and international printouts. GetCurrentLine fills the cells of rt_Data
 * for the entry at CurrentLineIndex and returns that same table. The PrintOptions decide whether a
 * class column is printed and what goes into columns 8 to 10: season and personal bests, with
 * ranking and the previous round's value if chosen, the previous round's value alone, or the entry
 * value with the entry info.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// One printed line per athlete of the heat, in the columns of StartlistSingleHeaderBlock:
    /// position, bib, name, birth, nation, club or team, class, previous qualification and the
    /// values the ValueSelection asks for (as StartlistRelayContentBlock prints them for teams).
    /// </summary>
    public class StartlistSingleContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// The entries in print order. GetCurrentLine indexes it with CurrentLineIndex, so
        /// LineCount must stay equal to its count.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
        private readonly PrintOptions _options;

        public StartlistSingleContentBlock(HeatGroup hg, PrintOptions options)
        {
            _options = options;
            heatgroup = hg;
            Type = PrintBlockType.Content;
            // For example, entries at positions 3/2, 1/1 and 3/1 print as 1/1, 3/1, 3/2.
            orderedEntries = heatgroup.RealCompetingSingleEntries.OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition).ToList();
            LineCount = orderedEntries.Count;

            // The widths follow the header block, so the labels stand above their cells.
            var international = heatgroup.Round.Event.Competition.IsInternationalPrintout;
            // Columns: 0 position, 1 bib, 2 name, 3 birth, 4 nation, 5 club, 6 class, 7 previous
            // qualification, 8 and 9 values, 10 previous round.
            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(1, UnitTypeEnum.Cm);
            rt_Template.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[2].Width = new Unit(6, UnitTypeEnum.Cm);
            // International printouts widen the birth column from 1.5 to 3 cm and narrow the club
            // column from 5 to 1 cm. The club cell is then printed empty by GetCurrentLine.
            rt_Template.Cols[3].Width = international ? new Unit(3, UnitTypeEnum.Cm) : new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[5].Width = international ? new Unit(1, UnitTypeEnum.Cm) : new Unit(5, UnitTypeEnum.Cm);
            rt_Template.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[7].Width = new Unit(0.5, UnitTypeEnum.Cm);
            rt_Template.Cols[8].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Template.Cols[9].Width = new Unit(2, UnitTypeEnum.Cm);
            // Column 10 only gets a width when a previous-round value is printed in it.
            if (WithPreRound)
            {
                rt_Template.Cols[10].Width = new Unit(2, UnitTypeEnum.Cm);
            }
        }

        public HeatGroup heatgroup { get; set; }

        /// <summary>
        /// True only for the two selections that add the previous round's value after SB and PB.
        /// </summary>
        private bool WithPreRound => _options.ValueSelection == ValueSelection.SBandPBAndPreRound || _options.ValueSelection == ValueSelection.SBandPBWithRankingAndPreRound;

        /// <summary>
        /// Fills rt_Data with the entry at CurrentLineIndex; each call overwrites the previous line.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            var converter = new EntryValueConverter();
            var bestConverter = new EntryBestsValueConverter();
            var ev = heatgroup.Round.Event;
            // CurrentLineIndex must lie below LineCount, or the list index fails.
            var entry = orderedEntries[CurrentLineIndex];

            rt_Data.Cells[0, 0].RenderObject = new RenderText(entry.PositionForDisplay, boldFont, AlignHorzEnum.Center);
            // The bib cell is set only when PrintHelper.ShowBib allows it for the event.
            if (PrintHelper.ShowBib(ev))
            {
                rt_Data.Cells[0, 1].RenderObject = entry.getCompetitorBib();
            }

            // Suffixes are added to the name in this order: the competitor's warning text, the
            // lane-infringement code and then "without evaluation" for WE entries.
            var name = entry.Competitor.Name;
            if (entry.Competitor.Warnings != CompetitorWarnings.None)
            {
                name += " " + entry.Competitor.PrintWarningText;
            }
            if (entry.PreviousLaneInfringements != null && entry.PreviousLaneInfringements.Any())
            {
                name += " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
            }
            if (entry.Type == EntryType.WE)
            {
                name += " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")";
            }
            rt_Data.Cells[0, 2].RenderObject = new RenderText(name, boldFont);
            // The birth cell is set only when PrintHelper.ShowDateOfBirthOrYear allows it for the
            // event.
            if (PrintHelper.ShowDateOfBirthOrYear(ev))
            {
                rt_Data.Cells[0, 3].RenderObject = new RenderText(entry.Competitor.PrintBirthdate(), defaultfont, AlignHorzEnum.Center);
            }
            rt_Data.Cells[0, 4].RenderObject = new RenderText(entry.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);
            // Internationally the club cell gets empty text. Otherwise it holds the club or team
            // name, and PrintHelper.UseTeamIfAvailable decides which of the two.
            rt_Data.Cells[0, 5].RenderObject = ev.Competition.IsInternationalPrintout
                ? new RenderText("", defaultfont)
                : new RenderText(entry.GetClubOrTeamNameWithSuffix(PrintHelper.UseTeamIfAvailable(ev)), defaultfont);
            if (_options.ClassColumn)
            {
                rt_Data.Cells[0, 6].RenderObject = new RenderText(entry.Class?.ParaOrShort, defaultfont, AlignHorzEnum.Center);
            }
            else
            {
                // Without a class column the club cell spans columns 5 and 6, using the class
                // column's space.
                rt_Data.Cells[0, 5].SpanCols = 2;
            }
            if (!string.IsNullOrEmpty(entry.PreviousQualification))
            {
                rt_Data.Cells[0, 7].RenderObject = new RenderText(entry.PreviousQualification, defaultfont, AlignHorzEnum.Center);
            }

            // True for the two selections that add the SB rank and the PB year.
            var withRanking = _options.ValueSelection == ValueSelection.SBandPBWithRanking || _options.ValueSelection == ValueSelection.SBandPBWithRankingAndPreRound;
            switch (_options.ValueSelection)
            {
                case ValueSelection.None:
                    break;
                case ValueSelection.SBandPB:
                case ValueSelection.SBandPBWithRanking:
                case ValueSelection.SBandPBAndPreRound:
                case ValueSelection.SBandPBWithRankingAndPreRound:
                    // Both bests are converted to text by EntryBestsValueConverter, with the entry
                    // as parameter.
                    var sb = (string)bestConverter.Convert(entry.Seasonbest, typeof(string), entry, null);
                    var pb = (string)bestConverter.Convert(entry.Personalbest, typeof(string), entry, null);
                    // With ranking: the season-best rank after the SB, the year of the PB after it,
                    // e.g. "45.12 (3)" and "44.80 (19)".
                    if (withRanking && entry.SeasonBestRank.HasValue)
                    {
                        sb += " (" + entry.SeasonBestRank.Value + ")";
                    }
                    if (withRanking && entry.PersonalBestMoment.HasValue)
                    {
                        pb += " (" + entry.PersonalBestMoment.Value.ToString("yy") + ")";
                    }
                    rt_Data.Cells[0, 8].RenderObject = new RenderText(sb, defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[0, 9].RenderObject = new RenderText(pb, defaultfont, AlignHorzEnum.Center);
                    // The previous round's value goes into column 10, which only has a width in
                    // these cases.
                    if (WithPreRound)
                    {
                        rt_Data.Cells[0, 10].RenderObject = new RenderText(PreviousRoundValue(entry), defaultfont, AlignHorzEnum.Center);
                    }
                    break;
                // Here the previous round's value takes column 8 and the entry info takes column
                // 9.
                case ValueSelection.PreRoundOnly:
                    rt_Data.Cells[0, 8].RenderObject = new RenderText(PreviousRoundValue(entry), defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[0, 9].RenderObject = new RenderText(EntryInfo(entry), defaultfont, AlignHorzEnum.Center);
                    break;
                default:
                    // All other selections print the entry value, formatted by
                    // EntryValueConverter, in column 8.
                    rt_Data.Cells[0, 8].RenderObject = new RenderText((string)converter.Convert(entry.EntryValue, typeof(string), entry, null), defaultfont, AlignHorzEnum.Center);
                    if (_options.ValueSelection != ValueSelection.EntryValueWithoutInfo)
                    {
                        rt_Data.Cells[0, 9].RenderObject = new RenderText(EntryInfo(entry), defaultfont, AlignHorzEnum.Center);
                    }
                    break;
            }
            return rt_Data;
        }

        private static string PreviousRoundValue(SingleEntry entry)
        {
            // If there is no previous round, no matching entry in it or no print value, a single
            // space is printed.
            var previous = entry.Round.PreviousRound == null ? null : entry.GetCorrespondingSingleEntryForRound(entry.Round.PreviousRound);
            return previous?.GetPrintValue() ?? " ";
        }

        // Entry infos are printed only where the competition allows exporting them.
        private string EntryInfo(SingleEntry entry)
        {
            // Empty info also gives a single space.
            return !string.IsNullOrEmpty(entry.Info) && heatgroup.Round.Event.Competition.ExportEntryInfos ? entry.Info : " ";
        }
    }
}

/*
 * Builds the data lines of a relay start list for one heat group. The constructor sorts the
 * group's competing entries once by heat position and then sub-position. It sets LineCount to the
 * number of entries and fixes the column widths of the template table. Each GetCurrentLine call
 * fills two rows of rt_Data for the entry at CurrentLineIndex and returns it. The first row holds
 * position, name with warning markers, nation, club or team, an optional class cell and the value
 * columns picked by ValueSelection. The second row holds the relay area. The widths and the
 * columns each ValueSelection fills match StartlistRelayHeaderBlock, so headings stay above their
 * data.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

using EventTypeHelper = norririo.resources.Helper.EventTypeHelper;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// Line-based block that the print framework asks for one line at a time, with LineCount lines
    /// in total.
    /// </summary>
    public class StartlistRelayContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Built once in the constructor and only read afterwards. CurrentLineIndex is an index
        /// into this list.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
        /// <summary>
        /// Print options passed in at construction. ValueSelection decides which of columns 6 to 9
        /// are filled and whether column 9 gets a width.
        /// </summary>
        private PrintOptions _options;
        public StartlistRelayContentBlock(HeatGroup hg, PrintOptions options)
        {
            this._options = options;
            heatgroup = hg;
            Type = PrintBlockType.Content;            
            // Entries with HeatPosition 3, 1, 2 come out as 1, 2, 3. Entries with equal positions
            // are ordered by HeatSubPosition. One line is printed per entry, so LineCount equals
            // the list's Count.
            orderedEntries = heatgroup.RealCompetingSingleEntries.OrderBy(e => e.HeatPosition).ThenBy(e=>e.HeatSubPosition).ToList();
            LineCount = orderedEntries.Count;

            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_Template.Cols[1].Width = new Unit(6, UnitTypeEnum.Inch);
            rt_Template.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Inch);
            // For an international printout the club cell stays empty (see GetCurrentLine), so its
            // column shrinks from 5 to 1 inch.
            rt_Template.Cols[4].Width = heatgroup.Round.Event.Competition.IsInternationalPrintout ? new Unit(1, UnitTypeEnum.Inch) : new Unit(5, UnitTypeEnum.Inch);
            rt_Template.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_Template.Cols[6].Width = new Unit(0.3, UnitTypeEnum.Inch);
            rt_Template.Cols[7].Width = new Unit(2, UnitTypeEnum.Inch);
            rt_Template.Cols[8].Width = new Unit(2, UnitTypeEnum.Inch);
            // Column 9 only holds the previous-round result, so it gets a width only for the two
            // selections that print it.
            if (options.ValueSelection == ValueSelection.SBandPBWithRankingAndPreRound ||
                _options.ValueSelection == ValueSelection.SBandPBAndPreRound)
            {
                rt_Template.Cols[9].Width = new Unit(2, UnitTypeEnum.Inch);
            }
        }
        /// <summary>
        /// Heat group whose entries are listed. Its Round, Event and Competition supply the
        /// printout flags read during rendering.
        /// </summary>
        public HeatGroup heatgroup { get; set; }
        /// <summary>
        /// If set to true class column will be printed
        /// </summary>
        public bool PrintClassColumn { get; set; }
        /// <summary>
        /// Returns the same rt_Data instance on every call, with its cells set for the current
        /// entry. Row 0 carries the entry data and row 1 the relay area.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            var converter = new EntryValueConverter();
            var bestConverter = new norririo.competition.Converter.EntryBestsValueConverter();
            // The null-conditional chain hands a null event to the helper instead of throwing when
            // the round or event is missing.
            var useTeam = PrintHelper.UseTeamIfAvailable(this.heatgroup?.Round?.Event);
            int rowIndex = 0;
            // CurrentLineIndex must lie in 0 to LineCount - 1, otherwise the list indexer throws.
            SingleEntry entry = orderedEntries[CurrentLineIndex];
            rt_Data.Cells[rowIndex, 0].RenderObject = new RenderText(entry.PositionForDisplay, boldFont, AlignHorzEnum.Center);
            String athleteName = entry.Competitor.Name;
            // Markers are appended after the name with a space. With both competitor warnings and
            // lane infringements, the warning text comes first and the infringement code follows.
            if (entry.Competitor.Warnings != CompetitorWarnings.None)
            {
                athleteName += " " + entry.Competitor.PrintWarningText;
            }
            // Null and empty infringement lists are treated the same: no marker.
            if (entry.PreviousLaneInfringements != null && entry.PreviousLaneInfringements.Any())
            {
                athleteName += " " + NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:LaneInfringement_WarningCode");
            }
            // Entries of type WE get the localized "without evaluation" text in parentheses after
            // the name and markers.
            if (entry.Type == EntryType.WE)
            {
                rt_Data.Cells[rowIndex, 1].RenderObject = new RenderText(athleteName + " (" + LocExtension.GetLocalizedValue<String>("norririo.resources:printing:without_evaluation") + ")", boldFont);
            }
            else {
                rt_Data.Cells[rowIndex, 1].RenderObject = new RenderText(athleteName, boldFont);
            }
            // The name spans columns 1 and 2, so column 2 is never written on its own.
            rt_Data.Cells[rowIndex, 1].SpanCols = 2;
            rt_Data.Cells[rowIndex, 3].RenderObject = new RenderText(NationText.ToSelectedNationText(entry.Competitor), defaultfont, AlignHorzEnum.Center);
            // International printouts leave the club cell blank. useTeam decides whether the team
            // name is shown in place of the club name.
            rt_Data.Cells[rowIndex, 4].RenderObject = heatgroup.Round.Event.Competition.IsInternationalPrintout ? new RenderText("", defaultfont) : new RenderText(entry.GetClubOrTeamNameWithSuffix(useTeam), defaultfont);
            if (PrintClassColumn)
            {
                rt_Data.Cells[rowIndex, 5].RenderObject = new RenderText(entry.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);
            }
            else {
                // Without a class column, the club cell also takes column 5's space.
                rt_Data.Cells[rowIndex, 4].SpanCols = 2;
            }
            // With ValueSelection None, columns 6 to 9 get no content from this method.
            if (_options.ValueSelection != ValueSelection.None)
            {
                // SB and PB are both formatted by the bests converter and placed in columns 7 and
                // 8 without extra text.
                if (_options.ValueSelection == ValueSelection.SBandPB)
                {
                    string sbValueString = (String)bestConverter.Convert(entry.Seasonbest, typeof(String), entry, null);

                    rt_Data.Cells[rowIndex, 7].RenderObject = new RenderText(sbValueString, defaultfont, AlignHorzEnum.Center);

                    string pbValueString = (String)bestConverter.Convert(entry.Personalbest, typeof(String), entry, null);

                    rt_Data.Cells[rowIndex, 8].RenderObject = new RenderText(pbValueString, defaultfont, AlignHorzEnum.Center);
                }
                else if (_options.ValueSelection == ValueSelection.SBandPBWithRanking)
                {
                    string sbValueString = (String)bestConverter.Convert(entry.Seasonbest, typeof(String), entry, null);
                    if (entry.SeasonBestRank.HasValue)
                    {
                        // A season-best rank of 3 turns the SB text into "<value> (3)". Without a
                        // rank, the value is printed alone.
                        sbValueString += " (" + entry.SeasonBestRank.Value.ToString() + ")";
                    }
                    rt_Data.Cells[rowIndex, 7].RenderObject = new RenderText(sbValueString, defaultfont, AlignHorzEnum.Center);

                    string pbValueString = (String)bestConverter.Convert(entry.Personalbest, typeof(String), entry, null);
                    if (entry.PersonalBestMoment.HasValue)
                    {
                        // Only the two-digit year of the personal-best moment is appended in
                        // parentheses, with no day or month.
                        pbValueString += " (" + entry.PersonalBestMoment.Value.ToString("yy") + ")";
                    }

                    rt_Data.Cells[rowIndex, 8].RenderObject = new RenderText(pbValueString, defaultfont, AlignHorzEnum.Center);
                }else if ( _options.ValueSelection == ValueSelection.SBandPBWithRankingAndPreRound)
                {
                    string sbValueString = (String)bestConverter.Convert(entry.Seasonbest, typeof(String), entry, null);
                    if (entry.SeasonBestRank.HasValue)
                    {
                        sbValueString += " (" + entry.SeasonBestRank.Value.ToString() + ")";
                    }
                    rt_Data.Cells[rowIndex, 7].RenderObject = new RenderText(sbValueString, defaultfont, AlignHorzEnum.Center);

                    string pbValueString = (String)bestConverter.Convert(entry.Personalbest, typeof(String), entry, null);
                    if (entry.PersonalBestMoment.HasValue)
                    {
                        pbValueString += " (" + entry.PersonalBestMoment.Value.ToString("yy") + ")";
                    }

                    rt_Data.Cells[rowIndex, 8].RenderObject = new RenderText(pbValueString, defaultfont, AlignHorzEnum.Center);

                    // In a first round, or when no matching entry exists in the previous round,
                    // column 9 is left unset.
                    if (entry.Round.PreviousRound != null)
                    {
                        var previousEntry = entry.GetCorrespondingSingleEntryForRound(entry.Round.PreviousRound);
                        if (previousEntry != null)
                        {
                            rt_Data.Cells[rowIndex, 9].RenderObject = new RenderText(previousEntry.GetPrintValue(), defaultfont, AlignHorzEnum.Center);
                        }
                    }
                }
                else if (_options.ValueSelection == ValueSelection.SBandPBAndPreRound)
                {
                    // SB and PB without rank or year, plus the previous-round result in column 9.
                    string sbValueString = (String)bestConverter.Convert(entry.Seasonbest, typeof(String), entry, null); ;

                    rt_Data.Cells[rowIndex, 7].RenderObject = new RenderText(sbValueString, defaultfont, AlignHorzEnum.Center);

                    string pbValueString = (String)bestConverter.Convert(entry.Personalbest, typeof(String), entry, null);

                    rt_Data.Cells[rowIndex, 8].RenderObject = new RenderText(pbValueString, defaultfont, AlignHorzEnum.Center);

                    if (entry.Round.PreviousRound != null)
                    {
                        var previousEntry = entry.GetCorrespondingSingleEntryForRound(entry.Round.PreviousRound);
                        if (previousEntry != null)
                        {
                            rt_Data.Cells[rowIndex, 9].RenderObject = new RenderText(previousEntry.GetPrintValue(), defaultfont, AlignHorzEnum.Center);
                        }
                    }
                }
                else if (_options.ValueSelection == ValueSelection.PreRoundOnly)
                {
                    if (entry.Round.PreviousRound != null)
                    {
                        var previousEntry = entry.GetCorrespondingSingleEntryForRound(entry.Round.PreviousRound);
                        if (previousEntry != null)
                        {
                            rt_Data.Cells[rowIndex, 7].RenderObject = new RenderText(previousEntry.GetPrintValue(), defaultfont, AlignHorzEnum.Center);
                        }
                    }

                    // Entry info is printed only when it is non-empty and the competition has
                    // ExportEntryInfos set. Otherwise column 8 gets a single space.
                    if (!String.IsNullOrEmpty(entry.Info) && heatgroup.Round.Event.Competition.ExportEntryInfos)
                    {
                        rt_Data.Cells[rowIndex, 8].RenderObject = new RenderText(entry.Info, defaultfont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt_Data.Cells[rowIndex, 8].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                    }
                }
                else
                {
                    // Any other selection prints the entry value through EntryValueConverter in
                    // column 7. The previous qualification goes in column 6 and the info in column
                    // 8.
                    string ev = (String)converter.Convert(entry.EntryValue, typeof(String), entry, null);
                    string pq = entry.PreviousQualification;
                    if (!String.IsNullOrEmpty(pq))
                    {
                        // The previous qualification sits in the narrow 0.3-inch column. An empty
                        // one is replaced by a single space.
                        rt_Data.Cells[rowIndex, 6].RenderObject = new RenderText(pq, defaultfont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt_Data.Cells[rowIndex, 6].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                    }
                    rt_Data.Cells[rowIndex, 7].RenderObject = new RenderText(ev, defaultfont, AlignHorzEnum.Center);
                    if (!String.IsNullOrEmpty(entry.Info) && heatgroup.Round.Event.Competition.ExportEntryInfos)
                    {
                        rt_Data.Cells[rowIndex, 8].RenderObject = new RenderText(entry.Info, defaultfont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt_Data.Cells[rowIndex, 8].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                    }
                }
            }
            // The second row of the same line carries the relay area for this entry.
            rowIndex += 1;
            rt_Data.Cells[rowIndex, 1].RenderObject = PrintHelper.getRelayArea(entry, false, false);
            // The relay area spans columns 1 to 5, below the name, nation and club cells.
            rt_Data.Cells[rowIndex, 1].SpanCols = 5;
            // The spacing comes from normalLineOffset, applied to the relay area object.
            rt_Data.Cells[rowIndex, 1].RenderObject.Style.Spacing = normalLineOffset;
            return rt_Data;
        }
    }
}

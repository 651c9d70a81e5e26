/*
 * Builds the heading block shown above the relay start list lines of one heat group. It returns an
 * empty area when the round has no real competing entries. Otherwise it stacks the athlete-count
 * heading, the qualification info and a one-row header table. The header table's column widths and
 * ValueSelection labels match those of StartlistRelayContentBlock. The first column is labelled
 * lane or position depending on event type, relay flag and course length.
 */
using C1.C1Preview;
using System;
using norririo.competition;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

using EventTypeHelper = norririo.resources.Helper.EventTypeHelper;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// Header-type block with Continue set to false at construction, which is then passed to the
    /// athlete-count heading.
    /// </summary>
    public class StartlistRelayHeaderBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Print options whose ValueSelection picks the value column headings and whether column 9
        /// gets a width.
        /// </summary>
        private PrintOptions _options;
        public StartlistRelayHeaderBlock(HeatGroup hg,PrintOptions options)
        {
            this._options = options;
            this.hg = hg;
            this.round = hg.Round;
            Continue = false;
            Type = PrintBlockType.Header;
        }
        public HeatGroup hg { get; set; }
        public Round round { get; set; }
        /// <summary>
        /// Must be set to the same value as the content block's PrintClassColumn, or the class
        /// heading and the club span will not match the data rows.
        /// </summary>
        public bool PrintClassColumn { get; set; }
        /// <summary>
        /// Builds a new RenderArea on each call.
        /// </summary>
        public override RenderObject getContentBlock()
        {
            RenderTable rt_top;
            RenderArea ra_content = new RenderArea();
            // The check uses the whole round's entries, not only this heat group's.
            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return ra_content;
            }
            ra_content.Children.Add(HeaderFooterHelper.getRoundHeaderAthleteCount(hg, Continue));
            ra_content.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));
            // Only row 0 is filled below. It gets the border linings and the column headings.
            rt_top = new RenderTable(2, 8);
            rt_top.Name = "rttop";
            rt_top.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_top.Cols[1].Width = new Unit(6, UnitTypeEnum.Inch);
            rt_top.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_top.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_top.Cols[4].Width = round.Event.Competition.IsInternationalPrintout ? new Unit(1, UnitTypeEnum.Inch) : new Unit(5, UnitTypeEnum.Inch);
            rt_top.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_top.Cols[6].Width = new Unit(0.3, UnitTypeEnum.Inch);
            rt_top.Cols[7].Width = new Unit(2, UnitTypeEnum.Inch);
            rt_top.Cols[8].Width = new Unit(2, UnitTypeEnum.Inch);
            if (_options.ValueSelection == ValueSelection.SBandPBWithRankingAndPreRound ||
                _options.ValueSelection == ValueSelection.SBandPBAndPreRound)
            {
                rt_top.Cols[9].Width = new Unit(2, UnitTypeEnum.Inch);
            }
            SetBorderLinings(rt_top.Rows[0]);

            // Run events print "lane" up to a course length limit and "pos" above it. The limit is
            // 1600 for relays and 800 otherwise, so a relay with CourseLength 1600 still prints
            // "lane". Non-run events always print "pos".
            if (EventTypeHelper.isRun(round.Event.Type))
            {
                if (round.Event.IsRelayEvent)
                {
                    if (round.Event.CourseLength > 1600)
                    {
                        rt_top.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:pos"), boldFont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt_top.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:lane"), boldFont, AlignHorzEnum.Center);
                    }
                }
                else
                {
                    if (round.Event.CourseLength > 800)
                    {
                        rt_top.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:pos"), boldFont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt_top.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:lane"), boldFont, AlignHorzEnum.Center);
                    }
                }
            }
            else
            {
                rt_top.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:pos"), boldFont, AlignHorzEnum.Center);
            }
            rt_top.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:name"), boldFont);
            // The null-conditional operators stop only at a null Round or Event. A null
            // Competition still throws here.
            rt_top.Cells[0, 3].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(), boldFont, AlignHorzEnum.Center);
            // Left blank on international printouts, matching the empty club cells in the data
            // lines.
            rt_top.Cells[0, 4].RenderObject = round.Event.Competition.IsInternationalPrintout ? new RenderText("", boldFont) : new RenderText(PrintHelper.GetClubOrTeamHeaderText(round?.Event), boldFont);
            if (PrintClassColumn)
            {
                rt_top.Cells[0, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:pclass"), boldFont, AlignHorzEnum.Center);
            }
            else {
                // Mirrors the content block: without a class column, the club heading also covers
                // column 5.
                rt_top.Cells[0, 4].SpanCols = 2;
            }
            if (_options.ValueSelection != ValueSelection.None)
            {
                // Both selections share the SB and PB headings. The rank and year are added to the
                // cell text in the data lines, not here.
                if (_options.ValueSelection == ValueSelection.SBandPB ||
                    _options.ValueSelection == ValueSelection.SBandPBWithRanking)
                {
                    rt_top.Cells[0, 7].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:sb"), boldFont, AlignHorzEnum.Center);
                    rt_top.Cells[0, 8].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:pb"), boldFont, AlignHorzEnum.Center);
                }
                else if (_options.ValueSelection == ValueSelection.SBandPBWithRankingAndPreRound ||
                        _options.ValueSelection == ValueSelection.SBandPBAndPreRound)
                {
                    rt_top.Cells[0, 7].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:sb"), boldFont, AlignHorzEnum.Center);
                    rt_top.Cells[0, 8].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:pb"), boldFont, AlignHorzEnum.Center);
                    // Heads the previous-round column, which only these two selections fill.
                    rt_top.Cells[0, 9].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:preround_short"), boldFont, AlignHorzEnum.Center);
                }
                else if (_options.ValueSelection == ValueSelection.PreRoundOnly)
                {
                    rt_top.Cells[0, 7].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:preround_short"), boldFont, AlignHorzEnum.Center);
                    rt_top.Cells[0, 8].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:info"), boldFont, AlignHorzEnum.Center);
                }
                else
                {
                    // The remaining selections head column 7 with the entry value and column 8
                    // with info. Column 6, which holds the previous qualification in the data
                    // lines, gets no heading.
                    rt_top.Cells[0, 7].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:ev"), boldFont, AlignHorzEnum.Center);
                    rt_top.Cells[0, 8].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:info"), boldFont, AlignHorzEnum.Center);
                }

            }
            ra_content.Children.Add(rt_top);
            // Lets the header area break across a page when it does not fit.
            ra_content.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            return ra_content;
        }
    }
}

/*
 * Builds the header printed above an execution list for one heat group. It holds the round header,
 * qualification info, optional execution info, a 1 cm gap and a two-row, eight-column caption
 * table. The caption columns use the same widths and tries-dependent layout as
 * ExecutionlistRelayRunContentBlock, so each caption sits over its data column. getContentBlock
 * reads its settings from the PrintOptions stored by the constructor.
 */
using C1.C1Preview;
using System;
using WPFLocalizeExtension.Extensions;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.Executionlist
{
    public class ExecutionlistRelayRunHeaderBlock : BlockbasedPrintBlock
    {
        public HeatGroup hg { get; set; }
        /// <summary>
        /// Set to hg.Round in the constructor, so it always belongs to the stored heat group.
        /// </summary>
        public Round round { get; set; }

        PrintOptions _options;
        public ExecutionlistRelayRunHeaderBlock(HeatGroup hg, PrintOptions options)
        {
            this.hg = hg;
            round = hg.Round;
            Type = PrintBlockType.Header;
            // Continue starts as false and is passed to the round header helper in
            // getContentBlock.
            Continue = false;
            _options = options;
        }

        /// <summary>
        /// Kopfbereich des Ausführungsplans
        /// </summary>
        public override RenderObject getContentBlock()
        {
            RenderArea ra = new();

            // An empty area is returned when the whole round, not just this heat group, has no
            // competing entries.
            if (round.RealCompetingSingleEntries.Count == 0)
                return ra;

            //Round Qual
            bool withCategory = _options.HeightWeightInColumn && round.Event.Type is EventType.TechnicalRun;
            // withCategory uses the same condition under which the content block fills column 2
            // with the class detail.
            ra.Children.Add(HeaderFooterHelper.getRoundHeaderEmptyWind(hg, Continue, _options.ResolveCategories, _options.CallroomTimes, withCategory));
            ra.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));
            if (_options.EventExecutionInfo)
            {
                ra.Children.Add(HeaderFooterHelper.getEventExecutionInfo(round));
            }

            //Leerzeile einfügen
            RenderEmpty re = new RenderEmpty();
            re.Height = new Unit(1, UnitTypeEnum.Cm);
            ra.Children.Add(re);

            //tabelle mit daten
            RenderTable rttop = new RenderTable(2, 8);
            rttop.Name = "rttop";

            // The column widths mirror the content template, so the caption cells align with the
            // data cells.
            if (round.Event.Type == EventType.PursuitRun)
            {
                rttop.Cols[0].Width = new Unit(2, UnitTypeEnum.Cm);
            }
            else
            {

                rttop.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            }
            rttop.Cols[1].Width = new Unit(6, UnitTypeEnum.Cm);
            rttop.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rttop.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rttop.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rttop.Cols[4].Width = new Unit(6, UnitTypeEnum.Cm);

            // Two tries use columns 5 and 6 at 2 cm each. More than two add column 7, with all
            // three at 1.6 cm. A single try uses a 2.5 cm result column and a 1.5 cm rank column.
            if (hg.Round.Tries == 2)
            {

                rttop.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);
                rttop.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
            }
            else if (hg.Round.Tries > 2)
            {
                rttop.Cols[5].Width = new Unit(1.6, UnitTypeEnum.Cm);
                rttop.Cols[6].Width = new Unit(1.6, UnitTypeEnum.Cm);
                rttop.Cols[7].Width = new Unit(1.6, UnitTypeEnum.Cm);
            }
            else
            {
                rttop.Cols[5].Width = new Unit(2.5, UnitTypeEnum.Cm);
                rttop.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
            }


            //Umrandung der ersten Zeile
            PrintBlock.SetBorderLinings(rttop.Rows[0]);
            //Überschrift
            if (round.Event.Type == EventType.PursuitRun)
            {
                rttop.Cells[0, 0].RenderObject =
                    new RenderText("norririo.resources:printing:starttime_short".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
            }
            else
            {
                // For runs, the column-0 caption depends on course length. Relays switch from lane
                // to pos above 1600: CourseLength 1600 shows lane and 3200 shows pos. Other runs
                // switch above 800: 800 shows lane and 1500 shows pos. Events that are not runs
                // show pos.
                if (round.Event.Type.isRun())
                {
                    if (round.Event.IsRelayEvent)
                    {
                        if (round.Event.CourseLength > 1600)
                        {
                            rttop.Cells[0, 0].RenderObject =
                            new RenderText("norririo.resources:printing:pos".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
                        }
                        else
                        {
                            rttop.Cells[0, 0].RenderObject =
                            new RenderText("norririo.resources:printing:lane".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
                        }
                    }
                    else if (round.Event.CourseLength > 800)
                    {
                        rttop.Cells[0, 0].RenderObject =
                           new RenderText("norririo.resources:printing:pos".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        rttop.Cells[0, 0].RenderObject =
                           new RenderText("norririo.resources:printing:lane".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
                    }
                }
                else
                {
                    rttop.Cells[0, 0].RenderObject =
                            new RenderText("norririo.resources:printing:pos".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
                }
            }
            // Column 2 gets no caption; the name caption sits in column 1 above the name and class
            // cells.
            rttop.Cells[0, 1].RenderObject =
                new RenderText("norririo.resources:printing:name".GetLocalizedValue<string>(), boldFont);
            rttop.Cells[0, 3].RenderObject =
                new RenderText(PrintHelper.ToSelectedNationTextHeader(round?.Event?.Competition), boldFont,
                AlignHorzEnum.Center);
            // In international printouts this caption is empty, matching the empty club cells of
            // the content rows.
            rttop.Cells[0, 4].RenderObject =
               round.Event.Competition.IsInternationalPrintout
                    ? new RenderText("", boldFont)
                    : new RenderText(PrintHelper.GetClubOrTeamHeaderText(round?.Event), boldFont);
            // With more than one try, columns 5 to 7 get per-try captions. With a single try,
            // column 5 gets the result header and column 6 the rank, where the content block may
            // place the without-evaluation text.
            if (hg.Round.Tries > 1)
            {
                rttop.Cells[0, 5].RenderObject =
               new RenderText("norririo.resources:printing:try_1".GetLocalizedValue<string>(), boldFont,
                   AlignHorzEnum.Center);
                rttop.Cells[0, 6].RenderObject =
                    new RenderText("norririo.resources:printing:try_2".GetLocalizedValue<string>(), boldFont,
                        AlignHorzEnum.Center);
                if (hg.Round.Tries > 2)
                {
                    rttop.Cells[0, 7].RenderObject =
                        new RenderText("norririo.resources:printing:try_3".GetLocalizedValue<string>(), boldFont,
                            AlignHorzEnum.Center);
                }
            }
            else
            {
                rttop.Cells[0, 5].RenderObject =
               new RenderText(
                   PrintHelper.GetResultValueHeaderText(round?.Event), boldFont,
                   AlignHorzEnum.Center);
                rttop.Cells[0, 6].RenderObject =
                    new RenderText("norririo.resources:printing:rank".GetLocalizedValue<string>(), boldFont,
                        AlignHorzEnum.Center);
            }

            ra.Children.Add(rttop);

            // Never lets the header area split vertically, so it is not broken across pages.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ra;
        }

    }
}

/*
 * Builds the page header for a relay endurance result list: a round header, optionally the round's
 * qualification info, then a one-row column-title table followed by a blank spacer line. The title
 * table sits on a 40-column grid whose cell positions mirror the content rows. The constructor
 * only captures the round and settings from the print container. getContentBlock reads the
 * container's entries and alternative-evaluation data on each call and returns an empty area when
 * neither holds entries.
 */
using C1.C1Preview;
using System;
using System.Linq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.EnduranceResultlist
{
    public class EnduranceRelayResultHeaderBlock: BlockbasedPrintBlock
    {
        private readonly bool resolveCategories;
        private readonly bool isChild;

        public EnduranceRelayResultHeaderBlock(Round round, Printings.PrintContainer ptc, bool resolveCategories)
        {
            this.round = round;
            this.resolveCategories = resolveCategories;
            PrintContainer = ptc;
            Class = ptc.Class;
            Type = PrintBlockType.Header;
            Landscape = false;
            Continue = false;
            isChild = ptc.IsChild;
        }

        public Round round { get; set; }
        public Class Class { get; set; }

        public Printings.PrintContainer PrintContainer { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea top = new RenderArea();

            // Alternative mode needs both an evaluation and at least one alternative entry; it
            // changes the round header and hides the qualification flag.
            var hasAltSingleEntries = PrintContainer.AlternativeEvaluation != null && PrintContainer.AlternativeEvaluationSingleEntries != null && PrintContainer.AlternativeEvaluationSingleEntries.Any();

            // With no plain entries and no alternative entries, the empty area is returned, so no
            // header is printed.
            if ((PrintContainer.Entries == null || !PrintContainer.Entries.Any()) && !hasAltSingleEntries)
            {
                return top;
            }

            if (hasAltSingleEntries)
            {
                // The alternative evaluation's name goes into the round header; the plain branch
                // passes null and adds the qualification info instead.
                top.Children.Add(HeaderFooterHelper.getRoundHeaderRoundWind(round, PrintContainer.Squad, Continue, Class, PrintContainer.AlternativeEvaluation.Name, isChild, resolveCategories, PrintContainer.Timeslot));
            }
            else
            {
                top.Children.Add(HeaderFooterHelper.getRoundHeaderRoundWind(round, PrintContainer.Squad, Continue, Class, null, isChild, resolveCategories, PrintContainer.Timeslot));
                top.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));
            }
            
            RenderTable resultTable = new RenderTable();
            resultTable.Name = "rttop";
            resultTable.StretchColumns = StretchTableEnum.Horizontal;
            resultTable.ColumnSizingMode = TableSizingModeEnum.Inherited;
            resultTable.Width = new Unit(19, UnitTypeEnum.Document);
            resultTable.Clip = false;

            // 40 columns of 0.5 units each; the highest title cell, 37 spanning 3, ends at the
            // last column.
            for (int i = 0; i < 40; i++)
            {
                resultTable.Cols[i].Width = new Unit(0.5, UnitTypeEnum.Document);
            }

            // Border linings are applied to the single title row.
            PrintBlock.SetBorderLinings(resultTable.Rows[0]);

            //header
            bool isInternational = round?.Event?.Competition != null && round.Event.Competition.IsInternationalPrintout;
            string columnHeader = round?.Event != null ? PrintHelper.ToSelectedNationTextHeader(round.Event.Competition) : null;

            resultTable.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank"), PrintBlock.boldFont, AlignHorzEnum.Right);
            resultTable.Cells[0, 0].SpanCols = 2;
            resultTable.Cells[0, 2].RenderObject = new RenderText(PrintHelper.GetBibHeaderText(round.Event), PrintBlock.boldFont, AlignHorzEnum.Center);
            resultTable.Cells[0, 2].SpanCols = 2;
            resultTable.Cells[0, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), PrintBlock.boldFont);
            resultTable.Cells[0, 4].SpanCols = 8;

            if (isInternational)
            {
                // International layout: birth date or year spans 12-17, nation 18-19, and an empty
                // placeholder 20-22; there is no club title.
                resultTable.Cells[0, 12].RenderObject = new RenderText(PrintHelper.GetDateOfBirthOrYearHeaderText(round.Event), PrintBlock.boldFont, AlignHorzEnum.Center);
                resultTable.Cells[0, 12].SpanCols = 6;
                resultTable.Cells[0, 18].RenderObject = new RenderText(columnHeader, PrintBlock.boldFont, AlignHorzEnum.Center);
                resultTable.Cells[0, 18].SpanCols = 2;

                resultTable.Cells[0, 20].RenderObject = new RenderText("", PrintBlock.boldFont);
                resultTable.Cells[0, 20].SpanCols = 3;
            }
            else
            {
                // National layout: year of birth at 12-13, nation at 14-15 and club at 16-23,
                // matching the content rows.
                resultTable.Cells[0, 12].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:year_of_birth_short"), PrintBlock.boldFont, AlignHorzEnum.Center);
                resultTable.Cells[0, 12].SpanCols = 2;
                resultTable.Cells[0, 14].RenderObject = new RenderText(columnHeader, PrintBlock.boldFont, AlignHorzEnum.Center);
                resultTable.Cells[0, 14].SpanCols = 2;
                resultTable.Cells[0, 16].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), PrintBlock.boldFont);
                resultTable.Cells[0, 16].SpanCols = 8;
            }
            // The class title sits at 22-23, so the club title shrinks to 16-21, or in
            // international layouts the placeholder shrinks to 20-21, keeping the cells from
            // overlapping.
            if (PrintContainer.PrintClassColumn)
            {
                if (isInternational)
                {
                    resultTable.Cells[0, 20].SpanCols = 2;
                }
                else
                {
                    resultTable.Cells[0, 16].SpanCols = 6;
                }
                resultTable.Cells[0, 22].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), PrintBlock.boldFont, AlignHorzEnum.Center);
                resultTable.Cells[0, 22].RenderObject.Style.WordWrap = false;
                resultTable.Cells[0, 22].SpanCols = 2;
            }

            if (PrintContainer.AppendClassRank)
            {
                resultTable.Cells[0, 24].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:class_rank"), PrintBlock.boldFont, AlignHorzEnum.Center);
                resultTable.Cells[0, 24].RenderObject.Style.WordWrap = false;
                resultTable.Cells[0, 24].SpanCols = 2;
            }

            // The net result title appears only if some competing entry in the round has a net
            // finish time; content rows print that time only for entries that have one.
            if (round.RealCompetingSingleEntries.Any(se => se.NettoFinishtime != null))
            {
                resultTable.Cells[0, 26].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:netto_result"), PrintBlock.boldFont, AlignHorzEnum.Right);
                resultTable.Cells[0, 26].SpanCols = 3;
            }

            // Result and difference titles are always printed, at 29-32 and 33-36.
            resultTable.Cells[0, 29].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:result"), PrintBlock.boldFont, AlignHorzEnum.Right);
            resultTable.Cells[0, 29].SpanCols = 4;
            resultTable.Cells[0, 33].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:difference"), PrintBlock.boldFont, AlignHorzEnum.Right);
            resultTable.Cells[0, 33].SpanCols = 4;

            // The last column's title is the qualification flag when this round is not the event's
            // last and alternative mode is off. The points title is added when points are printed,
            // joined by a slash if both appear. The last round without points gives an empty
            // title.
            string qualifyPoints = "";
            if (round.Event.LastRound != round && !hasAltSingleEntries)
            {
                qualifyPoints += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_flag");
                if (PrintContainer.printPoints)
                {
                    qualifyPoints += "/";
                }
            }

            if (PrintContainer.printPoints)
            {
                qualifyPoints += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
            }

            resultTable.Cells[0, 37].RenderObject = new RenderText(qualifyPoints, PrintBlock.boldFont, AlignHorzEnum.Right);
            resultTable.Cells[0, 37].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;
            resultTable.Cells[0, 37].SpanCols = 3;

            top.Children.Add(resultTable);

            // Lets the header area split across pages when it does not fit.
            top.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;

            // A single space in the spacer font adds a gap below the titles.
            top.Children.Add(new RenderText(" ", PrintBlock.lineWithSpaceFont));

            return top;
        }
    }
}

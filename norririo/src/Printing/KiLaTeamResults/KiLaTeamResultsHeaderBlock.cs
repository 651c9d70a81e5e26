/*
 * Builds the heading of the team multi-event results: a title from HeaderFooterHelper, then a
 * two-row column header. Its widths match the content block's template, so each discipline label
 * sits above its results. The first row labels rank, name, club and points or performance. The
 * second row names the sub-events up to untilEvent and is left unfilled in the without-details
 * layout. When there is nothing to list, an empty area is returned.
 */
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.UI;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.KiLaTeamResults
{
    public class KiLaTeamResultsHeaderBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Forwarded unchanged to the header helper.
        /// </summary>
        private readonly bool resolveCategories;

        public KiLaTeamResultsHeaderBlock(Round round, Subevent untilEvent, SquadItem squad, Class cls = null,
            bool resolveCategories = true, bool withoutDetails = false, Printings.PrintContainer lpc = null)
        {
            this.resolveCategories = resolveCategories;
            Class = cls;
            this.round = round;
            this.untilEvent = untilEvent;
            this.squad = squad;
            Type = PrintBlockType.Content;
            // Continue is forced to false here and passed on to the header helper.
            Continue = false;
            Lpc = lpc;
            WithoutDetails = withoutDetails;
        }

        public Printings.PrintContainer Lpc { get; set; }

        public Round round { get; set; }

        public Subevent untilEvent { get; set; }

        public SquadItem squad { get; set; }

        public Class Class { get; set; }

        public bool WithoutDetails { get; set; }

        public override RenderObject getContentBlock()
        {
            var block = new RenderArea();
            // With no multi entries, or with a container holding no alternative entries, the
            // header is left empty so no column labels appear without rows.
            if (round.MultiEntries.Count == 0)
                return block;
            if (Lpc != null && Lpc.AlternativeEvaluationMultiEntries.Count() == 0)
                return block;
            var classSelected = Class != null;
            // The sub-event with the highest Order marks the last discipline.
            var lvl = round.Event.Children.OrderBy(e => e.Order).Last();
            // A null untilEvent counts as showing all disciplines. In that case the helper
            // receives -1 for both orders instead of the "after discipline X of Y" values.
            var isLastRound = untilEvent == null || untilEvent == lvl;
            if (!isLastRound)
            {
                if (Lpc != null)
                    block.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, squad, Class, untilEvent.Order,
                        lvl.Order, Continue, classSelected, resolveCategories, Lpc.AlternativeEvaluation?.Name));
                else
                    block.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, squad, Class, untilEvent.Order,
                        lvl.Order, Continue, classSelected, resolveCategories));
            }
            else
            {
                if (Lpc != null)
                    block.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, squad, Class, -1, -1,
                        Continue, classSelected, resolveCategories, Lpc.AlternativeEvaluation?.Name));
                else
                    block.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, squad, Class, -1, -1, Continue,
                        classSelected, resolveCategories));
            }

            RenderTable rt = new RenderTable();
            rt.Name = "rttop";
            // These widths repeat the content block's template exactly: rank, ten discipline
            // columns of which unused ones get zero width, points, and a narrow last column.
            // Changing one without the other misaligns the columns.
            rt.Cols[0].Width = new Unit(1.0, UnitTypeEnum.Inch);
            var count = System.Math.Min(round.Event.Children.Count, 10);
            for (var i = 0; i < count; i++) rt.Cols[i + 1].Width = new Unit(1.3, UnitTypeEnum.Inch);
            //maximaler Platz auf 10 disziplinen basiert
            for (var i = count; i < 10; i++) rt.Cols[i + 1].Width = new Unit(0.0, UnitTypeEnum.Inch);
            rt.Cols[11].Width = new Unit(2.0, UnitTypeEnum.Inch);
            rt.Cols[12].Width = new Unit(0.5, UnitTypeEnum.Inch);
            //set borders
            SetBorderLinings(rt.Rows[0]);
            //Detailspalte
            if (!WithoutDetails)
                SetBorderLinings(rt.Rows[1]);
            //Erste Zeile
            rt.Cells[0, 0].RenderObject = new RenderText(
                LocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank"), boldFont,
                AlignHorzEnum.Center);
            //Name und Vorname
            var countNAV = (count + 1) / 2;
            // Name and club split the discipline columns as in the content block. For example, 4
            // disciplines give the name columns 1 to 2 and the club columns 3 to 4.
            var countVorhanden = count / 2;
            rt.Cells[0, 1].RenderObject =
                new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), boldFont);
            rt.Cells[0, 1].SpanCols = countNAV;
            rt.Cells[0, 1 + countNAV].RenderObject =
                new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), boldFont);
            rt.Cells[0, 1 + countNAV].SpanCols = countVorhanden;
            var pts = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
            // Performance-oriented points tables get the "performance" label instead of "points".
            if (PointTableHelper.IsPerformanceOriented(round?.Event?.PointsTable))
            {
                pts = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:performance");
            }

            rt.Cells[0, 11].RenderObject = new RenderText(pts, boldFont, AlignHorzEnum.Center);

            //Disziplinen
            var dcount = 1;
            // untilOrder is a 1-based column count. For example, untilEvent Order 2 gives 3, so
            // columns 1 to 3 are labelled for orders 0 to 2.
            var untilOrder = round.Event.Children.Count;
            if (untilEvent != null)
                untilOrder = untilEvent.Order + 1;
            //In case details switch is set, these lines will not be filled, otherwise the details string is rendered.
            if (!WithoutDetails)
            {
                //zweite Zeile
                rt.Rows[1].Height = Unit.Auto;
                foreach (var sev in round.Event.Children.OrderBy(e => e.Order))
                {
                    // A non-blank event code info replaces the event name as the label.
                    var str = sev.Child.NameWithInfo;
                    if (!string.IsNullOrWhiteSpace(sev.Child.EventCodeInfo))
                    {
                        str = sev.Child.EventCodeInfo;
                    }

                    rt.Cells[1, dcount].RenderObject = new RenderText(str, defaultfont, AlignHorzEnum.Center);
                    // The loop stops after writing the label for untilOrder's column, so
                    // disciplines beyond untilEvent stay unlabelled.
                    if (dcount == untilOrder)
                        break;
                    dcount++;
                }
            }

            block.Children.Add(rt);
            // A 1-point empty spacer separates the header from the first content row.
            var emptyline = new RenderEmpty(new Unit(1, UnitTypeEnum.Point));
            block.Children.Add(emptyline);
            block.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            return block;
        }
    }
}

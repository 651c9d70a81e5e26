/*
 * Prints the body of a combined-event list: one block per competitor with rank, bib, name, year of
 * birth, nation, club and total points. Below that come four rows per sub-event showing the
 * result, wind, that event's points and the running total. The constructor fixes the ranked entry
 * list, either from the round's own ranking (overall, squad or class) or from an alternative
 * evaluation held in a print container. getContentWithHeight renders entries from lastindex onward
 * until the requested height is used and advances lastindex, and Height reports what remains, so
 * the print pipeline pages through the list by alternating the two calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources.Helper;
using norririo.resources.Printing;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Startlist
{
    public class MultieventlistContentBlock : PrintBlock
    {
        /// <summary>
        /// Number of entries to print; the render loop runs from lastindex up to this value.
        /// </summary>
        public int numEntries { get; set; }
        public Round round { get; set; }
        public Subevent untilEvent { get; set; }
        public UI.SquadItem squad { get; set; }
        public List<MultiEntry> orderedEntries { get; set; }
        /// <summary>
        /// Index of the next entry to render. It advances across calls, so each page continues
        /// where the previous one stopped.
        /// </summary>
        public int lastindex { get; set; }

        public Class Class { get; set; }

        public Printings.PrintContainer PrintContainer { get; set; }

        public MultieventlistContentBlock(Round round, Subevent untilEvent, UI.SquadItem squad, Class cls = null, Printings.PrintContainer printcontainer = null)
        {
            Class = cls;
            this.round = round;
            this.untilEvent = untilEvent;
            this.squad = squad;
            Type = PrintBlockType.Content;

            // Without a container, points and ranks are first recalculated up to untilEvent's
            // order, so the ranking read next and the ranks printed later reflect the same state.
            // A class takes priority. Otherwise a squad other than the all-squads item selects the
            // squad ranking, and anything else selects the overall round ranking.
            if (printcontainer == null)
            {
                round.CalculateMultiPointsAndRanks(untilEvent.Order);
                if (Class == null)
                {
                    if (squad != null && !squad.IsAll)
                        orderedEntries = round.GetMultiSquadRanking(squad.Squad, true).ToList();
                    else
                        orderedEntries = round.GetMultiRanking(true).ToList();
                }
                else
                    orderedEntries = round.GetMultiClassRanking(Class, true).ToList();
                numEntries = orderedEntries.Count;
            }
            else
            {
                PrintContainer = printcontainer;
                // With a container, the alternative evaluation decides order and ranks.
                // orderedEntries is derived index for index from alternativeEntries, so the same i
                // addresses both lists during rendering.
                alternativeEntries = RankingAndOrdering.GetRanking(printcontainer.AlternativeEvaluationMultiEntries, round.Event, true).ToList();
                orderedEntries = alternativeEntries.Select(o => o.MultiEntry).ToList();
                numEntries = alternativeEntries.Count;
            }

            // Height budget per competitor, used by the paging logic in getContentWithHeight and
            // Height.
            LineHeight = 5 * normalLineHeight;
            lastindex = 0;
        }

        private readonly List<AlternativeEvaluationMultiEntry> alternativeEntries;

        /// <summary>
        /// Shared converter that turns a non-run event's best result into its wind text.
        /// </summary>
        private static readonly ResultValueWindConverter rvwc = new ResultValueWindConverter();

        /// <summary>
        /// Renders a twelve-column table: rank, bib, name spanning columns 2 to 4, year of birth,
        /// nation, club spanning 7 to 9, and points in column 11. Columns from 1 onward also hold
        /// one sub-event each in the rows below a competitor. Each competitor takes six rows: the
        /// main line, four sub-event rows and a spacer.
        /// </summary>
        public override C1.C1Preview.RenderArea getContentWithHeight(double height)
        {
            double heightUsed = 0;

            C1.C1Preview.RenderArea retHtml = new C1.C1Preview.RenderArea();
            if (orderedEntries.Count == 0)
                return retHtml;

            C1.C1Preview.RenderTable tblData = new C1.C1Preview.RenderTable();
            tblData.Cols[0].Width = new C1.C1Preview.Unit(1, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Cols[1].Width = new C1.C1Preview.Unit(1.3, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Cols[2].Width = new C1.C1Preview.Unit(1.3, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Cols[3].Width = new C1.C1Preview.Unit(1.3, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Cols[4].Width = new C1.C1Preview.Unit(1.3, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Cols[5].Width = new C1.C1Preview.Unit(1.3, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Cols[6].Width = new C1.C1Preview.Unit(1.3, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Cols[7].Width = new C1.C1Preview.Unit(1.3, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Cols[8].Width = new C1.C1Preview.Unit(1.3, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Cols[9].Width = new C1.C1Preview.Unit(1.3, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Cols[10].Width = new C1.C1Preview.Unit(1.3, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Cols[11].Width = new C1.C1Preview.Unit(2, C1.C1Preview.UnitTypeEnum.Inch);
            tblData.Name = "rtData";
            tblData.BreakAfter = C1.C1Preview.BreakEnum.None;

            int r = 0;

            // The points of the first entry in ranking order are the reference for the deficit
            // shown under each total; for example, a leader on 6500 and an entry on 6320 gives "
            // (-180)".
            var fdp = orderedEntries[0].getMultiPoints(untilEvent.Order);

            // When any entries remain, at least one is always rendered, because height is only
            // checked after an entry is written.
            for (int i = lastindex; i < numEntries; i++)
            {
                AlternativeEvaluationMultiEntry aeme = null;

                MultiEntry multientry;
                if (PrintContainer != null)
                {
                    aeme = alternativeEntries[i];
                    multientry = aeme.MultiEntry;
                }
                else
                    multientry = orderedEntries[i];

                // Rank cell: an entry of type WE gets the localized without_evaluation label, and
                // failed entries and entries without points up to untilEvent get an empty cell.
                // The rest show the rank that matches how the list was built in the constructor.
                if (multientry.Type == EntryType.WE)
                {
                    tblData.Cells[r, 0].RenderObject = new C1.C1Preview.RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation", null, null), PrintBlock.boldFont, C1.C1Preview.AlignHorzEnum.Center);
                }
                else if (multientry.HasFailState())
                {
                    tblData.Cells[r, 0].RenderObject = new C1.C1Preview.RenderText("", PrintBlock.boldFont, C1.C1Preview.AlignHorzEnum.Center);
                }
                else if (!multientry.getsMultiPoints(untilEvent.Order))
                {
                    tblData.Cells[r, 0].RenderObject = new C1.C1Preview.RenderText("", PrintBlock.boldFont, C1.C1Preview.AlignHorzEnum.Center);
                }
                else
                {
                    if (PrintContainer == null)
                    {
                        if (Class == null)
                        {
                            if (squad != null && !squad.IsAll)
                                tblData.Cells[r, 0].RenderObject = new C1.C1Preview.RenderText(multientry.Squadrank.ToString(), PrintBlock.boldFont, C1.C1Preview.AlignHorzEnum.Center);
                            else
                                tblData.Cells[r, 0].RenderObject = new C1.C1Preview.RenderText(multientry.Roundrank.ToString(), PrintBlock.boldFont, C1.C1Preview.AlignHorzEnum.Center);
                        }
                        else
                        {
                            tblData.Cells[r, 0].RenderObject = new C1.C1Preview.RenderText(multientry.Classrank.ToString(), PrintBlock.boldFont, C1.C1Preview.AlignHorzEnum.Center);
                        }
                    }
                    else
                    {
                        tblData.Cells[r, 0].RenderObject = new C1.C1Preview.RenderText(aeme.OutputRank.ToString(), PrintBlock.boldFont, C1.C1Preview.AlignHorzEnum.Center);
                    }
                }

                tblData.Cells[r, 1].RenderObject = PrintHelper.getCompetitorBib(multientry);
                tblData.Cells[r, 2].RenderObject = new C1.C1Preview.RenderText(multientry.Competitor.Name, PrintBlock.boldFont);
                tblData.Cells[r, 2].SpanCols = 3;

                tblData.Cells[r, 5].RenderObject = new C1.C1Preview.RenderText(multientry.Competitor.Yob.ToString(), PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                // The nation is read from orderedEntries[i], which is the same entry as multientry
                // in both list modes.
                tblData.Cells[r, 6].RenderObject = new C1.C1Preview.RenderText(NationText.ToSelectedNationText(orderedEntries[i].Competitor), PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                tblData.Cells[r, 7].RenderObject = new C1.C1Preview.RenderText(multientry.Competitor.Club?.Name, PrintBlock.defaultfont);
                tblData.Cells[r, 7].SpanCols = 3;

                // Total column: a fail state prints its localized state name, and an entry with
                // points prints those points. Otherwise the localized dynamic state up to
                // untilEvent is printed.
                if (multientry.HasFailState())
                {
                    tblData.Cells[r, 11].RenderObject = new C1.C1Preview.RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + multientry.State, null, null), PrintBlock.boldFont, C1.C1Preview.AlignHorzEnum.Center);
                }
                else if (multientry.getsMultiPoints(untilEvent.Order))
                {
                    double points = multientry.getMultiPoints(untilEvent.Order);
                    // Formatted in the current culture with group separators and at most one
                    // decimal; for example, 6320 becomes 6,320 and 812.5 stays 812.5.
                    string pointsTxt = $"{points:#,0.#}";
                    tblData.Cells[r, 11].RenderObject = new C1.C1Preview.RenderText(pointsTxt, PrintBlock.boldFont, C1.C1Preview.AlignHorzEnum.Center);

                    double toFDP = fdp - points;
                    if (toFDP > 0)
                    {
                        var p3 = new C1.C1Preview.RenderText(" (-" + toFDP + ")", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                        tblData.Cells[r + 1, 11].RenderObject = p3;
                    }

                }
                else
                {
                    tblData.Cells[r, 11].RenderObject = new C1.C1Preview.RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + multientry.GetDynamicState(untilEvent.Order), null, null), PrintBlock.boldFont, C1.C1Preview.AlignHorzEnum.Center); 
                }

                // The comment is written after the deficit, so it takes over the cell at r + 1 and
                // spans two rows.
                if (!string.IsNullOrEmpty(multientry.Comment))
                {
                    tblData.Cells[r + 1, 11].SpanRows = 2;
                    tblData.Cells[r + 1, 11].RenderObject = new C1.C1Preview.RenderText(multientry.Comment, PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                }

                // From here on, r points at the first of the four sub-event rows for this
                // competitor.
                r++;

                //Sort childs by FirstRound or LastRound order for beeing independant from race evaluation
                List<SingleEntry> childs;
                // Only children from the event's first round or last round are kept, depending on
                // EvaluateFirstRound. They are ordered by their subevent order under this round's
                // event, with 0 used when no such link exists.
                if (multientry.Round.Event.EvaluateFirstRound)
                    childs = multientry.Children.Where(c => c.SingleEntry.Round.Event.FirstRound == c.SingleEntry.Round).OrderBy(c => c.SingleEntry.Round.Event.Parents.Where(p => p.Parent == round.Event).Select(sev => sev.Order).FirstOrDefault()).Select(c => c.SingleEntry).ToList();
                else
                    childs = multientry.Children.Where(c => c.SingleEntry.Round.Event.LastRound == c.SingleEntry.Round).OrderBy(c => c.SingleEntry.Round.Event.Parents.Where(p => p.Parent == round.Event).Select(sev => sev.Order).FirstOrDefault()).Select(c => c.SingleEntry).ToList();

                string outtext = "";

                // One column per sub-event, from order 0 through untilEvent.Order, placed at
                // column j + 1. Rows r to r + 3 hold the result, wind, event points and cumulative
                // points.
                for (int j = 0; j < untilEvent.Order + 1; j++)
                {
                    SingleEntry hrse = null;
                    try
                    {
                        // Throws when no child subevent has order j, because FirstOrDefault then
                        // yields null before .Child is read.
                        hrse = childs.Where(c => c.HeatGroup != null && c.Round.Event == round.Event.Children.Where(ec => ec.Order == j).FirstOrDefault().Child).FirstOrDefault();
                    }
                    catch (Exception)
                    {
                        // Recovery renumbers the event's children 0, 1, 2 and so on in their
                        // current sequence, which changes their stored Order, and then retries
                        // with a null-safe lookup. A second failure is rethrown wrapped in a
                        // general exception.
                        if (round.Event != null && round.Event.Children != null && round.Event.Children.Count > 0)
                        {
                            int no = 0;
                            foreach (var e in round.Event.Children)
                            {
                                e.Order = no;
                                no++;
                            }
                        }
                        try
                        {
                            hrse = childs.FirstOrDefault(c =>
                            {
                                Subevent sev = round.Event.Children.FirstOrDefault(ec => ec.Order == j);
                                return sev != null && c.HeatGroup != null && c.Round.Event == sev.Child;
                            });
                        }
                        catch (Exception e)
                        {
                            throw new Exception("Unable to find MultiEvent Child: " + e);
                        }

                    }
                    // A missing child entry, or one not yet assigned to a heat group, leaves all
                    // four rows of that column blank.
                    if (hrse == null || hrse.HeatGroup == null)
                    {
                        tblData.Cells[r, j + 1].RenderObject = new C1.C1Preview.RenderText(" ", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                        tblData.Cells[r + 1, j + 1].RenderObject = new C1.C1Preview.RenderText(" ", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                        tblData.Cells[r + 2, j + 1].RenderObject = new C1.C1Preview.RenderText(" ", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                        tblData.Cells[r + 3, j + 1].RenderObject = new C1.C1Preview.RenderText(" ", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                        continue;
                    }

                    if (hrse.HasFailState())
                    {
                        tblData.Cells[r, j + 1].RenderObject = new C1.C1Preview.RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + hrse.State, null, null), PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);

                        // Did-not-start and cancelled entries keep only their state text: the
                        // other three rows are blanked and no wind or points are printed. Other
                        // fail states fall through and still get wind and points.
                        if (hrse.State == Dradetra.Athletics.Enums.EntryState.Dns || hrse.State == Dradetra.Athletics.Enums.EntryState.Can)
                        {
                            tblData.Cells[r + 1, j + 1].RenderObject = new C1.C1Preview.RenderText(" ", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                            tblData.Cells[r + 2, j + 1].RenderObject = new C1.C1Preview.RenderText(" ", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                            tblData.Cells[r + 3, j + 1].RenderObject = new C1.C1Preview.RenderText(" ", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                            continue;
                        }
                    }
                    else if (hrse.Best == null)
                    {
                        tblData.Cells[r, j + 1].RenderObject = new C1.C1Preview.RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked", null, null), PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                    }
                    else
                    {
                        tblData.Cells[r, j + 1].RenderObject = new C1.C1Preview.RenderText(hrse.Best.PrintString(true, false), PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                    }

                    // Wind row: run events show the heat group's wind, with an explicit sign for
                    // positive values, so 1.3 becomes (+1.3), -0.4 becomes (-0.4) and a missing
                    // reading gives (). Other wind-measured events take the text from the
                    // converter applied to the best result, wrapped in parentheses only when it is
                    // not empty. Events without wind get a blank.
                    if (hrse.Round.Event.Wind)
                    {
                        if (hrse.Round.Event.Type.isRun())
                        {
                            outtext = "(";
                            if (hrse.HeatGroup.Wind != null)
                            {
                                if (hrse.HeatGroup.Wind > 0)
                                    outtext += "+";

                                outtext += hrse.HeatGroup.Wind.Value.ToString("F1");
                            }
                            outtext += ")";
                            tblData.Cells[r + 1, j + 1].RenderObject = new C1.C1Preview.RenderText(outtext, PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                        }
                        else
                        {
                            outtext = (string)rvwc.Convert(hrse.Best, typeof(string), null, null);
                            if (!string.IsNullOrEmpty(outtext))
                            {
                                tblData.Cells[r + 1, j + 1].RenderObject = new C1.C1Preview.RenderText("(" + outtext + ")", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                            }
                        }
                    }
                    else
                    {
                        tblData.Cells[r + 1, j + 1].RenderObject = new C1.C1Preview.RenderText(" ", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                    }

                    // Event points come from the child entry, given its multi entry, and the total
                    // through event j comes from the multi entry itself. Both use the same format
                    // as the total column.
                    double pointsResult = hrse.getMultiPoints(multientry);

                    tblData.Cells[r + 2, j + 1].RenderObject = new C1.C1Preview.RenderText($"{pointsResult:#,0.#}", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);

                    double pointsAll = multientry.getMultiPoints(j);
                    tblData.Cells[r + 3, j + 1].RenderObject = new C1.C1Preview.RenderText($"{pointsAll:#,0.#}", PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                }
                // Skips past the four sub-event rows and adds a spacer row in a small font to
                // separate competitors.
                r += 4;
                tblData.Cells[r, 0].RenderObject = new C1.C1Preview.RenderText(" ", PrintBlock.spaceFont, C1.C1Preview.AlignHorzEnum.Center);
                r++;
                // Each competitor counts as one LineHeight against the requested height, and
                // lastindex moves on so that the next call starts at the following entry.
                heightUsed += LineHeight;
                lastindex++;

                if (heightUsed >= height)
                {
                    break;
                }
            }
            retHtml.Children.Add(tblData);
            var emptyRender = new C1.C1Preview.RenderEmpty();
            emptyRender.Height = new C1.C1Preview.Unit(3, C1.C1Preview.UnitTypeEnum.Mm);
            retHtml.Children.Add(emptyRender);
            return retHtml;
        }

        /// <summary>
        /// Returns the remaining entries times LineHeight plus one extra LineHeight, or 0 once all
        /// are rendered; for example, 10 entries with 4 done gives 7 LineHeight.
        /// </summary>
        public override double Height()
        {
            if (lastindex >= orderedEntries.Count)
                return 0;
            return LineHeight * (orderedEntries.Count - lastindex) + LineHeight;
        }
    }
}

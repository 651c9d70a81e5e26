/*
 * Builds the printed legend for a set of print containers. The constructor scans every competing
 * entry with a heat group in each container's round and gathers tags for qualification marks,
 * cards, lane infringements, entry states and attempt symbols, along with the record codes the
 * entries carry. It turns these into localized lines in a fixed order: tracked records by
 * priority, then personal and season bests, then the tags in the order they were first met.
 * getContentBlock only lays out the prepared lines, so all data work happens once at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static norririo.Printing.Printings;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing
{
    public class LegendBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Localized legend lines in print order, filled once by the constructor and read by
        /// getContentBlock, which prints nothing when the list is empty.
        /// </summary>
        private readonly List<string> legendData;

        public LegendBlock(List<PrintContainer> lpc, Competition comp, bool forceFullLegend = false)
        {
            Type = PrintBlockType.Content;
            legendData = new List<string>();
            List<LegendTag> legendTags = new List<LegendTag>();
            List<string> recordCodes = new List<string>();

            // Entry-state and attempt tags are shown only when all containers share one round,
            // unless forceFullLegend overrides this. Containers without a round group together
            // under null. Two containers from different rounds give a count of 2, so those tags
            // are left out.
            bool showSBPB = lpc.GroupBy(l => l.Round).Count() <= 1;
            if (forceFullLegend)
            {
                showSBPB = true;
            }
            foreach (PrintContainer pc in lpc)
            {
                // Containers without a round contribute nothing, neither tags nor record codes.
                if (pc.Round != null)
                {
                    foreach (SingleEntry singleEntry in pc.Round.RealCompetingSingleEntries
                        .Where(se => se.HeatGroup != null))
                    {
                        // Qualification marks are explained only for rounds other than the event's
                        // last round, so a final never adds them. Qualification strings not listed
                        // in the switch add no tag.
                        if (pc.Round.Event.LastRound != pc.Round)
                        {
                            switch (singleEntry.Qualification)
                            {
                                case "q":
                                    if (EventTypeHelper.isRun(singleEntry.Round.Event.Type))
                                    {
                                        legendTags.AddIfNotExists(LegendTag.smallQRun);
                                    }
                                    else
                                    {
                                        legendTags.AddIfNotExists(LegendTag.smallQTech);
                                    }

                                    break;
                                case "Q":
                                    if (EventTypeHelper.isRun(singleEntry.Round.Event.Type))
                                    {
                                        legendTags.AddIfNotExists(LegendTag.bigQRun);
                                    }
                                    else
                                    {
                                        legendTags.AddIfNotExists(LegendTag.bigQTech);
                                    }

                                    break;
                                case "qD":
                                    legendTags.AddIfNotExists(LegendTag.starQ);
                                    break;
                                case "q+":
                                    legendTags.AddIfNotExists(LegendTag.plusQ);
                                    break;
                                case "v":
                                    legendTags.AddIfNotExists(LegendTag.resignation);
                                    break;
                                case "v+":
                                    legendTags.AddIfNotExists(LegendTag.resignationByDraw);
                                    break;
                                case "qJ":
                                    legendTags.AddIfNotExists(LegendTag.qualifiedByJury);
                                    break;
                                case "qR":
                                    legendTags.AddIfNotExists(LegendTag.qualifiedByReferee);
                                    break;
                            }
                        }

                        // Cards and lane infringements are listed whatever the value of showSBPB.
                        if (singleEntry.RedCard)
                        {
                            legendTags.AddIfNotExists(LegendTag.RedCard);
                        }

                        if (singleEntry.Warning)
                        {
                            legendTags.AddIfNotExists(LegendTag.YellowCard);
                        }

                        if (singleEntry.HasCurrentOrPreviousLaneInfringement)
                        {
                            legendTags.AddIfNotExists(LegendTag.LaneInfringement);
                        }

                        if (showSBPB)
                        {
                            switch (singleEntry.State)
                            {
                                case EntryState.Can:
                                    legendTags.AddIfNotExists(LegendTag.Can);
                                    break;
                                case EntryState.Dnf:
                                    legendTags.AddIfNotExists(LegendTag.Dnf);
                                    break;
                                case EntryState.Dns:
                                    legendTags.AddIfNotExists(LegendTag.Dns);
                                    break;
                                case EntryState.Dsq:
                                    legendTags.AddIfNotExists(LegendTag.Dsq);
                                    break;
                            }

                            // A Set entry with a best value of zero or below gets the NotMarked
                            // tag; the Set state itself adds nothing in the switch above.
                            if (singleEntry.State == EntryState.Set && singleEntry.BestValue <= 0)
                            {
                                legendTags.AddIfNotExists(LegendTag.NotMarked);
                            }

                            if (singleEntry.IsLapped)
                            {
                                legendTags.AddIfNotExists(LegendTag.Lapped);
                            }

                            // Attempt symbols are collected only when the container prints
                            // details.
                            if (!pc.WithoutDetails)
                            {
                                if (pc.Round.Event.Type == EventType.VerticalJump)
                                {
                                    // For vertical jumps, the Highjumptries characters of every
                                    // input result are flattened into one list. Each of the
                                    // symbols X, O, r and - that appears at least once adds its
                                    // tag.
                                    List<char>
                                        allHighjumpTries = singleEntry.InputResults.SelectMany(r => r.Highjumptries)
                                            .ToList();
                                    if (allHighjumpTries.Contains('X'))
                                    {
                                        legendTags.AddIfNotExists(LegendTag.FailedTrial);
                                    }

                                    if (allHighjumpTries.Contains('O'))
                                    {
                                        legendTags.AddIfNotExists(LegendTag.ValidTrial);
                                    }

                                    if (allHighjumpTries.Contains('r'))
                                    {
                                        legendTags.AddIfNotExists(LegendTag.TrialRetired);
                                    }

                                    if (allHighjumpTries.Contains('-'))
                                    {
                                        legendTags.AddIfNotExists(LegendTag.PassedTrial);
                                    }
                                }
                                else if (pc.Round.Event.Type == EventType.HorizontalJump ||
                                         pc.Round.Event.Type == EventType.Throw)
                                {
                                    // Values -1 and -2 in horizontal jumps and throws mark a failed attempt
                                    // and a skipped attempt; a skipped one counts as passed only
                                    // when its attempt string is "r".
                                    foreach (Result result in singleEntry.InputResults)
                                    {
                                        if (result.Value == -1d)
                                        {
                                            legendTags.AddIfNotExists(LegendTag.FailedTrial);
                                        }

                                        if (result.Value == -2d)
                                        {
                                            // A -2 whose attempt string is "r" adds the retired
                                            // tag, and any other -2 adds the passed tag.
                                            if (result.Highjumptries == "r")
                                            {
                                                legendTags.AddIfNotExists(LegendTag.TrialRetired);
                                            }
                                            else
                                            {
                                                legendTags.AddIfNotExists(LegendTag.PassedTrial);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Record codes are gathered for every entry whatever showSBPB is. A code
                        // may carry a leading '=' for an equalled record, as the checks below
                        // expect.
                        foreach (Tuple<string, Result> t in singleEntry.GetRecordStringList(true))
                        {
                            recordCodes.AddIfNotExists(t.Item1);
                        }
                    }
                }
            }

            // Tracked records are listed in ascending Priority. An exact code wins over its '='
            // form, so if both X and =X appear, only the plain X line is printed.
            foreach (TrackingRecordItem trackingRecordItem in comp.TrackingRecordItems.OrderBy(t => t.Priority))
            {
                if (recordCodes.Contains(trackingRecordItem.Code))
                {
                    legendData.AddIfNotExists(trackingRecordItem.Code + "..." + trackingRecordItem.Longname);
                }
                else if (recordCodes.Contains("=" + trackingRecordItem.Code))
                {
                    // The equal-record line comes from a localized format string filled with the
                    // code as {0} and the long name as {1}.
                    legendData.AddIfNotExists(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:record_equal_legend", null, null), trackingRecordItem.Code, trackingRecordItem.Longname));
                }
            }

            // Personal and season bests are not tracking items, so they are checked separately and
            // follow the tracked records in the order PB, =PB, SB, =SB. Each check runs once, so a
            // plain Add cannot duplicate them.
            if (recordCodes.Contains("PB"))
            {
                legendData.Add(("norririo.resources:printing:LegendTags_" + LegendTag.Personalbest).GetLocalizedValue<string>());
            }

            if (recordCodes.Contains("=PB"))
            {
                legendData.Add(("norririo.resources:printing:LegendTags_" + LegendTag.PersonalbestEqual).GetLocalizedValue<string>());
            }

            if (recordCodes.Contains("SB"))
            {
                legendData.Add(("norririo.resources:printing:LegendTags_" + LegendTag.Seasonbest).GetLocalizedValue<string>());
            }

            if (recordCodes.Contains("=SB"))
            {
                legendData.Add(("norririo.resources:printing:LegendTags_" + LegendTag.SeasonbestEqual).GetLocalizedValue<string>());
            }
            // Each tag maps to a resource key built from its enum name. Because AddIfNotExists
            // compares the localized text, two tags with the same translation give a single line.
            foreach (LegendTag legendTag in legendTags)
            {
                string tag = $"norririo.resources:printing:LegendTags_{legendTag}".GetLocalizedValue<string>();
                legendData.AddIfNotExists(tag);
            }
        }

        public override C1.C1Preview.RenderObject getContentBlock()
        {
            string localTextForLegend = "norririo.resources:printing:legend".GetLocalizedValue<string>();

            C1.C1Preview.RenderArea ra = new C1.C1Preview.RenderArea();
            C1.C1Preview.RenderTable r3 = new C1.C1Preview.RenderTable();

            // With no legend lines an empty area is returned, so neither heading nor border is
            // printed.
            if (legendData.Count < 1)
            {
                return ra;
            }

            ra.Children.Add(r3);

            // Four columns of 4.5 document units each make the legend 18 units wide.
            int cols = 4;

            r3.Style.Borders.All = PrintBlock.thinLine;

            for (int i = 0; i < cols; i++)
                r3.Cols[i].Width = new C1.C1Preview.Unit(4.5, C1.C1Preview.UnitTypeEnum.Document);

            int row = 0;
            int col = 0;

            // The heading takes row 0 by itself, so lines start in row 1. Six lines fill row 1
            // completely and columns 0 and 1 of row 2.
            r3.Cells[row, col].RenderObject = new C1.C1Preview.RenderText(localTextForLegend, PrintBlock.smallerBoldFont);
            row++;

            foreach (string legendLine in legendData)
            {
                // Lines are filled left to right, wrapping to a new row after every fourth.
                r3.Cells[row, col].RenderObject = new C1.C1Preview.RenderText(legendLine, PrintBlock.smallerFont);

                col++;
                if (col >= cols)
                {
                    col = 0;
                    row++;
                }
            }

            return ra;
        }
    }
}

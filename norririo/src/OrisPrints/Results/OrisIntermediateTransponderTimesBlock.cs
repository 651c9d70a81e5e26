/*
 * Prints a heat group's intermediate times, one line per split: the split name, the time, and the
 * bib and name with nation of the competitor credited with it. The constructor prefers official,
 * non-finish timelines ranked first, sorted by distance. When there are none it falls back to the
 * group's ordered intermediate time values, minus those of type Other. useTrackingIntermediates
 * records which list was chosen, LineCount is that list's length, and GetCurrentLine indexes the
 * same list with CurrentLineIndex.
 */
using C1.C1Preview;
using System;
using System.Linq;
using System.Collections.Generic;
using norririo.resources.Printing;
using norririo.competition;
using norririo.Converter;
using norririo.competition.Helper;
using norririo.resources;
using Dradetra.Athletics.Enums;

namespace norririo.OrisPrints.Results
{
    public class OrisIntermediateTransponderTimesBlock : TableLinebasedPrintBlock
    {
        public HeatGroup heatgroup { get; set; }
        /// <summary>
        /// Holds the first-ranked official timelines; it is read only while
        /// useTrackingIntermediates is true.
        /// </summary>
        List<Timeline> officialTimelines;

        bool useTrackingIntermediates = true;
        /// <summary>
        /// Fallback list, assigned only when no tracking timeline qualifies; otherwise it stays
        /// null.
        /// </summary>
        List<IntermediateTimeValue> intermediateTimeValues;

        public OrisIntermediateTransponderTimesBlock(HeatGroup hg)
        {
            heatgroup = hg;
            Type = PrintBlockType.Content;
            // GetValueOrDefault turns a missing rank into 0, so unranked timelines drop out.
            // Finish timelines are excluded, leaving only intermediate splits, in ascending
            // distance.
            this.officialTimelines = heatgroup.Entries.Where(e => e.Timelines.Any()).SelectMany(s => s.Timelines).Where(t => t.IntermediateTime.IsOfficial && t.Rank.GetValueOrDefault() == 1).Where(t => !t.IntermediateTime.IsFinish).OrderBy(r => r.IntermediateTime.Distance).ToList();
            LineCount = officialTimelines.Count;
            if (LineCount == 0)
            {
                intermediateTimeValues = heatgroup.IntermediateTimeValuesByOrder.Where(il => il.IntermediateTime.Type != IntermediateType.Other).ToList();
                LineCount = intermediateTimeValues.Count;
                useTrackingIntermediates = false;
            }

            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(3d, UnitTypeEnum.Cm);
            rt_Template.Cols[1].Width = new Unit(2.5d, UnitTypeEnum.Cm);
            rt_Template.Cols[2].Width = new Unit(2.5d, UnitTypeEnum.Cm);
            rt_Template.Cols[3].Width = new Unit(2.5d, UnitTypeEnum.Cm);
            rt_Template.Cols[4].Width = new Unit(6d, UnitTypeEnum.Cm);
            rt_Template.Cols[5].Width = new Unit(6, UnitTypeEnum.Cm);

            rt_Template.BreakAfter = BreakEnum.None;
        }

        public override RenderObject GetCurrentLine()
        {
            int currentrow = 0;
            // Exactly one of currtl and currIntermediateValue is set, chosen by the same flag the
            // constructor used to pick LineCount.
            Timeline currtl = useTrackingIntermediates ? officialTimelines[CurrentLineIndex] : null;
            IntermediateTimeValue currIntermediateValue = (!useTrackingIntermediates) ? intermediateTimeValues[CurrentLineIndex] : null;

            // The caption goes in column 0 of the first line only, so it stands once at the top of
            // the list.
            if (CurrentLineIndex == 0)
            {
                rt_Data.Cells[currentrow, 0].RenderObject = new RenderText("Intermediate Times:", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
            }
            // && binds tighter than ||, so a line gets no data when its tracking time is null or
            // its fallback time is exactly 0; on the first line the caption is still printed.
            if (useTrackingIntermediates && currtl.TimeValue == null || !useTrackingIntermediates && currIntermediateValue.TimeValue == 0d)
            {//do not print Intermediate times without TimelineValue
                return rt_Data;
            }

            string tl_SingleInformation = ( useTrackingIntermediates) ? currtl.IntermediateTime.Name.ToString() : currIntermediateValue.IntermediateTime.Name.ToString();
            rt_Data.Cells[currentrow, 1].RenderObject = new RenderText(tl_SingleInformation, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);
            string tl_SingleTimeString = TextHelper.GetTimeString( (useTrackingIntermediates ? currtl.TimeValue.Value : currIntermediateValue.TimeValue), 2, heatgroup.Round.Event.ValueFormat);
            // For hour-formatted events the hours string replaces the generic time string computed
            // just above.
            if (heatgroup.Round.Event.ValueFormat == "h")
            {
                tl_SingleTimeString = TextHelper.GetTimeHoursString((useTrackingIntermediates ? currtl.TimeValue.Value : currIntermediateValue.TimeValue), 2, 4);
            }
            rt_Data.Cells[currentrow, 2].RenderObject = new RenderText(tl_SingleTimeString, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);
            rt_Data.Cells[currentrow, 3].RenderObject = new RenderText(useTrackingIntermediates ? currtl.SingleEntry.Competitor.Bib : currIntermediateValue.Entry.Competitor.Bib, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);
            // The bib cell gets 5 mm of right padding to set it off from the name column.
            rt_Data.Cells[currentrow, 3].RenderObject.Style.Padding.Right = new Unit(5, UnitTypeEnum.Mm);
            // Name and nation share one cell, as the name followed by the nation in parentheses.
            string tl_SingleName = useTrackingIntermediates ? currtl.SingleEntry.Competitor.Name + " (" + currtl.SingleEntry.Competitor.Nation + ")" : currIntermediateValue.Entry.Competitor.Name + " (" + currIntermediateValue.Entry.Competitor.Nation + ")";
            rt_Data.Cells[currentrow, 4].RenderObject = new RenderText(tl_SingleName, OrisPrintDefaults.TextFont, AlignHorzEnum.Left);

            return rt_Data;
        }
    }
}

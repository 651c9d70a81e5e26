/*
 * Fills the before-try board with the competitor about to attempt. It shows the event title,
 * competitor basics, season and personal best, either the height block or the try/best block,
 * ruler targets and the concentration clock. LoadAndShow calls LoadAll and then writes inside
 * TransactionBegin and TransactionEnd, calling ShowAsCurrent last, while a null result clears the
 * board. SetConcentrationTime is shared with UpdateConcentrationClock, so the clock can be
 * refreshed later without reloading the layout. UpdateTryValidity sets the validity flags from the
 * judges' decision.
 */
using System;
using System.Linq;
using MoreLinq;
using norririo.competition.Converter;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Language;
using Language = norririo.resources.Language;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TecLayouts
{
    public class BeforeTry : TecDiBoLayout
    {
        // ----- Members -----
        private EntryBestsValueConverter ebvc = new EntryBestsValueConverter();
        
        // ----- Confstructors -----
        public BeforeTry(DisplayBoardBase board)
            : base(board, "BeforeTry")
        {
            ContentType = TecDisplayContent.BeforeTry;
        }

        // ----- Methods -----
        public void LoadAndShow(Result result, TimeSpan? ts)
        {
            if (result == null)
            {
                ClearCurrent();
                return;
            }

            TransactionBegin();
            LoadAll();

            SetEventTitle(result.Entry.HeatGroup, "", "");

            DisplayBoardHelper.SetCompetitorBasics(this, result.Entry);

            
            // The converter receives the entry as its parameter, and its string output is then
            // passed through FormartValue. A blank text leaves SBLabel empty, so the label never
            // appears without a value.
            string sbText = (string)ebvc.Convert(result.Entry.Seasonbest, typeof(string), result.Entry, null);
            sbText = DisplayHelper.FormartValue(sbText, true);
            SetText("SB", sbText);
            SetText("SBLabel", (!string.IsNullOrWhiteSpace(sbText) ? Language.DisplayLanguage.Instance.EntrySBLabel : ""));
            

            // The PB text and PBLabel follow the same rule as SB.
            string pbText = (string)ebvc.Convert(result.Entry.Personalbest, typeof(string), result.Entry, null);
            pbText = DisplayHelper.FormartValue(pbText, true);
            SetText("PB", pbText);
            SetText("PBLabel", (!string.IsNullOrWhiteSpace(pbText) ? Language.DisplayLanguage.Instance.EntryPBLabel : ""));
            

            // Vertical jumps show height and tries and blank the try/best group, and other events
            // do the opposite. Every element of both groups is written on each call.
            if (result.Entry?.HeatGroup?.Round?.Event?.Type == EventType.VerticalJump)
            {
                SetProperty("IsVerticalJump", "Value", true);
                SetText("Height", DisplayHelper.GetHeightFormatted(result));
                SetText("HeightLabel", Language.DisplayLanguage.Instance.TecHeightLabel);
                SetText("HeightLabelShort", Language.DisplayLanguage.Instance.TecHeightLabelShort);
                SetText("HighJumpTries", DisplayHelper.GetHighJumpTriesFormatted(result));
                // The tries text goes to both element names, as in AfterTry.
                SetText("HeighJumpTries", DisplayHelper.GetHighJumpTriesFormatted(result));
                SetText("Try", "");
                SetText("TryLabel", "");
                SetText("TryLabelShort", "");
                SetText("Best", "");
                SetText("BestLabel", "");
                SetText("BestLabelShort", "");
            }
            else
            {
                SetProperty("IsVerticalJump", "Value", false);
                SetText("Height", "");
                SetText("HeightLabel", "");
                SetText("HeightLabelShort", "");
                SetText("HighJumpTries", "");
                SetText("HeighJumpTries", "");
                SetText("Try", DisplayHelper.GetTryFormatted(result));
                SetText("TryLabel", Language.DisplayLanguage.Instance.TecTryLabel);
                SetText("TryLabelShort", Language.DisplayLanguage.Instance.TecTryLabelShort);
                // Best is only shown when the entry already has ordered results and this result is
                // not the first of them. With no results, or for the first one, the Best elements
                // stay blank.
                if (result.Entry.OrderedResults.Count > 0 && result != result.Entry.OrderedResults.First())
                {
                    // The entry's overall Best is formatted here, not this result. If the
                    // formatted text is blank, both labels are blanked as well.
                    string bestText = DisplayHelper.GetValueFormatted(result.Entry.Best, true);
                    SetText("Best", bestText);
                    if (string.IsNullOrWhiteSpace(bestText))
                    {
                        SetText("BestLabel", "");
                        SetText("BestLabelShort", "");
                    }
                    else
                    {
                        SetText("BestLabel", Language.DisplayLanguage.Instance.TecBestLabel);
                        SetText("BestLabelShort", Language.DisplayLanguage.Instance.TecBestLabelShort);
                    }
                }
                else
                {
                    SetText("Best", "");
                    SetText("BestLabel", "");
                    SetText("BestLabelShort", "");
                }
            }

            // Ruler targets are only sent when the board is a RulerDisplayBoard.
            RulerDisplayBoard rulerBoard = DiBo as RulerDisplayBoard;
            if (rulerBoard != null)
            {
                SetProperty("Ruler", "Offset", rulerBoard.GetOffsetToBoard(result));

                SetProperty("Ruler", "JumpRightToLeft", rulerBoard.JumpRightToLeft);

                // Records are requested for a moment one day after now. DistinctBy keeps the first
                // record for each Code, and only the first remaining record is shown.
                Record record1 = result.Entry.Round.GetRecordsList(DateTime.Now + TimeSpan.FromDays(1), RecordTrackCaller.Other, false).DistinctBy(r => r.Code).FirstOrDefault();
                if (record1 != null)
                {
                    SetProperty("Ruler", "Record1Distance", record1.Value);
                    SetProperty("Ruler", "Record1Label", record1.ResolverTracker.PrintCode);
                }
                else
                {
                    // Without a record, distance 0 and an empty label are sent, so earlier ruler
                    // values are overwritten.
                    SetProperty("Ruler", "Record1Distance", 0d);
                    SetProperty("Ruler", "Record1Label", "");
                }

                // The first entry of the single ranking supplies DistanceToBeat. If the ranking is
                // empty or that entry has no Best, 0 is sent instead.
                SingleEntry fastestEntry = result.Entry.Round.GetSingleRanking(false).FirstOrDefault();
                if (fastestEntry?.Best != null)
                {
                    SetProperty("Ruler", "DistanceToBeat", fastestEntry.Best.Value);
                }
                else
                {
                    SetProperty("Ruler", "DistanceToBeat", 0d);
                }
            }

            // Here the clock is set inside the open transaction. Later calls through
            // UpdateConcentrationClock write outside of one.
            SetConcentrationTime(ts);

            ShowAsCurrent();

            TransactionEnd();
        }

        /// <summary>
        /// A null time hides the clock and its warning background and blanks both texts. A value
        /// shows the clock, and the warning flag and its background follow
        /// DisplayHelper.GetConcentrationTimeWarning.
        /// </summary>
        private void SetConcentrationTime(TimeSpan? ts)
        {
            if (ts == null)
            {
                SetProperty("ShowConcentrationTime", "Value", false);
                SetProperty("ConcentrationTimeBack", "Visibility", "Hidden");
                SetProperty("ConcentrationTimeHasWarning", "Value", false);
                SetProperty("ConcentrationTimeWarningBack", "Visibility", "Hidden");
                SetText("ConcentrationTime", "");
                SetText("ConcentrationTimeLabel", "");
            }
            else
            {
                SetProperty("ShowConcentrationTime", "Value", true);
                SetProperty("ConcentrationTimeBack", "Visibility", "Visible");
                bool concentrationTimeWarning = DisplayHelper.GetConcentrationTimeWarning(ts);
                SetProperty("ConcentrationTimeHasWarning", "Value", concentrationTimeWarning);
                // Visibility is passed as the string Visible or Hidden, as in the other layouts.
                SetProperty("ConcentrationTimeWarningBack", "Visibility",
                    (concentrationTimeWarning ? "Visible" : "Hidden"));
                SetText("ConcentrationTime", DisplayHelper.GetConrentrationTimeFormatted(ts));
                SetText("ConcentrationTimeLabel", Language.DisplayLanguage.Instance.TecConcentrationTimeLabel);
            }
        }

        /// <summary>
        /// Overrides the empty base hook so that a clock update only touches the concentration
        /// elements.
        /// </summary>
        public override void UpdateConcentrationClock(TimeSpan? ts)
        {
            SetConcentrationTime(ts);
        }

        /// <summary>
        /// Sets both flags from JudgeValidity only when it has a value; a null leaves the earlier
        /// flags as they were. The base method has an empty body.
        /// </summary>
        public override void UpdateTryValidity(Result result)
        {
            if (result.JudgeValidity != null)
            {
                SetProperty("TryIsValid", "Value", result.JudgeValidity.Value);
                SetProperty("TryIsInvalid", "Value", !result.JudgeValidity.Value);
            }
            base.UpdateTryValidity(result);
        }
    }
}

/*
 * Fills the after-try board layout for one result. It shows the event title, competitor basics, a
 * rank or a no-mark text, an optional record, either the height block or the try/distance/wind
 * block, ruler values and the try's validity. LoadAndShow calls LoadAll and then makes every
 * element write between TransactionBegin and TransactionEnd, with ShowAsCurrent last, while a null
 * result clears the board instead. Vertical jumps and other events fill separate local strings,
 * and the group that does not apply is still written with empty values. UpdateTryValidity can also
 * be called on its own to refresh the judges' validity flags.
 */
using System;
using System.Linq;
using MoreLinq;
using norririo.competition.Converter;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Language;
using Language = norririo.resources.Language;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TecLayouts
{
    /// <summary>
    /// ContentType identifies this layout through the property inherited from TecDiBoLayout.
    /// </summary>
    public class AfterTry : TecDiBoLayout
    {
        // ----- Confstructors -----
        public AfterTry(DisplayBoardBase board)
            : base(board, "AfterTry")
        {
            ContentType = TecDisplayContent.AfteryTry;
        }

        // ----- Methods -----
        public void LoadAndShow(Result result)
        {
            // With a null result no transaction is opened and the board is cleared instead of
            // being partly filled.
            if (result == null)
            {
                ClearCurrent();
                return;
            }

            // There is no return between here and TransactionEnd, so every write below belongs to
            // this one transaction.
            TransactionBegin();
            LoadAll();

            SetEventTitle(result.Entry.HeatGroup, "", "");

            DisplayBoardHelper.SetCompetitorBasics(this, result.Entry);

            bool setNoneMark = true;
            string record = "";
            // RankOfInterestHelper picks the rank type for this entry and then looks the rank up
            // in it. A null rank sends the code into the no-mark branch.
            RankType rankOfInterest = RankOfInterestHelper.GetRankOfInterest(result.Entry);
            int? rank = RankOfInterestHelper.GetRank(result.Entry, rankOfInterest);
            if (rank != null)
            {
                SetText("Rank", rank.ToString());
                SetText("RankLabel", Language.DisplayLanguage.Instance.TecRankLabel);
                // NoMark is blanked when a rank exists, so rank and no-mark text are never both
                // filled.
                SetText("NoMark", "");
            }
            else
            {
                // Rank gets a single space here, not an empty string, while RankLabel is emptied.
                SetText("Rank", " ");
                SetText("RankLabel", "");
                // The checks run in order. Entry type WE wins over the neutral vertical-jump text,
                // which wins over the plain no-mark text.
                if (result.Entry?.Type == EntryType.WE)
                {
                    SetText("NoMark", Language.DisplayLanguage.Instance.EntryTypeWE);
                }
                else if (result.Entry?.Round.Event.Type == EventType.VerticalJump)
                {
                    SetText("NoMark", Language.DisplayLanguage.Instance.TecNoMarkNeutral);
                }
                else
                {
                    SetText("NoMark", Language.DisplayLanguage.Instance.TecNoMark);
                }
            }

            // Records are only looked up for submitted results. For any other result the record
            // block is cleared further down.
            if (result.IsSubmitted())
            {
                // The list holds pairs whose first item is the record text and whose second item
                // is compared with this result using ==. Only the first matching pair is used.
                var recordTuple = result.Entry.GetRecordStringList(true).FirstOrDefault(r => r.Item2 == result);
                if (recordTuple != null)
                {
                    record = recordTuple.Item1;
                    SetText("Record", record);
                    SetText("RecordLabel", Language.DisplayLanguage.Instance.TecRecordLabel);
                    SetText("RecordLabelShort", Language.DisplayLanguage.Instance.TecRecordLabelShort);
                    SetProperty("RecordBack", "Visibility", "Visible");
                    SetProperty("HasRecord", "Value", true);

                    // A matched record also makes the ruler block below send ResultRecord.
                    setNoneMark = false;
                }
            }

            // Runs when the result is not submitted or no record matched, and blanks every record
            // element and hides RecordBack.
            if (setNoneMark)
            {
                SetText("Record", "");
                SetText("RecordLabel", "");
                SetText("RecordLabelShort", "");
                SetProperty("RecordBack", "Visibility", "Hidden");
                SetProperty("HasRecord", "Value", false);
            }

            // All defaults are empty or false, so the branch that does not apply still blanks its
            // elements when both groups are written after the if/else.
            bool isVerticalJump = false;
            string heightText = "",
                heightLabel = "", heightLabelShort = "",
                heigjumpTries = "";

            string tryText = "", tryLabel = "", tryLabelShort = "";

            string resultValText = "";
            double distanceVal = 0;

            bool hasWind = false;
            string windText = "", windLabel = "", windLabelShort = "";

            // If any link in this chain is null, the test is false and the try/distance branch
            // runs.
            if (result?.Entry?.HeatGroup?.Round?.Event?.Type == EventType.VerticalJump)
            {
                isVerticalJump = true;
                heightText = DisplayHelper.GetHeightFormatted(result);
                heightLabel = Language.DisplayLanguage.Instance.TecHeightLabel;
                heightLabelShort = Language.DisplayLanguage.Instance.TecHeightLabelShort;
                heigjumpTries = DisplayHelper.GetHighJumpTriesFormatted(result);
            }
            else
            {
                tryText = DisplayHelper.GetTryFormatted(result);
                tryLabel = Language.DisplayLanguage.Instance.TecTryLabel;
                tryLabelShort = Language.DisplayLanguage.Instance.TecTryLabelShort;
                resultValText = DisplayHelper.GetValueFormatted(result, false);
                // A zero or negative value leaves distanceVal at 0, so the ruler then receives 0
                // as ResultDistance.
                if (result != null && result.Value > 0)
                {
                    distanceVal = result.Value;
                }

                // Wind needs both a wind value on the result and wind enabled for the event. If
                // the formatted text is blank, hasWind stays false and the labels stay empty.
                if (result.Wind != null && result.Entry.Round.Event.Wind)
                {
                    windText = DisplayHelper.GetWindFormatted(result);
                    if (!string.IsNullOrWhiteSpace(windText))
                    {
                        hasWind = true;
                        windLabel = Language.DisplayLanguage.Instance.TecWindLabel;
                        windLabelShort = Language.DisplayLanguage.Instance.TecWindLabelShort;
                    }
                }
            }

            SetProperty("IsVerticalJump", "Value", isVerticalJump);
            SetText("Height", heightText);
            SetText("HeightLabel", heightLabel);
            SetText("HeightLabelShort", heightLabelShort);
            SetText("HighJumpTries", heigjumpTries);
            // The same tries text is written under both HighJumpTries and HeighJumpTries, so an
            // element with either name receives it.
            SetText("HeighJumpTries", heigjumpTries);
            SetText("Try", tryText);
            SetText("TryLabel", tryLabel);
            SetText("TryLabelShort", tryLabelShort);
            // Best and Distance both get the same formatted value of this result.
            SetText("Best", resultValText);
            SetText("Distance", resultValText);

            SetProperty("HasWind", "Value", hasWind);
            SetText("Wind", windText);
            SetText("WindLabel", windLabel);
            SetText("WindLabelShort", windLabelShort);

            // Ruler properties are only sent when the board is a RulerDisplayBoard. Other boards
            // skip the whole block.
            RulerDisplayBoard rulerBoard = DiBo as RulerDisplayBoard;
            if (rulerBoard != null)
            {
                SetProperty("Ruler", "Offset", rulerBoard.GetOffsetToBoard(result));

                SetProperty("Ruler", "JumpRightToLeft", rulerBoard.JumpRightToLeft);

                SetProperty("Ruler", "ResultDistance", distanceVal);
                SetProperty("Ruler", "ResultDistanceText", resultValText);
                // When no record matched, ResultRecord is not written at all in this call.
                if (!setNoneMark)
                {
                    SetProperty("Ruler", "ResultRecord", record);
                }
            }

            // ValueIsValid gives a nullable bool that sets both flags as opposites. For example,
            // true gives TryIsValid true and TryIsInvalid false. When it is null, the judges'
            // validity is applied through UpdateTryValidity.
            var tryIsValidity = result.ValueIsValid();
            if (tryIsValidity != null)
            {
                SetProperty("TryIsValid", "Value", tryIsValidity.Value);
                SetProperty("TryIsInvalid", "Value", !tryIsValidity.Value);
            }
            else
            {
                UpdateTryValidity(result);
            }

            ShowAsCurrent();

            TransactionEnd();
        }



        /// <summary>
        /// Sets both flags from JudgeValidity only when it has a value; a null leaves any earlier
        /// flags unchanged. The base method in TecDiBoLayout has an empty body.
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

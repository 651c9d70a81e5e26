using System;
using System.Linq;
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
    /// Result screen for one competitor after the event: rank or no-mark, record, best attempt,
    /// wind and points.
    /// </summary>
    public class SingleResult : TecDiBoLayout
    {
        // ----- Confstructors -----
        public SingleResult(DisplayBoardBase board)
            : base(board, "SingleResult")
        {
            ContentType = TecDisplayContent.SingleResult;
        }

        // ----- Methods -----
        public void LoadAndShow(SingleEntry entry)
        {
            if (entry == null)
            {
                ClearCurrent();
                return;
            }

            TransactionBegin();
            LoadAll();

            SetEventTitle(entry, "", "");

            DisplayBoardHelper.SetCompetitorBasics(this, entry);

            RankType rankOfInterest = RankOfInterestHelper.GetRankOfInterest(entry);
            int? rank = RankOfInterestHelper.GetRank(entry, rankOfInterest);
            if (rank != null)
            {
                SetText("Rank", rank.ToString());
                SetText("RankLabel", Language.DisplayLanguage.Instance.TecRankLabel);
                SetText("NoMark", "");
                SetProperty("HasRank", "Value", true);
            }
            else
            {
                SetText("Rank", "");
                SetText("RankLabel", "");
                // A WE entry still counts as having a rank, so its no-mark text shows in the rank
                // area.
                if (entry?.Type == EntryType.WE)
                {
                    SetText("NoMark", Language.DisplayLanguage.Instance.EntryTypeWE);
                    SetProperty("HasRank", "Value", true);
                }
                else
                {
                    SetText("NoMark", Language.DisplayLanguage.Instance.TecNoMark);
                    SetProperty("HasRank", "Value", false);
                }
            }

            // Here the first record of the entry is shown, not one tied to a particular attempt.
            var recordList = entry.GetRecordStringList(true);
            if (recordList.Any())
            {
                var recordTuple = recordList.First();
                SetText("Record", recordTuple.Item1);
                SetText("RecordLabel", Language.DisplayLanguage.Instance.TecRecordLabel);
                SetText("RecordLabelShort", Language.DisplayLanguage.Instance.TecRecordLabelShort);
                SetProperty("RecordBack", "Visibility", "Visible");
                SetProperty("HasRecord", "Value", true);
            }
            else
            {
                SetText("Record", "");
                SetText("RecordLabel", "");
                SetText("RecordLabelShort", "");
                SetProperty("RecordBack", "Visibility", "Hidden");
                SetProperty("HasRecord", "Value", false);
            }

            bool isVerticalJump = false;
            string heightText = "",
                heightLabel = "", heightLabelShort = "",
                heigjumpTries = "";

            string tryText = "", tryLabel = "", tryLabelShort = "";

            string resultValText = "";
            bool hasWind = false;
            string windText = "", windLabel = "", windLabelShort = "";

            // The no-mark text stays as the result unless a valid best exists below.
            string resultText = Language.DisplayLanguage.Instance.TecNoMark;

            string pointsText = "";

            if (entry.Best != null)
            {
                if (entry?.HeatGroup?.Round?.Event?.Type == EventType.VerticalJump)
                {
                    isVerticalJump = true;
                    // On vertical jumps a height is shown only when oCount is above 0; otherwise
                    // the no-mark result remains.
                    if (entry.Best.oCount > 0)
                    {
                        heightText = DisplayHelper.GetHeightFormatted(entry.Best);
                        heightLabel = Language.DisplayLanguage.Instance.TecHeightLabel;
                        heightLabelShort = Language.DisplayLanguage.Instance.TecHeightLabelShort;
                        heigjumpTries = DisplayHelper.GetHighJumpTriesFormatted(entry.Best);
                        resultText = heightText;
                    }
                }
                else if (entry.Best.Value > 0)
                {
                    tryText = DisplayHelper.GetTryFormatted(entry.Best);
                    tryLabel = Language.DisplayLanguage.Instance.TecTryLabel;
                    tryLabelShort = Language.DisplayLanguage.Instance.TecTryLabelShort;
                    resultValText = DisplayHelper.GetValueFormatted(entry.Best, true);
                    resultText = resultValText;

                    if (entry.Best.Wind != null && entry.Round.Event.Wind)
                    {
                        windText = DisplayHelper.GetWindFormatted(entry.Best);
                        if (!string.IsNullOrWhiteSpace(windText))
                        {
                            hasWind = true;
                            windLabel = Language.DisplayLanguage.Instance.TecWindLabel;
                            windLabelShort = Language.DisplayLanguage.Instance.TecWindLabelShort;
                        }
                    }
                }

                // Points are filled whenever a best exists, even when the result text stays
                // no-mark.
                pointsText = DisplayHelper.GetSinglePoints(entry);
            }

            SetProperty("IsVerticalJump", "Value", isVerticalJump);
            SetText("Height", heightText);
            SetText("HeightLabel", heightLabel);
            SetText("HeightLabelShort", heightLabelShort);
            SetText("HeighJumpTries", heigjumpTries);
            SetText("Try", tryText);
            SetText("TryLabel", tryLabel);
            SetText("TryLabelShort", tryLabelShort);
            SetText("Best", resultValText);
            SetText("Distance", resultValText);

            SetProperty("HasWind", "Value", hasWind);
            SetText("Wind", windText);
            SetText("WindLabel", windLabel);
            SetText("WindLabelShort", windLabelShort);

            SetText("Result", resultText);

            SetText("SinglePoints", pointsText);

            ShowAsCurrent();

            TransactionEnd();
        }
    }
}

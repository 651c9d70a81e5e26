using System;
using norririo.competition.Converter;
using norririo.resources.Language;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TimingLayouts
{
    /// <summary>
    /// Introduction of one athlete, with season best and personal best.
    /// </summary>
    public class SinglePresentation : TimingDiBoLayout
    {
        private EntryBestsValueConverter ebvc = new EntryBestsValueConverter();

        public SinglePresentation(TimingDisplayBoard board)
            : base(board, "SinglePresentation")
        {
            ContentType = TimingDisplayContent.SinglePresentation;
        }

        public void LoadAndShow(SingleEntry entry)
        {
            if (entry == null)
            {
                ClearCurrent();
                return;
            }

            TransactionBegin();
            LoadAll();

            SetEventTitle(entry.HeatGroup, "", "");
            DisplayBoardHelper.SetCompetitorBasics(this, entry);
            SetText("Position", entry.PositionForDisplay);

            string labels = "";
            string boundle1 = "";
            string boundle1Label = "";
            string boundle2 = "";
            string boundle2Label = "";

            // SB and PB are always converted and formatted the same way. A blank result hides the
            // value and its label.
            string sb = (string)ebvc.Convert(entry.Seasonbest, typeof(string), entry, null);
            sb = DisplayHelper.FormartValue(sb, true);
            string sbLabel = !string.IsNullOrWhiteSpace(sb) ? DisplayLanguage.Instance.EntrySBLabel : "";
            SetText("SB", sb);
            SetText("SBLabel", sbLabel);
            SetProperty("HasSB", "Value", !string.IsNullOrWhiteSpace(sb));
            string pb = (string)ebvc.Convert(entry.Personalbest, typeof(string), entry, null);
            pb = DisplayHelper.FormartValue(pb, true);
            string pbLabel = !string.IsNullOrWhiteSpace(pb) ? DisplayLanguage.Instance.EntryPBLabel : "";
            SetText("PB", pb);
            SetText("PBLabel", pbLabel);
            SetProperty("HasPB", "Value", !string.IsNullOrWhiteSpace(pb));

            // The record slots are filled in order. When only PB exists, it moves to slot 1 so
            // slot 1 is never empty while slot 2 has a value. Example: only PB 10.12 gives Record1
            // = PB label with 10.12, and Record2 empty.
            if (!string.IsNullOrWhiteSpace(sb))
            {
                boundle1 = sb;
                boundle1Label = sbLabel;
                // Combined single line for layouts with one text field, for example "SB: 10.20
                // PB: 10.12", with three spaces between the parts.
                labels += boundle1Label + ": " + boundle1;
                if (!string.IsNullOrWhiteSpace(pb))
                {
                    boundle2 = pb;
                    boundle2Label = pbLabel;
                    labels += "   " + boundle2Label + ": " + boundle2;
                }
            }
            else if (!string.IsNullOrWhiteSpace(pb))
            {
                boundle1 = pb;
                boundle1Label = pbLabel;
                labels += boundle1Label + ": " + boundle1;
            }

            SetText("RecordLabel1", boundle1Label);
            SetText("Record1", boundle1);
            SetProperty("HasRecord1", "Value", !string.IsNullOrWhiteSpace(boundle1));

            SetText("RecordLabel2", boundle2Label);
            SetText("Record2", boundle2);
            SetProperty("HasRecord2", "Value", !string.IsNullOrWhiteSpace(boundle2));

            SetText("Records", labels);
            SetProperty("HasRecords", "Value", !string.IsNullOrWhiteSpace(labels));

            ShowAsCurrent();
            TransactionEnd();
        }
    }
}

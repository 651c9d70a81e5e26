/*
 * Shows a heat group's start list: header, title, and a table row per entry. Each row has the
 * basic competitor columns, the position, and either an IRM text or the formatted season and
 * personal bests with their labels. The table is rebuilt from the given list and handed to the
 * List element in one transaction before ShowAsCurrent. A null heat group clears the current
 * layout.
 */
using System;
using System.Collections.Generic;
using DisplayBoard.Communication;
using norririo.competition.Converter;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Language;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TimingLayouts
{
    public class StartList : TimingDiBoLayout
    {
        /// <summary>
        /// Converts Seasonbest and Personalbest values to text in the context of their entry.
        /// </summary>
        private EntryBestsValueConverter ebvc = new EntryBestsValueConverter();

        public StartList(TimingDisplayBoard board)
            : base(board, "Startlist")
        {
            ContentType = TimingDisplayContent.StartList;
        }

        public void LoadAndShow(HeatGroup hg, List<SingleEntry> list)
        {
            if (hg == null)
            {
                ClearCurrent();
                return;
            }
            
            TransactionBegin();
            LoadAll();

            SetEventTitle(hg, "", "");
            SetHeatGroupHeader(hg);
            SetText("ListTitle", DisplayLanguage.Instance.ListTitleStartList);
            ListData ld = new ListData();
            FillListWithBasicCompetitorColumns(ld);
            ld.Table.Columns.Add("Position", typeof(string));
            ld.Table.Columns.Add("SB", typeof(string));
            ld.Table.Columns.Add("SBLabel", typeof(string));
            ld.Table.Columns.Add("PB", typeof(string));
            ld.Table.Columns.Add("PBLabel", typeof(string));
            ld.Table.Columns.Add("IRM", typeof(string));
            ld.Table.Columns.Add("HasIRM", typeof(bool));

            // Rows are indexed from 0 in list order, so the displayed order is the order of the
            // given list.
            int index = 0;
            foreach (SingleEntry se in list)
            {
                var dr = ld.Table.NewRow();
                dr["Index"] = index++;
                FillListRowWithBasicCompetitorInfo(se, dr);
                dr["Position"] = se.PositionForDisplay;
                string irm = DisplayHelper.GetNonStartOrDSQ(se);
                // An entry with an IRM text from GetNonStartOrDSQ gets only IRM and HasIRM, and
                // its SB, PB and label cells stay DBNull. Rows without an IRM leave IRM and HasIRM
                // unset.
                if (!string.IsNullOrWhiteSpace(irm))
                {
                    dr["IRM"] = irm;
                    dr["HasIRM"] = true;
                }
                else
                {
                    string sb = (string)ebvc.Convert(se.Seasonbest, typeof(string), se, null);
                    sb = DisplayHelper.FormartValue(sb, true);
                    dr["SB"] = sb;
                    // A label is written only beside a non-blank best, so an empty best leaves its
                    // label cell DBNull.
                    if (!string.IsNullOrWhiteSpace(sb))
                    {
                        dr["SBLabel"] = DisplayLanguage.Instance.EntrySBLabel;
                    }
                    string pb = (string)ebvc.Convert(se.Personalbest, typeof(string), se, null);
                    pb = DisplayHelper.FormartValue(pb, true);
                    dr["PB"] = pb;
                    if (!string.IsNullOrWhiteSpace(pb))
                    {
                        dr["PBLabel"] = DisplayLanguage.Instance.EntryPBLabel;
                    }
                    
                }


                ld.Table.Rows.Add(dr);
            }

            SetProperty("List", "Data", ld);

            ShowAsCurrent();
            TransactionEnd();
        }


    }
}

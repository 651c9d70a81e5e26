/*
 * Shows the winners list of a heat group: the event title, then one row per given entry with basic
 * competitor data, rank, result, qualification and single points. A null heat group clears the
 * board's current layout instead of loading anything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DisplayBoard.Communication;
using norririo.competition.Helper;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TecLayouts
{
  public class Winners : TecDiBoLayout
  {
    public Winners(DisplayBoardBase board) : base(board, "Winners")
    {
      ContentType = TecDisplayContent.Winners;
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

      SetEventTitle(hg);

      // Qualification is filled only when this round is not the event's last round; in the last
      // round the column is blank.
      var showQualification = hg.Round.Event.LastRound != hg.Round;
      
      var listData = new ListData();
      FillListWithBasicCompetitorColumns(listData);
      listData.Table.Columns.Add("Rank", typeof(string));
      listData.Table.Columns.Add("Result", typeof(string));
      listData.Table.Columns.Add("Qualification", typeof(string));
      listData.Table.Columns.Add("SinglePoints", typeof(string));
      var roi = RankOfInterestHelper.GetRankOfInterest(hg.Round);

      // Rows follow the order of the given list, with Index as the position in it. Rank text uses
      // the round's rank of interest.
      var index = 0;
      foreach (var entry in list)
      {
        var row = listData.Table.NewRow();
        row["Index"] = index++;
        FillListRowWithBasicCompetitorInfo(entry, row);

        row["Rank"] = DisplayHelper.GetRankOrNoMarkText(entry, roi, false);
        row["Result"] = DisplayHelper.GetValue(entry);
        if(showQualification)
          row["Qualification"] = entry.DirectQualification;
        else 
          row["Qualification"] = "";
        row["SinglePoints"] = DisplayHelper.GetSinglePoints(entry);

        listData.Table.Rows.Add(row);
      }

      SetProperty("List", "Data", listData);
      
      ShowAsCurrent();

      TransactionEnd();
    }
  }
}

/*
 * Drives a ranking layout for transponder timing, covering the heat clock texts and single and
 * team rankings for one intermediate. Each ranking is shown three ways: a full list, a window of
 * the latest arrivals and a podium. LoadAndShow loads the layout and sets everything before
 * showing it. UpdateList and UpdateRunTime refresh one part inside their own transaction, without
 * reloading or re-showing. The board decides how many ranked entries count as arrived, through
 * GetRankingMaxCount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DisplayBoard.Communication;
using MoreLinq;
using norririo.competition.Helper;
using norririo.competition.LiveCommunicator;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Language;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.NonStadiumTimingLayouts
{
  public class Ranking : NonStadiumTimingDiBoLayout
  {
    public Ranking(NonStadiumTimingDisplayBoard board) : base(board, "Ranking")
    {
      ContentType = NonStadiumTimingDisplayContent.Ranking;
    }

    /// <summary>
    /// singleLines and teamLines size the latest-arrivals windows for singles and teams.
    /// </summary>
    public void LoadAndShow(LiveHeatClockState hcs, LiveTransponderHandlerIntermediateData id, int singleLines = 3,
      int teamLines = 3)
    {
      TransactionBegin();
      LoadAll();

      SetHeatClockState(hcs);
      SetSingleLists(id, singleLines);
      SetTeamLists(id, teamLines);

      ShowAsCurrent();

      TransactionEnd();
    }

    /// <summary>
    /// The constructor only accepts a NonStadiumTimingDisplayBoard, so this cast matches the stored
    /// board.
    /// </summary>
    private NonStadiumTimingDisplayBoard Board =>
      (NonStadiumTimingDisplayBoard) DiBo;

    /// <summary>
    /// Rewrites only the single lists or only the team lists; numLines sizes that kind's
    /// latest-arrivals window.
    /// </summary>
    public void UpdateList(LiveTransponderHandlerIntermediateData id, bool isTeam, int numLines = 3)
    {
      TransactionBegin();

      if (isTeam)
        SetTeamLists(id, numLines);
      else
        SetSingleLists(id, numLines);

      TransactionEnd();
    }

    public void UpdateRunTime(LiveHeatClockState hcs)
    {
      TransactionBegin();

      SetHeatClockState(hcs);

      TransactionEnd();
    }

    private void SetSingleLists(LiveTransponderHandlerIntermediateData id,int numLines)
    {
      // Missing intermediate data empties all three single lists, so stale rows are not left on
      // screen.
      if(id == null)
      {
        SetProperty("List", "Data", new ListData());
        SetProperty("LastArrivals", "Data", new ListData());
        SetProperty("Podium", "Data", new ListData());
        return;
      }
      
      // A missing ranking becomes an empty list, so the steps below work on zero entries.
      var allEntries = id.SingleRanking?.ToList() ?? new List<LiveTransponderHandlerSingleRankingEntry>();

      var listData = GetSingleListData(id, allEntries);
      SetProperty("List", "Data", listData);

      // First keeps as many leading entries as the board counts, then the last numLines of those,
      // at least one. For example, with 10 entries, a board count of 6 and numLines 3, this gives
      // the 4th to 6th entries.
      var lastEntries = allEntries
        .Take(Board.GetRankingMaxCount(false, allEntries.Count))
        .TakeLast(Math.Max(1, numLines)).ToList();
      var listDataFinish = GetSingleListData(id, lastEntries);
      SetProperty("LastArrivals", "Data", listDataFinish);

      //podium (if finished)
      ListData listDataPodium = new ListData();
      // The podium is filled only at the finish intermediate. It takes every entry ranked 1 to 3,
      // so tied ranks can give more than three rows; unranked entries are left out.
      if(id.Intermediate.IsFinish)
      {
        var podiumEntries = allEntries.Where(e => e.StateItem.Rank.HasValue && e.StateItem.Rank.Value <= 3).ToList();
        listDataPodium = GetSingleListData(id, podiumEntries);
      }

      SetProperty("Podium", "Data", listDataPodium);
    }


    private void SetTeamLists(LiveTransponderHandlerIntermediateData id,int numLines)
    {
      // Same as the single lists, but also sets HasTeams to false.
      if(id == null)
      {
        SetProperty("TeamList", "Data", new ListData());
        SetProperty("TeamLastArrivals", "Data", new ListData());
        SetProperty("TeamPodium", "Data", new ListData());
        SetProperty("HasTeams", "Value", false);
        return;
      }

      var allEntries = id.TeamRanking?.ToList() ?? new List<LiveTransponderHandlerTeamRankingEntry>();
            
      var listData = GetTeamListData(id, allEntries);
      SetProperty("TeamList", "Data", listData);

      var lastEntries = allEntries
        .Take(Board.GetRankingMaxCount(true, allEntries.Count))
        .TakeLast(Math.Max(1, numLines)).ToList();
      var listDataFinish = GetTeamListData(id, lastEntries);
      SetProperty("TeamLastArrivals", "Data", listDataFinish);

      //podium (if finished)
      ListData listDataPodium = new ListData();
      if(id.Intermediate.IsFinish)
      {
        // If TeamRanking is null, podiumEntries is null and GetTeamListData returns an empty
        // ListData.
        var podiumEntries = id.TeamRanking
          ?.Where(e => e.StateItem.Rank.HasValue && e.StateItem.Rank.Value <= 3).ToList();
        listDataPodium = GetTeamListData(id, podiumEntries);
      }

      SetProperty("TeamPodium", "Data", listDataPodium);

      // HasTeams is true only when the team ranking holds at least one entry.
      SetProperty("HasTeams", "Value", id.TeamRanking != null && id.TeamRanking.Any());
    }
    

    /// <summary>
    /// Builds single rows from the timing state items rather than competitor objects, so columns
    /// like Name, Infix and Club stay empty. Flag receives the nation value.
    /// </summary>
    private ListData GetSingleListData(LiveTransponderHandlerIntermediateData id,
      List<LiveTransponderHandlerSingleRankingEntry> list)
    {
      if(id == null || list == null)
        return new ListData();

      var listData = new ListData();
      FillListWithBasicCompetitorColumns(listData);
      listData.Table.Columns.Add("Rank", typeof(string));
      listData.Table.Columns.Add("Result", typeof(string));
      listData.Table.Columns.Add("ResultTime", typeof(string));
      listData.Table.Columns.Add("ResultGap", typeof(string));
      listData.Table.Columns.Add("IsPhotoFinish", typeof(bool));

      // Index is the zero-based position in the given list, so it restarts at 0 for the
      // latest-arrivals and podium lists.
      var idx = 0;
      foreach (var entry in list)
      {
        var row = listData.Table.NewRow();
        row["Index"] = idx++;

        row["Bib"] = entry.StateItem.Bib;
        row["Lastname"] = entry.StateItem.Lastname;
        row["Firstname"] = entry.StateItem.Firstname;
        row["DisplayName"] = entry.StateItem.DisplayName;
        row["DisplayNameShort"] = entry.StateItem.GfxNameShort;
        row["Nation"] = entry.StateItem.Nation;
        row["Flag"] = entry.StateItem.Nation;
        
        // The rank text is the number, "-" when unranked, or the photo finish judgement text when
        // the entry is under photo review.
        var rank = entry.StateItem.Rank.HasValue ? entry.StateItem.Rank.Value.ToString() : "-";
        if(entry.StateItem.Photo)
          rank = DisplayLanguage.Instance.PhotofinishJudgement;
        row["Rank"] = rank;
        row["IsPhotoFinish"] = entry.StateItem.Photo;

        // Result shows the gap with a "+" when there is one, and the time otherwise. For example,
        // time "1:02:30" and gap "0:45" give Result "+0:45", ResultTime "1:02:30" and ResultGap
        // "+0:45". A photo finish blanks only Result.
        var time = entry.StateItem.FormattedTime;
        var result = time;
        var gap = "";
        if(!string.IsNullOrWhiteSpace(entry.StateItem.FormattedGap))
        {
          gap = "+"+ entry.StateItem.FormattedGap;
          result = gap;
        }
        
        if(entry.StateItem.Photo)
          result = ""; //not considered as Gap

        row["Result"] = result;
        row["ResultTime"] = time;
        row["ResultGap"] = gap;
        
        listData.Table.Rows.Add(row);
      }

      return listData;
    }

    /// <summary>
    /// Team rows put the name in Name and its uppercase form in DisplayName, DisplayNameShort and
    /// Club. Result holds the team's points, and rank uses "-" when unranked.
    /// </summary>
    private ListData GetTeamListData(LiveTransponderHandlerIntermediateData id,
      List<LiveTransponderHandlerTeamRankingEntry> list)
    {
      if(id == null || list == null)
        return new ListData();

      var listData = new ListData();
      listData.Table.Columns.Add("Name", typeof(string));
      listData.Table.Columns.Add("DisplayName", typeof(string));
      listData.Table.Columns.Add("DisplayNameShort", typeof(string));
      listData.Table.Columns.Add("Club", typeof(string));
      listData.Table.Columns.Add("Nation", typeof(string));
      listData.Table.Columns.Add("Flag", typeof(string));
      listData.Table.Columns.Add("Rank", typeof(string));
      listData.Table.Columns.Add("Result", typeof(string));      

      var idx = 0;
      foreach (var entry in list)
      {
        var row = listData.Table.NewRow();
        row["Index"] = idx++;
        
        row["Name"] = entry.StateItem.Name;
        row["DisplayName"] = entry.StateItem.Name.ToUpperInvariant();
        row["DisplayNameShort"] = entry.StateItem.Name.ToUpperInvariant();
        row["Club"] = entry.StateItem.Name.ToUpperInvariant();

        row["Nation"] = entry.StateItem.Nation;
        row["Flag"] = entry.StateItem.Nation;

        var rank = entry.StateItem.Rank.HasValue ? entry.StateItem.Rank.Value.ToString() : "-";
        row["Rank"] = rank;

        var result = entry.StateItem.Points;
        row["Result"] = result;

        listData.Table.Rows.Add(row);
      }

      return listData;
    }
  }
}

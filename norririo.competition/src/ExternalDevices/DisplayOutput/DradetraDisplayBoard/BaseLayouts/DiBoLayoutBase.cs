/*
 * Binds one layout file to a display board and sends all of its output to that board's single
 * client. It also gives subclasses shared helpers for event titles, heat group headers and basic
 * competitor list columns and rows. The layouts shown here follow one pattern: TransactionBegin,
 * LoadAll, set texts and properties, ShowAsCurrent, then TransactionEnd. The board's CurrentLayout
 * is shared state: ShowAsCurrent points it at this layout, and ClearCurrent nulls it and blanks
 * the client. Rows are written by column name, so FillListWithBasicCompetitorColumns must run on a
 * table before FillListRowWithBasicCompetitorInfo fills rows of it.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DisplayBoard.Client;
using DisplayBoard.Communication;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts
{
  public class DiBoLayoutBase : DisplayBoardClientLayout
  {
    public DisplayBoardBase DiBo;

    /// <summary>
    /// Outputs holds only the board's client, so everything this layout sets or shows goes to that
    /// one client.
    /// </summary>
    protected DiBoLayoutBase(DisplayBoardBase board, string filename) : base(filename)
    {
      DiBo = board;

      Outputs = new List<DisplayBoardClient>() { DiBo.DiBoClient };
    }

    

    /// <summary>
    /// Shows every element and then records this layout as the board's current one; the layouts
    /// here call it after their content is set and before the transaction ends.
    /// </summary>
    protected void ShowAsCurrent()
    {
      ShowAll(true);
      DiBo.CurrentLayout = this;
    }
    /// <summary>
    /// Resets the board's record of the current layout and blanks the client; Winners uses this
    /// when it has no heat group to show.
    /// </summary>
    protected void ClearCurrent()
    {
      DiBo.CurrentLayout = null;
      DiBo.DiBoClient.Clear();
    }

    /// <summary>
    /// Takes the round from the heat group and passes no class, so the title is scoped to the heat
    /// group.
    /// </summary>
    protected virtual void SetEventTitle(HeatGroup hg, string listTitle = "", string windInfo = "")
    {
      SetEventTitle(hg, hg?.Round, null, listTitle, windInfo);
    }

    /// <summary>
    /// The entry's rank of interest picks the scope. Class rank gives the round plus the entry's
    /// class. Round or alternative rank gives the round alone with no heat group. Anything else
    /// gives the entry's heat group.
    /// </summary>
    protected virtual void SetEventTitle(SingleEntry entry, string listTitle = "", string windInfo = "")
    {
      var roi = RankOfInterestHelper.GetRankOfInterest(entry);

      if(roi == RankType.ClassRank)
      {
        SetEventTitle(null, entry?.Round, entry?.Class, listTitle, windInfo);
      }
      else if(roi == RankType.RoundRank || roi == RankType.AlternativeRank)
      {
        SetEventTitle(null, entry?.Round, null, listTitle, windInfo);
      }
      else
      {
        SetEventTitle(entry?.HeatGroup, entry?.Round, null, listTitle, windInfo);
      }
    }

    /// <summary>
    /// A heat group's round overrides the round argument. Without an event, the name texts and
    /// InternationalShort are blanked and nothing else is set.
    /// </summary>
    protected virtual void SetEventTitle(HeatGroup hg, Round round, Class classOnly, string listTitle = "", string windInfo = "")
    {
      if(hg?.Round != null)
        round = hg.Round;

      if(round?.Event == null)
      {
        SetText("EventTitle", "");
        SetText("EventNameWithClass", "");
        SetText("UnitDisplayNameShort", "");
        SetText("UnitDisplayName", "");
        SetText("PhaseDisplayNameShort", "");
        SetText("PhaseDisplayName", "");
        SetText("EventDisplayNameShort", "");
        SetText("EventDisplayName", "");
        SetProperty("InternationalShort", "Value", "");
        return;
      }

      var ename = DisplayHelper.GetSingleEventName(hg, round, classOnly, false);

      // Blank parts are skipped. For example, name "100m Men", list title "Results" and wind
      // "+1.2" give "100m Men - Results | +1.2".
      var title = ename;
      if(!string.IsNullOrWhiteSpace(listTitle))
        title += " - " + listTitle;

      if(!string.IsNullOrWhiteSpace(windInfo))
        title += " | " + windInfo;

      SetText("EventTitle", title);
      SetText("EventNameWithClass", ename);
      SetText("UnitDisplayNameShort", hg?.ExtraNames?.DisplayBoard?.ShortName);
      SetText("UnitDisplayName", hg?.ExtraNames?.DisplayBoard?.Name);
      SetText("PhaseDisplayNameShort", round.ExtraNames?.DisplayBoard?.ShortName);
      SetText("PhaseDisplayName", round.ExtraNames?.DisplayBoard?.Name);
      SetText("EventDisplayNameShort", round.Event?.ExtraNames?.DisplayBoard?.ShortName);
      SetText("EventDisplayName", round.Event?.ExtraNames?.DisplayBoard?.Name);
      SetText("EventName", round.Event?.NameWithInfo);
      // Uses the explicit class's short form if one is given; otherwise falls back to the class
      // the helper derives from the heat group and round.
      SetText("ClassName", classOnly?.Short ?? DisplayHelper.GetSingleEventClass(hg, round));

      SetProperty("InternationalShort", "Value", round.Event?.InternationalShort);
    }

    /// <summary>
    /// Header2 is the squad name plus " - " when there is a squad. It then adds the heat group name
    /// if more than one heat group in the round shares that squad, and the round name otherwise.
    /// </summary>
    protected virtual void SetHeatGroupHeader(HeatGroup hg)
    {
      var target = "";
      if(hg?.Squad != null)
        target += hg.Squad.Name + " - ";

      // The count includes hg itself. A null hg makes the lifted comparison false, so target stays
      // empty.
      if(hg?.Round?.HeatGroups?.Count(h => hg.Squad == h.Squad) > 1)
        target += hg?.Name;
      else
        target += hg?.Round?.Name;

      string h1 = hg?.Round?.Event?.DetailNameWithInfo;
      // Falls back to the detail name without info when the info text already appears in Header2,
      // so it is not shown twice.
      if (!string.IsNullOrWhiteSpace(hg?.Round?.Event?.EventInfo) && target.Contains(hg.Round.Event.EventInfo))
          h1 = hg.Round.Event.DetailName;

      SetText("Header1", h1);
      SetText("Header2", target);
    }

    /// <summary>
    /// Single competitors get their name parts, with the last name uppercased only when their
    /// competition says so; a missing competition means no uppercasing. Other competitor types put
    /// the competitor name into every name field and leave first name and infix blank.
    /// </summary>
    protected virtual void FillListRowWithBasicCompetitorInfo(SingleEntry entry, DataRow row)
    {
      var c = entry.Competitor;
      if (c.Type == CompetitorType.Single)
      {
        var upper = c.Competition?.LastnameUppercase ?? false;
        row["Lastname"] = upper ? c.InfixLastname?.ToUpperInvariant() : c.InfixLastname;
        row["Firstname"] = c.Firstname;
        row["Infix"] = c.Infix;
        row["Name"] = DisplayHelper.GetCompetitorName(c, upper);
        row["FirstnameLastnameUpper"] = DisplayHelper.GetName(c, true, true);

        row["DisplayName"] = c.ExtraNames?.DisplayBoard?.Name;
        row["DisplayNameShort"] = c.ExtraNames?.DisplayBoard?.ShortName;
      }
      else
      {
        row["Lastname"] = c.Name;
        row["Firstname"] = "";
        row["Infix"] = "";
        row["Name"] = c.Name;
        row["FirstnameLastnameUpper"] = DisplayHelper.GetName(c, true, true);

        row["DisplayName"] = c.Name;
        row["DisplayNameShort"] = c.Name;
      }

      row["Gender"] = DisplayHelper.GetGenderCode(c);
      row["Class"] = entry.Class.ParaOrShort;

      row["Bib"] = c.Bib;
      row["Club"] = c.Club?.Name;

      var nt = NationText.ToSelectedNationText(c);
      row["Nation"] = nt;
      row["Flag"] = NationText.ToSelectedNationFlagName(c);
      // For example, club "X" and nation "GER" give "X, GER". Without a club the result is ",
      // GER", and a blank nation leaves only the club name.
      row["ClubAndNation"] = c.Club?.Name + (string.IsNullOrWhiteSpace(nt) ? "" : ", " + nt);
    }


    /// <summary>
    /// Adds the columns FillListRowWithBasicCompetitorInfo writes; callers add their own extra
    /// columns after this.
    /// </summary>
    protected virtual void FillListWithBasicCompetitorColumns(ListData listData)
    {
      listData.Table.Columns.Add("Bib", typeof(string));
      listData.Table.Columns.Add("Lastname", typeof(string));
      listData.Table.Columns.Add("Firstname", typeof(string));
      listData.Table.Columns.Add("Infix", typeof(string));
      listData.Table.Columns.Add("Name", typeof(string));
      listData.Table.Columns.Add("FirstnameLastnameUpper", typeof(string));
      listData.Table.Columns.Add("DisplayName", typeof(string));
      listData.Table.Columns.Add("DisplayNameShort", typeof(string));
      listData.Table.Columns.Add("Gender", typeof(string));
      listData.Table.Columns.Add("Club", typeof(string));
      listData.Table.Columns.Add("Nation", typeof(string));
      listData.Table.Columns.Add("Flag", typeof(string));
      listData.Table.Columns.Add("ClubAndNation", typeof(string));
      listData.Table.Columns.Add("Class", typeof(string));
    }

  }
}

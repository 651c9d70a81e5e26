/*
 * Builds the two blocks of a medal-table printout. The header block is a single row with
 * nation-or-club, gold, silver, bronze and total labels. The content block emits one table row per
 * medal standing. The content block loads, filters and sorts the standings once in its constructor
 * and fixes LineCount from the result; each GetCurrentLine call then renders the standing at
 * CurrentLineIndex. Both blocks use the same six column widths and a thin right border on column
 * 1, so the header labels line up over the data, and column 0 stays empty in both.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources.Printing;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.competition.Helper;

namespace norririo.Printing.Medalstanding
{
  public class MedalstandingBlock : TableLinebasedPrintBlock
  {
    public MedalstandingBlock(Competition competition, bool sortByNation,
      bool onlyRanked, bool useClassRank)
    {
      this.competition = competition;
      SortByNation = sortByNation;
      // Filtering and sorting happen only in this constructor, so setting SortByNation after
      // construction does not reorder the list.
      medalStandings = competition.GetMedalStandings(useClassRank, true);
      if (onlyRanked)
      {
        // When onlyRanked is set, standings whose Rank is null are dropped.
        medalStandings = medalStandings.Where(ms => ms.Rank.HasValue).ToList();
      }
      if (SortByNation)
      {
        // OrderBy is stable, so standings that share a club name keep the relative order
        // GetMedalStandings returned them in.
        medalStandings = medalStandings.OrderBy(m => m.Club?.Name).ToList();
      }
      // LineCount must equal the list length because GetCurrentLine indexes medalStandings
      // directly with CurrentLineIndex, which therefore has to stay between 0 and LineCount - 1.
      LineCount = medalStandings.Count;

      Type = PrintBlockType.Content;

      rt_Template = new RenderTable();
      // The widths total 18 inches (0.75 + 7.25 + 4 × 2.50) and must stay equal to the header
      // block's widths, or the labels drift away from the values beneath them.
      rt_Template.Cols[0].Width = new Unit(0.75, UnitTypeEnum.Inch);
      rt_Template.Cols[1].Width = new Unit(7.25, UnitTypeEnum.Inch);
      rt_Template.Cols[2].Width = new Unit(2.50, UnitTypeEnum.Inch);
      rt_Template.Cols[3].Width = new Unit(2.50, UnitTypeEnum.Inch);
      rt_Template.Cols[4].Width = new Unit(2.50, UnitTypeEnum.Inch);
      rt_Template.Cols[5].Width = new Unit(2.50, UnitTypeEnum.Inch);

      rt_Template.Cols[1].Style.Borders.Right = thinLine;
    }

    public bool SortByNation { get; set; }
    public Competition competition { get; set; }
    public override RenderObject GetCurrentLine()
    {
        var rowIndex = 0;

        var standing = medalStandings[CurrentLineIndex];

        // Fills row 0 of rt_Data for the standing at CurrentLineIndex. Column 0 gets no content,
        // matching the empty header cell above it.
        rt_Data.Cells[rowIndex, 1].RenderObject = new RenderText(standing.Club.Name, boldFont, AlignHorzEnum.Left);
        rt_Data.Cells[rowIndex, 2].RenderObject = new RenderText(standing.Gold.ToString(), boldFont, AlignHorzEnum.Center);
        rt_Data.Cells[rowIndex, 3].RenderObject = new RenderText(standing.Silver.ToString(), boldFont, AlignHorzEnum.Center);
        rt_Data.Cells[rowIndex, 4].RenderObject = new RenderText(standing.Bronze.ToString(), boldFont, AlignHorzEnum.Center);
        rt_Data.Cells[rowIndex, 5].RenderObject = new RenderText(standing.Total.ToString(), boldFont, AlignHorzEnum.Center);

        return rt_Data;
    }

    private readonly List<MedalStanding> medalStandings;
  }
  public class MedalstandingHeaderBlock : BlockbasedPrintBlock
  {
    public MedalstandingHeaderBlock(Competition competition, bool sortByNation)
    {
      this.competition = competition;
      SortByNation = sortByNation;

      Type = PrintBlockType.Header;
    }

    public bool SortByNation { get; set; }
    public Competition competition { get; set; }

    public override RenderObject getContentBlock()
    {
      var area = new RenderArea();

      var headerTable1 = new RenderTable();
      area.Children.Add(headerTable1);

      headerTable1.Cols[0].Width = new Unit(0.75, UnitTypeEnum.Inch);
      headerTable1.Cols[1].Width = new Unit(7.25, UnitTypeEnum.Inch);
      headerTable1.Cols[2].Width = new Unit(2.50, UnitTypeEnum.Inch);
      headerTable1.Cols[3].Width = new Unit(2.50, UnitTypeEnum.Inch);
      headerTable1.Cols[4].Width = new Unit(2.50, UnitTypeEnum.Inch);
      headerTable1.Cols[5].Width = new Unit(2.50, UnitTypeEnum.Inch);

      // The first label reads nation for international printouts and club otherwise, while the
      // data rows print Club.Name in both cases.
      if (competition.IsInternationalPrintout)
      {
        headerTable1.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:nation"), boldFont, AlignHorzEnum.Left);
      }
      else
      {
        headerTable1.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), boldFont, AlignHorzEnum.Left);
      }

      headerTable1.Cells[0, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:gold"), boldFont, AlignHorzEnum.Center);
      headerTable1.Cells[0, 3].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:silver"), boldFont, AlignHorzEnum.Center);
      headerTable1.Cells[0, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:bronze"), boldFont, AlignHorzEnum.Center);
      headerTable1.Cells[0, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:total"), boldFont, AlignHorzEnum.Center);

      // The bottom border separates the single label row from the data rows. The right border on
      // column 1 repeats the one on the content template, so the divider continues from header
      // into data.
      headerTable1.Rows[0].Style.Borders.Bottom = thinLine;
      headerTable1.Rows[0].Height = normalHeaderHeight;
      headerTable1.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;

      headerTable1.Cols[1].Style.Borders.Right = thinLine;

      return area;
    }
  }
}

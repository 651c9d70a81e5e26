/*
 * Prints a round's multi-entry appeal list as a header block and a content block. The header block
 * holds the round's registration header and a column-label row; the content block renders one
 * entry per line. Both blocks derive the same column layout from PrintOptions: box, bib, name and
 * birthdate columns, an optional class column, nation and club columns, an optional squad column,
 * and two value columns whose meaning depends on ValueSelection. A local counter named extra
 * shifts every later column index by one for each optional column that is enabled. The template
 * widths, header labels and data cells must apply that shift identically, or labels and values
 * fall into different columns.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using norririo.Converter;
using norririo.competition;
using norririo.resources.Printing;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.competition.Converter;
using static norririo.Printing.Printings;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;
using norririo.competition.Helper;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;

namespace norririo.Printing.MultiAppeallist
{
  public class MultiAppeallistContentBlock : TableLinebasedPrintBlock
  {
    public MultiAppeallistContentBlock(PrintContainer printContainer, PrintOptions options)
    {
      lpc = printContainer;
      squad = lpc.Squad;
      round = lpc.Round;
      Type = PrintBlockType.Content;
      // The entries are copied into a list once, so LineCount and CurrentLineIndex refer to that
      // list in the order the container supplied.
      orderedEntries = printContainer.MultiEntries.ToList();
      LineCount = orderedEntries.Count;
      _options = options;

      rt_Template = new RenderTable();
      rt_Template.Cols[0].Width = new Unit(1, UnitTypeEnum.Inch);
      rt_Template.Cols[1].Width = new Unit(1.50, UnitTypeEnum.Inch);
      rt_Template.Cols[2].Width = new Unit(5, UnitTypeEnum.Inch);
      // International printouts widen the birthdate column to 3 inches and shrink the club column
      // at 5 + extra to 1 inch, where the club text is printed empty.
      rt_Template.Cols[3].Width = round.Event.Competition.IsInternationalPrintout ? new Unit(3, UnitTypeEnum.Inch) : new Unit(1.50, UnitTypeEnum.Inch);
      int extra = 0;
      // With ClassColumn on, class sits at column 4 and nation moves to 5. With SquadColumn also
      // on, extra becomes 2 and the value columns end at 8 and 9, ten columns in all. With neither
      // option on, the last column is 7.
      if (_options.ClassColumn)
      {
        extra = 1;
        rt_Template.Cols[4].Width = new Unit(1.50, UnitTypeEnum.Inch);
      }
      rt_Template.Cols[4 + extra].Width = new Unit(1.50, UnitTypeEnum.Inch);
      rt_Template.Cols[5 + extra].Width = round.Event.Competition.IsInternationalPrintout ? new Unit(1, UnitTypeEnum.Inch) : new Unit(5, UnitTypeEnum.Inch);
      if (_options.SquadColumn)
      {
        rt_Template.Cols[6 + extra].Width = new Unit(1.50, UnitTypeEnum.Inch);
        extra++;
      }
      rt_Template.Cols[6 + extra].Width = new Unit(2, UnitTypeEnum.Inch);
      rt_Template.Cols[7 + extra].Width = new Unit(3, UnitTypeEnum.Inch);

    }

    public Round round { get; set; }
    public PrintContainer lpc { get; set; }
    public SquadStart squad { get; set; }
    private PrintOptions _options;
    private readonly List<MultiEntry> orderedEntries;
    public override RenderObject GetCurrentLine()
    {
      // extra must be rebuilt exactly as in the constructor, set to 1 for the class column and
      // incremented right after the squad cell is written, so the value cells land under the
      // widths set there.
      var extra = 0;
      if (_options.ClassColumn)
      {
        extra = 1;
      }

      var entryValueConverter = new EntryValueConverter();
      var bestsValueConverter = new EntryBestsValueConverter();
      // forceAway comes from UseTeamIfAvailable for the round's event and is handed on to
      // GetClubOrTeamNameWithSuffix when the club cell is filled.
      var forceAway = PrintHelper.UseTeamIfAvailable(round.Event);
      var rowIndex = 0;

      MultiEntry entry = orderedEntries[CurrentLineIndex];
      // Column 0 always gets a bracketed empty box. The bib column holds the competitor bib only
      // when bibs are official, and a single space otherwise.
      rt_Data.Cells[rowIndex, 0].RenderObject = new RenderText("[   ]", boldFont, AlignHorzEnum.Center);
      if (round.Event.Competition.BibsOfficial)
      {
        rt_Data.Cells[rowIndex, 1].RenderObject = PrintHelper.getCompetitorBib(entry);
      }
      else
      {
        rt_Data.Cells[rowIndex, 1].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
      }
      // Entries of type WE get the localized without-evaluation label appended in parentheses
      // after the competitor name.
      if (entry.Type == EntryType.WE)
      {
        rt_Data.Cells[rowIndex, 2].RenderObject = new RenderText(string.Concat(entry.Competitor.Name, " (", LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), ")"), boldFont);
      }
      else
      {
        rt_Data.Cells[rowIndex, 2].RenderObject = new RenderText(entry.Competitor.Name, boldFont);
      }
      rt_Data.Cells[rowIndex, 3].RenderObject = new RenderText(PrintHelper.PrintBirthdate(entry.Competitor), defaultfont, AlignHorzEnum.Center);
      if (_options.ClassColumn)
      {
        rt_Data.Cells[rowIndex, 4].RenderObject = new RenderText(entry.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);
      }
      rt_Data.Cells[rowIndex, 4 + extra].RenderObject = new RenderText(entry.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);

      // For international printouts the club cell is written as an empty string, leaving the
      // narrow 1-inch column blank; otherwise it holds the club or team name with its suffix.
      if (round.Event.Competition.IsInternationalPrintout)
      {
        rt_Data.Cells[rowIndex, 5 + extra].RenderObject = new RenderText("", defaultfont);
      }
      else
      {
        rt_Data.Cells[rowIndex, 5 + extra].RenderObject = new RenderText(entry?.GetClubOrTeamNameWithSuffix(forceAway), defaultfont);
      }
      if (_options.SquadColumn)
      {
        rt_Data.Cells[rowIndex, 6 + extra].RenderObject = new RenderText(entry.Squad.Name, defaultfont, AlignHorzEnum.Center);
        extra++;
      }

      // ValueSelection.None leaves both value columns without content. The two SB/PB modes and
      // every other selection each fill columns 6 + extra and 7 + extra.
      if (_options.ValueSelection != ValueSelection.None)
      {
        if (_options.ValueSelection == ValueSelection.SBandPB)
        {
          // Season and personal bests go through EntryBestsValueConverter with the entry as
          // converter parameter, and the result is cast to string.
          var seasonbest = (string)bestsValueConverter.Convert(entry.Seasonbest, typeof(string), entry, null);
          rt_Data.Cells[rowIndex, 6 + extra].RenderObject = new RenderText(seasonbest, defaultfont, AlignHorzEnum.Center);
          var personalbest = (string)bestsValueConverter.Convert(entry.Personalbest, typeof(string), entry, null);
          rt_Data.Cells[rowIndex, 7 + extra].RenderObject = new RenderText(personalbest, defaultfont, AlignHorzEnum.Center);
        }
        else if (_options.ValueSelection == ValueSelection.SBandPBWithRanking)
        {
          // In ranking mode a season-best rank of 3 appends " (3)" to the formatted season best,
          // and a personal-best moment appends its two-digit year in parentheses. A missing rank
          // or moment leaves the plain value.
          var seasonBestFirstLine = (string)bestsValueConverter.Convert(entry.Seasonbest, typeof(string), entry, null);
          if (entry.SeasonBestRank.HasValue)
          {
            seasonBestFirstLine += " (" + entry.SeasonBestRank.Value + ")";
          }
          rt_Data.Cells[rowIndex, 6 + extra].RenderObject = new RenderText(seasonBestFirstLine, defaultfont, AlignHorzEnum.Center);

          var personalBestFirstLine = (string)bestsValueConverter.Convert(entry.Personalbest, typeof(string), entry, null);
          if (entry.PersonalBestMoment.HasValue)
          {
            personalBestFirstLine += " (" + entry.PersonalBestMoment.Value.ToString("yy") + ")";
          }
          rt_Data.Cells[rowIndex, 7 + extra].RenderObject = new RenderText(personalBestFirstLine, defaultfont, AlignHorzEnum.Center);
        }
        else
        {
          //default
          var time = (string)entryValueConverter.Convert(entry.EntryValue, typeof(string), entry, null);
          rt_Data.Cells[rowIndex, 6 + extra].RenderObject = new RenderText(time, defaultfont, AlignHorzEnum.Center);

          // The info text is the location followed by ", ", then the converted date followed by a
          // space, so a non-empty result ends with a separator. With neither value present it
          // stays empty; it is right-aligned in the last column.
          var entryInfoText = "";
          if (!string.IsNullOrEmpty(entry.EntryValueLocation))
          {
            entryInfoText += entry.EntryValueLocation + ", ";
          }
          if (entry.EntryValueMoment.HasValue)
          {
            entryInfoText += TextHelper.ConvertInternationalDate(entry.EntryValueMoment.Value, round.Event.Competition.IsInternationalPrintout, false) + " ";
          }
          rt_Data.Cells[rowIndex, 7 + extra].RenderObject = new RenderText(entryInfoText, defaultfont, AlignHorzEnum.Right);
        }
      }

      var combinedDetails = "";
      // Only when this condition holds is a second row added, and rowIndex then points at it. The
      // spacing applied after this block therefore goes on the second row instead of the first.
      if (round.Event.Competition.ExportEntryInfos || !string.IsNullOrEmpty(combinedDetails))
      {
        rowIndex++;
        if (!string.IsNullOrWhiteSpace(combinedDetails))
        {
          rt_Data.Cells[rowIndex, 1].RenderObject = new RenderText(combinedDetails, defaultfont, AlignHorzEnum.Left);
        }
        if (round.Event.Competition.ExportEntryInfos)
        {
          if (string.IsNullOrWhiteSpace(combinedDetails))
          {
            // The info cell starts at column 1 and spans 7 + extra columns, which reaches the last
            // value column: 7 columns (1 to 7) with no optional columns, and 9 with both.
            rt_Data.Cells[rowIndex, 1].RenderObject = new RenderText(entry.Info, defaultfont, AlignHorzEnum.Right);
            // no other info, fill all cells
            rt_Data.Cells[rowIndex, 1].SpanCols = 7 + extra;
          }
          else
          {
            // When detail text already occupies column 1, the info moves to column 3 and spans 4 +
            // extra columns from there.
            rt_Data.Cells[rowIndex, 3].RenderObject = new RenderText(entry.Info, defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[rowIndex, 3].SpanCols = 4 + extra;
          }
        }
      }

      // add line between entries
      rt_Data.Cells[rowIndex, 1].RenderObject.Style.Spacing = normalLineOffset;
      return rt_Data;
    }
  }
  public class MultiAppeallistHeaderBlock : BlockbasedPrintBlock
  {
    public MultiAppeallistHeaderBlock(PrintContainer printContainer, PrintOptions options)
    {
      lpc = printContainer;
      squad = lpc.Squad;
      round = lpc.Round;
      Type = PrintBlockType.Header;
      // Continue is false for this block and is forwarded unchanged to getRoundHeaderRegistration.
      Continue = false;
      _options = options;
    }
    public Round round { get; set; }
    public PrintContainer lpc { get; set; }
    public SquadStart squad { get; set; }
    private PrintOptions _options;

    public override RenderObject getContentBlock()
    {
      var area = new RenderArea();
      // A round without multi entries yields an empty area, so neither the registration header nor
      // the column labels are printed. The check reads round.MultiEntries, not the container's
      // entries.
      if (round.MultiEntries.Count == 0)
      {
        return area;
      }
      area.Children.Add(HeaderFooterHelper.getRoundHeaderRegistration(lpc.Round, lpc.Class, lpc.Squad, _options.ResolveCategories, Continue));
      // These widths repeat the content block's template widths and follow the same rules for the
      // class and squad columns.
      var rt = new RenderTable(1, 9) { Name = "rttop" };
      rt.Cols[0].Width = new Unit(1, UnitTypeEnum.Inch);
      rt.Cols[1].Width = new Unit(1.50, UnitTypeEnum.Inch);
      rt.Cols[2].Width = new Unit(5, UnitTypeEnum.Inch);
      rt.Cols[3].Width = round.Event.Competition.IsInternationalPrintout ? new Unit(3, UnitTypeEnum.Inch) : new Unit(1.50, UnitTypeEnum.Inch);
      int extra = 0;
      if (_options.ClassColumn)
      {
        extra = 1;
        rt.Cols[4].Width = new Unit(1.50, UnitTypeEnum.Inch);
      }
      rt.Cols[4 + extra].Width = new Unit(1.50, UnitTypeEnum.Inch);
      rt.Cols[5 + extra].Width = round.Event.Competition.IsInternationalPrintout ? new Unit(1, UnitTypeEnum.Inch) : new Unit(5, UnitTypeEnum.Inch);
      if (_options.SquadColumn)
      {
        rt.Cols[6 + extra].Width = new Unit(1.50, UnitTypeEnum.Inch);
        extra++;
      }
      rt.Cols[6 + extra].Width = new Unit(2, UnitTypeEnum.Inch);
      rt.Cols[7 + extra].Width = new Unit(3, UnitTypeEnum.Inch);

      SetBorderLinings(rt.Rows[0]);

      // extra is reset because the width pass above has already incremented it for the squad
      // column. The label pass recomputes it in the same order.
      extra = 0;
      if (round.Event.Competition.BibsOfficial)
      {
        rt.Cells[0, 1].RenderObject = new RenderText(PrintHelper.GetBibHeaderText(round.Event), boldFont, AlignHorzEnum.Center);
      }
      else
      {
        rt.Cells[0, 1].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
      }
      rt.Cells[0, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), boldFont);
      rt.Cells[0, 3].RenderObject = new RenderText(PrintHelper.GetDateOfBirthOrYearHeaderText(round.Event), boldFont, AlignHorzEnum.Center);
      if (_options.ClassColumn)
      {
        extra = 1;
        rt.Cells[0, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), boldFont, AlignHorzEnum.Center);
      }
      rt.Cells[0, 4 + extra].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(), boldFont, AlignHorzEnum.Center);
      // The club label is blanked for international printouts, matching the empty club cells in
      // the data rows.
      rt.Cells[0, 5 + extra].RenderObject = new RenderText(round.Event.Competition.IsInternationalPrintout ? "" : PrintHelper.GetClubOrTeamHeaderText(round?.Event), boldFont);
      if (_options.SquadColumn)
      {
        rt.Cells[0, 6 + extra].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:squad"), boldFont, AlignHorzEnum.Center);
        extra++;
      }
      if (_options.ValueSelection != ValueSelection.None)
      {
        // Both SB/PB modes share the sb and pb labels, and any other non-None selection gets ev
        // and info, mirroring the branches that fill the data cells.
        if (_options.ValueSelection == ValueSelection.SBandPB || _options.ValueSelection == ValueSelection.SBandPBWithRanking)
        {
          rt.Cells[0, 6 + extra].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sb"), boldFont, AlignHorzEnum.Center);
          rt.Cells[0, 7 + extra].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pb"), boldFont, AlignHorzEnum.Center);
        }
        else
        {
          rt.Cells[0, 6 + extra].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:ev"), boldFont, AlignHorzEnum.Center);
          rt.Cells[0, 7 + extra].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:info"), boldFont, AlignHorzEnum.Center);
        }
      }
      area.Children.Add(rt);
      // SplitBehaviorEnum.Never keeps the registration header and the label row together instead
      // of letting the area split across a page break.
      area.SplitVertBehavior = SplitBehaviorEnum.Never;
      return area;
    }
  }
}

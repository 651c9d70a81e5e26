/*
 * Turns lists of rounds, heats and entries into flat lists of print blocks and hands each list,
 * with a portrait header and footer, to the inherited print call. Round counter cards are built
 * per run heat, one or two athletes per page. Execution lists pick header and content blocks by
 * event type, try count and layout, and separate heats with page breaks or spacers. The
 * sortEntries overloads filter and order entries by a chosen list sorting, optionally grouping by
 * squad first. The QR code print checks for an external event number before building its single
 * block.
 */
using SyvotoStructure;
using C1.C1Preview;
using QRCoder;
using Dradetra.Athletics.Enums;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using norririo.competition;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.Printing;
using norririo.resources.Internationalization;
using WPFLocalizeExtension.Extensions;
using norririo.resources.Enums;
using norririo.resources.Helper;

namespace norririo.Printing
{
  /// <summary>
  /// Enthält sämtliche spezifische Druckmethoden, die in NORRIRIO implementiert sind.
  /// </summary>
  public partial class Printings : Printmanager
  {
    /// <summary>
    /// Druckt Zählkarten
    /// <remarks>Alles was mit B-Wechsel zu tun haben wird hier nicht gedruckt</remarks>
    /// </summary>
    public void printRoundCounter(List<RoundItem> items, PrintOptions options)
    {
      // A null or empty list only shows a warning and returns, so nothing below runs without at
      // least one item.
      if (items == null
        || items.Count == 0)
      {
        MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_rounds_warning"));
        return;
      }
      // Header and footer take the competition of the first item, and every page uses them,
      // whatever round a later item belongs to.
      RenderObject headerRender = HeaderFooterHelper.getPortraitHeader(items[0].Round.Event.Competition,
        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:roundcounterlist").ToUpper());
      RenderObject footerRender = HeaderFooterHelper.getPortraitFooter(items[0].Round.Event.Competition);

      List<PrintBlock> printBlocks = new List<PrintBlock>();
      foreach (RoundItem ri in items)
      {
        Round r = ri.Round;
        int courseLength = (int)r.Event.CourseLength;
        // Indoor competitions pass 200 and all other environments pass 400; together with the
        // course length this selects the helper rows that every card of this round shares.
        int middleTrackMarkerInterval = r.Event.Competition.Environment == CompetitionEnvironment.Indoor ? 200 : 400;

        List<RoundCountHelper> rch = RoundCountHelper.GetRCHforLength(courseLength, middleTrackMarkerInterval);
        foreach (HeatGroup hg in ri.HeatGroups.OrderBy(h => h.HeatNr))
        {
          // Heats with no competing entries produce no card, and rounds whose event is not a run
          // produce none for any heat.
          if (hg.RealCompetingSingleEntries.Count == 0
            || !EventTypeHelper.isRun(r.Event.Type))
          {
            continue;
          }
          // Entries are ordered by ascending EntryValue, so in the paired mode the first is the
          // lowest value and the last is the highest.
          List<SingleEntry> entries = hg.RealCompetingSingleEntries.OrderBy(e => e.EntryValue).ToList();
          if (options.OnlyOneAthlete)
          {
            foreach (SingleEntry entry in entries)
            {
              // Each card is a header, a content block and a page break, so every card starts on
              // its own page.
              printBlocks.Add(new RoundCounter.RoundCounterHeaderBlock(hg));
              printBlocks.Add(new RoundCounter.RoundCounterContentBlock(options, rch, entry));
              printBlocks.Add(new EmptyBlock(BreakEnum.Page));
            }
          }
          else
          {
            // Takes the first and last remaining entries per page until the list is empty. With
            // five entries a<b<c<d<e the pages pair (a,e), (b,d), then (c,null): on an odd count
            // the last removal finds nothing, so slowest is null for the final card.
            while (entries.Count > 0)
            {
              SingleEntry fastest = entries.FirstOrDefault();
              entries.Remove(fastest);
              SingleEntry slowest = entries.LastOrDefault();
              entries.Remove(slowest);
              printBlocks.Add(new RoundCounter.RoundCounterHeaderBlock(hg));
              printBlocks.Add(new RoundCounter.RoundCounterContentBlock(options, rch, fastest, slowest));
              printBlocks.Add(new EmptyBlock(BreakEnum.Page));
            }
          }
        }
      }
      // All cards of all rounds go out in one print call, so one document holds every round.
      print(printBlocks, headerRender, footerRender, options.SplashWindow, options.Previewer);
    }

    /// <summary>
    /// Druckt eine Ausführungsliste
    /// </summary>
    public void printExecutionList(List<RoundItem> items, PrintOptions options)
    {
      // A null or empty list only shows a warning and returns.
      if (items == null
        || items.Count == 0)
      {
        MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_rounds_warning"));
        return;
      }
      RenderObject headerRender = HeaderFooterHelper.getPortraitHeader(items[0].Round.Event.Competition,
        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:executionlist").ToUpper());
      // This footer passes an extra true that the round counter footer does not pass.
      RenderObject footerRender = HeaderFooterHelper.getPortraitFooter(items[0].Round.Event.Competition, true);

      List<PrintBlock> printBlocks = new List<PrintBlock>();
      foreach (RoundItem ri in items)
      {
        Round r = ri.Round;
        List<SingleEntry> entries = ri.RealCompetingSingleEntries.ToList();
        // The record block is added only when records are requested and at least one competing
        // entry of the round is already assigned to a heat.
        if (options.RecordHeader
          && entries.Any()
          && !entries.All(e => e.HeatGroup == null))
        {
          RecordContentBlock recordContentBlock = new RecordContentBlock(r, true);
          printBlocks.Add(recordContentBlock);
          // Landscape needs every item in the whole list, not only this round, to be a vertical
          // jump.
          if (items.All(o => o.Round.Event.Type == EventType.VerticalJump) //hochsprung
                    && options.Landscape)
          {
            recordContentBlock.Landscape = true;
          }

          // A spacer of height 1 separates the record block from the first heat.
          printBlocks.Add(new EmptyBlock(emptyHeight: 1));
        }

        //bei abstrakter Runde wird nach Startzeit sortiert
        IOrderedEnumerable<HeatGroup> hgs;
        // Timed heat rounds order heats by time, all others by heat number. Heats without a squad
        // count as squad 0 and so come before numbered squads.
        if (r.Type == RoundType.Run_TimedHeats)
        {
          hgs = ri.HeatGroups.OrderBy(hg => hg.Squad?.Number ?? 0).ThenBy(h => h.Time);
        }
        else
        {
          hgs = ri.HeatGroups.OrderBy(hg => hg.Squad?.Number ?? 0).ThenBy(h => h.HeatNr);
        }

        foreach (HeatGroup hg in hgs)
        {
          // Empty heats add no group and no trailing spacer or page break.
          if (hg.RealCompetingSingleEntries.Count == 0) continue;

          // The group is added to the list before it is filled, so its header and content blocks
          // print together at this position.
          PrintBlockGroup group = new PrintBlockGroup();
          printBlocks.Add(group);

          if (EventTypeHelper.isRun(r.Event.Type))
          {
            if (r.Event.IsRelayEvent)
            {
              group.Add(new Executionlist.ExecutionlistRelayRunHeaderBlock(hg, options));
            }
            else
            {
              group.Add(new Exec.ExecutionlistSingleRunHeaderBlock(hg, options));
            }
          }
          else if (r.Event.Type == EventType.HorizontalJump
                || r.Event.Type == EventType.Throw)
          {
            // Throws and horizontal jumps share the same header blocks. More than six tries
            // selects the high try count variant, so six tries or fewer use the normal one.
            if (r.Tries > 6)
            {
              group.Add(new Executionlist.ExecutionlistHorizontalJumpHighTryCountHeaderBlock(hg, options));
            }
            else
            {
              group.Add(new Executionlist.ExecutionlistHorizontalJumpHeaderBlock(hg, options));
            }
          }
          else if (r.Event.Type == EventType.VerticalJump)//hochsprung
          {
            // Uses the same all-vertical-jump and landscape test as the record block, so the
            // header and content layouts match.
            if (items.All(o => o.Round.Event.Type == EventType.VerticalJump) //hochsprung
              && options.Landscape)
            {
              group.Add(new Startlist.ExecutionlistVerticalJumpHeaderBlockLandscape(hg, options));
            }
            else
            {
              group.Add(new Startlist.ExecutionlistVerticalJumpHeaderBlockPortrait(hg, options));
            }
          }

          if (EventTypeHelper.isRun(r.Event.Type))
          {
            if (r.Event.IsRelayEvent)
            {
              group.Add(new Executionlist.ExecutionlistRelayRunContentBlock(hg, options));
            }
            else
            {
              group.Add(new Executionlist.ExecutionlistSingleRunContentBlock(hg, options));
            }
            // Intermediate time blocks go straight into the list, not into the group, so they
            // follow the heat's group as separate blocks.
            if (options.IntermediateTimes
              && hg.IntermediateTimeValues != null
              && hg.IntermediateTimeValues.Count > 0)
            {
              // The initializer sets BreakType to None after construction, so this block only adds
              // a gap of height 3 with no page break.
              printBlocks.Add(new norririo.resources.Printing.EmptyBlock(BreakEnum.Page) { BreakType = BreakEnum.None, EmptyHeight = 3 });
              printBlocks.Add(new Printing.Executionlist.ExecutionlistIntermediateTimeHeader(hg));
              printBlocks.Add(new Printing.Executionlist.ExecutionlistIntermediateTimeBlock(hg));
            }
          }
          else if (r.Event.Type == EventType.Throw)
          {
            // Throw and horizontal jump content is chosen by the same six-try limit as their
            // headers.
            if (r.Tries > 6)
            {
              group.Add(new Executionlist.ExecutionlistHorizontalJumpHighTryCountContentBlock(hg, options));
            }
            else
            {
              group.Add(new Executionlist.ExecutionlistHorizontalJumpContentBlock(hg, options));
            }
          }
          else if (r.Event.Type == EventType.HorizontalJump)
          {
            if (r.Tries > 6)
            {
              group.Add(new Executionlist.ExecutionlistHorizontalJumpHighTryCountContentBlock(hg, options));
            }
            else
            {
              group.Add(new Executionlist.ExecutionlistHorizontalJumpContentBlock(hg, options));
            }
          }
          else if (r.Event.Type == EventType.VerticalJump)//hochsprung
          {
            if (items.All(o => o.Round.Event.Type == EventType.VerticalJump) //hochsprung
              && options.Landscape)
            {
              // Only the vertical jump landscape case marks the group itself as landscape.
              group.Landscape = true;
              group.Add(new Startlist.ExecutionlistVerticalJumpContentBlockLandscape(hg, options));
            }
            else
            {
              group.Add(new Startlist.ExecutionlistVerticalJumpContentBlockPortrait(hg, options));
            }
          }

          // Each printed heat ends with either a page break or a standard spacer, depending on the
          // option.
          if (options.PageBreak)
          {
            printBlocks.Add(new EmptyBlock(BreakEnum.Page));
          }
          else
          {
            printBlocks.Add(new EmptyBlock(emptyHeight: PrintBlock.EmptyBlockAfterContentHeight));
          }
        }
      }

      print(printBlocks, headerRender, footerRender, options.SplashWindow, options.Previewer);
    }

    /// <summary>
    /// Casts to Entry for the shared sorting and back again; the objects are the ones passed in, so
    /// the cast back matches their type.
    /// </summary>
    private IEnumerable<SingleEntry> sortEntries(ListSorting ls, IEnumerable<SingleEntry> ets, bool preSortSquads = false) =>
      sortEntries(ls, ets.Cast<Entry>(), preSortSquads).Cast<SingleEntry>();

    private IEnumerable<MultiEntry> sortEntries(ListSorting ls, IEnumerable<MultiEntry> ets, bool preSortSquads = false) =>
      sortEntries(ls, ets.Cast<Entry>(), preSortSquads).Cast<MultiEntry>();

    /// <summary>
    /// In every listed sorting, relay competitors without a bib are dropped and every other entry
    /// is kept. With preSortSquads the entries are grouped by squad number first, with no squad
    /// counting as 0, and then ordered by the chosen key. A sorting value not listed here returns
    /// the input unfiltered and unsorted.
    /// </summary>
    private IEnumerable<Entry> sortEntries(ListSorting ls, IEnumerable<Entry> ets, bool preSortSquads = false)
    {
      if (preSortSquads)
      {
        switch (ls)
        {
          case ListSorting.Bib:
            // ToList turns the result into a list, so later enumerations reuse this order and
            // filter instead of running them again.
            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor.Bib != null))
                  .OrderBy(e => (e.Squad == null ? 0 : e.Squad.Number))
                  .ThenBy(e => e.Competitor.NumericBib).ToList();
            break;
          case ListSorting.EntryValue:
            // The run or non-run choice rests on the first entry's event only. If that entry has
            // no round or event, the descending branch is taken.
            if (ets.FirstOrDefault()?.Round?.Event != null
              && EventTypeHelper.isRun(ets.First().Round.Event.Type))
            {
              // Ordering by EntryValue <= 0 puts false before true, so entries without a positive
              // value go last. For runs the rest are ascending: values 12.5, 0, 11.9 become 11.9,
              // 12.5, 0.
              ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor.Bib != null))
                  .OrderBy(e => (e.Squad == null ? 0 : e.Squad.Number))
                  .ThenBy(e => e.EntryValue <= 0)
                  .ThenBy(e => e.EntryValue).ToList();
            }
            else
            {
              // For non-run events positive values are descending, so the largest value comes
              // first and entries with zero or negative values still go last.
              ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor.Bib != null))
                  .OrderBy(e => (e.Squad == null ? 0 : e.Squad.Number))
                  .ThenBy(e => e.EntryValue <= 0)
                  .ThenByDescending(e => e.EntryValue).ToList();
            }
            break;
          case ListSorting.Nation:
            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor.Bib != null))
                  .OrderBy(e => (e.Squad == null ? 0 : e.Squad.Number))
                  .ThenBy(e => e.Competitor.Nation).ToList();
            break;
          case ListSorting.Region:
            // Unlike the unsquadded region sorting, there is no bib tiebreak here, so equal
            // regions keep their incoming order, since LINQ ordering is stable.
            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor.Bib != null))
                  .OrderBy(e => (e.Squad == null ? 0 : e.Squad.Number))
                  .ThenBy(e => e.Competitor.DynamicRegion).ToList();
            break;
          case ListSorting.Club:
            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor.Bib != null))
                  .OrderBy(e => (e.Squad == null ? 0 : e.Squad.Number))
                  .ThenBy(e => e.Competitor.Club?.Name).ToList();
            break;
          case ListSorting.Name:
            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor.Bib != null))
                  .OrderBy(e => (e.Squad == null ? 0 : e.Squad.Number))
                  .ThenBy(e => e.Competitor.Lastname)
                  .ThenBy(e => e.Competitor.Firstname).ToList();
            break;
          case ListSorting.SwissAthleticsChampionshipOrder:

            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor.Bib != null))
                  .OrderBy(e => (e.Squad == null ? 0 : e.Squad.Number))
                  .ThenBy(e => e.SwissAthleticsChampionshipOrder).ToList();
            break;
        }
      }
      else
      {
        switch (ls)
        {
          case ListSorting.Bib:
            // Without squad grouping the bib sorting uses only the numeric bib.
            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor.Bib != null))
                  .OrderBy(e => e.Competitor.NumericBib).ToList();
            break;
          case ListSorting.EntryValue:
            if (ets.FirstOrDefault()?.Round?.Event != null
              && EventTypeHelper.isRun(ets.First().Round.Event.Type))
            {
              ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor.Bib != null))
                  .OrderBy(e => e.EntryValue <= 0)
                  .ThenBy(e => e.EntryValue).ToList();
            }
            else
            {
              ets = ets.Where(e =>
                    (e.Competitor.Type != CompetitorType.Relay
                      || e.Competitor.Bib != null))
                    .OrderBy(e => e.EntryValue <= 0)
                    .ThenByDescending(e => e.EntryValue).ToList();
            }
            break;
          case ListSorting.Nation:
            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor?.Bib != null))
                  .OrderBy(e => e.Competitor?.Nation).ToList();
            break;
          case ListSorting.Region:
            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor?.Bib != null))
                  .OrderBy(e => e.Competitor?.DynamicRegion)
                  .ThenBy(e => e.Competitor?.NumericBib).ToList();
            break;
          case ListSorting.Club:
            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor?.Bib != null))
                  .OrderBy(e => e.Competitor?.Club?.Name).ToList();
            break;
          case ListSorting.Name:
            // Last name is the main key and first name only breaks ties.
            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor?.Bib != null))
                  .OrderBy(e => e.Competitor?.Lastname)
                  .ThenBy(e => e.Competitor?.Firstname).ToList();
            break;
          case ListSorting.SwissAthleticsChampionshipOrder:
            ets = ets.Where(e =>
                  (e.Competitor.Type != CompetitorType.Relay
                    || e.Competitor?.Bib != null))
                  .OrderBy(e => e.SwissAthleticsChampionshipOrder).ToList();
            break;
        }
      }

      return ets;
    }

    /// <summary>
    /// Prints one results page whose content block is built from the competition alone.
    /// </summary>
    public void printResultsQrCode(Competition comp, PrintOptions op)
    {
      // With no external id for this provider, the error box is shown and the method returns
      // before any header or block is built.
      if (string.IsNullOrEmpty(comp.GetExternalId(ExternalIdProvider.LANVITOR_DVD)))
      {
        MessageBox.Show("QR Code kann nicht generiert werden, es liegt keine Veranstaltungsnummer des LANVITOR vor", "Keine Veranstaltungsnummer vorhanden", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
        return;
      }

      // The header passes an extra true that the round counter and execution list headers do not
      // pass.
      RenderObject headerRender = HeaderFooterHelper.getPortraitHeader(comp,
        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:results").ToUpper(), true);
      RenderObject footerRender = HeaderFooterHelper.getPortraitFooter(comp);

      List<PrintBlock> printBlocks = new List<PrintBlock>();
      printBlocks.Add(new ResultQR.ResultQRContentBlock(comp));

      // The list holds a single content block, so the output has only that block between the
      // header and footer.
      print(printBlocks, headerRender, footerRender, op.SplashWindow, op.Previewer);
    }
  }
}

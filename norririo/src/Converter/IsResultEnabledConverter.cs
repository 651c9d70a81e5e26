/*
 * Decides whether a single result cell may be edited. It starts from enabled and disables the cell
 * when the entry is in a fail state. For vertical jumps, some cells always stay enabled, and
 * others are disabled by rules on the tries count, on giving up, on a qualifying best and on a
 * total foul limit. For all other events, cells after a retirement mark or after the qualifying
 * best are disabled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
  public class IsResultEnabledConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Any unset value leaves the cell enabled.
      if(values.Any(v => v == DependencyProperty.UnsetValue))
        return true;

      bool ret = true;

      if (values[0] == null)
        return true;

      // A non-Result first value makes r null and leaves the cell enabled.
      Result r = values[0] as Result;
      if (r == null || r.Entry == null)
        return ret;

      if (r.Entry.HasFailState())
      {
        ret = false;
      }
      else if (r.Entry.Round.Event.Type == EventType.VerticalJump)
      {
        // A result with no height assigned stays enabled.
        if (r.Height == null)
          return true;

        if (r.Height.IsJumpOff)
          return true;

        // A cell that already has tries, or whose entry has tries at any higher-ordered height,
        // returns enabled before any of the disabling rules below runs.
        if (!string.IsNullOrWhiteSpace(r.Highjumptries))
          return true;

        if (r.Entry.Results.Where(rr => rr.Height != null && rr.Height.Order > r.Height.Order && !string.IsNullOrWhiteSpace(rr.Highjumptries)).ToList().Any())
          return true;

        // Once remainingXcount for this result reaches the round's Tries, for example 3 of 3, the
        // cell is disabled.
        if (r.Entry.remainingXcount(r) >= r.Entry.Round.Tries)
          ret = false;

        // check if competitor has given after current min
        if (r.Entry.HasGivenUpAfter(r))
          ret = false;

        // In a technical qualification where Qualification contains "Q" and a best exists, cells
        // ordered after the best are disabled; for example, with the best at index 2, cells 3 and
        // up are disabled.
        if (r.Entry.Round.Type == RoundType.Tech_Qualification && r.Entry.Qualification.Contains("Q") && r.Entry.Best != null)
        {
          int indexB = r.Entry.OrderedResults.IndexOf(r.Entry.Best);
          if (indexB >= 0)
          {
            if (r.Entry.OrderedResults.IndexOf(r) > indexB)
              ret = false;
          }
        }

        // The foul limit is applied only to entries whose Roundrank is not 1. Once
        // TotalXcountWithoutJumpOff reaches the limit, results at or after the first unset result
        // are disabled. If FirstUnsetResult is not in the list, first is -1 and every cell is
        // disabled.
        if (r.Entry.Round.Event.MaximumTotalFouls.HasValue)
        {
          // while someone is in jumpoff, fouls can occur
          if (r.Entry.Roundrank != 1)
          {
            // maximum total fouls reached?
            if (r.Entry.TotalXcountWithoutJumpOff() >= r.Entry.Round.Event.MaximumTotalFouls.Value)
            {
              // remaining fouls after last fault rec!
              var first = r.Entry.OrderedResults.IndexOf(r.Entry.FirstUnsetResult);
              if (r.Entry.OrderedResults.IndexOf(r) >= first)
                ret = false;
            }
          }
        }
      }
      else
      {
        // Results ordered after the first "r" mark are disabled, but the cell holding the "r"
        // itself stays enabled.
        int indexRetire = r.Entry.OrderedResults.FindIndex(rr => rr.Highjumptries == "r");
        if (indexRetire >= 0)
        {
          if (r.Entry.OrderedResults.IndexOf(r) > indexRetire)
            ret = false;
        }

        if (r.Entry.Round.Type == RoundType.Tech_Qualification && r.Entry.Qualification.Contains("Q") && r.Entry.Best != null)
        {
          int liGiveUp = r.Entry.OrderedResults.IndexOf(r.Entry.Best);
          if (liGiveUp >= 0)
          {
            if (r.Entry.OrderedResults.IndexOf(r) > liGiveUp)
              ret = false;
          }
        }
      }


      return ret;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}

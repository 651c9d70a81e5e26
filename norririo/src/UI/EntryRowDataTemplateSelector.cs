/*
 * Picks the row template for an Entry shown in the enclosing ucEntryEditor. A non-relay
 * competitor's entry listed under a relay competitor gets "entryRowRelayParticipation". Every
 * other Entry gets "entryRowStandard", and non-Entry items get null.
 */
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System;
using System.Windows;
using System.Windows.Controls;
using norririo.Helpers;

namespace norririo.UI
{
  public class EntryRowDataTemplateSelector : DataTemplateSelector
  {
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item is Entry entry)
      {
        // The choice depends on the editor's competitor as well as the entry's own, so both are
        // compared.
        var ctrl = container.TryFindParent<ucEntryEditor>();
        var element = container as FrameworkElement;

        if (ctrl.Competitor.Type == CompetitorType.Relay && entry.Competitor.Type != CompetitorType.Relay)
        {
          return element.FindResource("entryRowRelayParticipation") as DataTemplate;
        }
        else
        {
          return element.FindResource("entryRowStandard") as DataTemplate;
        }
      }

      return null;
    }
  }
}

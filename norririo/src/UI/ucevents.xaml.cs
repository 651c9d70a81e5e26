/*
 * Drives the events setup view: a grid of single events (dgEvents) with nested grids for each
 * event's classes (dgEventsClasses) and rounds, plus entry rows for new events, classes and
 * rounds. The competition's Events.DefaultView is refiltered by swapping its Filter predicate. On
 * load it is FilterSingleEvents; after search text or the class/category combo changes it is
 * FilterSingleEventsDetail. The selected event's EventsClasses and Rounds views get their own
 * filter and live sort. Delete buttons check for entries or parents, ask for confirmation, call
 * DeleteNavigations and, for events and rounds, SaveChanges on App.DataBase; other buttons open
 * modal dialogs whose results land on the selected Event or Round.
 */
using System;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using norririo.competition;
using norririo.competition.Helper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.UI.Competition_Setup;
using norririo.UI.Extras;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using Event = norririo.competition.Event;

namespace norririo.UI
{
  /// <summary>
  /// Interaktionslogik für ucEvents.xaml
  /// </summary>
  public partial class ucEvents : ucNorririoBase
  {
    public ucEvents()
    {
      // Handlers are attached after InitializeComponent because dgEvents and ucneweventrow only
      // exist once the XAML has been loaded.
      this.InitializeComponent();
      dgEvents.Sorting += DgEvents_Sorting;
      ucneweventrow.RowSaved += Ucneweventrow_RowSaved;
    }

    #region Dependency Properties
    public Event SelectedEvent
    {
      get
      {
        return (Event)GetValue(SelectedEventProperty);
      }
      set
      {
        SetValue(SelectedEventProperty, value);
      }
    }

    /// <summary>
    /// Bindable Event property with a null default; the code-behind itself never reads or writes
    /// it.
    /// </summary>
    public static readonly DependencyProperty SelectedEventProperty =
        DependencyProperty.Register("SelectedEvent", typeof(Event), typeof(ucEvents), new PropertyMetadata(null));

    #endregion

    /// <summary>
    /// Runs after the new-event row saves an event. It clears the search box and reapplies the
    /// detail filter so leftover search text cannot hide the new event, then scrolls to it and
    /// selects it. If no classes were picked in the row's multi-select, focus moves to the
    /// new-class row so classes can be added next.
    /// </summary>
    private void Ucneweventrow_RowSaved(object sender, Event e)
    {
      stb_Search.Text = "";
      this.App.CurrentCompetition.Events.DefaultView.Filter = FilterSingleEventsDetail;
      dgEvents.ScrollIntoView(e);

      dgEvents.SelectedItem = e;

      // decide where to continue
      if (ucneweventrow.mscb_Classes.SelectedItems.Count == 0)
      {
        ucNewSingleEventClassRow.cb_Code.Focus();
      }
    }



    #region Eventhandling

    /// <summary>
    /// Sorting on the localized classes column is taken over: e.Handled stops the DataGrid's own
    /// sort, and a comparer is installed as CustomSort on the ItemsSource's view. The header is
    /// compared with the string for the current UI language, so every other column keeps normal
    /// DataGrid sorting.
    /// </summary>
    private void DgEvents_Sorting(object sender, DataGridSortingEventArgs e)
    {
      var column = e.Column;
      if (column.Header ==
          WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:classes"))
      {
        e.Handled = true;
        // Direction toggles: None or Descending (including the first click) becomes Ascending,
        // Ascending becomes Descending.
        var dir = (column.SortDirection != ListSortDirection.Ascending)
            ? ListSortDirection.Ascending
            : ListSortDirection.Descending;
        column.SortDirection = dir;
        // The cast requires the default view to be a ListCollectionView; setting CustomSort on it
        // clears any SortDescriptions that view had.
        ListCollectionView lcv = (ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(dgEvents.ItemsSource);
        lcv.CustomSort = new EventsEventClassesComparer(dir);
      }
    }

    /// <summary>
    /// Applies the coarse FilterSingleEvents on load. It skips this while the view has a pending
    /// add or edit, because changing Filter during such a transaction throws, and also while the
    /// control is not visible.
    /// </summary>
    private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
    {
      #region Filtering
      if (!this.App.CurrentCompetition.Events.DefaultView.IsAddingNew && !this.App.CurrentCompetition.Events.DefaultView.IsEditingItem)
      {
        if (this.IsVisible)
          this.App.CurrentCompetition.Events.DefaultView.Filter = FilterSingleEvents;
      }
      // If this changes the index, CbFilterClassEvents_OnSelectionChanged fires and swaps in the
      // detail filter when the control is visible.
      cbFilterClassEvents.SelectedIndex = 0;
      if (dgEvents?.Items != null && dgEvents.Items.Count > 0)
      {
        dgEvents.SelectedIndex = 0;
      }
      #endregion
    }

    /// <summary>
    /// Reacts to a ComboBox inside the classes grid by passing the selected EventsClasses row to
    /// StaticJsonStore.JEventsClasses.SetOfficial; nothing happens when no event or no class row is
    /// selected.
    /// </summary>
    private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var item = dgEvents.SelectedItem;
      if (item == null) return;
      EventsClasses ec = (EventsClasses)dgEventsClasses.SelectedItem;
      if (ec == null) return;

      StaticJsonStore.JEventsClasses.SetOfficial(ec);
    }

    /// <summary>
    /// Alt shortcuts with Left Alt held: E focuses the new-event code box, C the new-class code
    /// box, R the new-round type box. The checks are independent, so with several keys held each
    /// moves focus and R wins over C, C over E.
    /// </summary>
    private void Grid_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt))
      {
        if (e.KeyboardDevice.IsKeyDown(Key.E))
        {
          ucneweventrow.cb_Code.Focus();
        }
        if (e.KeyboardDevice.IsKeyDown(Key.C))
        {
          ucNewSingleEventClassRow.cb_Code.Focus();
        }
        if (e.KeyboardDevice.IsKeyDown(Key.R))
        {
          ucNewSingleRoundRow.rtec_Type.Focus();
        }
      }
    }
    #endregion

    #region Filtering events

    private void CbFilterClassEvents_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Returns early while hidden so the competition's events view is not refiltered from an
      // off-screen control.
      if (!this.IsVisible) return;
      this.App.CurrentCompetition.Events.DefaultView.Filter = FilterSingleEventsDetail;
    }

    private void SearchTextBox_OnSearch(object sender, RoutedEventArgs e)
    {
      // Search text is read inside FilterSingleEventsDetail, so reassigning Filter is what
      // triggers the refresh; it is skipped while hidden or during an add or edit on the view.
      if (!this.IsVisible || this.App.CurrentCompetition.Events.DefaultView.IsAddingNew || this.App.CurrentCompetition.Events.DefaultView.IsEditingItem) return;
      this.App.CurrentCompetition.Events.DefaultView.Filter = FilterSingleEventsDetail;
    }
    private void TxtClassFilter_OnSearch(object sender, RoutedEventArgs e)
    {
      // Filters only the selected event's EventsClasses view, and skips while that view has a
      // pending add or edit.
      if (!(dgEvents.SelectedItem is Event)) return;
      Event ev = (Event)dgEvents.SelectedItem;
      if (!ev.EventsClasses.DefaultView.IsAddingNew && !ev.EventsClasses.DefaultView.IsEditingItem)
        ev.EventsClasses.DefaultView.Filter = FilterClasses;
    }

    #endregion

    #region Event handling

    /// <summary>
    /// Opens the intermediate-times dialog for the selected event. Afterwards it regenerates
    /// intermediate-time values in every heat group of every round and saves. ShowDialog's result
    /// is not checked, so regeneration and save run on any close.
    /// </summary>
    private void IntermediateTimes_OnClick(object sender, RoutedEventArgs e)
    {
      if (!(dgEvents.SelectedItem is Event)) return;

      var ev = (Event)dgEvents.SelectedItem;

      var wd = new wdIntermediateTimesDefinition { Owner = App.MainWindow };
      wd.Event = ev;
      wd.ShowDialog();

      var heatgroups = ev.Rounds.SelectMany(r => r.HeatGroups);
      foreach (var hg in heatgroups)
      {
        hg.CreateIntermediateTimeValues();
      }

      App.DataBase.SaveChanges(true);

    }

    /// <summary>
    /// Handles a round-type dropdown closing with a RoundType chosen. In an existing round row
    /// (DataContext is a Round) only that round's Name becomes the localized type name. Otherwise
    /// it is the new-round row, and a Round of that type is created on the selected event.
    /// </summary>
    private void roundType_DropdownClosed(object sender, EventArgs e)
    {
      if (sender is RoundTypeEnumComboBox cb && cb.SelectedItem != null)
      {
        if (cb.SelectedItem is RoundType)
        {
          var r = cb.DataContext as Round;
          var rt = (RoundType)cb.SelectedItem;
          if (r != null)
          {
            var local = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RoundType_" + rt.ToString());
            r.Name = local;
          }
          else
          {
            Event ev = (Event)dgEvents.SelectedItem;
            if (ev != null)
            {
              Round round = new Round(ev.Serie);
              round.Type = rt;
              round.Event = ev;
              round.Serie = ev.Serie;
              ev.Rounds.Add(round);
              var local = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RoundType_" + round.Type.ToString());
              round.Name = local;
              // Schedules the new round from the existing round with the latest Time: its Date is
              // copied and the Time is one hour later, e.g. last round at 10:30 gives 11:30. With
              // no other round, Date and Time keep the constructor's values.
              var lastRound = ev.Rounds.Where(r1 => r1 != round).OrderByDescending(r1 => r1.Time).FirstOrDefault();
              if (lastRound != null)
              {
                round.Date = lastRound.Date;
                round.Time = lastRound.Time.Add(TimeSpan.FromHours(1));
              }
              // Order is set to 1 here; the Rounds view is live-sorted by Order (see
              // dgEvents_SelectionChanged).
              round.Order = 1;
            }
          }
        }
      }
    }

    private void cb_Wind_Click(object sender, RoutedEventArgs e)
    {
      // Acts only when Wind is false after the click. If any of the event's classes is marked with
      // wind in the JSON event-class store, the user is asked; classes are matched on class short
      // code and event short code. Answering No sets Wind back to true.
      if (dgEvents.SelectedItem is Event ev)
      {
        if (ev.Wind == true) return;
        bool hasWindEventClasses = false;
        foreach (EventsClasses evcl in ev.EventsClasses)
        {
          var windEC = StaticJsonStore.JEventsClasses.Values.FirstOrDefault(je => je.ClassCode == evcl.Class.Short && je.EventCode == ev.Short);
          if (windEC?.Wind == true)
          {
            hasWindEventClasses = true;
          }
        }
        if (hasWindEventClasses == true)
        {
          var answer = MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:winddefinition_message_text"), WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:winddefinition_message_title"), MessageBoxButton.YesNo);
          if (answer == MessageBoxResult.No) ev.Wind = true;
        }
      }
    }

    /// <summary>
    /// Button wurde in einer von ucEvents verwendeten Zeile, die ein Event repräsentiert, gedrückt.
    /// </summary>
    private void ButDelete_OnClick(object sender, RoutedEventArgs e)
    {
      if (!(sender is Button button))
      {
        return;
      }

      // DataContext is cast directly, so the button must sit in an Event row; the parent check,
      // confirmations and saving are in deleteEvent.
      Event ev = (Event)button.DataContext;
      if (ev == null) return;
      deleteEvent(ev);
    }

    /// <summary>
    /// Button in einer EventClasses-Zeile, die ein Event repräsentiert, gedrückt
    /// </summary>
    private void ButRemoveEvcl_OnClick(object sender, RoutedEventArgs e)
    {
      // Removing a class from an event is refused while it has entries; otherwise
      // DeleteNavigations runs only after the user confirms with OK.
      if (!(((FrameworkElement)sender).DataContext is EventsClasses evcl)) return;
      if (evcl.getEntries().Count > 0)
      {
        _ = MessageBox.Show(
            WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                "norririo.resources:ui:EventsClasses_delete_has_entries"));
        return;
      }

      if (MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EventsClasses_delete_text"),
              WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EventsClasses_delete_caption"),
              MessageBoxButton.OKCancel) !=
          MessageBoxResult.OK) return;

      evcl.DeleteNavigations();
    }

    /// <summary>
    /// Button wurde in einer von ucEvents verwendeten Zeile, die eine Runde repräsentiert, gedrückt.
    /// </summary>
    private void ButRemoveRound_OnClick(object sender, RoutedEventArgs e)
    {
      if (!(((FrameworkElement)sender).DataContext is Round round)) return;
      // The event is kept in a local so it is still at hand after the round is removed.
      var ev = round.Event;

      // The last remaining round of an event cannot be removed; this is checked before entries, so
      // such a round gets this message even if it has entries.
      if (round.Event.Rounds.Count == 1)
      {
        MessageBox.Show(
            WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Round_no_delete_last"));
        return;
      }

      if (round.Entries != null && round.Entries.Any())
      {
        _ =
            MessageBox.Show(
                WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Round_delete_has_entries"));
        return;
      }

      if (MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Round_delete_text"),
              WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Round_delete_caption"),
              MessageBoxButton.OKCancel) !=
          MessageBoxResult.OK) return;
      // Navigations are removed and saved right after confirmation, before the remaining rounds
      // are updated.
      round.DeleteNavigations();
      App.DataBase.SaveChanges(true);

      if (ev != null && ev.Rounds != null && ev.Rounds.Any())
      {
        if (ev.LastRound != null)
        {
          // Fastest and BestofHeat on the event's LastRound are reset to 0 when either is
          // positive.
          if (ev.LastRound.Fastest > 0 || ev.LastRound.BestofHeat > 0)
          {
            ev.LastRound.Fastest = 0;
            ev.LastRound.BestofHeat = 0;
          }
        }
        // Notifying MySelf and Order on each remaining round refreshes bound rows and their
        // live-sorted positions.
        foreach (var r in ev.Rounds)
        {
          r.Notify("MySelf");
          r.Notify("Order");
        }
      }
      ev?.Competition?.NotifyRoundDatesChange();
    }
    #endregion

    #region Filter stuff

    /// <summary>
    /// Case-insensitive substring match on the class short code or name. An empty filter matches
    /// every row that has a Class; rows with a null Class never match.
    /// </summary>
    private bool FilterClasses(object item)
    {
      string searchFilter = txtClassFilter.Text.ToLower();
      var ec = item as EventsClasses;
      if (ec.Class != null)
      {
        if (ec.Class.Short.ToLower().Contains(searchFilter))
        {
          return true;
        }
        if (ec.Class.Name.ToLower().Contains(searchFilter))
        {
          return true;
        }
      }

      return false;
    }
    #endregion

    private void udLanes_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      if (e.OldValue is int oldi)
      {
      }
      if (e.NewValue is int newi)
      {
      }
    }

    private void dgEvents_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (dgEventsClasses == null) return;

      // Resets the selected event's Rounds view to one ascending sort on Order with live sorting,
      // so rounds reorder as soon as an Order value changes. Clearing first stops repeated
      // selections from stacking duplicate sort descriptions and live properties.
      if (dgEvents.SelectedItem != null
          && dgEvents.SelectedItem is Event ev)
      {
        // LiveSorting um das Programm zu beschleunigen
        ev.Rounds.DefaultView.SortDescriptions.Clear();
        ev.Rounds.DefaultView.LiveSortingProperties.Clear();
        ev.Rounds.DefaultView.IsLiveSorting = true;
        ev.Rounds.DefaultView.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
        ev.Rounds.DefaultView.LiveSortingProperties.Add("Order");
      }
    }

    #region Filter stuff
    /// <summary>
    /// Detail filter: keeps single events that are neither KiLa nor endurance and whose short code
    /// or name contains the search text, ignoring case. The combo must also match: no selection or
    /// "everything" passes, a class passes if the event has it, a category passes if the event has
    /// any of its classes. E.g. search "hur" with class U18 keeps an event named "100m Hurdles"
    /// only when U18 is in its Classes.
    /// </summary>
    private bool FilterSingleEventsDetail(object item)
    {
      string searchFilter = stb_Search.Text.ToLower();
      Event ev = item as Event;

      // only single events, no KiLa
      if (!EventAndEvaluationTypeHelper.IsSingleEventWithoutKiLa(ev.Type, ev.EvaluationType)) return false;

      if (EventTypeHelper.isEndurance(ev.Type)) return false;

      if (ev.Short.ToLower().Contains(searchFilter)
          || ev.Name.ToLower().Contains(searchFilter))
      {
        CategoryClass sf = (CategoryClass)cbFilterClassEvents.SelectedItem;
        if (sf == null) return true;
        if (sf.isEverything) return true;
        if (sf.isClass && ev.Classes.Contains(sf.cls)) return true;
        if (sf.isCategory) return sf.cat.Classes.Any(cc => ev.Classes.Contains(cc));
      }
      return false;
    }

    /// <summary>
    /// Coarse filter used on load: single event types only, excluding endurance and KiLa single
    /// events, with no text or class condition.
    /// </summary>
    private bool FilterSingleEvents(object item)
    {
      Event ev = (Event)item;
      if (EventTypeHelper.isEndurance(ev.Type) || ev.IsKiLaSingleEvent)
      {
        return false;
      }
      return ev.Type.isSingleEvent();
    }
    #endregion

    #region Methoden
    /// <summary>
    /// Löscht das evt. Event, nachdem der Benutzer das bestätigt hat bzw. warnt über Teilnehmer
    /// </summary>
    private bool deleteEvent(Event ev)
    {
      // Returns true only when the event was deleted. Competition is read first so it can still be
      // notified once the event's navigations are removed.
      if (ev == null) return false;
      Competition competition = ev.Competition;
      // An event that has Parents is refused outright, before any confirmation is asked.
      if (ev.Parents.Count > 0)
      {
        _ = MessageBox.Show(
            WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:event_delete_is_child"));
        return false;
      }
      if (MessageBox.Show(ev.DetailName + ": " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_text"),
              WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Events_delete_caption"),
              MessageBoxButton.OKCancel) != MessageBoxResult.OK)
      {
        return false;
      }
      // A second confirmation is needed when single entries exist, naming their count, e.g.
      // "<name> contains 12 entries!" followed by the really-sure text.
      if (ev.SingleEntries.Count > 0)
      {
        if (MessageBox.Show(ev.DetailName + " " +
                WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:contains") + " " + ev.SingleEntries.Count.ToString() + " " +
                WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entries") + "!" + "\r\n" +
                WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_shure"),
                WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Events_delete_caption"),
                MessageBoxButton.OKCancel) != MessageBoxResult.OK)
        {
          return false;
        }
      }

      ev.DeleteNavigations();

      // After saving, the competition is told that round dates changed, since the deleted event's
      // rounds are gone.
      App?.DataBase?.SaveChanges(true);

      competition?.NotifyRoundDatesChange();
      return true;
    }

    private void dgEvents_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      DataGrid grid = (DataGrid)sender;
      if (e.Command == DataGrid.CommitEditCommand)
      {
        DataGridEditingUnit edittingunit = (DataGridEditingUnit)e.Parameter;
      }

      // Intercepts the grid's Delete command, e.g. the Delete key, before the DataGrid removes the
      // row itself. deleteEvent runs with its confirmations, and marking the event handled leaves
      // CanExecute false, so the grid's own removal does not run even when the user cancels.
      if (e.Command == DataGrid.DeleteCommand)
      {
        Event ev = grid.SelectedItem as Event;
        _ = this.deleteEvent(ev);
        e.Handled = true;
      }
    }

    /// <summary>
    /// Ruft Einstellungen von Runden auf (Rücken, ...)
    /// </summary>
    private void butRoundSettings_Click(object sender, RoutedEventArgs e)
    {
      if (!(((FrameworkElement)sender).DataContext is Round)) return;

      // Vertical-jump rounds open the height editor instead of the general round settings dialog;
      // both are modal and centred on the main window.
      if (((Round)((FrameworkElement)sender).DataContext).Event.Type == EventType.VerticalJump)
      {
        new wdHeightEdit((Round)((FrameworkElement)sender).DataContext)
        {
          WindowStartupLocation = WindowStartupLocation.CenterOwner,
          Owner = App.MainWindow
        }.ShowDialog();
        return;
      }
      new wdRoundSettings
      {
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        Owner = App.MainWindow,
        Round = (Round)((FrameworkElement)sender).DataContext
      }.ShowDialog();
    }

    private void butQualificationSettings_Click(object sender, RoutedEventArgs e)
    {
      if (!(((FrameworkElement)sender).DataContext is Round)) return;

      new wdRoundQualificationSettings
      {
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        Owner = App.MainWindow,
        Round = (Round)((FrameworkElement)sender).DataContext
      }.ShowDialog();
    }

    /// <summary>
    /// Clamps a picked round date into the competition's Start to End range. The comparison uses
    /// r.Date.Date, so the time of day is ignored, but a clamped date is replaced by Start or End
    /// as stored.
    /// </summary>
    private void OnSelectedRoundDateChanged(object sender, SelectionChangedEventArgs e)
    {
      if (!(((FrameworkElement)sender).DataContext is Round r))
        return;
      if (r.Event?.Competition == null)
        return;

      if (r.Date.Date < r.Event.Competition.Start)
      {
        r.Date = r.Event.Competition.Start;
      }
      if (r.Date.Date > r.Event.Competition.End)
      {
        r.Date = r.Event.Competition.End;
      }

    }
    #region SetMode
    /// <summary>
    /// A null selection clears the index. When the index is -1 or does not point at SelectedItem,
    /// the user is told set mode cannot change with entries, and SelectedIndex is set to the
    /// position of the item equal to SelectedItem.
    /// </summary>
    private void SetMode_Changed(object sender, SelectionChangedEventArgs e)
    {
      ComboBox cb = sender as ComboBox;
      if (cb.SelectedItem == null)
      {
        cb.SelectedIndex = -1;
        return;
      }
      if (cb.SelectedIndex == -1
          || !cb.SelectedItem.Equals(cb.Items[cb.SelectedIndex]))
      {
        var index = 0;
        foreach (var item in cb.Items)
        {
          if (item.Equals(cb.SelectedItem))
          {
            MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:setmode_nochange_entries"));
            cb.SelectedIndex = index;
          }
          index += 1;
        }
      }
    }

    private void RoundSetMode_OverrideClick(object sender, RoutedEventArgs e)
    {
      WarnIfRoundHasEntries(sender as FrameworkElement);
    }

    /// <summary>
    /// Warns only when the newly picked SetMode differs from the round's SetModeOverrideValue, so
    /// re-selecting the current value stays silent. The new value is not reverted here.
    /// </summary>
    private void RoundSetMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (e.AddedItems.Count == 0)
        return;

      var source = sender as ComboBox;
      if (source is null)
        return;

      if (!(source.DataContext is Round r))
        return;

      SetMode smode;
      var item = e.AddedItems[0];
      if (item is SetMode)
        smode = (SetMode)item;
      else
        return;

      // Nur bei echter Ã„nderung prÃ¼fen
      if (r.SetModeOverrideValue != smode)
      {
        WarnIfRoundHasEntries(source);
      }
    }

    /// <summary>
    /// Shows a message when the round has placed entries; it does not block or undo the change.
    /// </summary>
    private void WarnIfRoundHasEntries(FrameworkElement source)
    {
      var r = source?.DataContext as Round;
      if (r is null)
        return;

      if (r.HasPlacedEntries)
      {
        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:setmode_round_nochange_entries"));
      }
    }
    #endregion

    private void butRoundTimeslots_Click(object sender, RoutedEventArgs e)
    {
      if (!(((FrameworkElement)sender).DataContext is Round r))
        return;
      // Opens the timeslot editor for the round in the clicked row.
      new wdRoundTimeslots() { Round = r }.ShowDialog();
    }

    private void btn_ExtraNames_Click(object sender, RoutedEventArgs e)
    {
      if (!(dgEvents.SelectedItem is Event))
        return;

      var ev = (Event)dgEvents.SelectedItem;
      // EnsureExtraNames is called before the editor receives ExtraNames. The editor's collection
      // is assigned back after ShowDialog whatever way the dialog was closed.
      ev.EnsureExtraNames();
      var wd = new wdExtraNamesEditor();
      wd.ExtraNames = ev.ExtraNames;
      wd.ShowDialog();
      ev.ExtraNames = wd.ExtraNames;
    }

    private void btn_RoundExtraNames_Click(object sender, RoutedEventArgs e)
    {
      var r = ((FrameworkElement)sender).DataContext;
      if (r != null)
      {
        if (r is Round r1)
        {
          // Same pattern for the round in the clicked row, calling EnsureExtraNames with false.
          r1.EnsureExtraNames(false);
          var wd = new wdExtraNamesEditor();
          wd.ExtraNames = r1.ExtraNames;
          wd.ShowDialog();
          r1.ExtraNames = wd.ExtraNames;
        }
      }
    }
    #endregion
  }
}

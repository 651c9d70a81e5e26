/*
 * Edits the extra fees of one fee item, chosen in cmbFilter, as a matrix with one column per class
 * and one row per event name. CreateTable builds three grids: class toggles in dgFeeClasses, event
 * toggles in dgFeeEvents, and Border cells in dgFees. Each event/class pair that exists in the
 * competition gets a text box bound two-way to its ExtraFee. Checking header toggles runs
 * MarkIntersections, which colours the cells and collects the selected ones in _intersections for
 * butSet_Click to overwrite. Every rebuild is followed by MarkIntersections, because fresh cells
 * start with no background. Scrolling the body scroll viewer moves both header scroll viewers with
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using MoreLinq;
using norririo.competition;
using WPFLocalizeExtension.Extensions;
using EventsClasses = norririo.competition.EventsClasses;

namespace norririo.UI
{
   public partial class ucExtraFees
   {
      /// <summary>
      /// Cell backgrounds set by MarkIntersections. They are looked up before InitializeComponent,
      /// so they resolve only from resources reachable before this control's own XAML is loaded. A
      /// missing key makes FindResource throw.
      /// </summary>
      private readonly SolidColorBrush _intersected;
      private readonly SolidColorBrush _marked;
      private readonly SolidColorBrush _unmarked_available;
      private readonly SolidColorBrush _unmarked_unavailable;
      /// <summary>
      /// The cells fully selected by the current header toggles; butSet_Click writes only to these.
      /// It stays null until Loaded, and MarkIntersections does nothing while it is null.
      /// </summary>
      private List<ExtraFeePosition> _intersections;
      private ToggleButton ball;

      public ucExtraFees()
      {
         _intersected = (SolidColorBrush) FindResource("GridCellIntersected");
         _marked = (SolidColorBrush) FindResource("GridCellMarked");
         _unmarked_available = (SolidColorBrush) FindResource("GridCellAvailable");
         _unmarked_unavailable = (SolidColorBrush) FindResource("GridCellUnavailable");
         InitializeComponent();
      }

      /// <summary>
      /// Creating _intersections here is what switches MarkIntersections on. CreateTable also needs
      /// IsLoaded, so nothing is built before this point.
      /// </summary>
      private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
      {
         _intersections = new List<ExtraFeePosition>();
         CreateTable();
         MarkIntersections();
      }

      /// <summary>
      /// A cell gets a child text box only when its event/class pair exists, so a childless cell is
      /// shown as unavailable.
      /// </summary>
      private Brush getUnmarkedBrush(Border b)
      {
         if (b.Child == null)
            return _unmarked_unavailable;
         return _unmarked_available;
      }

      /// <summary>
      /// Rebuilds all three grids from scratch. Header toggles come back unchecked and every cell
      /// gets a new ExtraFeePosition. It returns early before load or when no fee item is selected,
      /// and then it leaves the old grids in place.
      /// </summary>
      private void CreateTable()
      {
         if (!IsLoaded)
            return;
         var selectedType = cmbFilter.SelectedItem as FeeItem;
         if (selectedType == null || cmbFilter.Items.Count == 0)
            return;

         dgFees.ColumnDefinitions.Clear();
         dgFees.RowDefinitions.Clear();
         dgFees.Children.Clear();

         dgFeeClasses.ColumnDefinitions.Clear();
         dgFeeClasses.RowDefinitions.Clear();
         dgFeeClasses.Children.Clear();

         dgFeeEvents.ColumnDefinitions.Clear();
         dgFeeEvents.RowDefinitions.Clear();
         dgFeeEvents.Children.Clear();

         // AddIfNotExists leaves one entry per class even though many EventsClasses share it.
         norririo.resources.ObservableList<Class> cl = new norririo.resources.ObservableList<Class>();
         foreach (EventsClasses evc in App.CurrentCompetition.EventsClasses)
            cl.AddIfNotExists(evc.Class);


         // Each header column and its body column get the same index and width, so header and body
         // line up by position.
         foreach (Class c in cl.OrderBy(c => c.Order))
         {
            dgFeeClasses.ColumnDefinitions.Add(new ColumnDefinition
            {
               Width = new GridLength(100, GridUnitType.Pixel)
            });
            dgFees.ColumnDefinitions.Add(new ColumnDefinition
            {
               Width = new GridLength(100, GridUnitType.Pixel)
            });
            var tb = new ToggleButton
            {
               Content = c.Short,
               DataContext = c,
               Margin = new Thickness(0)
            };
            tb.Checked += Column_CheckedChanged;
            tb.Unchecked += Column_CheckedChanged;
            Grid.SetColumn(tb, dgFeeClasses.ColumnDefinitions.Count - 1);
            dgFeeClasses.Children.Add(tb);
         }

         IEnumerable<Event> evs;
         // DistinctBy keeps the first event of each name, so events that share a name share one
         // row. Unless "show all" is checked, only events with no parents are listed.
         if (cb_ShowAll.IsChecked.Value)
            evs = App.CurrentCompetition.Events.DistinctBy(ee => ee.Name);
         else
         {
            evs = App.CurrentCompetition.Events.Where(ee => ee.Parents.Count() == 0).DistinctBy(ee => ee.Name);
         }


         foreach (var e in evs.OrderBy(e => e.Order))
         {
            dgFeeEvents.RowDefinitions.Add(new RowDefinition
            {
               Height = new GridLength(24, GridUnitType.Pixel)
            });
            dgFees.RowDefinitions.Add(new RowDefinition
            {
               Height = new GridLength(24, GridUnitType.Pixel)
            });
            // The row toggle carries the event name, not the Event. MarkIntersections and
            // GetEventNameForRow rely on this string.
            var tb = new ToggleButton
            {
               Content = e.Name,
               DataContext = e.Name,
               Margin = new Thickness(0)
            };
            tb.Checked += Row_CheckedChanged;
            tb.Unchecked += Row_CheckedChanged;
            Grid.SetRow(tb, dgFeeEvents.RowDefinitions.Count - 1);
            dgFeeEvents.Children.Add(tb);
         }

         // Builds one empty cell for every column/row pair. Each cell reads its class and event
         // name back from the header toggle at the same index, so the headers must exist first.
         for (var c = 0; c < dgFees.ColumnDefinitions.Count; c++)
         {
            for (var r = 0; r < dgFees.RowDefinitions.Count; r++)
            {
               var b = new Border
               {
                  BorderThickness = new Thickness(1, 1, 1, 1),
                  BorderBrush = new SolidColorBrush(Colors.Gray),
                  Margin = new Thickness(0)
               };
               var p = new ExtraFeePosition
               {
                  EventName = GetEventNameForRow(r),
                  Class = GetClassForColumn(c)
               };
               b.DataContext = p;
               Grid.SetRow(b, r);
               Grid.SetColumn(b, c);
               dgFees.Children.Add(b);
            }
         }

         // Uses the same parent filter as the row list, so every pair handled below has a row for
         // its event name.
         IEnumerable<EventsClasses> evcs;
         if (cb_ShowAll.IsChecked.Value)
            evcs = App.CurrentCompetition.EventsClasses;
         else
         {
            evcs = App.CurrentCompetition.EventsClasses.Where(evcl => evcl.Event.Parents.Count() == 0);
         }

         foreach (var evcl in evcs)
         {
            // Looks up the existing fee for this fee item, event and class. When there is none, a
            // new ExtraFee is built, starting at the fee item's default Value.
            var ff = evcl.Competition.ExtraFees.FirstOrDefault(ff => ff.FeeItem == selectedType && ff.Event == evcl.Event && ff.Class == evcl.Class);
            if (ff == null)
            {
               ff = new ExtraFee
               {
                  FeeItem = selectedType,
                  Value = selectedType.Value,
                  Event = evcl.Event,
                  Class = evcl.Class,
                  Competition = evcl.Competition,
                  Serie = evcl?.Serie
               };
               ff.UpdateNavigation();
            }
            var b = dgFees.Children[0] as Border;
            var br = Grid.GetRow(b);
            var bc = Grid.GetColumn(b);
            foreach (var bb in dgFees.Children.OfType<Border>())
            {
               var rw = Grid.GetRow(bb);
               var rr = GetRowForEvent(evcl.Event.Name);
               if (rw == rr)
               {
                  var cc = Grid.GetColumn(bb);
                  var ccc = GetColumnForClass(evcl.Class);
                  if (cc == ccc)
                     break;
               }
            }

            // Finds the cell by event name and class. If two events share a name, a later pair
            // with the same class replaces the ExtraFee and text box that an earlier one put in
            // this cell.
            var x = dgFees.Children.OfType<Border>().First(e => Grid.GetRow(e) == GetRowForEvent(evcl.Event.Name) && Grid.GetColumn(e) == GetColumnForClass(evcl.Class));
            ((ExtraFeePosition) x.DataContext).ExtraFee = ff;
            var tb = new TextBox
            {
               DataContext = x.DataContext,
               FontWeight = FontWeights.SemiBold,
               FontSize = 14,
               BorderBrush = new SolidColorBrush(Colors.Transparent),
               Background = new SolidColorBrush(Colors.Transparent),
               BorderThickness = new Thickness(0),
               HorizontalAlignment = HorizontalAlignment.Center
            };
            // Writes to ExtraFee.Value on every keystroke and shows two decimals. The source is
            // the cell's ExtraFeePosition.
            tb.SetBinding(TextBox.TextProperty, new Binding("ExtraFee.Value")
            {
               Source = tb.DataContext,
               Mode = BindingMode.TwoWay,
               UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
               StringFormat = "0.00"
            });

            x.Child = tb;
         }

         // Forces layout so that Sv_Fees_OnScrollChanged reads current scroll bar visibility.
         sv_Fees.UpdateLayout();
      }

      /// <summary>
      /// Checks every header toggle when this one is checked; otherwise it unchecks them all. Each
      /// change raises its own Row/Column_CheckedChanged, so the marking is recomputed once per
      /// toggle.
      /// </summary>
      private void ball_CheckedChanged(object sender, RoutedEventArgs e)
      {
         var tb = (ToggleButton) sender;
         if (tb.IsChecked.HasValue)
            if (tb.IsChecked.Value)
            {
               dgFeeClasses.Children.OfType<ToggleButton>().ToList().ForEach(tb => tb.IsChecked = true);
               dgFeeEvents.Children.OfType<ToggleButton>().ToList().ForEach(tb => tb.IsChecked = true);
               return;
            }

         dgFeeClasses.Children.OfType<ToggleButton>().ToList().ForEach(tb => tb.IsChecked = false);
         dgFeeEvents.Children.OfType<ToggleButton>().ToList().ForEach(tb => tb.IsChecked = false);
      }

      private void tb_MouseDown(object sender, MouseButtonEventArgs e)
      {
         dgFees.Children.OfType<ToggleButton>().ToList().ForEach(tb => tb.IsChecked = false);
      }

      /// <summary>
      /// Re-marks the cells, then re-syncs the header margins with a null args object, which the
      /// scroll handler never reads.
      /// </summary>
      private void Column_CheckedChanged(object sender, RoutedEventArgs e)
      {
         MarkIntersections();
         Sv_Fees_OnScrollChanged(sv_Fees, null);
      }

      private void Row_CheckedChanged(object sender, RoutedEventArgs e)
      {
         MarkIntersections();
         Sv_Fees_OnScrollChanged(sv_Fees, null);
      }

      /// <summary>
      /// Works in four cases. With only classes checked, whole columns are selected. With only
      /// events checked, whole rows are selected. With both, only crossings are selected, and cells
      /// in just one checked row or column are shown as marked but not collected. With nothing
      /// checked, no cell is selected. Example: event A and classes X and Y checked gives cells
      /// (A,X) and (A,Y) in _intersections; the rest of row A and columns X and Y are marked.
      /// </summary>
      private void MarkIntersections()
      {
         if (_intersections == null)
            return;
         _intersections.Clear();
         var evs = new List<string>();
         var cls = new List<Class>();
         dgFeeEvents.Children.OfType<ToggleButton>().Where(tb =>
         {
            if (tb.IsChecked.HasValue)
               if (tb.IsChecked.Value)
                  return tb.DataContext is string;
            return false;
         }).ToList().ForEach(tb => evs.Add((string) tb.DataContext));
         dgFeeClasses.Children.OfType<ToggleButton>().Where(tb =>
         {
            if (tb.IsChecked.HasValue)
               if (tb.IsChecked.Value)
                  return tb.DataContext is Class;
            return false;
         }).ToList().ForEach(tb => cls.Add((Class) tb.DataContext));
         dgFees.Children.OfType<Border>().ToList().ForEach(b =>
         {
            var f = (ExtraFeePosition) b.DataContext;
            if (evs.Count == 0 && cls.Count > 0)
            {
               if (cls.Contains(f.Class))
               {
                  b.Background = _intersected;
                  _intersections.Add(f);
               }
               else
                  b.Background = getUnmarkedBrush(b);
            }  
            else if (cls.Count == 0 && evs.Count > 0)
            {
               if (evs.Any(e => e == f.EventName))
               {
                  b.Background = _intersected;
                  _intersections.Add(f);
               }
               else
                  b.Background = getUnmarkedBrush(b);
            }  
            else  if (cls.Count > 0 && evs.Count > 0)
            {
               if (evs.Any(e => e == f.EventName) && cls.Contains(f.Class))
               {
                  b.Background = _intersected;
                  _intersections.Add(f);
               }else if (evs.Any(e => e == f.EventName) || cls.Contains(f.Class))
               {
                  b.Background = _marked;
               }
               else
                  b.Background = getUnmarkedBrush(b);
            }
            else
            {
               b.Background = getUnmarkedBrush(b);
            }
         });
      }

      /// <summary>
      /// Returns the row of the first cell with this event name, or -1 when none exists.
      /// </summary>
      private int GetRowForEvent(string ev)
      {
         var c = dgFees.Children.OfType<Border>().Where(c => ((ExtraFeePosition) c.DataContext).EventName == ev).FirstOrDefault();
         if (c == null)
            return -1;
         return Grid.GetRow(c);
      }

      private Event GetEventForRow(int row)
      {
         return (Event) dgFeeEvents.Children.OfType<ToggleButton>().Where(c => Grid.GetRow(c) == row).FirstOrDefault().DataContext;
      }

      private string GetEventNameForRow(int row)
      {
         return (string) dgFeeEvents.Children.OfType<ToggleButton>().Where(c => Grid.GetRow(c) == row).FirstOrDefault().DataContext;
      }

      private Class GetClassForColumn(int col)
      {
         return (Class) dgFeeClasses.Children.OfType<ToggleButton>().Where(c => Grid.GetColumn(c) == col).FirstOrDefault().DataContext;
      }

      /// <summary>
      /// Returns the column of the first cell for this class, or -1 when none exists.
      /// </summary>
      private int GetColumnForClass(Class cl)
      {
         var c = dgFees.Children.OfType<Border>().Where(c => ((ExtraFeePosition) c.DataContext).Class == cl).FirstOrDefault();
         if (c == null)
            return -1;
         return Grid.GetColumn(c);
      }

      /// <summary>
      /// double.TryParse uses the current culture, so the decimal separator follows the user's
      /// settings. Bad input produces a localized error notification that includes the entered
      /// text, and nothing is changed.
      /// </summary>
      private void butSet_Click(object sender, RoutedEventArgs e)
      {
         double val;
         if (!double.TryParse(txtValue.Text, out val))
         {
            App.Notify(norririo.resources.Controls.NotificationLevel.Error, string.Format("norririo.resources:ui:value_must_be_numeric".GetLocalizedValue<string>(), txtValue.Text));
            return;
         }

         // Cells without an event/class pair have no ExtraFee and are skipped.
         foreach (var ff in _intersections.Where(ff => ff.ExtraFee != null))
         {
            ff.ExtraFee.Value = val;
         }
      }

      /// <summary>
      /// The grid is rebuilt for the newly chosen fee item, so all toggles and marks reset.
      /// </summary>
      private void cmbFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         CreateTable();
         MarkIntersections();
      }

      private void Cb_ShowAll_OnClick(object sender, RoutedEventArgs e)
      {
         CreateTable();
         MarkIntersections();
      }

      /// <summary>
      /// Keeps the event rows and class columns level with the body. When the body shows a scroll
      /// bar, the header on that side gets a margin so its visible extent matches the body.
      /// </summary>
      private void Sv_Fees_OnScrollChanged(object sender, ScrollChangedEventArgs e)
      {
         sv_Events.ScrollToVerticalOffset(sv_Fees.VerticalOffset);
         sv_Classes.ScrollToHorizontalOffset(sv_Fees.HorizontalOffset);
         if (sv_Fees.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            sv_Events.Margin = new Thickness(0, 0, 0, 19);
         else
            sv_Events.Margin = new Thickness(0, 0, 0, 0);
         if (sv_Fees.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            sv_Classes.Margin = new Thickness(0, 0, 19, 0);
         else
            sv_Classes.Margin = new Thickness(0, 0, 0, 0);
      }

      /// <summary>
      /// The data of one cell: its class and event name, plus the ExtraFee, which is null when the
      /// pair does not exist.
      /// </summary>
      private class ExtraFeePosition
      {
         public ExtraFee ExtraFee { get; set; }
         public Class Class { get; set; }
         public string EventName { get; set; }
      }
   }
}

/*
 * Dialog for editing an Event's intermediate timing points, with the Event as its DataContext.
 * Rows added in the grid are initialised with the event and placed at the end of the order.
 * Deleting a row, from the grid's delete command or a row button, goes through DeleteIntermediate,
 * which asks before discarding recorded times and renumbers the rest. newInters_Click replaces all
 * points with a generated set at 100 m spacing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;


namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für wdIntermediateTimesDefinition_OBSOLETE.xaml
    /// </summary>
    public partial class wdIntermediateTimesDefinition_OBSOLETE : Window
    {
        private Event _event;
        public wdIntermediateTimesDefinition_OBSOLETE()
        {
            InitializeComponent();
        }

        public wdIntermediateTimesDefinition_OBSOLETE(Event ev)
        {
            InitializeComponent();
            Event = ev;
        }

        public Event Event
        {
            get => _event;
            set
            {
                _event = value;
                // Setting Event also swaps the DataContext, so the window's bindings follow the
                // new event.
                DataContext = Event;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }


        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Pushes the enum combo box's selection into its bound source at once, instead of waiting
        /// for the binding's normal update trigger.
        /// </summary>
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var x = sender as norririo.resources.Controls.EnumComboBox;
            if (x == null) return;
            var binding = x.GetBindingExpression(Selector.SelectedItemProperty);
            binding?.UpdateSource();
        }

        private void Dg_IntermediateTimes_OnInitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            var x = e.NewItem as IntermediateTime;
            // ReSharper disable once UseNullPropagation
            if (x == null) return;
            x.Event = Event;
            x.Serie = Event?.Serie;
            // Order takes the number of existing points, putting the new one after them; with no
            // Event, the order is left unchanged.
            if (Event != null)
                x.Order = Event.IntermediateTimes.Count;
            x.TimeStops = true;
            x.UpdateNavigation();
        }

        /// <summary>
        /// Returns false without changes if the item or Event is null or the user declines.
        /// Otherwise it removes the recorded values and the item and returns true.
        /// </summary>
        private bool DeleteIntermediate(IntermediateTime delIt)
        {
            if (delIt == null)
                return false;
            var determinedTimes = new List<IntermediateTimeValue>();
            if (Event == null) return false;
            if (Event.Rounds != null)
                foreach (var hgr in Event.Rounds.SelectMany(r => r.HeatGroups))
                    determinedTimes.AddRange(hgr.IntermediateTimeValues.Where(it => it.IntermediateTime == delIt));
            // Only values with TimeValue greater than 0 count as recorded, and the confirmation
            // appears only when at least one exists; values at 0 are removed without asking.
            var cnt = determinedTimes.Count(itv => itv.TimeValue > 0);
            if (cnt > 0 && MessageBox.Show(
                    String.Format(
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:IntermediateTime_delete_text"),
                        delIt.Name, cnt),
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:IntermediateTime_delete_caption"),
                    MessageBoxButton.YesNo)
                != MessageBoxResult.Yes) return false;


            foreach (var itv in determinedTimes) itv.DeleteNavigations();
            // The remaining points are renumbered consecutively from 1 in their previous order,
            // closing the gap left by the removed one.
            var order = 1;


            foreach (var it in Event.IntermediateTimes.OrderBy(it => it.Order))
                if (it != delIt)
                    it.Order = order++;


            delIt.DeleteNavigations();
            return true;
        }

        private void Dg_IntermediateTimes_OnPreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Other commands pass through untouched. For Delete, the removal runs here; if it is
            // declined, the command is disabled and marked handled so the grid keeps the row.
            if (e.Command != DataGrid.DeleteCommand) return;
            if (!(dg_IntermediateTimes.SelectedItem is IntermediateTime intermediateTime)) return;

            if (DeleteIntermediate(intermediateTime)) return;
            e.CanExecute = false;
            e.Handled = true;
        }

        private void ButDelete_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button but)) return;
            if (but.DataContext is IntermediateTime intermediateTime) DeleteIntermediate(intermediateTime);
        }

        private void newInters_Click(object sender, RoutedEventArgs e)
        {
            // All existing points are removed before the new set is generated.
            Event.IntermediateTimes.ForEach(i => i.DeleteNavigations());


            const int step = 100;
            // The cast truncates any fractional course length, and a length of 0 or less generates
            // no points.
            var courseLength = (int) Event.CourseLength;

            var lapLength = 400;
            if (Event.DynamicCompetitionEnvironment == CompetitionEnvironment.Indoor) lapLength = 200;


            // lapDistance is the distance from the finish within the current lap. It becomes the decoder
            // channel and wraps back to 0 at each full lap. For example, 400 m indoors gives
            // channels 0,100,0,100 at 400,300,200,100 m. Outdoors it gives 0,100,200,300.
            var lapDistance = 0;
            // Example: 800 m outdoors yields 800, 700, ... 100 m. lapDistance is 0 at 800 and 400
            // m, so those two stop the time, use channel "1" and are official. 800 m, the first
            // distance, is also the finish.
            for (var distance = courseLength; distance > 0; distance -= step)
            {
                var intermediate = new IntermediateTime(Event.Serie);
                intermediate.Event = Event;
                intermediate.Distance = distance;
                intermediate.Name = intermediate.Distance + "m";
                intermediate.TimeStops = false;
                intermediate.DecoderChannel = lapDistance.ToString();
                if (lapDistance == 0)
                {
                    intermediate.TimeStops = true;
                    intermediate.Channel = "1";
                    intermediate.IsOfficial = true;
                }

                lapDistance += step;
                if (lapDistance == lapLength) lapDistance = 0;


                intermediate.Type = IntermediateType.Round;
                if (distance == courseLength)
                {
                    intermediate.Type = IntermediateType.Finish;
                    intermediate.IsFinish = true;
                }

                intermediate.UpdateNavigation();
            }


            // Orders are reassigned zero-based by ascending distance, so in the 800 m example 100
            // m gets 0 and the finish gets 7.
            Event.IntermediateTimes.OrderBy(x => x.Distance).Index().ForEach(x => x.Value.Order = x.Key);
        }
    }
}

/*
 * Builds the filter combos for the schedules view from App.CurrentCompetition. FillDays gathers
 * the distinct days on which any round runs and preselects App.CurrentDay. Choosing a day calls
 * FillEvents, which fills the discipline combo with a localized "all" entry first and sets the
 * category-class combo. While FillEvents swaps the sources it sets fireSelectionChanged to false,
 * so the two selection handlers return early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MoreLinq;
using norririo.competition;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    public partial class ucExtrasSchedules : ucNorririoBase
    {
        private bool fireSelectionChanged;
        private int lastSelectedTabIndex;
        
        public ucExtrasSchedules()
        {
            InitializeComponent();
            cmb_CatClass.SelectedIndex = 0;
            cmb_Disciplines.SelectedIndex = 0;
        }

        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void FillDays()
        {
            // Clearing the selection first fires cmbDays_SelectionChanged with null, and that
            // handler returns early.
            cmbDays.SelectedItem = null;
            List<DateTime> distinctDates = new List<DateTime>();

            foreach (var circleEvent in App.CurrentCompetition.SingleEvents)
            {
                foreach (Round round in circleEvent.Rounds)
                {
                    // Dates are compared by calendar day, but the stored value is the first
                    // round's full DateTime, time included. Example: rounds at 09:00 and 14:00 on
                    // one day give a single 09:00 entry.
                    if (distinctDates.All(dd => dd.Date != round.Date.Date)) distinctDates.Add(round.Date);
                }
            }

            cmbDays.ItemsSource = distinctDates;

            // Contains compares full DateTime values, so the current day matches only if it equals
            // a stored value exactly, including its time. Otherwise the first day is selected. An
            // empty list leaves nothing selected.
            if (distinctDates.Contains(App.CurrentDay))
            {
                cmbDays.SelectedItem = App.CurrentDay;
            }
            else
            {
                cmbDays.SelectedIndex = 0;
            }
        }
        
        private void cmbDays_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbDays.SelectedItem == null)
                return;
            var date = (DateTime)cmbDays.SelectedItem;
            FillEvents(date);
        }
        
        private void FillEvents(DateTime date)
        {
             List<Event> events = new List<Event>();

            foreach (var circleEvent in App.CurrentCompetition.SingleEvents)
            {
                foreach (Round round in circleEvent.Rounds)
                {
                    // An event is added once per matching round, so it can appear several times.
                    // DistinctBy below removes these repeats for the disciplines.
                    if (round.Date.Date == date.Date)
                        events.Add(circleEvent);
                }
            }

            // MoreLinq's DistinctBy keeps the first event per discipline, so the order follows
            // SingleEvents.
            List<string> disciplineNames = events.DistinctBy(e => e.Discipline).Select(e => e.Discipline).ToList();
            disciplineNames.Insert(0, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all", null, null));

            // Replacing ItemsSource can raise SelectionChanged. The flag makes the handlers ignore
            // those calls until both combos are filled.
            fireSelectionChanged = false;
            cmb_Disciplines.ItemsSource = disciplineNames;
            cmb_CatClass.ItemsSource = App.CurrentCompetition.CatClasses;
            fireSelectionChanged = true;
        }


        private void Cmb_CatClass_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!fireSelectionChanged)
                return;
            
            var selectedItem = cmb_CatClass.SelectedItem;
            
        }

        private void Cmb_Disciplines_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!fireSelectionChanged)
                return;

            
            var selectedItem = cmb_Disciplines.SelectedItem;
        }
    }
}

/*
 * A WPF window edits the timeslots of a Round. Assigning Round sets its timeslot view to stay
 * sorted by Time. The remove button deletes the timeslot bound to its row. Enter in the time box
 * or the add button copies both input boxes into NewTime and NewName, adds a timeslot and clears
 * the inputs. Add and remove call the Round directly, so the save button only closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using norririo.competition;


namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for wdRoundTimeslots.xaml
    /// </summary>
    public partial class wdRoundTimeslots : Window
    {
        #region Dependency property defintion

        public static readonly DependencyProperty RoundProperty =
            DependencyProperty.Register("Round", typeof(Round), typeof(wdRoundTimeslots),
                new FrameworkPropertyMetadata(OnRoundChange));

        public Round Round
        {
            get => (Round) GetValue(RoundProperty);
            set => SetValue(RoundProperty, value);
        }

        public static readonly DependencyProperty NewTimeProperty =
            DependencyProperty.Register("NewTime", typeof(TimeSpan), typeof(wdRoundTimeslots));

        public static readonly DependencyProperty NewNameProperty =
            DependencyProperty.Register("NewName", typeof(string), typeof(wdRoundTimeslots));
        
        public TimeSpan NewTime
        {
            get => (TimeSpan) GetValue(NewTimeProperty);
            set => SetValue(NewTimeProperty, value);
        }

        public string NewName
        {
            get => (string) GetValue(NewNameProperty);
            set => SetValue(NewNameProperty, value);
        }



        /// <summary>
        /// Clears the old sort and live-sort settings before adding Time ascending, so assigning
        /// Round again does not stack duplicate descriptions. Live sorting re-sorts the view when
        /// an existing timeslot's Time is edited.
        /// </summary>
        private static void OnRoundChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as wdRoundTimeslots;
            // Returns when Round is set to null or the sender is not this window.
            if (s?.Round == null) return;
            s.Round.Timeslots.DefaultView.SortDescriptions.Clear();
            s.Round.Timeslots.DefaultView.LiveSortingProperties.Clear();
            s.Round.Timeslots.DefaultView.IsLiveSorting = true;
            s.Round.Timeslots.DefaultView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Time",
                System.ComponentModel.ListSortDirection.Ascending));
            s.Round.Timeslots.DefaultView.LiveSortingProperties.Add("Time");
        }

        #endregion


        public wdRoundTimeslots()
        {
            InitializeComponent();
        }

        #region EventHandlers

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButRemoveTimeslot_OnClick(object sender, RoutedEventArgs e)
        {
            if (Round == null) return;
            var el = sender as FrameworkElement;
            if (el == null) return;
            // The remove button sits in a row template, so its DataContext is that row's timeslot.
            if (el.DataContext is Timeslot ts) Round.RemoveTimeslot(ts);
        }

        private void tbnewSlot_Time_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                AddTimeslot();
                // Marks Return as handled so nothing else processes that key press.
                e.Handled = true;
            }
        }        
        
        private void AddTimeslot()
        {
            if (Round == null) return;
            // Pushes the text still in the boxes into NewTime and NewName, so a value typed while
            // the box keeps focus is used.
            BindingOperations.GetBindingExpression(tbnewSlot_Time, TextBox.TextProperty).UpdateSource();
            BindingOperations.GetBindingExpression(tbnewSlot_Name, TextBox.TextProperty).UpdateSource();
            Round.AddTimeslot(NewTime, NewName);
            // Resets the inputs to empty and zero, ready for the next entry.
            NewName = string.Empty;
            NewTime = new TimeSpan();
        }

        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            AddTimeslot();
        }

        

        #endregion
    }
}

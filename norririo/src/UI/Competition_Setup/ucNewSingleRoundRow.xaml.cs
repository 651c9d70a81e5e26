/*
 * Provides one entry row for adding a round to the Event bound to it. Setting Event clears all
 * inputs and restricts the round-type list to that event. Choosing a type fills in a localized
 * name and, where they are empty, a default date and time. The Add button or Enter calls
 * GenerateNewRound, which creates the round, saves, regenerates the competition's single rounds,
 * notifies every round of the event, and clears the row.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.Competition_Setup
{
    public partial class ucNewSingleRoundRow : UserControl
    {

        /// <summary>
        /// Nullable time bound to tb_time, where null means no time was given.
        /// </summary>
        public static readonly DependencyProperty RoundTimeProperty =
            DependencyProperty.Register(nameof(RoundTime), typeof(TimeSpan?), typeof(ucNewSingleRoundRow),
                new PropertyMetadata(null));

        public static readonly DependencyProperty EventProperty =
            DependencyProperty.Register(nameof(Event), typeof(Event), typeof(ucNewSingleRoundRow),
                new FrameworkPropertyMetadata(OnEventChanged));

        public ucNewSingleRoundRow()
        {
            InitializeComponent();
        }

        public TimeSpan? RoundTime
        {
            get => (TimeSpan?)GetValue(RoundTimeProperty);
            set => SetValue(RoundTimeProperty, value);
        }

        public Event Event
        {
            get => (Event)GetValue(EventProperty);
            set => SetValue(EventProperty, value);
        }

        /// <summary>
        /// Runs on every change of Event. It clears type, time, name and date so that values chosen
        /// for the previous event do not carry over, then filters the type list to the new event.
        /// </summary>
        private static void OnEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ucNewSingleRoundRow ucNewSingleRoundRow))
            {
                return;
            }

            ucNewSingleRoundRow.rtec_Type.SelectedIndex = -1;
            ucNewSingleRoundRow.SetValue(RoundTimeProperty, null);
            ucNewSingleRoundRow.tb_name.Text = "";
            ucNewSingleRoundRow.dp_date.SelectedDate = null;
            ucNewSingleRoundRow.rtec_Type.FilterEvent = ucNewSingleRoundRow.Event;
        }

        /// <summary>
        /// Returns false without any message when there is no app, no selected type or no Event.
        /// The Enter handler relies on this result.
        /// </summary>
        private bool GenerateNewRound()
        {
            var app = Application.Current as App;
            if (app == null)
            {
                return false;
            }

            if (rtec_Type.SelectedItem == null)
            {
                return false;
            }

            if (Event == null)
            {
                return false;
            }

            // Pushes the text of tb_time into RoundTime before it is read, so a typed time that
            // the binding has not yet written back is still used.
            BindingOperations.GetBindingExpression(tb_time, TextBox.TextProperty).UpdateSource();
            var type = RoundType.Final;
            string name = null;
            // Date and time stay null when their fields are empty and are passed to
            // CreateDefaultRound as null.
            DateTime? date = null;
            TimeSpan? time = null;

            type = (RoundType)rtec_Type.SelectedItem;
            name = tb_name.Text;
            if (dp_date.SelectedDate != null)
            {
                date = dp_date.SelectedDate.Value;
            }

            if (RoundTime.HasValue)
            {
                time = RoundTime;
            }

            var newRound = Event.CreateDefaultRound(type, name, date, time);

            // The database is saved before the single rounds are regenerated.
            app.DataBase.SaveChanges(true, false);

            app.CurrentCompetition.GenerateSingleRounds();
            if (newRound?.Event?.Rounds != null && newRound.Event.Rounds.Any())
            {
                // Every round of the event is notified for MySelf and Order so that views bound to
                // them read the values again after regeneration.
                foreach (var round in newRound.Event.Rounds)
                {
                    round.Notify("MySelf");
                    round.Notify("Order");
                }
            }

            // Clears the same inputs as OnEventChanged, so the next round starts from an empty
            // row.
            rtec_Type.SelectedIndex = -1;
            SetValue(RoundTimeProperty, null);
            tb_name.Text = "";
            dp_date.SelectedDate = null;
            return true;
        }


        private void Cb_Code_OnTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewRound();
        }

        private void gd_Rounds_KeyDown(object sender, KeyEventArgs e)
        {
            // Handled is set only when a round was created; otherwise Enter keeps routing.
            if (e.Key == Key.Return)
            {
                if (GenerateNewRound())
                {
                    e.Handled = true;
                    return;
                }

                e.Handled = false;
            }
        }

        /// <summary>
        /// Always overwrites the name with a localized text whose key is built from the type. For
        /// example, Final gives "norririo.resources:ui:RoundType_Final". When the selection is
        /// reset to -1 the item is null and the key ends in "RoundType_".
        /// </summary>
        private void Rtec_Type_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = rtec_Type.SelectedItem;
            var nameString = LocExtension.GetLocalizedValue<string>($"norririo.resources:ui:RoundType_{item}");
            tb_name.Text = nameString;

            // The date is filled only when empty. It uses the last round's date, or the
            // competition start when the event has no rounds.
            if (dp_date.SelectedDate == null)
            {
                if (Event != null)
                {
                    if (Event.Rounds.Any())
                    {
                        dp_date.SelectedDate = Event.LastRound.Date;
                    }
                    else
                    {
                        dp_date.SelectedDate = Event.Competition.Start;
                    }
                }
            }

            // The time is filled only when tb_time is empty: one hour after the last round's time
            // (14:30 gives 15:30), or 10:00 when there is no Event.
            if (string.IsNullOrEmpty(tb_time.Text))
            {
                if (Event != null)
                {
                    SetValue(RoundTimeProperty, Event.LastRound.Time.Add(new TimeSpan(1, 0, 0)));
                }
                else
                {
                    SetValue(RoundTimeProperty, new TimeSpan(10, 0, 0));
                }
            }
        }
    }
}

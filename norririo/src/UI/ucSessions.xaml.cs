/*
 * Lists a competition's sessions and lets the user add or delete them. Assigning Competition fills
 * the new-session inputs with the competition's start and end dates and a default day from 08:00
 * to 20:00. Adding builds a Session from those inputs and the typed name, then links it through
 * UpdateNavigation. Deleting asks for confirmation, calls DeleteNavigations on the session and
 * saves the database.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.resources;
using norririo.competition;
using norririo.resources.Controls;
using norririo.resources.Internationalization;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucSessions.xaml
    /// </summary>
    public partial class ucSessions : ucNorririoBase
    {
        /// <summary>
        /// These are the inputs for the next session. They are not reset after a session is added,
        /// so consecutive sessions reuse the same dates and times.
        /// </summary>
        public DateTime NewItemStartDate
        {
            get { return (DateTime)GetValue(NewItemStartDateProperty); }
            set { SetValue(NewItemStartDateProperty, value); }
        }

        // Using a DependencyProperty as the backing store for NewItemStartDate.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty NewItemStartDateProperty = DependencyProperty.Register("NewItemStartDate", typeof(DateTime), typeof(ucSessions), new PropertyMetadata(default(DateTime)));

        public DateTime NewItemEndDate
        {
            get { return (DateTime)GetValue(NewItemEndDateProperty); }
            set { SetValue(NewItemEndDateProperty, value); }
        }

        // Using a DependencyProperty as the backing store for NewItemEndDate.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty NewItemEndDateProperty = DependencyProperty.Register("NewItemEndDate", typeof(DateTime), typeof(ucSessions), new PropertyMetadata(default(DateTime)));

        public TimeSpan NewItemStartTime
        {
            get { return (TimeSpan)GetValue(NewItemStartTimeProperty); }
            set { SetValue(NewItemStartTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for NewItemStartTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty NewItemStartTimeProperty = DependencyProperty.Register("NewItemStartTime", typeof(TimeSpan), typeof(ucSessions), new PropertyMetadata(TimeSpan.Zero));

        public TimeSpan NewItemEndTime
        {
            get { return (TimeSpan)GetValue(NewItemEndTimeProperty); }
            set { SetValue(NewItemEndTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for NewItemEndTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty NewItemEndTimeProperty = DependencyProperty.Register("NewItemEndTime", typeof(TimeSpan), typeof(ucSessions), new PropertyMetadata(TimeSpan.Zero));


        /// <summary>
        /// Only a non-null competition overwrites the defaults; clearing Competition leaves the
        /// previous values in place. The times are fixed and not taken from the competition.
        /// </summary>
        private static void OnCompetitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucSessions ucSeriesUi = d as ucSessions;
            if (ucSeriesUi != null)
            {
                if (ucSeriesUi.Competition != null)
                {
                    ucSeriesUi.NewItemStartDate = ucSeriesUi.Competition.Start;
                    ucSeriesUi.NewItemEndDate = ucSeriesUi.Competition.End;
                    ucSeriesUi.NewItemStartTime = new TimeSpan(8, 00, 00);
                    ucSeriesUi.NewItemEndTime = new TimeSpan(20, 00, 00);
                }
            }
        }

        public Competition Competition
        {
            get { return (Competition)GetValue(CompetitionProperty); }
            set { SetValue(CompetitionProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Competition.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CompetitionProperty = DependencyProperty.Register("Competition", typeof(Competition), typeof(ucSessions),  new FrameworkPropertyMetadata(OnCompetitionChanged));

        public ucSessions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The session comes from the DataContext of the clicked row element; anything else returns
        /// without a prompt. Nothing changes unless the user presses OK, and DeleteNavigations runs
        /// before SaveChanges so the removal is part of what gets saved.
        /// </summary>
        private void ButRemoveSession_OnClick(object sender, RoutedEventArgs e)
        {
            Session session = (sender as FrameworkElement).DataContext as Session;
            if (session == null)
                return;

            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Round_delete_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Round_delete_caption"), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                return;
            session.DeleteNavigations();
            App.DataBase.SaveChanges(true, false);
        }

        private void btn_NewSession_Click(object sender, RoutedEventArgs e)
        {
            // Competition must be set, since its Serie is passed to the constructor. The name is
            // trimmed, and an empty name is not rejected here.
            Session newSession = new Session(Competition.Serie) { Competition = Competition, StartDate = NewItemStartDate, StartTime = NewItemStartTime, EndDate = NewItemEndDate, EndTime = NewItemEndTime, Name = tb_NewSession_Name.Text.Trim()};
            newSession.UpdateNavigation();
            // Clearing the name box and giving it focus lets the user type the next session at
            // once.
            tb_NewSession_Name.Text = "";
            tb_NewSession_Name.Focus();
        }

        private void gd_NewSession_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the new-session area acts as the add button. The click handler ignores its
            // arguments, so it is called with null.
            if (e.Key == Key.Return)
            {
                btn_NewSession_Click(this, null);
            }
        }
    }
}

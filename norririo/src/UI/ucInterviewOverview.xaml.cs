/*
 * Shows the interviews of the current competition's serie, newest first, and opens the editor
 * dialog to create or edit one, sending the result over the network afterwards. The view is
 * rebuilt each time the current competition changes; while no competition is loaded the previous
 * view stays.
 */
using System;
using System.ComponentModel;
using System.Windows;
using norririo.competition;
using norririo.competition.Events;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucInterviewOverview.xaml
    /// </summary>
    public partial class ucInterviewOverview : ucNorririoBase
    {
        public ucInterviewOverview()
        {
            InitializeComponent();
            DatabaseHost.CurrentCompetitionChanged += App_CurrentCompetitionChanged;
        }

        private void App_CurrentCompetitionChanged(CurrentCompetitionChangedEventArgs e)
        {
            if (DatabaseHost.CurrentCompetition == null) return;
            // Filtering to the interview type with live filtering on CommunicationType means a
            // communication that changes type joins or leaves the list on its own.
            Interviews = new AutoRefreshListCollectionView(DatabaseHost.CurrentCompetition.Serie.Communications);
            Interviews.IsLiveFiltering = true;
            Interviews.LiveFilteringProperties.Add("CommunicationType");
            Interviews.Filter = FilterInterviews;
            Interviews.IsLiveSorting = true;
            Interviews.LiveSortingProperties.Add("CreatedOn");
            // Newest first; live sorting keeps the order when CreatedOn changes.
            Interviews.SortDescriptions.Add(new SortDescription("CreatedOn", ListSortDirection.Descending));
        }

        private bool FilterInterviews(object obj)
        {
            return obj is Communication c && c.CommunicationType == CommunicationType.Interview;
        }

        public static readonly DependencyProperty InterviewsProperty = DependencyProperty.Register("Interviews", typeof(AutoRefreshListCollectionView), typeof(ucInterviewOverview), new PropertyMetadata(default(AutoRefreshListCollectionView)));

        public AutoRefreshListCollectionView Interviews
        {
            get => (AutoRefreshListCollectionView)GetValue(InterviewsProperty);
            set => SetValue(InterviewsProperty, value);
        }

        private async void btn_NewInterview_Click(object sender, RoutedEventArgs e)
        {
            // Created already attached to the serie and stamped with the current time, so the
            // editor starts from a dated, serie-bound interview.
            var communication = new Communication(DatabaseHost.CurrentCompetition.Serie) { CommunicationType = CommunicationType.Interview, CreatedOn = DateTime.Now };

            // ShowDialog blocks until the editor closes, so its closing logic has updated the
            // interview before it is sent.
            new wdInterviewEditor{Interview = communication, Owner = Application.Current.MainWindow}.ShowDialog();

            // Whether the interview still has a Serie after the dialog decides which overload
            // sends it; without one it goes as an instance change for the current competition.
            if (communication.Serie != null)
                await NetworkApp.SendDataAsync(communication);
            else
                await NetworkApp.SendDataAsync(communication, NetworkChangeHandleType.Instance, DatabaseHost.CurrentCompetition);
        }

        private async void btn_EditInterview_Click(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement { DataContext: Communication communication })
            {
                // Read before the dialog opens, so the competition used for sending is the one the
                // interview had before editing, with the current competition as fallback.
                var competition = communication.Competition;
                new wdInterviewEditor{IsEditMode = true, Interview = communication}.ShowDialog();

                if (communication.Serie != null)
                    await NetworkApp.SendDataAsync(communication);
                else
                    await NetworkApp.SendDataAsync(communication, NetworkChangeHandleType.Instance, competition ?? DatabaseHost.CurrentCompetition);
            }
        }
    }
}

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using norririo.resources.Annotations;

using norririo.competition;
using norririo.resources;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for wdCompetitorDetails.xaml
    /// </summary>
    public partial class wdCompetitorDetails : INotifyPropertyChanged
    {
        private readonly Competition CurrentCompetition;

        /// <summary>
        /// Starts a fresh competitor in the competition's series and lets the details control set
        /// its defaults.
        /// </summary>
        public wdCompetitorDetails(Competition curcomp, bool closeAfterSaving = true): this(curcomp,new Competitor(curcomp?.Serie), closeAfterSaving)
        {
            IsNewCompetitor = true;
            uccompetitordetails.New(EditCompetitor);
        }

        public wdCompetitorDetails(Competition curcomp, Competitor selectedCompetitor, bool closeAfterSaving = true)
        {
            // Competition is set before InitializeComponent so the bound details control can reach
            // the competition's lists.
            if (selectedCompetitor.Competition == null)
            {
                selectedCompetitor.Competition = curcomp;
                selectedCompetitor.UpdateNavigation();
            }

            InitializeComponent();

            CurrentCompetition = curcomp;
            EditCompetitor = selectedCompetitor;
            CloseAfterSaving = closeAfterSaving;

            Closing += WdCompetitorDetails_Closing;
        }

        #region Properties
        /// <summary>
        /// The current competitor
        /// </summary>
        public Competitor EditCompetitor //- Property
        {
            get { return (Competitor) GetValue(EditCompetitorProperty); }
            set
            {
                SetValue(EditCompetitorProperty, value);
            }
        }
        public static readonly DependencyProperty EditCompetitorProperty =
            DependencyProperty.Register(nameof(EditCompetitor), typeof(Competitor), typeof(wdCompetitorDetails), new PropertyMetadata(null));

        /// <summary>
        /// Is this a new competitor which never have been save
        /// </summary>
        public bool IsNewCompetitor //- Property IsNewCompetitor
        {
            get { return (bool)GetValue(IsNewCompetitorProperty); }
            set
            {
                SetValue(IsNewCompetitorProperty, value);
            }
        }
        public static readonly DependencyProperty IsNewCompetitorProperty =
            DependencyProperty.Register(nameof(IsNewCompetitor), typeof(bool), typeof(wdCompetitorDetails), new PropertyMetadata(false));


        public bool CloseAfterSaving //- Property
        {
            get => (bool) GetValue(CloseAfterSavingProperty);
            set
            {
                SetValue(CloseAfterSavingProperty, value);
            }
        }
        public static readonly DependencyProperty CloseAfterSavingProperty =
            DependencyProperty.Register(nameof(CloseAfterSaving), typeof(bool), typeof(wdCompetitorDetails), new PropertyMetadata(false));
        #endregion

        /// <summary>
        /// Closing the window any way other than a successful save removes the unsaved new
        /// competitor.
        /// </summary>
        private void WdCompetitorDetails_Closing(object sender, CancelEventArgs e)
        {
            cleanupUnsavedNewCompetitor();
        }

        /// <summary>
        /// Save competitor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async Task SaveAsync(object sender, ExecutedRoutedEventArgs e)
        {
            // Competition and series are assigned again on the first save, and the flag is cleared
            // once a save succeeds so closing after saving keeps the competitor.
            if (IsNewCompetitor)
            {
                EditCompetitor.Competition = CurrentCompetition;
                EditCompetitor.Serie = CurrentCompetition?.Serie;
            }

            await uccompetitordetails.SaveAsync(sender, e);
            if (!uccompetitordetails.HasErrors)
            {
                IsNewCompetitor = false;
            }
            // The dialog stays open while the details control reports errors, so the user can
            // correct them.
            if (CloseAfterSaving && !uccompetitordetails.HasErrors)
            {
                DialogResult = true;
            }
        }

        /// <summary>
        /// Command handlers return void, so the handler is async void and awaits the save; an
        /// exception from the save reaches the dispatcher and is not lost.
        /// </summary>
        public async void Save(object sender, ExecutedRoutedEventArgs e)
        {
            await SaveAsync(sender, e);
        }

        /// <summary>
        /// Cancel dialog and close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Cancel(object sender, ExecutedRoutedEventArgs e)
        {
            cleanupUnsavedNewCompetitor();

            // Setting DialogResult already closes a modal window.
            DialogResult = false;

            Close();
        }

        /// <summary>
        /// Rests all fields to actual values of competitor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Reset(object sender, ExecutedRoutedEventArgs e)
        {
            uccompetitordetails.Reset(sender, e);
        }

        /// <summary>
        /// Removes the new competitor's links to the competition and clears EditCompetitor, which
        /// callers check for null to detect a cancel.
        /// </summary>
        private void cleanupUnsavedNewCompetitor()
        {
            if (IsNewCompetitor && EditCompetitor != null)
            {
                EditCompetitor.DeleteNavigations();

                EditCompetitor = null;
            }
        }


        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using GongSolutions.Wpf.DragDrop;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.competition.ExternalDevices.ReactionFile;
using norririo.resources;
using norririo.UI.Execution;
using norririo.UI.Execution.ExecutionGrid;

namespace norririo.UI
{
    public delegate void ExecutionContainerHeatGroupEvent(HeatGroup hg);
    public delegate void ExecutionContainerExceptionEvent(Exception ex);

    /// <summary>
    /// One heat in a tab of the timing and technical clients: the execution grid of the heat's
    /// round, a heat dropped onto it becomes its heat. In the timing client it also imports the
    /// chosen photo-finish and reaction files into the heat (matched by bib or lane), re-reads the
    /// devices' files and asks the host to write the start list files; the host reads
    /// DoLiveSubmission/DoLiveReactionSubmission to submit live data to it.
    /// </summary>
    public partial class ucExecutionDropContainer : ucNorririoBase, INotifyPropertyChanged, IDropTarget
    {
        private HeatGroup _currentHeatGroup;
        private FotofinishSubmissionType _fotofinishSubmissionType;
        private FotofinishSubmissionType _reactionSubmissionType;
        private bool _doLiveSubmission;
        private bool _doLiveReactionSubmission;
        private bool _canLiveSubmission = true;
        private bool _hasRunningControls = true;

        public event PropertyChangedEventHandler PropertyChanged;
        public event ExecutionContainerHeatGroupEvent WriteTimingRequested;
        public event ExecutionContainerHeatGroupEvent ResultDataImported;
        public event ExecutionContainerHeatGroupEvent HeatgroupDropped;
        public event ExecutionContainerExceptionEvent HandleException;

        public ucExecutionDropContainer()
        {
            InitializeComponent();
            cmbFotofinishSubmissionType.ItemsSource = Enum.GetValues(typeof(FotofinishSubmissionType));
            cmbReactionSubmissionType.ItemsSource = Enum.GetValues(typeof(FotofinishSubmissionType));
            // Selecting a heat in the grid makes it the container's heat (before the host's handler runs).
            executionGrid.OnSelectionChanged += (hg, current) => SetHeatGroup(hg);
            GongSolutions.Wpf.DragDrop.DragDrop.SetIsDropTarget(this, true);
            GongSolutions.Wpf.DragDrop.DragDrop.SetDropHandler(this, this);
        }

        public ucExecutionGrid ExecutionGrid => executionGrid;

        /// <summary>The heat shown; setting it shows its round in the grid with the heat selected.</summary>
        public HeatGroup CurrentHeatGroup
        {
            get => _currentHeatGroup;
            set
            {
                if (_currentHeatGroup == value) return;
                // The heat is chosen before the round is shown, so the grid's refresh raises the
                // selection for this heat; a heat of the round already shown is shown afresh.
                var roundItem = value?.GetRoundItem();
                executionGrid.CurrentHeatGroup = value;
                if (executionGrid.CurrentRoundItem == roundItem)
                    _ = executionGrid.RefreshAsync(false);
                else
                    executionGrid.CurrentRoundItem = roundItem;
                SetHeatGroup(value);
            }
        }

        public FotofinishSubmissionType FotofinishSubmissionType { get => _fotofinishSubmissionType; set { _fotofinishSubmissionType = value; OnPropertyChanged(); } }
        public FotofinishSubmissionType ReactionSubmissionType { get => _reactionSubmissionType; set { _reactionSubmissionType = value; OnPropertyChanged(); } }
        public bool DoLiveSubmission { get => _doLiveSubmission; set { _doLiveSubmission = value; OnPropertyChanged(); } }
        public bool DoLiveReactionSubmission { get => _doLiveReactionSubmission; set { _doLiveReactionSubmission = value; OnPropertyChanged(); } }
        public bool CanLiveSubmission { get => _canLiveSubmission; set { _canLiveSubmission = value; OnPropertyChanged(); } }
        /// <summary>False hides the photo-finish, reaction and live controls (technical client).</summary>
        public bool HasRunningControls { get => _hasRunningControls; set { _hasRunningControls = value; OnPropertyChanged(); } }
        public bool UseFotofinishComments { get; set; }

        public ITimingDevice TimingDevice { get; set; }
        public IReactionFileDevice ReactionFileDevice { get; set; }
        public FotofinishHeatResult CurrentHeatResult { get; set; }
        public ReactionHeatResult CurrentReactionHeatResult { get; set; }
        public ObservableList<ITimingDisplayOutputDevice> TimingDisplayOutputDevices { get; set; }
        public ObservableList<ITecDisplayOutputDevice> TecDisplayOutputDevices { get; set; }

        private void SetHeatGroup(HeatGroup hg)
        {
            if (_currentHeatGroup == hg) return;
            _currentHeatGroup = hg;
            Title = hg?.FullInfoName;
            OnPropertyChanged(nameof(CurrentHeatGroup));
        }

        /// <summary>Asks the host to write the start list files of this heat to the timing devices.</summary>
        public void WriteTiming()
        {
            WriteTimingRequested?.Invoke(CurrentHeatGroup);
        }

        /// <summary>
        /// Submits the chosen photo-finish result and reaction file to this heat, sends the heat
        /// with its results and tells the host.
        /// </summary>
        public async void ImportTiming()
        {
            var hg = CurrentHeatGroup;
            if (hg == null || (CurrentHeatResult == null && CurrentReactionHeatResult == null)) return;
            try
            {
                if (CurrentHeatResult != null)
                    await CurrentHeatResult.SubmitToHeatgroupAsync(FotofinishSubmissionType, UseFotofinishComments, hg);
                CurrentReactionHeatResult?.SubmitToHeatgroup(ReactionSubmissionType, hg);
                await executionGrid.RefreshAsync(false);
                if (NetworkApp != null)
                    await NetworkApp.SendDataAsync(hg.GetDataForNetwork(true));
                ResultDataImported?.Invoke(hg);
            }
            catch (Exception ex)
            {
                HandleException?.Invoke(ex);
            }
        }

        /// <summary>Reads the result files of the chosen timing and reaction devices again.</summary>
        public async void RefreshTiming()
        {
            try
            {
                TimingDevice?.ReadFiles(CurrentHeatGroup?.Round?.Event?.Competition ?? DatabaseHost?.CurrentCompetition);
                ReactionFileDevice?.ReadFiles();
            }
            catch (Exception ex)
            {
                HandleException?.Invoke(ex);
            }
            await executionGrid.RefreshAsync(false);
        }

        public void DragOver(IDropInfo dropInfo)
        {
            if (dropInfo.Data is HeatGroup)
                dropInfo.Effects = DragDropEffects.Copy;
        }

        public void Drop(IDropInfo dropInfo)
        {
            if (!(dropInfo.Data is HeatGroup hg)) return;
            CurrentHeatGroup = hg;
            HeatgroupDropped?.Invoke(hg);
        }

        private void btn_WriteTiming_Click(object sender, RoutedEventArgs e) => WriteTiming();

        private void btn_ImportTiming_Click(object sender, RoutedEventArgs e) => ImportTiming();

        private void btn_RefreshTiming_Click(object sender, RoutedEventArgs e) => RefreshTiming();

        /// <summary>Opens the presentation window that shows one athlete of this heat on the display outputs.</summary>
        private void btn_SinglePresentation_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null) return;
            new wdDisplaySinglePresentation(CurrentHeatGroup, TecDisplayOutputDevices?.ToList(), TimingDisplayOutputDevices?.ToList())
            {
                Owner = Window.GetWindow(this)
            }.Show();
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

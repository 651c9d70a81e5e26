/*
 * Backs a WPF editor for certificate print designs: the user picks an event, a class and an
 * alternative evaluation, the control builds the ranked entries or teams that certificates can go
 * to, and prints the chosen ones into a preview. The current design limits which events are
 * offered. Choosing an event sets the round and the class list, a class rebuilds the evaluation
 * list, and the evaluation handler fills the child list and calls FillEts, which rebuilds
 * SelectableEntries and marks the top places. The print file, the current design and the
 * mark-places count are written back to App so they outlive this control, and unsaved designs are
 * offered for saving on unload or dispatcher shutdown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using GongSolutions.Wpf.DragDrop.Utilities;
using norririo.UI.Helper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

using norririo.Printing.Pdos;

using norririo.competition;
using norririo.competition.Comparer;
using norririo.competition.Events;
using norririo.competition.Helper;

using WPFLocalizeExtension.Extensions;
using Class = norririo.competition.Class;
using Event = norririo.competition.Event;

namespace norririo.UI {
    /// <summary>
    /// Interaction logic for ucCertificateEditor.xaml
    /// </summary>
    public partial class ucCertificateEditor : ucNorririoBase, INotifyPropertyChanged {

        /// <summary>
        /// Backing field of PrintFile; CheckDirty reads it directly to find designs with unsaved
        /// changes.
        /// </summary>
        private PrintFile printFile;
        /// <summary>
        /// Backing field of CurrentDesign; FilterCertificateEvents and the copy handler read it
        /// directly.
        /// </summary>
        private PrintDesign currentDesign;

        #region Constructor
        /// <summary>
        /// Reuses the print file and design kept on App, so a newly created editor shows the
        /// designs and selection that an earlier one left there.
        /// </summary>
        public ucCertificateEditor() {
            if (this.App.CertificatePrintFile != null) {
                // Assigned before InitializeComponent, so the first bindings already find a print
                // file; the setter also writes it back to App.
                this.PrintFile = this.App.CertificatePrintFile;
            } else {
                this.PrintFile = new PrintFile();
            }
            this.InitializeComponent();
            this.DataContext = this;

            // The event combo box binds against App rather than this control.
            this.cmbEvent.DataContext = this.App;

            // Must run after InitializeComponent, because the SelectPlacesCount setter writes into
            // txt_MarkPlaces.
            this.SelectPlacesCount = this.App.Settings.Printing_Markplaces;

            if (this.App.CertificatePrintDesign != null) {
                // Goes through the setter, so the event list is filtered for the restored design's
                // type and its first event is selected.
                this.CurrentDesign = this.App.CertificatePrintDesign;
            }

            this.App.CurrentCompetitionChanged += CurrentCompetitionChanged;
            // Shutdown of the dispatcher gets the same unsaved-design check as unloading the
            // control.
            this.Dispatcher.ShutdownStarted += ucNorririoBase_Unload;
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Setting it raises a change notification and stores the file on App, so later editors
        /// pick up the same instance.
        /// </summary>
        public PrintFile PrintFile {
            get { return this.printFile; }
            set {
                this.printFile = value;
                this.OnPropertyChanged("PrintFile");
                this.App.CertificatePrintFile = this.printFile;
            }
        }

        private bool _useClassRank = false;

        /// <summary>
        /// The setter calls the evaluation-chooser handler directly, so every change of this flag
        /// rebuilds the child list and the entry list.
        /// </summary>
        public bool UseClassRank {
            get {
                return _useClassRank;
            }
            set {
                this._useClassRank = value;
                this.OnPropertyChanged("UseClassRank");
                cmb_AlternativeEvalChooser_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// A null value only clears the field: no notification, no App update and no event refresh.
        /// Otherwise the previous type and selected event are remembered first, so the old event
        /// can be kept when the new design has the same type.
        /// </summary>
        public PrintDesign CurrentDesign {
            get { return this.currentDesign; }
            set {
                if (value == null) {
                    this.currentDesign = null;
                    return;
                }

                DesignType? oldType = this.currentDesign?.Type;
                object eventObj = null;
                if (this.cmbEvent.SelectedItem != null) {
                    eventObj = this.cmbEvent.SelectedItem;
                }

                this.currentDesign = value;
                this.OnPropertyChanged("CurrentDesign");
                // The graphic editor is given the same design, so the elements it edits are the
                // ones GeneratePreview prints.
                this.ucGraphEdit.CurrentDesign = this.CurrentDesign;

                if (value != null) {
                    this.App.DesignType = this.currentDesign.Type;
                } else {
                    this.App.DesignType = DesignType.Single;
                }

                if (CurrentDesign == null) {
                    return;
                }
                
                // Re-filtering must come before the refresh below, because the allowed events
                // depend on the new design type.
                this.SetEventItems();

                this.App.CertificatePrintDesign = this.currentDesign;
                                
                this.cmbEvent.Items.Refresh();
                if (cmbEvent.Items.Count > 0) {
                    // Example: switching between two Single designs keeps the chosen event;
                    // switching from Single to Relay drops it and selects the first relay event.
                    if (oldType != null && oldType == this.currentDesign.Type && eventObj != null) {
                        this.cmbEvent.SelectedItem = eventObj;
                        return;
                    } else {
                        // The inner selection is cleared before item 0 is chosen, so a change of
                        // design type always starts from the first allowed event.
                        this.cmbEvent.cb_Events.SelectedIndex = -1;
                        this.cmbEvent.SelectedItem = this.cmbEvent.Items[0];
                    }
                }
            }
        }

        private Class selectedClass;
        /// <summary>
        /// The setter raises no change notification; it rebuilds the alternative-evaluation list
        /// for the new class, which cascades into a new entry list.
        /// </summary>
        public Class SelectedClass {
            get { return this.selectedClass; }
            set {
                this.selectedClass = value;
                this.fillAlternativeEvalList();
            }
        }

        private Round selectedRound;
        /// <summary>
        /// Set by cmbEvent_SelectionChanged to the last round of the chosen event; FillEts reads
        /// its rankings.
        /// </summary>
        public Round SelectedRound {
            get { return this.selectedRound; }
            set {
                this.selectedRound = value;
                this.OnPropertyChanged("SelectedRound");
            }
        }

        private ObservableList<EntrySelectionHelper> selectableEntries;
        /// <summary>
        /// Replaced as a whole object by FillEts instead of being changed in place, and the change
        /// notification tells the bound entry list to pick up the new collection.
        /// </summary>
        public ObservableList<EntrySelectionHelper> SelectableEntries {
            get { return this.selectableEntries; }
            set {
                this.selectableEntries = value;
                this.OnPropertyChanged("SelectableEntries");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Number of top places that selectRanks marks as selected; it is mirrored into
        /// App.Settings on every change.
        /// </summary>
        private int _selectPlacesCount = 0;

        /// <summary>
        /// When the value differs from the text box, setting the text raises TextChanged, which
        /// parses it and sets this property again. On that second pass text and value match, so
        /// selectRanks runs. Example: at 3, clicking up sets the text to "4", the handler parses 4,
        /// and selectRanks(4) marks places 1 to 4.
        /// </summary>
        public int SelectPlacesCount {
            get => _selectPlacesCount; 
            set {
                _selectPlacesCount = value;
                this.App.Settings.Printing_Markplaces = _selectPlacesCount;
                if (this.txt_MarkPlaces.Text != value.ToString()) {
                    this.txt_MarkPlaces.Text = value.ToString();       
                    // Puts the caret after the last digit, so typing goes on at the end of the
                    // number.
                    this.txt_MarkPlaces.SelectionStart = this.txt_MarkPlaces.Text.Length;             
                } else {
                    selectRanks(_selectPlacesCount);
                }                                
            }
        }

        #endregion Properties
        
        #region Methods

        /// <summary>
        /// A different competition brings a different set of events, so the event source is rebuilt
        /// with the current design filter.
        /// </summary>
        private void CurrentCompetitionChanged(CurrentCompetitionChangedEventArgs e) {
            this.SetEventItems();
        }

        /// <summary>The events of the current competition that fit the design type; the combo box's own search filters them further.</summary>
        private void SetEventItems() {
            // When there is no current competition, the null-conditional chain leaves the event
            // source null.
            this.cmbEvent.BaseItemsSource = this.App?.CurrentCompetition?.Events.Where(this.FilterCertificateEvents).ToList();
        }
        
        /// <summary>
        /// Matches events to the current design type: Single takes single-type events that are not
        /// relays, Relay takes single-type relay events, Multi takes Multi events and Team takes
        /// team events. Any other type, or no design, accepts every event.
        /// </summary>
        private bool FilterCertificateEvents(object item) {
            Event eventToTest = (Event)item;
            if(this.currentDesign == null) {
                return true;
            }
            switch (this.currentDesign.Type)
            {
                case DesignType.Single:
                    return EventTypeHelper.isSingleEvent(eventToTest.Type) && !eventToTest.IsRelayEvent;
                case DesignType.Relay:
                    return EventTypeHelper.isSingleEvent(eventToTest.Type) && eventToTest.IsRelayEvent;
                case DesignType.Multi:
                    return eventToTest.Type == EventType.Multi;
                case DesignType.Team:
                    return eventToTest.IsTeamEvent;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Rebuilds SelectableEntries for the current design, round, class and evaluation, then
        /// marks the top places. The child evaluation, when one is selected, is the one actually
        /// evaluated; the parent choice is kept as originalSelection and newEts. MultiTeam and
        /// EnduranceTeam designs produce team rows and return early; all other designs produce
        /// entry rows.
        /// </summary>
        private void FillEts() {
            AlternativeEvaluation originalSelection = this.cmb_AlternativeEvalChooser.SelectedItem as AlternativeEvaluation;
            AlternativeEvaluation selectedEts = originalSelection;
            AlternativeEvaluation newEts = originalSelection;
            if (cmb_AlternativeChildrenEvalChooser.SelectedItem != null) {
                selectedEts = cmb_AlternativeChildrenEvalChooser.SelectedItem as AlternativeEvaluation;
            }

            ObservableList<EntrySelectionHelper> selectableEntries = new ObservableList<EntrySelectionHelper>();

            IEnumerable<Entry> entries = null;
            // Stored as RankSelection on each helper to record which kind of ranking the row came
            // from: team, class, round or alternative.
            string rankSelection = "";

            // In MultiTeam designs, rows are built only when the evaluated (child or parent)
            // evaluation is a free evaluation; otherwise the list is left empty.
            if(this.CurrentDesign != null && this.CurrentDesign.Type == DesignType.MultiTeam) {
                if (selectedEts.Key == EvaluationKeyType.FreeEval) {
                    // The placeholder evaluation is recognised by its localized name, because it
                    // is built in fillAlternativeEvalList with nothing but that name.
                    if (newEts.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_alternative_evaluation")) {
                        // With only the placeholder as parent, teams come straight from the free
                        // evaluation, with no round given, and get their points and ranks from it.
                        var aeTeams = selectedEts?.GenerateAeTeams(null);
                        if (aeTeams != null) {
                            aeTeams = selectedEts?.CalcAePointsAndRanks(aeTeams);
                            foreach (var item in aeTeams) {
                                EntrySelectionHelper helper = new EntrySelectionHelper() {
                                    AeTeam = item,
                                    Selected = false,
                                    RankSelection = "Teamrank",
                                    Competition = this.App.CurrentCompetition,
                                    AlternativeEvaluation = selectedEts
                                };
                                selectableEntries.Add(helper);
                            }
                        }
                    } else {
                        // With a real parent, teams are listed by the parent against the chosen
                        // child evaluation, and ranks are computed by the parent.
                        List<AeTeam> aeTeams = newEts.getAeTeamEntryList(selectedEts).Select(a => a.AeTeam).ToList();
                        aeTeams = newEts.CalcAePointsAndRanks(aeTeams);
                        foreach (var item in aeTeams) {
                            EntrySelectionHelper helper = new EntrySelectionHelper() {
                                AeTeam = item,
                                Selected = false,
                                RankSelection = "Teamrank",
                                Competition = this.App.CurrentCompetition,
                                AlternativeEvaluation = selectedEts,
                                SourceAlternativeEvaluation = originalSelection
                            };
                            selectableEntries.Add(helper);
                        }
                    }
                }
                this.SelectableEntries = selectableEntries;
                selectRanks();
                return;
            } else if (this.CurrentDesign != null && this.CurrentDesign.Type == DesignType.EnduranceTeam) {
                // With no evaluation selected, the method returns before publishing, so the
                // previous entry list stays.
                if (selectedEts == null) return;
                if (selectedEts.Key == EvaluationKeyType.FreeEval) {
                    var round = cmbEvent.SelectedItem as Event;
                    // Free evaluations of an endurance team design build their teams from the
                    // first round of the chosen event.
                    var aeTeams = selectedEts?.GenerateAeTeams(round?.FirstRound);
                    if (aeTeams != null) {
                        aeTeams = selectedEts?.CalcAePointsAndRanks(aeTeams);
                        foreach (var item in aeTeams) {
                            EntrySelectionHelper helper = new EntrySelectionHelper() {
                                AeTeam = item,
                                Selected = false,
                                RankSelection = "Teamrank",
                                Competition = this.App.CurrentCompetition,
                                AlternativeEvaluation = selectedEts
                            };
                            selectableEntries.Add(helper);
                        }
                    }
                } else {
                    // Otherwise the evaluation is taken from the children that also belong to this
                    // round's event, preferring a free evaluation and falling back to the first
                    // shared one; with none shared, the list stays empty.
                    var aes = this.SelectedRound.Event.AlternativeEvaluations.Intersect(selectedEts.AeChildren).ToList();
                    AlternativeEvaluation ae = aes.FirstOrDefault(m => m.Key == EvaluationKeyType.FreeEval);
                    if (ae == null) {
                        ae = aes.FirstOrDefault();
                    }
                    if (ae != null) {
                        // Teams are listed by the selected evaluation, but points and ranks come
                        // from the shared child evaluation.
                        List<AeTeam> aeTeams = selectedEts.getAeTeamEntryList(ae).Select(a => a.AeTeam).ToList();
                        aeTeams = ae.CalcAePointsAndRanks(aeTeams);
                        foreach (var item in aeTeams) {
                            EntrySelectionHelper helper = new EntrySelectionHelper() {
                                AeTeam = item,
                                Selected = false,
                                RankSelection = "Teamrank",
                                Competition = this.App.CurrentCompetition,
                                AlternativeEvaluation = selectedEts
                            };
                            selectableEntries.Add(helper);
                        }
                    }
                }
                this.SelectableEntries = selectableEntries;
                selectRanks();
                return;
            }

            // Single & Multi
            if (this.SelectedRound == null || this.SelectedRound.Entries == null) {
                entries = null;
            } else if (this.SelectedRound.Event.Type == EventType.Multi || this.SelectedRound.Event.IsTeamEvent) {
                // Multi and team events with the placeholder evaluation use the round's multi
                // rankings. Points and ranks are recalculated before each ranking is read, so the
                // list reflects the current results.
                if (selectedEts.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_alternative_evaluation")) {
                    // For all classes, UseClassRank chooses per-class ranks over all classes (null
                    // class) instead of one ranking over the whole round.
                    if (this.selectedClass == null || this.selectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")) {
                        if (UseClassRank) {
                            rankSelection = "Classrank";
                            this.SelectedRound.CalculateMultiPointsAndRanks();
                            entries = this.SelectedRound.GetMultiClassRanking(null, true);
                        } else {
                            rankSelection = "Roundrank";
                            this.SelectedRound.CalculateMultiPointsAndRanks();
                            entries = this.SelectedRound.GetMultiRanking(true);
                        }
                    } else {
                        rankSelection = "Classrank";
                        this.SelectedRound.CalculateMultiPointsAndRanks();
                        entries = this.SelectedRound.GetMultiClassRanking(this.SelectedClass, true);
                    }
                } else {
                    // A real alternative evaluation takes its rows and ranks from the evaluation
                    // rather than from the round.
                    rankSelection = "Alternativerank";

                    List<AlternativeEvaluationMultiEntry> multiEntries = null;
                    // For split-class evaluations, ranks are computed separately within each
                    // class. Example: with classes in Order A then B, the list holds A's ranks 1,
                    // 2, ... followed by B's ranks starting again at 1.
                    if (selectedEts.SplitClasses) {
                        List<AlternativeEvaluationMultiEntry> multiRankings = selectedEts.getMultiEntryList(this.SelectedRound);
                        if(multiRankings.Count > 0) {
                            if (this.selectedClass == null || this.selectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")) {
                                multiEntries = new List<AlternativeEvaluationMultiEntry>();
                                foreach (var aeClass in selectedEts.Classes.OrderBy(cl => cl.Order)) {
                                    var classRankings = multiRankings.Where(a => ((Entry)a.MultiEntry)?.Class == aeClass).ToList();
                                    if (classRankings.Count > 0) {
                                        multiEntries.AddRange(norririo.competition.Helper.RankingAndOrdering.GetRanking(classRankings, this.selectedRound?.Event, true));
                                    }
                                }
                            } else {
                                // A single class is listed only when the evaluation covers it;
                                // otherwise nothing is listed.
                                if (selectedEts.Classes.Contains(this.SelectedClass)) {
                                    var classRankings = multiRankings.Where(a => ((Entry)a.MultiEntry)?.Class == SelectedClass).ToList();
                                    if (classRankings.Count > 0) {
                                        multiEntries = RankingAndOrdering.GetRanking(classRankings, this.selectedRound?.Event, true).ToList();
                                    }
                                }
                            }
                        }
                    } else {
                        // A non-split evaluation is listed only for all classes; choosing one
                        // class leaves the list empty.
                        if (this.selectedClass == null || this.selectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")) {
                            var multiRankings = selectedEts.getMultiEntryList(this.SelectedRound);
                            if (multiRankings.Count > 0) {
                                multiEntries = norririo.competition.Helper.RankingAndOrdering.GetRanking(multiRankings, this.selectedRound?.Event, true).ToList();
                            }
                        }
                    }
                    if (multiEntries != null) {
                        foreach (var item in multiEntries) {
                            EntrySelectionHelper h = new EntrySelectionHelper() {
                                Entry = item.MultiEntry,
                                Selected = false,
                                RankSelection = rankSelection,
                                Rank = item.OutputRank,
                                Competition = this.App.CurrentCompetition,
                                AlternativeEvaluation = selectedEts
                            };
                            selectableEntries.Add(h);
                        }
                    }                   
                }
            } else {
                if (selectedEts.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_alternative_evaluation")) {

                    // For single events, UseClassRank is checked before the class choice, so it
                    // gives class ranks over all classes even when one class is selected; the
                    // class filter at the end then narrows the rows to that class.
                    if (UseClassRank) {
                        this.SelectedRound.CalculateRoundRanks();
                        entries = this.SelectedRound.GetSingleClassRanking(null, true);
                        rankSelection = "Classrank";
                    } else if (this.selectedClass == null || this.selectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")) {
                        this.SelectedRound.CalculateRoundRanks();
                        entries = this.SelectedRound.GetSingleRanking(true);
                        rankSelection = "Roundrank";
                    } else {
                        this.SelectedRound.CalculateRoundRanks();
                        entries = this.SelectedRound.GetSingleClassRanking(this.SelectedClass, true);
                        rankSelection = "Classrank";
                    }
                } else {
                    rankSelection = "Alternativerank";

                    List<AlternativeEvaluationSingleEntry> singleEntries =null;
                    // Same per-class split as the multi branch, using single-entry rankings.
                    if (selectedEts.SplitClasses) {
                        List<AlternativeEvaluationSingleEntry> singleRankings = selectedEts.getSingleEntryList(this.SelectedRound);
                        if (singleRankings.Count > 0) {
                            if(this.selectedClass == null || this.selectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")) {
                                singleEntries = new List<AlternativeEvaluationSingleEntry>();
                                foreach (var aeClass in selectedEts.Classes.OrderBy(cl => cl.Order)) {
                                    var classRankings = singleRankings.Where(a => ((Entry)a.SingleEntry)?.Class == aeClass).ToList();
                                    if (classRankings.Count > 0) {
                                        singleEntries.AddRange(norririo.competition.Helper.RankingAndOrdering.GetRanking(classRankings, this.selectedRound?.Event));
                                    }
                                }
                            } else {
                                if (selectedEts.Classes.Contains(this.SelectedClass)) {
                                    var classRankings = singleRankings.Where(a => ((Entry)a.SingleEntry)?.Class == this.SelectedClass).ToList();
                                    if (classRankings.Count > 0) {
                                        singleEntries = norririo.competition.Helper.RankingAndOrdering.GetRanking(classRankings, this.selectedRound?.Event).ToList();
                                    }
                                }
                            }
                        }
                    } else {
                        if (this.selectedClass == null || this.selectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")) {
                            var singleRankings = selectedEts.getSingleEntryList(this.SelectedRound);
                            if (singleRankings.Count > 0) {
                                singleEntries = norririo.competition.Helper.RankingAndOrdering.GetRanking(singleRankings, this.selectedRound?.Event).ToList();
                            }
                        }
                    }
                    if (singleEntries != null) {
                        foreach (var item in singleEntries) {
                            EntrySelectionHelper h = new EntrySelectionHelper() {
                                Entry = item.SingleEntry,
                                Selected = false,
                                RankSelection = rankSelection,
                                Rank = item.OutputRank,
                                Competition = this.App.CurrentCompetition,
                                AlternativeEvaluation = selectedEts
                            };
                            selectableEntries.Add(h);
                        }
                    }
                }
            }
            // Plain rankings are narrowed to the chosen class here unless all classes are
            // selected, so a ranking over all classes still shows only that class's rows.
            if (entries != null) {
                if (this.SelectedClass != null && this.SelectedClass.Name != LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")) {
                    foreach (var item in entries.Where(s => s.Class == this.SelectedClass)) {
                        EntrySelectionHelper h = new EntrySelectionHelper() { Entry = item, Selected = false, RankSelection = rankSelection, Competition = this.App.CurrentCompetition };
                        selectableEntries.Add(h);
                    }
                } else {
                    foreach (var item in entries) {
                        EntrySelectionHelper h = new EntrySelectionHelper { Entry = item, Selected = false, RankSelection = rankSelection, Competition = this.App.CurrentCompetition };
                        selectableEntries.Add(h);
                    }
                }
            }
            // Publishing the new collection triggers the binding update; selectRanks then marks
            // the top places in it.
            this.SelectableEntries = selectableEntries;
            selectRanks();
        }

        /// <summary>
        /// Called both by the evaluation combo box and by the UseClassRank setter, with null
        /// arguments in the latter case, so it must not use sender or e.
        /// </summary>
        private void cmb_AlternativeEvalChooser_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(this.cmb_AlternativeEvalChooser.SelectedIndex < 0) {
                // A negative index means nothing is selected; the first item, the placeholder, is
                // chosen instead.
                this.cmb_AlternativeEvalChooser.SelectedIndex = 0;
            }
            AlternativeEvaluation selectedEts = (AlternativeEvaluation)this.cmb_AlternativeEvalChooser.SelectedItem;
            ObservableList<AlternativeEvaluation> etsChilds = new ObservableList<AlternativeEvaluation>();

            if (selectedEts == null) {
                FillEts();
                return;
            }

            // The child chooser and its label are hidden unless the design type below yields at
            // least one child evaluation.
            this.cmb_AlternativeChildrenEvalChooser.Visibility = Visibility.Collapsed;
            lb_team.Visibility = Visibility.Collapsed;
            if (CurrentDesign != null) {
                if (CurrentDesign.Type == DesignType.EnduranceTeam) {
                    // For endurance team designs, a team-event-competition evaluation offers its
                    // own children; any other choice offers the free evaluations of the chosen
                    // event.
                    if (selectedEts.Type == EvaluationType.Team_Event_Competition) {
                        etsChilds.Add(selectedEts.AeChildren);
                    } else {
                        var round = cmbEvent.SelectedItem as Event;
                        if (round != null) {
                            etsChilds.Add(round.AlternativeEvaluations.Where(ae => ae.Key == EvaluationKeyType.FreeEval));
                        }
                    }
                } else if (CurrentDesign.Type == DesignType.MultiTeam) {
                    var round = cmbEvent.SelectedItem as Event;
                    if (round != null) {
                        // For MultiTeam designs, a real evaluation offers only those children that
                        // include the chosen event; the placeholder offers the event's free
                        // evaluations.
                        if (selectedEts.Name != LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_alternative_evaluation")) {
                            foreach (var item in selectedEts.AeChildren) {
                                if (item.Events.Contains(round)) {
                                    etsChilds.Add(item);
                                }
                            }
                        } else {
                            etsChilds.Add(round.AlternativeEvaluations.Where(ae => ae.Key == EvaluationKeyType.FreeEval));
                        }
                    }
                }
                if(etsChilds.Count > 0) {
                    this.cmb_AlternativeChildrenEvalChooser.Visibility = Visibility.Visible;
                    lb_team.Visibility = Visibility.Visible;
                }
            }
            
            this.cmb_AlternativeChildrenEvalChooser.ItemsSource = etsChilds;
            // With an empty child list there is nothing at index 0, and FillEts falls back to the
            // parent evaluation.
            this.cmb_AlternativeChildrenEvalChooser.SelectedIndex = 0;
            FillEts();
        }

        

        /// <summary>
        /// Rebuilds the parent evaluation list, always headed by a placeholder that means plain
        /// rankings. Free evaluations are left out wherever a Where clause excludes them, because
        /// they are offered only as child evaluations.
        /// </summary>
        private void fillAlternativeEvalList() {
            ObservableList<AlternativeEvaluation> etlist = new ObservableList<AlternativeEvaluation>();
            var round = (Event)this.cmbEvent.SelectedItem;
            // Non-team designs: with all classes, endurance events offer only
            // team-event-competition evaluations and other events offer every non-free one. With a
            // single class, only split-class evaluations that include that class are offered.
            if (CurrentDesign == null || (CurrentDesign.Type != DesignType.MultiTeam && CurrentDesign.Type != DesignType.EnduranceTeam)) {
                etlist.Add(new AlternativeEvaluation { Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_alternative_evaluation") });
                if (this.selectedClass == null || this.selectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")) {
                    if (EventTypeHelper.isEndurance(round.Type)) {
                        foreach (var item in round.AlternativeEvaluations.Where(ae => ae.Type == EvaluationType.Team_Event_Competition && ae.Key != EvaluationKeyType.FreeEval)) {
                            etlist.Add(item);
                        }
                    } else {
                        foreach (var item in round.AlternativeEvaluations.Where(a => a.Key != EvaluationKeyType.FreeEval)) {
                            etlist.Add(item);
                        }
                    }
                } else {
                    foreach (var item in round.AlternativeEvaluations.Where(a => a.SplitClasses && a.Classes.Contains(this.SelectedClass))) {
                        etlist.Add(item);
                    }
                }
            } else {
                // Team designs offer every non-free evaluation of the event, regardless of class;
                // AddIfNotExists adds each evaluation only once.
                etlist.Add(new AlternativeEvaluation { Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_alternative_evaluation") });
                foreach (var item in round.AlternativeEvaluations.Where(ae => ae.Key != EvaluationKeyType.FreeEval)) {
                    etlist.AddIfNotExists(item);
                }
            }         
            
            this.cmb_AlternativeEvalChooser.ItemsSource = etlist;
            // Choosing index 0 selects the placeholder, so a new class or event starts from plain
            // rankings.
            this.cmb_AlternativeEvalChooser.SelectedIndex = 0;
        }

        /// <summary>
        /// Picks the last round of the chosen event and rebuilds the class list; an empty selection
        /// or an event with no rounds clears the round and leaves the class list as it was.
        /// </summary>
        private void cmbEvent_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            var selectedEvent = (Event)this.cmbEvent.SelectedItem;
            if (this.cmbEvent.SelectedItem == null || selectedEvent == null || selectedEvent.Rounds.Count == 0) {
                this.SelectedRound = null;
                return;
            }
            this.SelectedRound = selectedEvent.LastRound;
            this.lb_Round.Content = this.SelectedRound?.ToString();

            var classesOfEvent = new List<Class>();
            // A synthetic class named with the localized "all classes" text heads the list;
            // elsewhere it is recognised only by that name.
            var classAllClasses = new Class();
            classAllClasses.Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes");
            classesOfEvent.Add(classAllClasses);
            // Individual classes are added only when the event has more than one, because with a
            // single class "all classes" already covers it.
            if (selectedEvent.EventsClasses.Count > 1) {
                foreach (var item in selectedEvent.EventsClasses) {
                    classesOfEvent.Add(item.Class);
                }
            }
            this.cmb_ClassChooser.ItemsSource = classesOfEvent;
            // Selecting the first item selects "all classes" and so resets the evaluation list for
            // the new event.
            this.cmb_ClassChooser.SelectedIndex = 0;
            cb_useclassrank.Visibility = Visibility.Visible;
            cmb_ClassChooser.Visibility = Visibility.Visible;
            lb_classlabel.Visibility = Visibility.Visible;
            if (EventTypeHelper.isTeamEvent(selectedEvent.Type)) {
                cb_useclassrank.Visibility = Visibility.Collapsed;
                cmb_ClassChooser.Visibility = Visibility.Collapsed;
                lb_classlabel.Visibility = Visibility.Collapsed;
                // Team events have no class choice, so the class controls are hidden and class
                // ranks are switched off, which also rebuilds the lists.
                UseClassRank = false;
            }
        }

        /// <summary>
        /// An empty selection sets SelectedClass to null; the evaluation lists and FillEts treat
        /// null the same as "all classes".
        /// </summary>
        private void cmb_ClassChooser_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (this.cmb_ClassChooser.SelectedItem != null) {
                this.SelectedClass = (Class)this.cmb_ClassChooser.SelectedItem;
            } else {
                this.SelectedClass = null;
            }
        }

        /// <summary>
        /// Prints the selected rows with the current design elements into the preview and switches
        /// to the data tab. A missing design element or an empty selection shows a message and
        /// returns null. Team rows, judged by the first selected row, also return null. Otherwise
        /// the distinct rounds of the selected entries are marked as certificate printed and
        /// returned so the caller can send them.
        /// </summary>
        public List<EntityBase> GeneratePreview() {
            CertificationPrintOptions options = new CertificationPrintOptions();

            options.PrintOnlyHeatEntries = cbPrintOnlyHeatEntries.IsChecked ?? false;
            options.PrintAllRelayMembers = cbPrintOnlyAllRelayMembers.IsChecked ?? false;

            var printing = this.App.Printings;

            var selectedEntries = this.SelectableEntries?.Where(s => s.Selected).ToList();

            if (this.ucGraphEdit.Pdos == null || this.ucGraphEdit.Pdos.Count == 0) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_msg_NoDesignElements"));
            } else if (selectedEntries == null || selectedEntries.Count == 0) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_msg_NoEntries"));
            } else {
                printing.printCertificate(this.ucGraphEdit.Pdos, selectedEntries, options, this.dv_Preview);
                this.dv_Preview.dvPreview.FitToMaxPagesAcross();
                this.tabControl.SelectedItem = this.tab_data;
                if(selectedEntries.First().AeTeam != null) {
                    return null;
                }
                var rounds = selectedEntries.Select(e => e.Entry.Round).Distinct().ToList();
                rounds.ForEach(r => { r.State = RoundState.CertificatePrinted; });
                return new List<EntityBase>(rounds);
            }
            return null;
        }

        /// <summary>
        /// Sends whatever GeneratePreview returns, which may be null; ConfigureAwait(false) only
        /// affects the continuation, and nothing runs after the send.
        /// </summary>
        private async void btn_Preview_Click(object sender, RoutedEventArgs e) {
            var rounds = GeneratePreview();
            await NetworkApp.SendDataAsync(rounds).ConfigureAwait(false); 
        }

        private void btn_saveFile_Click(object sender, RoutedEventArgs e) {
            this.PrintFile.SaveToFile(PrintFileType.Certificate);
        }

        /// <summary>
        /// After a successful load, the first design becomes current; a file with no designs passes
        /// null, which only clears the current design.
        /// </summary>
        private void btn_loadFile_Click(object sender, RoutedEventArgs e) {
            if(!this.PrintFile.LoadFromFile(PrintFileType.Certificate)) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_loadFile_failed"));
                return;
            }
            
            this.CurrentDesign = this.PrintFile.PrintDesigns.FirstOrDefault();
        }


        /// <summary>
        /// Asks for a name of at least two characters and a design type, listing every DesignType
        /// value with text looked up by the key "DesignType_" plus the value name.
        /// </summary>
        private void btn_newDesign_Click(object sender, RoutedEventArgs e) {
            PrintDesign designToAdd = new PrintDesign();

            wdInputDropdownbox dlg = new wdInputDropdownbox();
            dlg.MinLength = 2;
            dlg.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_newDesign_prompt_name");
            dlg.DropdownPrompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_newDesign_prompt_type");

            var DesignTypeItems = Enum.GetValues(typeof(DesignType))
                .Cast<DesignType>().Select(s =>
                    new DropdownItem { 
                        Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:DesignType_" + s.ToString()),
                        Tag = s
                    });
                                
            dlg.Dropdownlist = new List<object>(DesignTypeItems);
            dlg.ShowDialog();

            if (dlg.DialogResult.Value) {
                designToAdd.Name = dlg.InputText;
                var designType = dlg.DropdownValue as DropdownItem;
                // A dropdown choice without a DesignType tag falls back to Single.
                DesignType type = (designType?.Tag is DesignType ? (DesignType)(designType?.Tag) : DesignType.Single);
                designToAdd.Type = type;
                designToAdd.IsCertificateType = true;
                this.PrintFile?.PrintDesigns?.Add(designToAdd);
                // The new design is added to the print file first and then selected in the design
                // combo box.
                this.cmb_CurrentDesign.SelectedItem = designToAdd;
            }
        }

        private void OnPropertyChanged(string info) {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        /// <summary>
        /// After confirmation, the current design is removed and the first remaining one becomes
        /// current, or the current design is cleared if none remain.
        /// </summary>
        private void btn_deleteDesign_Click(object sender, RoutedEventArgs e) {
            if(MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_deleteDesign_text"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_deleteDesign_caption"), MessageBoxButton.YesNo) 
                == MessageBoxResult.Yes) {
                this.PrintFile?.PrintDesigns?.Remove(this.CurrentDesign);
                this.CurrentDesign = this.PrintFile?.PrintDesigns?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Adapts the dispatcher's ShutdownStarted signature to the Unloaded handler, so shutdown
        /// runs the same CheckDirty.
        /// </summary>
        private void ucNorririoBase_Unload(object sender, EventArgs e) {
            this.ucNorririoBase_Unloaded(sender, null);
        }

        /// <summary>
        /// When any design has unsaved changes, asks once whether to save the whole print file.
        /// Dirty flags are cleared whatever the answer, so a later unload or shutdown does not ask
        /// again. The mark-places count is stored in the settings in every case.
        /// </summary>
        public void CheckDirty() {
            bool showDialog = false;
            if (this.printFile.PrintDesigns != null) {
                foreach (var item in this.printFile.PrintDesigns) {
                    if (item.IsDirty) {
                        showDialog = true;
                    }
                }
            }
            if (showDialog) {
                if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_unsavedDesign_text"),
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_unsavedDesign_caption"), MessageBoxButton.YesNo)
                    == MessageBoxResult.Yes) {
                    this.PrintFile.SaveToFile(PrintFileType.Certificate);
                }
                if (printFile?.PrintDesigns != null) {
                    foreach (var item in printFile.PrintDesigns) {
                        item.IsDirty = false;
                    }
                }
            }
            this.App.Settings.Printing_Markplaces = this.SelectPlacesCount;
        }

        private void ucNorririoBase_Unloaded(object sender, RoutedEventArgs e) {
            this.CheckDirty();
        }

        /// <summary>
        /// The default of -1 means the current SelectPlacesCount. Rows with SelectedRank 0 are
        /// never selected, and rows ranked within the amount are. Example: amount 3 with ranks 1,
        /// 2, 2, 4, 0 selects the first three rows only.
        /// </summary>
        private void selectRanks(int amount = -1) {
            if(amount == -1) {
                amount = this.SelectPlacesCount;
            }

            if (this.SelectableEntries == null || this.SelectableEntries.Count == 0) {
                return;
            }
            // The amount is capped at the row count, so ranks higher than the number of rows are
            // never selected.
            if (amount > this.SelectableEntries.Count) {
                amount = this.SelectableEntries.Count;
            }
            foreach (var element in this.SelectableEntries) {
                if (element.SelectedRank == 0) {
                    element.Selected = false;
                } else if (element.SelectedRank <= amount) {
                    element.Selected = true;
                } else {
                    element.Selected = false;
                }
            }
            // Items are refreshed by hand, so the list shows the changed Selected flags.
            this.lst_Entries.Items.Refresh();
        }

        /// <summary>
        /// Removes every character except digits and commas. When the rest does not parse as an
        /// integer (empty, too large, or holding a comma, which the default integer parse rejects),
        /// the count is set to 0.
        /// </summary>
        private void txt_MarkPlaces_TextChanged(object sender, TextChangedEventArgs e) {
            
            string s = System.Text.RegularExpressions.Regex.Replace(this.txt_MarkPlaces.Text.Trim(), "[^0-9,]", "");
            int amount = 0;
            if (!int.TryParse(s, out amount)) {
                SelectPlacesCount = 0;
                return;
            }                
            SelectPlacesCount = amount;
        }

        private void btn_MarkUp_Click(object sender, RoutedEventArgs e) {            
            // Goes through the property, so the text box, the settings and the marked rows follow
            // the new value.
            this.SelectPlacesCount++;            
        }

        private void btn_MarkDown_Click(object sender, RoutedEventArgs e) {
            this.SelectPlacesCount--;
        }

        /// <summary>
        /// Copies the current design under a new name, pre-filled with " (Copy)" and with the
        /// current type preset in the dropdown.
        /// </summary>
        private void Btn_copyDesign_OnClick(object sender, RoutedEventArgs e) {
            if (CurrentDesign == null) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_copyDesign_none"));
                return;
            }
                        
            PrintDesign designToAdd = new PrintDesign();

            wdInputDropdownbox dlg = new wdInputDropdownbox();
            dlg.MinLength = 2;
            dlg.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_newDesign_prompt_name");
            dlg.InputText = CurrentDesign.Name + " (Copy)";
            dlg.DropdownPrompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_newDesign_prompt_type");

            var DesignTypeItems = Enum.GetValues(typeof(DesignType))
                .Cast<DesignType>().Select(s =>
                    new DropdownItem {
                        Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:DesignType_" + s.ToString()),
                        Tag = s
                    });

            dlg.Dropdownlist = new List<object>(DesignTypeItems);
            var initialValue = dlg.Dropdownlist.FirstOrDefault(di => ((DropdownItem)di).Tag is DesignType && (DesignType)(((DropdownItem)di).Tag) == this.CurrentDesign.Type);
            if (initialValue != null) {
                dlg.DropdownValue = initialValue;
            }

            dlg.ShowDialog();

            // Only an explicit confirmation creates the copy; a closed or cancelled dialog leaves
            // the print file unchanged.
            if (dlg.DialogResult != null && dlg.DialogResult.HasValue) {
                if (dlg.DialogResult.Value) {
                    designToAdd.Name = dlg.InputText;
                    var designType = dlg.DropdownValue as DropdownItem;
                    DesignType type = (designType?.Tag is DesignType ? (DesignType)(designType?.Tag) : DesignType.Single);
                    designToAdd.Type = type;
                    designToAdd.IsCertificateType = true;
                    this.PrintFile?.PrintDesigns?.Add(designToAdd);
                    foreach (PrintDrawObject pdo in this.currentDesign.Pdos) {
                        // Each draw object is cloned, so editing the copy does not change the
                        // source design.
                        designToAdd.Pdos.Add(ObjectCopier.Clone(pdo));
                    }
                    this.cmb_CurrentDesign.SelectedItem = designToAdd;
                }
            }
        }

        private void useClassRank_Click(object sender, RoutedEventArgs e) {

        }

        /// <summary>
        /// A different child evaluation changes which evaluation FillEts evaluates, so the entry
        /// list is rebuilt.
        /// </summary>
        private void cmb_AlternativeChildrenEvalChooser_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            FillEts();
        }

        #endregion Methods




    }
}

/*
 * Holds one section of a performance list: its own Performances, a CompositePerformances list
 * shown in the UI, and print settings that choose which entries are printed. GetPrintPerfList
 * rebuilds the composite list from the section's own performances. For default sections it also
 * adds matching performances from punch-source classes. It then ranks, filters and caps the list
 * and marks the chosen entries with Printout. SetSorting wraps that rebuild in a deferred view
 * refresh and sets the view's sort order. It runs after drops and whenever Performances changes
 * while the database is open. Setting PrintCount or PrintMinumumValue reruns the rebuild.
 */
using GongSolutions.Wpf.DragDrop;
using MoreLinq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Windows;
using norririo.resources;
using norririo.resources.Dto.Performances;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace Statistica.Datamodel
{
    /// <summary>
    /// Acts as a drag-and-drop target, so performances or result rows can be dropped onto the
    /// section.
    /// </summary>
    [Serializable]
    [Table("PerformanceSections")]
    public class PerformanceSection : EntityBase, IDropTarget
    {
        private EventsClasses _eventsClasses;
        private string _name;
        private double _numericValue;
        private int _printCount;
        private double _printMinumumValue;
        private SectionType _sectionType;
        private string _textValue;
        private bool _usePrintCount;
        /// <summary>
        /// Derived list rebuilt by buildCompositeView and not mapped to the database; unless
        /// ShowAllPerformances is set, it holds only printed entries.
        /// </summary>
        private ObservableList<Performance> _compositePerformances;

        /// <summary>
        /// The section's own performances; the constructor subscribes to changes on the collection
        /// it creates here.
        /// </summary>
        private ObservableList<Performance> _performances;
        private bool _showAllPerformances;
        public ObservableList<SectionTextLine> Freetextlines { get; set; }

        public PerformanceSection()
        {
            CompositePerformances = new ObservableList<Performance>();
            Performances = new ObservableList<Performance>();
            Performances.CollectionChanged += Performances_CollectionChanged;
            Freetextlines = new ObservableList<SectionTextLine>();
            // Assigning PrintCount runs GetPrintPerfList; EventsClasses is still null here, so it
            // returns an empty list without touching the composite view.
            PrintCount = 0;
        }

        /// <summary>
        /// Refills CompositePerformances in place without per-item notifications. It adds the
        /// section's own performances first. For Default sections it then adds each punch-source
        /// performance of the same event whose parameters pass isParameterSame. Multi-team events
        /// skip the punch-source step when the app setting disables it. EventsClasses must be
        /// non-null at the Default step; GetPrintPerfList checks this before calling.
        /// </summary>
        private void buildCompositeView()
        {
            CompositePerformances.Clear();
            foreach (var item in Performances)
            {
                CompositePerformances.AddWithoutNotification(item);
            }

            if (EventsClasses != null && EventsClasses.Event.Type == Dradetra.Athletics.Enums.EventType.MultiTeam && ((App)Application.Current).Settings.DisableMultiTeamPunching)
            {
                return;
            }

            if (SectionType == SectionType.Default)
            {
                foreach (var punchitem in EventsClasses.Class.PunchSources)
                {
                    // Only event-class pairs of this section's event are searched, so punch-source
                    // performances from other events are not merged.
                    foreach (var evitem in punchitem.EventsClasses.Where(p => p.Event == EventsClasses.Event))
                    {
                        foreach (var perfitem in evitem.Performances)
                        {
                            if (EventsClasses.isParameterSame(perfitem))
                            {
                                CompositePerformances.AddWithoutNotification(perfitem);
                            }
                        }
                    }
                }
            }
            CompositePerformances.Count = 0;
        }

        private void Performances_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Re-sorting, and with it the print selection, is skipped while no database is open.
            if (((App)Application.Current).DatabaseIsOpen)
            {
                SetSorting();
            }
        }

        [NotMapped]
        [JsonIgnore]
        public ObservableList<Performance> CompositePerformances
        {
            get { return _compositePerformances; }
            set
            {
                _compositePerformances = value;
                Notify("CompositePerformances");
            }
        }

        public ObservableList<Performance> Performances
        {
            get { return _performances; }
            set
            {
                // The constructor subscribes its change handler to the collection it creates; this
                // setter adds no subscription for a newly assigned collection.
                _performances = value;
                Notify("Performances");
                Notify("CompositePerformances");
            }
        }

        public virtual Performancelist Performancelist { get; set; }

        public int PrintCount
        {
            get { return _printCount; }
            set
            {
                // Changing the cap reruns GetPrintPerfList at once, so Printout flags and the
                // composite view follow; 0 means no cap.
                _printCount = value;
                GetPrintPerfList();
                Notify("PrintCount");
            }
        }

        public double PrintMinumumValue
        {
            get { return _printMinumumValue; }
            set
            {
                // Compared against Value; 0 or less turns the filter off. It is an upper bound for
                // run events and a lower bound for all others.
                _printMinumumValue = value;
                GetPrintPerfList();
                Notify("PrintMinumumValue");
            }
        }

        public double NumericValue
        {
            get { return _numericValue; }
            set
            {
                _numericValue = value;
                Notify("NumericValue");
            }
        }

        public string TextValue
        {
            get { return _textValue; }
            set
            {
                _textValue = value;
                Notify("TextValue");
            }
        }

        public virtual EventsClasses EventsClasses
        {
            get { return _eventsClasses; }
            set
            {
                _eventsClasses = value;
                Notify("EventsClasses");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                Notify("Name");
            }
        }

        public SectionType SectionType
        {
            get { return _sectionType; }
            set
            {
                _sectionType = value;
                Notify("SectionType");
            }
        }

        public int Id { get; set; }

        /// <summary>
        /// Always offers a move and suppresses the insertion adorner, whatever the source or target
        /// element.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            var sourceItem = dropInfo.DragInfo.VisualSource as FrameworkElement;
            var targetItem = dropInfo.VisualTarget as FrameworkElement;
            dropInfo.DropTargetAdorner = null;
            dropInfo.Effects = DragDropEffects.Move;
        }

        public void Drop(IDropInfo dropInfo)
        {
            FrameworkElement sourceItem = dropInfo.DragInfo.VisualSource as FrameworkElement;

            // Dropping onto the element the drag started from does nothing.
            if ((FrameworkElement)dropInfo.VisualTarget == sourceItem)
            {
                return;
            }

            //performance drop
            if (dropInfo.Data is Performance)
            {
                var perf = (Performance)dropInfo.Data;
                // Performances move only between sections of the same class; a drop from another
                // class is ignored.
                if (perf.EventsClasses.Class != EventsClasses.Class)
                {
                    return;
                }

                // The performance leaves its previous section before joining this one; dropping it
                // onto its own section changes nothing.
                if (perf.Section != null && perf.Section.Performances != null)
                {
                    if (perf.Section == this)
                    {
                        return;
                    }

                    if (perf.Section.Performances.Contains(perf))
                    {
                        perf.Section.Performances.Remove(perf);
                    }
                }

                perf.Section = this;
                Performances.Add(perf);
                SetSorting();
            }

            //resultDto drop
            if (dropInfo.Data is ResultDto)
            {
                var resDto = (ResultDto)dropInfo.Data;

                // Performance, competitor and club are matched by their BradaTroId strings within the
                // list. Dropping the same result again reuses them instead of creating duplicates.
                var perf = Performancelist.Performances.FirstOrDefault(p => p.BradaTroId == resDto.id.ToString());
                if (perf == null)
                {
                    perf = new Performance();
                    perf.BradaTroId = resDto.id.ToString();
                    Performancelist.Performances.Add(perf);
                }

                var competitor = Performancelist.Competitors.FirstOrDefault(p => p.BradaTroId == resDto.compid.ToString());
                if (competitor == null)
                {
                    competitor = new Competitor();
                    competitor.BradaTroId = resDto.compid.ToString();
                    competitor.Firstname = resDto.firstname;
                    competitor.Lastname = resDto.lastname;
                    Performancelist.Competitors.Add(competitor);
                }

                var clubBradatroId = resDto.clubid.ToString();
                var club = Performancelist.Clubs.FirstOrDefault(c => c.BradaTroId == clubBradatroId);
                if (club == null)
                {
                    club = new Club();
                    club.BradaTroId = clubBradatroId;
                    club.Name = resDto.clubname;
                    Performancelist.Clubs.Add(club);
                }

                // A performance that already exists is overwritten with the dropped result's
                // values, so dropping the same result again updates it. AddIfNotExists keeps it
                // from appearing twice in the section.
                perf.Competitor = competitor;
                perf.Club = club;
                perf.EventsClasses = EventsClasses;
                Performances.AddIfNotExists(perf);
                perf.Value = (double)resDto.bestvalue;
                perf.Wind = resDto.bestwind;
                perf.Location = resDto.loc;
                // The date is set only when the result carries one; otherwise any earlier DateTime
                // stays.
                if (resDto.dt.HasValue)
                {
                    perf.DateTime = resDto.dt.Value;
                }
                SetSorting();
            }
        }

        /// <summary>
        /// Chooses which composite performances are printed, sets their Printout flag and returns
        /// them. It returns an empty list when Performances or EventsClasses is null, or when the
        /// rebuilt composite list is null or empty.
        /// </summary>
        public List<Performance> GetPrintPerfList()
        {
            // set Printflag for composite performances
            var printperformances = new List<Performance>();

            if (Performances == null)
                return printperformances;

            if (EventsClasses == null)
                return printperformances;

            buildCompositeView();

            if (CompositePerformances == null)
                return printperformances;

            if (CompositePerformances.Count == 0)
                return printperformances;

            // All flags are cleared first, so entries that drop out of the selection lose an
            // earlier Printout of true.
            CompositePerformances.ForEach(pp => pp.Printout = false);

            // Run events rank the lowest SortValue first, other events the highest first. Among
            // equal sort values, the earlier DateTime ranks ahead.
            if (EventTypeHelper.isRun(EventsClasses.Event.Type))
            {
                printperformances = CompositePerformances.OrderBy(p => p.SortValue).ThenBy(p => p.DateTime).ToList();
                if (PrintMinumumValue > 0)
                    printperformances = printperformances.Where(p => p.Value <= PrintMinumumValue).ToList();
            }
            else
            {
                printperformances = CompositePerformances.OrderByDescending(p => p.SortValue).ThenBy(p => p.DateTime).ToList();
                if (PrintMinumumValue > 0)
                    printperformances = printperformances.Where(p => p.Value >= PrintMinumumValue).ToList();
            }

            if (EventsClasses.Event.IsAthleteEvent)
            {
                // DistinctBy keeps the first occurrence in ranked order. So only the best
                // performance per competitor, or per club and relay number in team events,
                // survives.
                printperformances = printperformances.DistinctBy(p => p.Competitor).ToList();


            }
            else //teamevent
            {
                printperformances = printperformances.DistinctBy(p => new { p.Club, p.RelayNumber }).ToList();
            }

            // Only positive values with entry state Finished or Set can be printed.
            printperformances = printperformances.Where(p => p.Value > 0 && (p.EntryState == EntryState.Finished || p.EntryState == EntryState.Set)).ToList();

            // Ties at the cut are kept. Example: PrintCount 3 with sort values 10, 9, 8, 8, 7. The
            // third value is 8, so both 8s are printed and the list has 4 entries.
            if (PrintCount > 0)
            {
                List<Performance> additionalList = null;
                if (printperformances.Count > PrintCount)
                {
                    additionalList = printperformances.Where(p => p.SortValue == printperformances[PrintCount - 1].SortValue).ToList();
                }

                printperformances = printperformances.Take(PrintCount).ToList();
                if (additionalList != null)
                {
                    foreach (var item in additionalList)
                    {
                        if (!printperformances.Contains(item))
                        {
                            printperformances.Add(item);
                        }
                    }
                }
            }

            printperformances.ForEach(pp => pp.Printout = true);

            // Unless ShowAllPerformances is set, unprinted entries are removed from the composite
            // list and the GUI is told to refresh.
            if (!ShowAllPerformances)
            {
                CompositePerformances.RemoveAll(p => p.Printout == false);
                CompositePerformances.SendGuiRefresh();
            }

            return printperformances;
        }

        public bool ShowAllPerformances
        {
            get { return _showAllPerformances; }
            set
            {
                _showAllPerformances = value;
                Notify("ShowAllPerformances");
            }
        }

        /// <summary>
        /// Rebuilds the print selection and sets the composite view's sort order. Nothing happens
        /// without Performances, EventsClasses and its Event. DeferRefresh holds the view's refresh
        /// until the using block ends, so the rebuild and the sort changes show in a single
        /// refresh.
        /// </summary>
        public void SetSorting()
        {
            if (Performances == null)
                return;

            if (EventsClasses == null)
                return;

            if (EventsClasses.Event == null)
                return;

            using (CompositePerformances.DefaultView.DeferRefresh())
            {
                GetPrintPerfList();

                CompositePerformances.DefaultView.SortDescriptions.Clear();
                // Live sorting keeps the view ordered when the SortValue or DateTime of a shown
                // performance changes later.
                CompositePerformances.DefaultView.IsLiveSorting = true;

                //sort ascending for time measurements, otherwise descending
                if (EventsClasses.Event.Measurement == norririo.resources.Enums.MeasurementType.Seconds ||
                    EventsClasses.Event.Measurement == norririo.resources.Enums.MeasurementType.Minutes ||
                    EventsClasses.Event.Measurement == norririo.resources.Enums.MeasurementType.Hours)
                {
                    CompositePerformances.DefaultView.SortDescriptions.Add(new SortDescription("SortValue", ListSortDirection.Ascending));
                }
                else
                {
                    CompositePerformances.DefaultView.SortDescriptions.Add(new SortDescription("SortValue", ListSortDirection.Descending));
                }

                // Among equal sort values, earlier performances come first.
                CompositePerformances.DefaultView.SortDescriptions.Add(new SortDescription("DateTime", ListSortDirection.Ascending));
            }
        }

        /// <summary>
        /// Sets PrintCount from the list's per-event-type defaults. An explicit list argument wins
        /// over the section's own Performancelist, and with neither the count stays as it is. Event
        /// types not matched below also leave it unchanged. EventsClasses and its Event must be
        /// set.
        /// </summary>
        public void ApplyDefaultPrintCount(Performancelist perflist= null)
        {
            Performancelist perfliste = null;
            if (perflist != null)
                perfliste = perflist;
            if (perflist== null && Performancelist != null)
                perfliste = Performancelist;
            if (perfliste == null)
                return;

            if (EventTypeHelper.isSingleEvent(EventsClasses.Event.Type))
            {
                // Relay events within single events take the relay count instead of the single
                // count.
                if (EventsClasses.Event.IsRelayEvent)
                    PrintCount = perfliste.PrintCount_Relay;
                else
                    PrintCount = perfliste.PrintCount_Single;
            }
            else if (EventsClasses.Event.Type == EventType.Multi)
            {
                PrintCount = perfliste.PrintCount_Multi;
            }
            else if (EventsClasses.Event.Type == EventType.MultiTeam)
            {
                PrintCount = perfliste.PrintCount_Team;
            }
            else if (EventsClasses.Event.Type == EventType.EnduranceTeam && EventsClasses.Event.EvalType == EvaluationType.Team_Event_Competition)
            {
                PrintCount = perfliste.PrintCount_EnduranceTeam;
            }
        }
    }
}

/*
 * Runs a window that edits which events belong to one parent event as its subevents. One grid
 * lists the candidate events and another lists the parent's current subevents. Dragging or
 * double-clicking moves an event from one grid to the other. Adding and removing go through
 * SubEventHelper, while drag-reordering inside the child grid rewrites the Order values directly.
 * Both lists are recomputed from ParentEvent on every get, so each change raises PropertyChanged
 * for ChildEvents and SingleEvents to make the bindings read them again. Entities changed by an
 * operation are reported through GlobalListener.Instance.NotifyNetwork.
 */
using GongSolutions.Wpf.DragDrop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.resources.Annotations;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.UI
{
    /// <summary>
    ///     Interaction logic for wdChildEvent.xaml
    /// </summary>
    public partial class wdChildEvent : Window, IDropTarget, INotifyPropertyChanged
    {
        /// <summary>
        /// Assigning a new ParentEvent runs OnParentEventChanged, which refreshes both computed
        /// lists.
        /// </summary>
        public static readonly DependencyProperty ParentEventProperty =
            DependencyProperty.Register("ParentEvent", typeof(Event), typeof(wdChildEvent),
                new PropertyMetadata(null, OnParentEventChanged));

        public wdChildEvent()
        {
            InitializeComponent();
        }

        public Event ParentEvent
        {
            get => (Event)GetValue(ParentEventProperty);
            set => SetValue(ParentEventProperty, value);
        }

        /// <summary>
        /// Candidates that can be added as children; returns null while ParentEvent is null.
        /// </summary>
        public IEnumerable<Event> SingleEvents
        {
            get
            {
                if (ParentEvent != null)
                {
                    // Default set, used as is when the parent is an all-class multi event: every
                    // single event of the competition that is not a KiLa single event.
                    var all = ParentEvent.Competition.SingleEvents.Where(se => !se.IsKiLaSingleEvent);

                    if (!ParentEvent.AllClassMultiEvent)
                    {
                        // This replaces the line-44 set rather than narrowing it: any single event
                        // sharing at least one class with the parent (MatchClasses > 0). The
                        // parent's type may then replace it again.
                        all = ParentEvent.Competition.SingleEvents.Where(se => se.MatchClasses(ParentEvent) > 0);
                        if (ParentEvent.Type == Dradetra.Athletics.Enums.EventType.KiLaTeam)
                        {
                            // A KiLaTeam parent takes multi events without KiLa instead of single
                            // events.
                            all = ParentEvent.Competition.MultiEventsWithoutKiLa.Where(se => se.MatchClasses(ParentEvent) > 0);
                        }
                        else
                        if (ParentEvent.Type.isKilaTeamEvent())
                        {
                            all = ParentEvent.Competition.SingleEvents.Where(se => se.IsKiLaSingleEvent && se.MatchClasses(ParentEvent) > 0);
                        }
                        else
                        if( competition.Helper.EventAndEvaluationTypeHelper.IsKiLaMultiEvent(ParentEvent.Type, ParentEvent.EvaluationType))
                        {
                            all = ParentEvent.Competition.SingleEvents.Where(se => se.IsKiLaSingleCompetitorEvent && se.MatchClasses(ParentEvent) > 0);
                        }
                    }

                    // Drops events that already have a Subevent link to this parent, so an event
                    // never appears in both grids.
                    return all.Where(se => se.Parents.All(subevent => subevent.Parent != ParentEvent));
                }

                return null;
            }

            // The assigned value is ignored; setting the property only raises PropertyChanged so
            // bindings call the getter again.
            set
            {
                OnPropertyChanged();
            }
        }

        public IEnumerable<Subevent> ChildEvents
        {
            get
            {
                // Null without a parent; otherwise sorted by Order on each read, which is the
                // position that Drop works with.
                return ParentEvent?.Children.OrderBy(c => c.Order);
            }

            set
            {
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Refuses an Event dropped back on the candidate grid. Any other drop is shown as a copy
        /// with an insert marker, including a Subevent dragged onto dg_SingleEvents, which Drop
        /// treats as a removal.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            ///Only accept data as expected
            ///Little bit problematic but no other way round.
            if (dropInfo.Data is Event && (dropInfo.VisualTarget as DataGrid).Name == "dg_SingleEvents")
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.None;

                return;
            }

            dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            dropInfo.Effects = DragDropEffects.Copy;
        }

        /// <summary>
        /// Handles three cases: an Event dropped on the child grid is added at InsertIndex; a
        /// Subevent dropped on the candidate grid is removed; a Subevent dropped inside the child
        /// grid is moved to a new Order.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            List<EntityBase> changedEntities = new List<EntityBase>();

            if (dropInfo.Data is Event dropdata)
            {
                if ((dropInfo.VisualTarget as DataGrid).Name == "dg_SingleEvents")
                    return;

                // An event already linked as a child is not added twice.
                if (ChildEvents.Any(ce => ce.Child == dropdata))
                    return;

                addSubevent(dropdata, dropInfo.InsertIndex);
            }

            if (dropInfo.Data is Subevent dropSev)
            {
                if ((dropInfo.VisualTarget as DataGrid).Name == "dg_SingleEvents")
                {
                    removeSubEvent(dropSev);
                }
                else
                if (dropSev.Order < dropInfo.InsertIndex)
                {
                    // Moving down, e.g. A0 B1 C2 D3 with B dropped at index 3: C (Order 2) drops
                    // to 1 and B gets 3-1=2, giving A C B D. InsertIndex counts the slot below the
                    // dragged item, hence the minus one.
                    foreach (var s in ChildEvents.Where(ce => ce.Order > dropSev.Order && ce.Order < dropInfo.InsertIndex && ce != dropSev))
                    {
                        s.Order--;
                    }

                    dropSev.Order = dropInfo.InsertIndex - 1;

                    // Every child is reported because several Order values may have shifted.
                    changedEntities.AddRange(ChildEvents);
                }
                else
                if (dropSev.Order > dropInfo.InsertIndex)
                {
                    // Moving up, e.g. D (Order 3) dropped at index 1: B and C shift to 2 and 3 and
                    // D gets 1, giving A D B C. An equal Order and InsertIndex changes nothing.
                    foreach (var s in ChildEvents.Where(ce => ce.Order < dropSev.Order && ce.Order >= dropInfo.InsertIndex && ce != dropSev))
                    {
                        s.Order++;
                    }

                    dropSev.Order = dropInfo.InsertIndex;

                    changedEntities.AddRange(ChildEvents);
                }
            }

            // Both grids are refreshed because an add or remove moves an event from one list to
            // the other.
            OnPropertyChanged(nameof(ChildEvents));
            OnPropertyChanged(nameof(SingleEvents));

            // Only a reorder fills this list; adding and removing notify inside their own helpers.
            if (changedEntities.Any())
            {
                GlobalListener.Instance.NotifyNetwork("this", changedEntities.Distinct());
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigning null to the setters only triggers their PropertyChanged notifications.
        /// </summary>
        private static void OnParentEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((wdChildEvent)d).ChildEvents = null;
            ((wdChildEvent)d).SingleEvents = null;
        }

        /// <summary>
        /// An index of -1 is passed through to SubEventHelper when no drop position exists, as on
        /// double-click or add-all.
        /// </summary>
        private void addSubevent(Event child, int index = -1)
        {
            List<resources.EntityBase> changedEntities = new List<resources.EntityBase>();
            // 1 is used when the running application is not an App and has no settings to read.
            var generateRelays = 1;
            var app = Application.Current as App;
            if (app != null)
            {
                generateRelays = app.Settings.GenerateRelaysInTeamEvents;
            }

            ///The childevent is not added directly to a parent child as the child might be a collective event
            ///In this case the childevent should be removed from the collective event
            SubEventHelper.AddSubevent(ParentEvent, child, ref changedEntities, generateRelays, index,!ParentEvent.AllClassMultiEvent);

            var app2 = Application.Current as resources.INetworkApp;

            if (app2 != null)
            {
                // Short IDs of the parent's Serie are regenerated with this client's short number,
                // but only when the application implements INetworkApp.
                ParentEvent.Serie.GenerateAllShortIDs(app2.ClientShortNumber);
            }

            // Sent even if the helper reported no changes, unlike removeSubEvent.
            GlobalListener.Instance.NotifyNetwork("this", changedEntities.Distinct());
        }

        private void removeSubEvent(Subevent sev)
        {
            List<resources.EntityBase> changedEntities = new List<resources.EntityBase>();
            SubEventHelper.RemoveSubEvent(sev, ref changedEntities);
            if (changedEntities.Any())
            {
                GlobalListener.Instance.NotifyNetwork("this", changedEntities.Distinct());
            }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Double-clicking a candidate adds it with the default index; the lists are refreshed even
        /// if nothing was selected.
        /// </summary>
        private void Dg_SingleEvents_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var se = dg_SingleEvents.SelectedItem as Event;
            if (se != null)
            {
                addSubevent(se);
            }
            OnPropertyChanged(nameof(ChildEvents));
            OnPropertyChanged(nameof(SingleEvents));
        }

        /// <summary>
        /// Double-clicking a child removes its link and returns the event to the candidate list.
        /// </summary>
        private void Dg_ChildEvents_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var se = dg_ChildEvents.SelectedItem as Subevent;
            if (se != null)
            {
                removeSubEvent(se);
            }
            OnPropertyChanged(nameof(ChildEvents));
            OnPropertyChanged(nameof(SingleEvents));
        }

        private void btn_AddAll_Click(object sender, RoutedEventArgs e)
        {
            // OrderBy buffers the candidate query before the first add, so the loop runs over the
            // candidates as they were at the click, in order of first-round date and then time.
            foreach (var r in SingleEvents.OrderBy(r => r.FirstRound.Date).ThenBy(r => r.FirstRound.Time))
            {
                addSubevent(r);
            }

            // The window closes after adding everything.
            Close();
        }
    }
}

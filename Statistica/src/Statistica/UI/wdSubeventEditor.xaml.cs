/*
 * An editor window that arranges the subevents of one EventsClasses as an ordered list,
 * SelectedEvents. Entries named "[Nächster Tag]" in that list act as day separators. Setting
 * EventsClasses fills the list from the existing children and fills a second list of single-event
 * competitions that are not yet selected. Drag and drop moves events between these lists and
 * reorders them, and each drop refreshes the second list. When the window closes, the list is
 * written back into the children's Day and Order, and children that are no longer used are
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GongSolutions.Wpf.DragDrop;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using norririo.UI.Helper;
using norririo.jsondata;
using norririo.resources;
using Statistica.Datamodel;
using Event = Statistica.Datamodel.Event;
using Dradetra.Athletics.Enums;

namespace Statistica.UI
{
    /// <summary>
    /// Interaktionslogik für wdSubeventEditor.xaml
    /// </summary>
    public partial class wdSubeventEditor : Window, IDropTarget
    {
        public static readonly DependencyProperty EventsClassesProperty =
            DependencyProperty.Register("EventsClasses", typeof(EventsClasses), typeof(wdSubeventEditor),
                new PropertyMetadata(null));
        
        public static readonly DependencyProperty SelectedEventsProperty =
            DependencyProperty.Register("SelectedEvents",typeof(ObservableList<Event>),typeof(wdSubeventEditor),new PropertyMetadata(null));

        public static readonly DependencyProperty SubeventsProperty =
            DependencyProperty.Register("Subevents",typeof(ObservableList<Subevent>),typeof(wdSubeventEditor),new PropertyMetadata(null));


        public EventsClasses EventsClasses
        {
            get { return (EventsClasses) GetValue(EventsClassesProperty); }
            set
            {
                SetValue(EventsClassesProperty, value);
                // Bindings and direct SetValue calls skip this CLR setter, so the list is only
                // filled when the property is assigned in code. Items are appended without
                // clearing SelectedEvents. For example, children on days 1, 1, 2, 3 become A, B,
                // marker, C, marker, D. A jump from day 1 straight to day 3 inserts only one
                // marker.
                if (EventsClasses != null)
                {
                    int currentDay = 1;
                    foreach (Subevent sub in EventsClasses.Children.OrderBy(c=>c.Order))
                    {
                        if (sub.Day != currentDay)
                        {
                            SelectedEvents.Add(new Event(){Name = "[Nächster Tag]"});
                            currentDay = sub.Day;
                        }
                        SelectedEvents.Add(sub.Child.Event);
                    }
                    // Where is deferred, so the Contains check runs each time the list box
                    // enumerates its source.
                    lb_allSingleEvents.ItemsSource = EventsClasses.Performancelist.Events.Where(e => e.EvalType == EvaluationType.Single_Event_Competition && !SelectedEvents.Contains(e));
                }
            }
        }

        public ObservableList<Event> SelectedEvents
        {
            get { return (ObservableList<Event>) GetValue(SelectedEventsProperty); }
            set { SetValue(SelectedEventsProperty,value);}
        }

        public ObservableList<Subevent> Subevents
        {
            get { return (ObservableList<Subevent>) GetValue(SubeventsProperty); }
            set { SetValue(SubeventsProperty,value);}
        }

        public wdSubeventEditor()
        {
            SelectedEvents = new ObservableList<Event>();
            InitializeComponent();
        }

        /// <summary>
        /// A drag from lb_dayswitch onto lb_allSingleEvents is blocked. Otherwise a move is allowed
        /// when source and target are the same control or share a Tag.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            FrameworkElement source = (FrameworkElement)dropInfo.DragInfo.VisualSource;
            var target = (FrameworkElement)dropInfo.VisualTarget;
            if(target.Name =="lb_allSingleEvents" && source.Name=="lb_dayswitch")
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.None;
            }
            else if (target == source)
            {
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                dropInfo.Effects = DragDropEffects.Move;
            }else if ((string) target.Tag == (string) source.Tag)
            {
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                dropInfo.Effects = DragDropEffects.Move;
            }
            else
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.None;
            }
        }

        public void Drop(IDropInfo dropInfo)
        {
            FrameworkElement source = (FrameworkElement)dropInfo.DragInfo.VisualSource;
            FrameworkElement target = (FrameworkElement)dropInfo.VisualTarget;

            // Only allow Drag&Drop on matching groups
            string t = (string) target.Tag;
            string s = (string) source.Tag;
            // The same Tag check as in DragOver is repeated here, so a mismatched drop does
            // nothing.
            if (t != s)
            {
                return;
            }

            if (target.Name == "lb_childrenEvents")
            {
                Event e = null;
                // Each marker dragged from the day switch is a new Event, so any number of day
                // breaks can be added.
                if (source.Name == "lb_dayswitch")
                {
                    e = new Event();
                    e.Name = "[Nächster Tag]";
                    SelectedEvents.Add(e);
                }
                else
                {
                    e = dropInfo.Data as Event;
                    if (!SelectedEvents.Contains(e))
                    {
                        SelectedEvents.Add(e);
                    }
                }
                // New entries sit at the end first and are then moved to the drop position. Taking
                // an item out shifts the later items down by one. So with 4 items, dragging index
                // 1 to InsertIndex 3 gives newIndex 2. The clamp keeps the end position in range.
                int oldIndex = SelectedEvents.IndexOf(e);
                int newIndex = dropInfo.InsertIndex;
                if (newIndex > oldIndex)
                {
                    newIndex--;
                }
                if (newIndex >= SelectedEvents.Count)
                {
                    newIndex = SelectedEvents.Count - 1;
                }
                SelectedEvents.Move(oldIndex, newIndex);
            }
            else
            {
                // A drop on any other list removes the event from the selection, which puts it
                // back into the available list.
                Event e = dropInfo.Data as Event;
                if (SelectedEvents.Contains(e))
                {
                    SelectedEvents.Remove(e);
                }
            }
            lb_allSingleEvents.ItemsSource = EventsClasses.Performancelist.Events.Where(e => e.EvalType == EvaluationType.Single_Event_Competition && !SelectedEvents.Contains(e));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            // Write-back happens in the Closing handler, so closing through the title bar also
            // applies the changes.
            Close();
        }

        private void WdSubeventEditor_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int day = 1;
            var perfList = EventsClasses.Performancelist;
            int count = 0;
            
            // An Order of -1 marks a child as unused until the loop below assigns it a position.
            foreach (Subevent sub in EventsClasses.Children)
            {
                sub.Order = -1;
            }
            foreach (Event selectedEvent in SelectedEvents)
            {
                if (selectedEvent == null)
                {
                    continue;
                }
                // Detect new days
                if (selectedEvent.Performancelist == null)
                {
                    // An event without a Performancelist is treated as a day marker. For example,
                    // A, B, marker, C gives A and B day 1 with order 0 and 1, and C day 2 with
                    // order 2.
                    day++;
                    continue;
                }
                // Add Event to this class if not existing
                EventsClasses evcl = perfList.EventsClasses.FirstOrDefault(ev => ev.Event == selectedEvent && ev.Class == EventsClasses.Class);
                // The database is saved right after a new EventsClasses is created, before the
                // subevent that links to it is built.
                if (evcl == null)
                {
                    evcl = perfList.AddEventsClass(selectedEvent, EventsClasses.Class);
                    ((App) Application.Current).DataBase.SaveChanges(true);
                }
                // Add new Subevent - check if it is a renewed existing
                Subevent sub = EventsClasses.Children.FirstOrDefault(c => c.Child == evcl);
                // Reusing the existing child keeps its identity. Only new links are created and
                // marked Modified.
                if (sub == null)
                {
                    sub = new Subevent();
                    sub.Child = evcl;
                    sub.Parent = EventsClasses;
                    EventsClasses.Children.Add(sub);
                    evcl.Parent = sub;
                    sub.ChangeState = norririo.resources.Enums.ChangeState.Modified;
                }
                sub.Day = day;
                // count only advances for real events, so the orders run without gaps across day
                // boundaries.
                sub.Order = count++;
            }

            // Delete Events that were not reused
            foreach (Subevent sub in EventsClasses.Children.Reverse())
            {
                // The loop goes over the reversed sequence rather than Children itself while
                // removing children still marked -1.
                if (sub.Order == -1)
                {
                    EventsClasses.Children.Remove(sub);
                }
            }
        }
    }
}

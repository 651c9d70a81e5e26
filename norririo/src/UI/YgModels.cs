/*
 * Builds the entry list for a set of colour-coded events. EventItemCheck wraps an Event with a
 * colour and a check state, and the multi-value converter turns the checked ones into
 * EntryItemCheck rows. Each row carries its event's colour as a brush and a flag for competitors
 * entered more than once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using norririo.competition;
using BRARETEC;

namespace norririo.UI {
    public class EventItemCheck : SimpleBindableBase {
        private Event _event;
        public Event Event {
            get { return _event; }
            set { SetProperty(ref _event, value); }
        }
        private Color _color;
        public Color Color {
            get { return _color; }
            set { SetProperty(ref _color, value); }
        }
        private bool _isChecked;
        public bool IsChecked {
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value); }
        }
        private bool _isEnabled;
        public bool IsEnabled {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }
    }
    public class EntryItemCheck : SimpleBindableBase {
        public Entry Entry { get; set; }
        public SolidColorBrush SolidColorBrush { get; set; }
        public bool Duplicate { get; set; }
    }

    public class CheckedSourceEventsEntryConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            List<EntryItemCheck> l = new List<EntryItemCheck>();
            // If the first bound value is not a sequence of EventItemCheck, no rows are collected
            // and an empty list is returned.
            var el = values[0] as IEnumerable<EventItemCheck>;
            if (el != null) {
                foreach (EventItemCheck ev in el.Where(c => c.IsChecked)) {
                    foreach (Entry e in ev.Event.Entries) {
                        l.Add(new EntryItemCheck() { Entry = e, SolidColorBrush = new SolidColorBrush(ev.Color) });
                    }
                }
            }
            // A row is marked Duplicate when its competitor, compared with ==, appears in more
            // than one collected row; e.g. one competitor entered in two checked events flags both
            // of those rows.
            foreach (var lEntry in l) {
                if (l.Count(e => e.Entry.Competitor == lEntry.Entry.Competitor) > 1) {
                    lEntry.Duplicate = true;
                }
            }
            return l;
        }

        /// <summary>
        /// Only the forward direction is supported, so a binding that tries to write back gets
        /// NotSupportedException.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}

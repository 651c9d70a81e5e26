/*
 * Wraps a schedule item with a selection flag for list binding. It re-raises the item's StartTime
 * changes as changes of Time, so views bound to Time update when the schedule moves.
 */
using System;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Helper;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using norririo.asynccomm.Annotations;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.liveboard
{
    public class SelectableSchedulerItem : INotifyPropertyChanged
    {
        private bool _selected;
        private ScheduleItem _roundItem;


        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                OnPropertyChanged(nameof(Selected));
            }
        }
        public ScheduleItem RoundItem
        {
            get { return _roundItem; }
            set
            {
                // The handler moves from the old item to the new one, so only the current item
                // raises Time changes, and reassigning the same item still leaves a single
                // subscription.
                if (_roundItem != null)
                {
                    _roundItem.PropertyChanged -= RoundItemOnPropertyChanged;
                }
                _roundItem = value;
                if (_roundItem != null)
                {
                    _roundItem.PropertyChanged += RoundItemOnPropertyChanged;
                }
                OnPropertyChanged(nameof(RoundItem));
            }
        }

        /// <summary>
        /// Zero when no item is attached.
        /// </summary>
        public TimeSpan Time { get { return RoundItem?.StartTime ?? new TimeSpan(0); } }

        void RoundItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RoundItem.StartTime))
            {
                OnPropertyChanged(nameof(Time));
            }
        }

        public SelectableSchedulerItem(ScheduleItem ri)
        {
            RoundItem = ri;
        }

        /// <summary>
        /// Leaves RoundItem null, so Time reads zero until an item is assigned.
        /// </summary>
        public SelectableSchedulerItem()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

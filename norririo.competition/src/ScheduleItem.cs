using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition
{
    /// <summary>
    /// One block of the time schedule: a round, or one squad or timeslot of a round. Not stored;
    /// the schedule views build these items from the rounds. Start time and state read through to
    /// the round squad, the timeslot or the round itself, and writing them changes that object.
    /// </summary>
    public class ScheduleItem : INotifyPropertyChanged
    {
        private Round _round;
        private SquadStart _squad;
        private Timeslot _timeslot;
        private TimeSpan _estimatedDuration;
        private TimeSpan _calculatedDuration;

        public event PropertyChangedEventHandler PropertyChanged;

        public void Notify([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public Round Round
        {
            get => _round;
            set
            {
                if (_round == value) return;
                if (_round != null) _round.PropertyChanged -= Source_PropertyChanged;
                _round = value;
                if (_round != null) _round.PropertyChanged += Source_PropertyChanged;
                Notify();
                Notify(nameof(State));
                Notify(nameof(StartTime));
                Notify(nameof(Date));
                Notify(nameof(EntriesCount));
            }
        }

        public SquadStart Squad
        {
            get => _squad;
            set
            {
                _squad = value;
                Notify();
                Notify(nameof(State));
                Notify(nameof(StartTime));
                Notify(nameof(Date));
                Notify(nameof(EntriesCount));
            }
        }

        public Timeslot Timeslot
        {
            get => _timeslot;
            set
            {
                _timeslot = value;
                Notify();
                Notify(nameof(State));
                Notify(nameof(StartTime));
                Notify(nameof(EntriesCount));
            }
        }

        public TimeSpan EstimatedDuration
        {
            get => _estimatedDuration;
            set { _estimatedDuration = value; Notify(); }
        }

        public TimeSpan CalculatedDuration
        {
            get => _calculatedDuration;
            set { _calculatedDuration = value; Notify(); }
        }

        /// <summary>
        /// The round squad of the item's squad, if it has one.
        /// </summary>
        protected RoundSquad RoundSquad => Squad == null ? null : Round?.RoundSquads?.FirstOrDefault(rs => rs.SquadStart == Squad);

        /// <summary>
        /// Start time of the squad (its round squad), else of the timeslot, else of the round.
        /// Setting it moves that object.
        /// </summary>
        public TimeSpan StartTime
        {
            get
            {
                if (Round == null) return TimeSpan.Zero;
                if (Squad != null) return Round.GetRoundSquadTime(Squad);
                if (Timeslot != null) return Timeslot.Time;
                return Round.Time;
            }
            set
            {
                if (Round == null) return;
                var rs = RoundSquad;
                if (rs != null) rs.Time = value;
                else if (Timeslot != null) Timeslot.Time = value;
                else Round.Time = value;
                Notify();
            }
        }

        /// <summary>
        /// Day of the item: the squad's own date when it has one, else the round's date.
        /// </summary>
        public DateTime Date => RoundSquad?.DateOverride ?? Round?.Date ?? DateTime.MinValue;

        /// <summary>
        /// State of the squad, timeslot or round; setting it sets that object's state.
        /// </summary>
        public RoundState State
        {
            get
            {
                if (Round == null) return RoundState.None;
                if (Squad != null) return Round.GetRoundSquadState(Squad);
                if (Timeslot != null) return Timeslot.State;
                return Round.State;
            }
            set
            {
                if (Round == null) return;
                var rs = RoundSquad;
                if (rs != null) rs.State = value;
                else if (Timeslot != null) Timeslot.State = value;
                else Round.State = value;
                Notify();
            }
        }

        /// <summary>
        /// The squad name when the item is a squad, else the timeslot name, else the round name.
        /// </summary>
        public string RoundOrSquadName
        {
            get
            {
                if (Squad != null) return Round?.Name + " " + Squad.Name;
                if (Timeslot != null) return Round?.Name + " " + Timeslot.Name;
                return Round?.Name;
            }
        }

        /// <summary>
        /// Official timestamp of the squad, timeslot or round (as State); setting it sets that object's.
        /// </summary>
        public DateTime? OfficialTimestamp
        {
            get
            {
                if (Round == null) return null;
                if (Squad != null) return RoundSquad?.OfficialTimestamp;
                if (Timeslot != null) return Timeslot.OfficialTimestamp;
                return Round.OfficialTimestamp;
            }
            set
            {
                if (Round == null) return;
                var rs = RoundSquad;
                if (rs != null) rs.OfficialTimestamp = value;
                else if (Timeslot != null) Timeslot.OfficialTimestamp = value;
                else Round.OfficialTimestamp = value;
                Notify();
            }
        }

        /// <summary>
        /// Entries of the item: those of its squad or timeslot, else all of the round (single
        /// entries for single events, multi entries otherwise).
        /// </summary>
        public int EntriesCount
        {
            get
            {
                if (Round == null) return 0;
                if (Round.Event != null && !norririo.resources.Helper.EventTypeHelper.isSingleEvent(Round.Event.Type))
                    return Round.MultiEntries.Count(me => Squad == null || me.Squad == Squad);
                return Round.RealCompetingSingleEntries.Count(se => (Squad == null || se.Squad == Squad) && (Timeslot == null || se.Timeslot == Timeslot));
            }
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Round.State):
                    Notify(nameof(State));
                    break;
                case nameof(Round.Time):
                    Notify(nameof(StartTime));
                    break;
                case nameof(Round.Date):
                    Notify(nameof(Date));
                    break;
                case nameof(Round.SingleEntries):
                case nameof(Round.MultiEntries):
                    Notify(nameof(EntriesCount));
                    break;
            }
            OnSourcePropertyChanged(e.PropertyName);
        }

        protected virtual void OnSourcePropertyChanged(string propertyName)
        {
        }

        public override string ToString() => Round?.ToString() ?? base.ToString();
    }
}

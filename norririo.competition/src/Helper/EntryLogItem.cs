/*
 * Records one action taken on an entry at the registration desk: when it was logged, which entry
 * it concerns, what was done, whether it was late, the fee charged and which prints were
 * triggered. Every setter raises PropertyChanged so that bound views refresh, and setting Action
 * also notifies StartConfirmed, which is computed from it. The static factory methods all go
 * through the two-argument constructor. That constructor first runs the parameterless one, which
 * stamps the local time and the empty fee strings, and then applies the action and the entry.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using norririo.resources.Annotations;

namespace norririo.competition.Helper
{
    /// <summary>
    /// Liste von Meldeaktionen, um z.B. SuperUser zu zeigen, wer wann was geändert hat
    /// </summary>
    public class EntryLogItem: INotifyPropertyChanged
    {
        /// <summary>
        /// NONE is used by the parameterless constructor and by CreateNewCard, whose item only
        /// records a print; with NONE, StartConfirmed falls back to the entry's own flag.
        /// </summary>
        public enum EntryAction
        {
            NONE,
            ConfirmStart,
            CancelStart,
            NewReceipt,
            LateSubmit,
            RelayMembersChanged
        }
        
        private DateTime _submissionDateTime;
        /// <summary>
        /// Zeitpunkt, zu dem die Meldedaten festgehalten wurden.
        /// </summary>
        public DateTime SubmissionDateTime
        {
            get => _submissionDateTime;
            set
            {
                _submissionDateTime = value;
                OnPropertyChanged();
            }
        }

        private Entry _entry;
        /// <summary>
        /// Die betroffene Meldung
        /// </summary>
        public Entry Entry
        {
            get => _entry;
            set
            {
                _entry = value;
                OnPropertyChanged();
            }
        }

        private EntryAction _action;
        /// <summary>
        /// Die für die Meldung durchgeführte Aktion
        /// </summary>
        public EntryAction Action
        {
            get => _action;
            set
            {
                _action = value;
                OnPropertyChanged();
                // StartConfirmed has no field or setter and is derived from Action, so it must be
                // notified here or bound views would keep showing the old value.
                OnPropertyChanged(nameof(StartConfirmed));
            }
        }

        /// <summary>
        /// Ob der/die Kampfrichter*in die Starterlaubnis für diese Meldung erteilt hat
        /// </summary>
        public bool StartConfirmed
        {
            get
            {
                // ConfirmStart gives true and CancelStart gives false whatever the entry says; any
                // other action uses Entry.Start, and a null Entry gives false. Example: an item
                // with NewReceipt whose entry has Start true yields true.
                switch (Action)
                {
                    case EntryAction.ConfirmStart: return true;
                    case EntryAction.CancelStart: return false;
                    default: return Entry?.Start == true;
                }
            }
        }

        private bool _isLate;
        /// <summary>
        /// Ob die Meldung verspätet eingegangen ist
        /// </summary>
        public bool IsLate
        {
            get => _isLate;
            set
            {
                _isLate = value;
                OnPropertyChanged();
            }
        }

        private double _fee;
        /// <summary>
        /// Die Summe der bei dieser Meldung berechneten Kosten
        /// </summary>
        public double Fee
        {
            get => _fee;
            set
            {
                _fee = value;
                OnPropertyChanged();
            }
        }

        private string _feeCurrency;
        /// <summary>
        /// Die bei Zahlung verwendete Währung
        /// </summary>
        public string FeeCurrency
        {
            get => _feeCurrency;
            set 
            {
                _feeCurrency = value;
                OnPropertyChanged();
            }
        }

        private string _feeRemark;
        /// <summary>
        /// Ein Freitext, der bspw. besondere Zahlungsweisen kommentieren kann. 
        /// </summary>
        public string FeeRemark
        {
            get => _feeRemark;
            set
            {
                _feeRemark = value;
                OnPropertyChanged();
            }
        }

        private bool _printReceipt;
        /// <summary>
        /// Ob eine Belegdruck für diese Meldung ausgelöst wurde
        /// </summary>
        public bool PrintReceipt
        {
            get => _printReceipt;
            set
            {
                _printReceipt = value;
                OnPropertyChanged();
            }
        }

        private bool _printCopy;
        /// <summary>
        /// Ob eine Kopie für diese Meldung gedruckt wurde
        /// </summary>
        public bool PrintCopy
        {
            get => _printCopy;
            set
            {
                _printCopy = value;
                OnPropertyChanged();
            }
        }

        private bool _printRegistrationCard;
        /// <summary>
        /// Ob eine Starkarte für die Meldung gedruckt wurde
        /// </summary>
        public bool PrintRegistrationCard
        {
            get => _printRegistrationCard;
            set
            {
                _printRegistrationCard = value;
                OnPropertyChanged();
            }
        }

        public EntryLogItem()
        {
            // DateTime.Now is local time, so the timestamp follows the machine's clock and time
            // zone.
            SubmissionDateTime = DateTime.Now;
            Action = EntryAction.NONE;
            // The fee strings start empty rather than null, so string concatenation and bindings
            // on them get an empty value.
            FeeCurrency = "";
            FeeRemark = "";
        }

        /// <summary>
        /// The chained this() runs first, so the timestamp and empty strings are already set when
        /// action and entry are assigned.
        /// </summary>
        public EntryLogItem(EntryAction action, Entry ent) : this()
        {
            Action = action;
            Entry = ent;
        }

        public static EntryLogItem CreateConfirmStart(Entry entry)
        {
            return new EntryLogItem(EntryAction.ConfirmStart, entry);
        }

        public static EntryLogItem CreateConfirmStartLate(Entry entry)
        {
            // This is the same as CreateConfirmStart, but the object initializer sets IsLate after
            // the constructor, so ToString appends the late marker.
            return new EntryLogItem(EntryAction.ConfirmStart, entry) {IsLate = true};
        }

        public static EntryLogItem CreateCancelStart(Entry entry)
        {
            return new EntryLogItem(EntryAction.CancelStart, entry);
        }

        public static EntryLogItem CreateNewReceipt(Entry entry)
        {
            return new EntryLogItem(EntryAction.NewReceipt, entry);
        }

        public static EntryLogItem CreateNewCard(Entry entry)
        {
            // The action is NONE, so this item changes nothing about start permission and only
            // flags a registration card print.
            return new EntryLogItem(EntryAction.NONE, entry) { PrintRegistrationCard = true};
        }

        public static EntryLogItem CreateLateSubmit(Entry entry)
        {
            return new EntryLogItem(EntryAction.LateSubmit, entry);
        }
        
        public static EntryLogItem CreateRelayMembersChanged(Entry entry)
        {
            return new EntryLogItem(EntryAction.RelayMembersChanged, entry);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public override string ToString()
        {
            // This produces "time: competitor - event class", with " (NM)" appended when IsLate is
            // set. Entry, its Competitor, Round.Event and Class must all be set, because none of
            // them is null-checked here.
            return SubmissionDateTime + ": " + Entry.Competitor.Name + " - " + Entry.Round.Event.Short + " " +
                   Entry.Class.Short + (IsLate ? " (NM)" : "");
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local first, so that an unsubscribe between the null
            // check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

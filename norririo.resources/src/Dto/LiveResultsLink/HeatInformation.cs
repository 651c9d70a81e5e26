/*
 * Holds one heat's link to a remote live-results side: its ids, name and pass, event state, and
 * upload, download and remote-change times in UTC ticks. Each property with a backing field calls
 * Notify from its setter, and CallerMemberName supplies that property's own name to
 * PropertyChanged. HeatId and CompetitionId are auto-properties and raise no change notification.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using norririo.resources.Annotations;
using norririo.resources.Dto.GARNEMEX;

namespace norririo.resources.Dto.LiveResultsLink {
    public class HeatInformation : INotifyPropertyChanged {
        private LiveEventState? _eventState;
        private long? _lastUploadToServer;
        private long? _lastDownloadFromServer;
        private long? _lastRemoteUpdate;
        private string _heatPass;
        private string _heatname;

        /// <summary>
        /// Last change to Heat on remote side in utc ticks
        /// </summary>
        public long? LastRemoteUpdate {
            get { return _lastRemoteUpdate; }
            set {
                _lastRemoteUpdate = value;
                // Notify fires on every assignment, even when the value is unchanged.
                Notify();
            }
        }

        /// <summary>
        /// Setting these two raises no PropertyChanged, so bound views are not told when they
        /// change.
        /// </summary>
        public Guid? HeatId { get; set; }
        public Guid? CompetitionId { get; set; }

        public string Heatname {
            get { return _heatname; }
            set {
                _heatname = value;
                Notify();
            }
        }

        public string HeatPass {
            get { return _heatPass; }
            set {
                _heatPass = value;
                Notify();
            }
        }

        /// <summary>
        /// last export time to remote in utc ticks
        /// </summary>
        public long? LastUploadToServer {
            get { return _lastUploadToServer; }
            set {
                _lastUploadToServer = value;
                Notify();
            }
        }

        /// <summary>
        /// last import time from remote in utc ticks
        /// </summary>
        public long? LastDownloadFromServer {
            get { return _lastDownloadFromServer; }
            set {
                _lastDownloadFromServer = value;
                Notify();
            }
        }

        /// <summary>
        /// These assignments run through the setters and so call Notify. No handler can be attached
        /// yet, so nothing is raised, and the fields were already null by default.
        /// </summary>
        public HeatInformation() {
            EventState = null;
            LastUploadToServer = null;
            LastDownloadFromServer = null;
        }

        public LiveEventState? EventState {
            get { return _eventState; }
            set {
                _eventState = value;
                Notify();
            }
        }

        public override string ToString() {
            // String concatenation turns null into empty text, so a null Heatname with HeatPass
            // "x" gives ": x".
            return Heatname + ": " + HeatPass;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void Notify([CallerMemberName] string propertyName = null) {
            // The null-conditional call skips raising when no handler is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

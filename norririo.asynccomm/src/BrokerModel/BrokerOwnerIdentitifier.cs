/*
 * Identity records for broker participants that notify bound listeners on change. The base type
 * holds sender type, id and name, and the derived client type adds ping, address, heartbeat time,
 * locality, short number, open heats and a screenshot. Each notifying setter stores the value and
 * then calls OnPropertyChanged, which fills in the property name from the caller. Fields marked
 * NonSerialized are skipped by binary serialization, so they are null after deserialization.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using norririo.asynccomm.Annotations;
using norririo.competition;
using norririo.resources;

namespace norririo.asynccomm.BrokerModel
{
    [Serializable]
    public class BrokerOwnerIdentitifier : INotifyPropertyChanged
    {
        private string _clientName;
        /// <summary>
        /// ClientType and ClientId are auto-properties and raise no change notification, unlike
        /// ClientName.
        /// </summary>
        public NorririoDatagramSenderType ClientType { get; set; }
        public string ClientId { get; set; }
        public string ClientName
        {
            get => _clientName;
            set
            {
                _clientName = value;
                // CallerMemberName supplies "ClientName" here, so no name is passed; notification
                // fires even when the value is unchanged.
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copies the event into a local first, so a listener unsubscribing between the null
            // check and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [Serializable]
    public class BrokerClientIdentitifier : BrokerOwnerIdentitifier
    {
        private long _ping;
        private string _ipAddress;
        private DateTime _lastHeartbeat;
        private bool _isLocal;
        private int _shortNumber;
        /// <summary>
        /// Excluded from serialization, so openHeats is null after deserialization until it is
        /// assigned again.
        /// </summary>
        [NonSerialized]
        private ObservableList<HeatGroup> openHeats;
        /// <summary>
        /// The bitmap is likewise not serialized and comes back null.
        /// </summary>
        [NonSerialized]
        private System.Windows.Media.Imaging.BitmapImage _screenshotImage;

        public long Ping
        {
            get => _ping;
            set
            {
                _ping = value;
                OnPropertyChanged();
            }
        }

        public string IpAddress
        {
            get => _ipAddress;
            set
            {
                _ipAddress = value;
                OnPropertyChanged();
            }
        }

        public DateTime LastHeartbeat
        {
            get => _lastHeartbeat;
            set
            {
                _lastHeartbeat = value;
                OnPropertyChanged();
            }
        }

        public bool IsLocal
        {
            get => _isLocal;
            set
            {
                _isLocal = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Number the server gave this client when it joined (AckConnectResponse); the client
        /// generates its short ids from that block (INetworkApp.ClientShortNumber).
        /// </summary>
        public int ShortNumber
        {
            get => _shortNumber;
            set
            {
                _shortNumber = value;
                OnPropertyChanged();
            }
        }

        public ObservableList<HeatGroup> OpenHeats
        {
            get => openHeats;
            set
            {
                openHeats = value;
                OnPropertyChanged();
            }
        }

        public System.Windows.Media.Imaging.BitmapImage ScreenshotImage
        {
            get => _screenshotImage;
            set { _screenshotImage = value; OnPropertyChanged(); }
        }
    }
}

/*
 * Base network node: it owns a loopback UDP socket opened for shared address use, a five-second
 * heartbeat timer and the current database, and reports database replacement through
 * INotifyPropertyChanged. Derived nodes override the connection display, which defaults to gray
 * stand-alone, and call SaveDatabaseInvoked to persist the database on the assigned Dispatcher.
 */
using norririo.asynccomm.Annotations;
using norririo.competition;
using norririo.resources;
using norririo.resources.Controls;
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace norririo.asynccomm.NetworkNodes
{
    public class NorririoNetworkNode : DependencyObject, INotifyPropertyChanged
    {
        private DataBase _database;

        protected SmartDispatcherTimer HeartbeatTimer;
        protected UdpClient UdpNode;
        protected const int WORKTICK_TIME = 500;
        protected const int UPLOADTICK_TIME = 1000;

        public NorririoLicense Licence { get; set; }

        public NorririoNetworkNode()
        {
            UdpNode = new UdpClient();
            // ExclusiveAddressUse and ReuseAddress are set before Bind because address-sharing
            // options only take effect when binding, letting other sockets bind the same loopback
            // port.
            UdpNode.ExclusiveAddressUse = false;
            UdpNode.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            UdpNode.Client.Bind(new IPEndPoint(IPAddress.Loopback, UdpPort));
            // Blocking receives on this socket fail after 3000 ms instead of waiting indefinitely.
            UdpNode.Client.ReceiveTimeout = 3000;

            HeartbeatTimer = new SmartDispatcherTimer(TimeSpan.FromSeconds(5));
            HeartbeatTimer.IsReentrant = false;
        }

        public ModuleVersion NodeVersion { get; set; }

        public int UdpPort { get; set; }

        public int TcpPort { get; set; }

        public NorririoClientIdentifier Owner { get; set; }

        public virtual Brush ConnectionState
        {
            get { return Brushes.Gray; }
        }

        public virtual string ConnectionType
        {
            get { return "Stand Alone"; }
        }

        public DataBase Database
        {
            get { return _database; }
            set
            {
                _database = value;
                OnPropertyChanged("Database");
            }
        }

        public string DatabaseFileName { get; set; }

        /// <summary>
        /// Hides the DependencyObject dispatcher with a settable one; SaveDatabaseInvoked marshals
        /// onto whichever dispatcher is assigned here.
        /// </summary>
        public new Dispatcher Dispatcher { get; set; }

        protected void SaveDatabaseInvoked(bool cleanUp = false)
        {
            try
            {
                // Invoke blocks the caller until the save completes at Background priority; any
                // exception, from the dispatcher or SaveChanges, is swallowed, so callers never
                // learn that a save failed.
                Dispatcher.Invoke(() =>
                {
                    if (Database != null)
                    {
                        Database.SaveChanges(cleanUp);
                    }
                }, DispatcherPriority.Background);
            }
            catch (Exception)
            {
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate first keeps a handler removed on another thread between the
            // null check and the call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

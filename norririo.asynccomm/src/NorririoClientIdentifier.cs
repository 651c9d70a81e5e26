/*
 * Holds the identity of one network participant (guid, ident text, sender type, last-seen time,
 * endpoint, open heats, screenshot) and turns it into bytes and back with BinaryFormatter.
 * ToByteArray serializes the whole object, and the byte-array constructor reads such bytes through
 * a binder that accepts only listed types, then copies the fields across through the property
 * setters. Each setter except IpEndPoint's raises PropertyChanged through Notify, which runs every
 * subscriber on the thread its target requires. The heat list, the screenshot and the event are
 * marked NonSerialized, so they never travel in the bytes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using MoreLinq;
using norririo.asynccomm.Annotations;
using norririo.competition;
using norririo.resources;

namespace norririo.asynccomm
{
    [Serializable]
    public class NorririoClientIdentifier : INotifyPropertyChanged
    {
        /// <summary>
        /// Not serialized, so an identifier rebuilt from bytes carries no heat list of its own.
        /// </summary>
        [NonSerialized]
        private ObservableList<HeatGroup> openHeats;

        private Guid sender_guid;
        private string sender_ident;
        private DateTime sender_lastSeen;
        private NorririoDatagramSenderType sender_type;

        [NonSerialized]
// ReSharper disable once InconsistentNaming
        private BitmapImage _screenshotImage;

        /// <summary>
        /// Rebuilds an identifier from bytes produced by ToByteArray; the deserialized object is
        /// only a source whose fields are copied into this instance.
        /// </summary>
        public NorririoClientIdentifier(byte[] source)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(source, 0, source.Length);
                // Write leaves the position at the end of the stream, so without rewinding,
                // Deserialize would find no data and throw.
                stream.Position = 0;
                var formatter = new BinaryFormatter();
                // The binder checks every type named in the stream before it is bound and throws
                // SerializationException for any type outside its allowed list.
                formatter.Binder = new ClientIdentifierBinder();
                var incomingObject = (NorririoClientIdentifier)formatter.Deserialize(stream);
                Sender_guid = incomingObject.sender_guid;
                Sender_ident = incomingObject.sender_ident;
                Sender_type = incomingObject.sender_type;
                Sender_lastSeen = incomingObject.sender_lastSeen;
                // Because openHeats is NonSerialized, incomingObject.openHeats is null here, so
                // OpenHeats ends up null; ToString checks for that case.
                OpenHeats = incomingObject.openHeats;
            }
        }

        /// <summary>
        /// Defaults: a new guid, sender type Other, ident "Unknown", an empty heat list and last
        /// seen set to now.
        /// </summary>
        public NorririoClientIdentifier()
        {
            Sender_guid = Guid.NewGuid();
            Sender_type = NorririoDatagramSenderType.Other;
            Sender_lastSeen = DateTime.Now;
            Sender_ident = "Unknown";
            OpenHeats = new ObservableList<HeatGroup>();
        }

        public NorririoClientIdentifier(NorririoDatagramSenderType type, string ident)
        {
            Sender_type = type;
            Sender_guid = Guid.NewGuid();
            Sender_lastSeen = DateTime.Now;
            Sender_ident = ident;
            OpenHeats = new ObservableList<HeatGroup>();
        }

        /// <summary>
        /// Unlike the two-argument constructor, this one keeps the supplied guid instead of
        /// generating a new one.
        /// </summary>
        public NorririoClientIdentifier(NorririoDatagramSenderType type, string ident, Guid guid)
        {
            Sender_ident = ident;
            Sender_type = type;
            Sender_guid = guid;
            Sender_lastSeen = DateTime.Now;
            OpenHeats = new ObservableList<HeatGroup>();
        }

        /// <summary>
        /// A plain auto-property, so setting it raises no PropertyChanged, unlike the other
        /// properties.
        /// </summary>
        public IPEndPoint IpEndPoint { get; set; }

        public DateTime Sender_lastSeen
        {
            get { return sender_lastSeen; }
            set
            {
                sender_lastSeen = value;
                Notify();
            }
        }

        public Guid Sender_guid
        {
            get { return sender_guid; }
            set
            {
                sender_guid = value;
                Notify();
            }
        }

        public string Sender_ident
        {
            get { return sender_ident; }
            set
            {
                sender_ident = value;
                Notify();
            }
        }

        public BitmapImage ScreenshotImage
        {
            get { return _screenshotImage; }
            set
            {
                _screenshotImage = value;
                Notify();
            }
        }


        public NorririoDatagramSenderType Sender_type
        {
            get { return sender_type; }
            set
            {
                sender_type = value;
                Notify();
            }
        }

        public ObservableList<HeatGroup> OpenHeats
        {
            get { return openHeats; }
            set
            {
                openHeats = value;
                Notify();
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public override string ToString()
        {
            // For a sender last seen 2.5 seconds ago, this yields the type, the quoted ident and
            // "Last Ping:2.5sec", followed directly by the comma-joined heats or "No Heats open".
            var retVal = Sender_type.ToString() + "'" + Sender_ident + "' Last Ping:" +
                         (DateTime.Now - Sender_lastSeen).TotalSeconds + "sec";
            if (OpenHeats != null && OpenHeats.Count > 0)
                retVal += OpenHeats.ToDelimitedString(",");
            else
                retVal += "No Heats open";

            return retVal;
        }

        public byte[] ToByteArray()
        {
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                // Only fields not marked NonSerialized are written, so the heat list, screenshot
                // and event subscribers are left out.
                formatter.Serialize(stream, this);
                stream.Position = 0;
                var datagram = new byte[stream.Length + 1];
                stream.Read(datagram, 0, (int)stream.Length);
                return datagram;
            }
        }

        #region INPC

        [NotifyPropertyChangedInvocator]
        public virtual void Notify([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            // With no subscribers there is nothing to raise.
            if (handler == null) return;
            try
            {
                var e = new PropertyChangedEventArgs(propertyName);
                foreach (PropertyChangedEventHandler singleCast in handler.GetInvocationList())
                    try
                    {
                        // A DispatcherObject target called from a foreign thread gets the handler
                        // queued asynchronously at DataBind priority; on its own thread the
                        // handler runs at once.
                        if (singleCast.Target is DispatcherObject)
                        {
                            var dispatcherObject = singleCast.Target as DispatcherObject;
                            if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                                dispatcherObject.Dispatcher.BeginInvoke(
                                    DispatcherPriority.DataBind,
                                    singleCast, this, e);
                            else
                                singleCast(this, e);
                        }
                        else if (singleCast.Target is ISynchronizeInvoke)
                        {
                            var obj = (ISynchronizeInvoke)singleCast.Target;
                            // The same marshalling for Windows Forms style targets: BeginInvoke
                            // queues the call when the target needs its own thread.
                            if (obj.InvokeRequired)
                                obj.BeginInvoke(singleCast, new object[] { this, e });
                            else
                                singleCast(this, e);
                        }
                        else
                        {
                            // Static handlers have a null Target, so they always land here and run
                            // on the calling thread.
                            singleCast(this, e);
                        }
                    }
                    catch (Exception ex)
                    {
                       // A failing handler is logged and the loop moves on, so one faulty
                       // subscriber does not stop the others.
                       GlobalListener.Instance.NotifyGlobalLog(this, "INPC Handler" + Environment.NewLine + ex,
                            GlobalLogLevel.Error);
                    }
            }
            catch (Exception)
            {
               GlobalListener.Instance.NotifyGlobalLog(this, "INPC", GlobalLogLevel.Error);
            }
        }

        #endregion

        private sealed class ClientIdentifierBinder : SerializationBinder
        {
            private static readonly Type[] AllowedTypes =
            {
                typeof(NorririoClientIdentifier),
                typeof(NorririoDatagramSenderType),
                typeof(Guid),
                typeof(DateTime),
                typeof(string),
                typeof(ushort[]),
                typeof(IPEndPoint),
                typeof(IPAddress),
                typeof(System.Net.Sockets.AddressFamily)
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError set to false, an unresolvable name yields null, which is
                // rejected just like a type that is not in the list.
                var type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || Array.IndexOf(AllowedTypes, type) < 0)
                    throw new SerializationException("Unexpected type in client identifier: " + typeName);
                return type;
            }
        }
    }
}

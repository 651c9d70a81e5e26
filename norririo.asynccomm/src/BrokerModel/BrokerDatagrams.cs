using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json;
using norririo.competition;
using norririo.resources;

namespace norririo.asynccomm.BrokerModel
{
    /// <summary>
    /// What BrokerServer and BrokerClient share: the wire form of their datagrams, the database
    /// they work on, and applying received entity datagrams to it.
    /// Objects travel as JSON strings in NorririoDatagram.content; NorririoDatagram.ClientId names the sender.
    /// </summary>
    internal static class BrokerDatagrams
    {
        /// <summary>Port of the LAN broker (BrokerServer.StartUpLocal, BrokerClient.StartUpToLocal).</summary>
        public const int LOCAL_PORT = 4460;

        /// <summary>MQTT port of the internet broker.</summary>
        public const int REMOTE_PORT = 1883;

        public const int HEARTBEAT_SECONDS = 5;

        public static string Topic(string universe, string topic, string clientId = null)
        {
            return clientId == null ? universe + "/" + topic : universe + "/" + topic + "/" + clientId;
        }

        public static NorririoDatagram Make(NorririoDatagramType type, object content, string senderId)
        {
            return new NorririoDatagram
            {
                type = type,
                content = content == null || content is string ? content : JsonConvert.SerializeObject(content),
                ClientId = senderId
            };
        }

        public static T Read<T>(NorririoDatagram datagram) where T : class
        {
            var json = datagram.content as string;
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>The database set on the node, else the one of the running program.</summary>
        public static DataBase Database(DataBase own)
        {
            return own ?? (Application.Current as IDatabaseHost)?.DataBase;
        }

        public static Dispatcher Dispatcher(Dispatcher own)
        {
            return own ?? Application.Current?.Dispatcher;
        }

        /// <summary>
        /// Runs the action on the dispatcher (the model is bound to the UI) or inline without one.
        /// The dispatcher is not held while the action awaits, so listeners that post to it can run.
        /// </summary>
        public static Task OnDispatcher(Dispatcher dispatcher, Func<Task> action)
        {
            if (dispatcher == null || dispatcher.CheckAccess())
                return action();
            return dispatcher.InvokeAsync(action).Task.Unwrap();
        }

        /// <summary>
        /// Applies a received entity, collection or delete datagram to the serie; null if it was none.
        /// Notifications are off while the entities are applied so the change is not sent back out;
        /// the heat-group listeners a collection raises are awaited, not blocked on.
        /// </summary>
        public static async Task<List<EntityBase>> ApplyAsync(NorririoDatagram datagram, Serie serie)
        {
            var applied = new List<EntityBase>();
            Task<List<EntityBase>> collection = null;
            var notificate = GlobalListener.Instance.Notificate;
            GlobalListener.Instance.Notificate = false;
            try
            {
                if (datagram.type == NorririoDatagramType.SendCollection || datagram.type == NorririoDatagramType.SendSerie)
                    collection = datagram.GetEntityCollectionAsync(serie);
                else if (datagram.type.ToString().StartsWith("Delete"))
                {
                    var lapParent = datagram.DeleteEntity(serie, out _);
                    if (lapParent != null) applied.Add(lapParent);
                }
                else if (datagram.type.ToString().StartsWith("Send"))
                {
                    var entity = datagram.GetEntity(serie);
                    if (entity == null) return null;
                    applied.Add(entity);
                }
                else
                    return null;
            }
            finally
            {
                GlobalListener.Instance.Notificate = notificate;
            }
            return collection == null ? applied : await collection ?? applied;
        }

        /// <summary>The datagram for a changed entity as the program announces it.</summary>
        public static NorririoDatagram ForChange(EntityBase entity, NetworkChangeHandleType handleType, string senderId)
        {
            NorririoDatagram datagram;
            switch (handleType)
            {
                case NetworkChangeHandleType.Delete when !(entity is HeatGroup):
                    datagram = new NorririoDatagram {type = DeleteType(entity), content = entity.ObjId.ToString()};
                    break;
                case NetworkChangeHandleType.OpenHeat:
                    datagram = new NorririoDatagram {type = NorririoDatagramType.SendOpenHeat, content = entity.ObjId.ToString()};
                    break;
                case NetworkChangeHandleType.Delete: // a client closing a heat's tab releases the heat, it does not delete it
                case NetworkChangeHandleType.CloseHeat:
                    datagram = new NorririoDatagram {type = NorririoDatagramType.SendCloseHeat, content = entity.ObjId.ToString()};
                    break;
                default:
                    datagram = new NorririoDatagram(entity);
                    break;
            }
            datagram.ClientId = senderId;
            return datagram;
        }

        private static NorririoDatagramType DeleteType(EntityBase entity)
        {
            switch (entity)
            {
                case Competitor _: return NorririoDatagramType.DeleteCompetitor;
                case Club _: return NorririoDatagramType.DeleteClub;
                case SingleEntry _: return NorririoDatagramType.DeleteSingleEntry;
                case MultiEntry _: return NorririoDatagramType.DeleteMultiEntry;
                case HeatGroup _: return NorririoDatagramType.DeleteHeatGroup;
                case RelayMember _: return NorririoDatagramType.DeleteRelayMember;
                case Height _: return NorririoDatagramType.DeleteHeight;
                case SquadStart _: return NorririoDatagramType.DeleteSquadStart;
                case Event _: return NorririoDatagramType.DeleteEvent;
                case Round _: return NorririoDatagramType.DeleteRound;
                case Communication _: return NorririoDatagramType.DeleteCommunication;
                case ReportHardwareDevice _: return NorririoDatagramType.DeleteReportHardwareDevice;
                default: throw new NotSupportedException("No delete datagram for " + entity.GetType().Name);
            }
        }
    }
}

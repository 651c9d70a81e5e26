/*
 * Keeps a list of published content and serves it over TCP to connected clients. Incoming string
 * messages are converted to remote objects and routed: clear-all, show and execute-command go to
 * virtual hooks that a subclass overrides, while a content request resends the whole list to the
 * client that asked. Each new connection gets a content index first and then every content item.
 * Publishing or removing content updates the list and sends the change out, to one handler or,
 * when the handler is null, to all clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using GfxRemote.Communication;
using GfxRemote.Communication.MessagesFromServer;
using GfxRemote.Communication.MessagesToServer;
using BRARETEC;
using BRARETEC.Collections;
using BRARETEC.Communication;
using BRARETEC.Communication.Tcp;

namespace GfxRemote.GfxServer
{
    public class GfxRemoteServer : SimpleBindableBase
    {
        private ObservableList<GfxRemote.Communication.MessagesFromServer.Content> _contents;

        public TcpServer Server { get; protected set; }

        public ObservableList<Content> Contents
        {
            get { return _contents; }
            set { SetProperty(ref _contents, value, "Contents"); }
        }

        public GfxRemoteServer()
        {
            Contents = new ObservableList<Content>();

            var serverSettings = new TcpServerSettings
            {
                LocalEndPoint = new NetEndPoint(IPAddress.Any, Definitions.ServerPort),
                Buffer = Definitions.BufferSettings,
                Serialisation = Definitions.SerializationMode
            };

            // These two handlers drive all client traffic; without them no client would receive
            // content or reach the hooks.
            Server = new TcpServer(serverSettings) { Binder = Definitions.Binder };
            Server.ObjectReceived += Server_ObjectReceived;
            Server.ClientConnected += Server_ClientConnected;
        }

        void Server_ClientConnected(TcpServer sender, ClientHandler handler)
        {
            SendAllContent(handler);
        }

        /// <summary>
        /// Non-string objects and unrecognised message types fall through and are ignored without
        /// any reply.
        /// </summary>
        private void Server_ObjectReceived(ClientHandler sender, object o)
        {
            var message = o as string;
            if (message != null)
            {
                var remoteMessage = RemoteMessageHelper.GetRemoteObject(message);

                if (remoteMessage is ClearAll)
                {
                    OnClearAll();
                    return;
                }
                if (remoteMessage is Show)
                {
                    OnShow();
                    return;
                }
                var executeCommand = remoteMessage as ExecuteCommand;
                if (executeCommand != null)
                {
                    OnExecuteCommand(executeCommand);
                    return;
                }
                if (remoteMessage is RequestContent)
                {
                    SendAllContent(sender);
                    return;
                }
            }
        }

        /// <summary>
        /// The message is serialised once; a null handler means a broadcast through the server,
        /// otherwise only that client receives it.
        /// </summary>
        public void Send(ClientHandler clientHandler, object o)
        {
            var message = RemoteMessageHelper.GetMessageString(o);
            if (clientHandler != null)
            {
                clientHandler.Send(message);
            }
            else
            {
                Server.Send(message);
            }
        }

        public void Send(object o)
        {
            Send(null, o);
        }

        protected virtual void OnClearAll()
        {
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnExecuteCommand(ExecuteCommand command)
        {
        }

        /// <summary>
        /// Ids follow the list order, so contents with ids "a" and "b" give an index of ["a", "b"];
        /// SendAllContent sends this before the items.
        /// </summary>
        public void SendContentIndex(ClientHandler clientHandler = null)
        {
            var contentIndex = new ContentIndex();
            contentIndex.ContentIds = new List<string>();
            foreach (var content in Contents)
            {
                contentIndex.ContentIds.Add(content.Id);
            }
            Send(clientHandler, contentIndex);
        }

        public void SendAllContent(ClientHandler clientHandler = null)
        {
            SendContentIndex(clientHandler);
            foreach (var content in Contents)
            {
                Send(clientHandler, content);
            }
        }

        /// <summary>
        /// Null is ignored; after removal only the new index goes to all clients, not the removed
        /// item.
        /// </summary>
        public void RemoveContent(Content content)
        {
            if (content == null)
            {
                return;
            }

            Contents.Remove(content);
            SendContentIndex();
        }

        public void RemoveContent(string contentId)
        {
            // Takes the first item with an equal Id; an unknown id yields null, which the overload
            // below ignores.
            var content = Contents.FirstOrDefault(c => c.Id == contentId);
            RemoveContent(content);
        }

        /// <summary>
        /// If the same instance is already listed, it is only resent; another item with the same Id
        /// is replaced in place; otherwise the item is appended. The index is not resent here, even
        /// when a new id is added.
        /// </summary>
        public void PublishContent(Content content)
        {
            if (!Contents.Contains(content))
            {
                var existingContent = Contents.FirstOrDefault(c => c.Id == content.Id);
                if (existingContent != null)
                {
                    Contents.Replace(existingContent, content);
                }
                else
                {
                    Contents.Add(content);
                }
            }
            Send(content);
        }
    }
}

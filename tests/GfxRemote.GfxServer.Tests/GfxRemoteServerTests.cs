/*
 * Tests a GfxRemoteServer end to end over loopback TCP. A subclass records the Show and
 * ExecuteCommand requests that reach its hooks, and the test publishes one content item and starts
 * the server. It then connects a BRARETEC TcpClient that uses the same buffer and serialisation
 * definitions and decodes each incoming string through RemoteMessageHelper. The client expects a
 * ContentIndex followed by the Content, then sends message strings back and waits for them in the
 * recording subclass. BlockingCollections hand results across from the network callbacks, and
 * every take is bounded by a five-second timeout.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using BRARETEC.Communication;
using BRARETEC.Communication.Tcp;
using GfxRemote.Communication;
using GfxRemote.Communication.MessagesFromServer;
using GfxRemote.Communication.MessagesToServer;
using Xunit;
using TcpClient = BRARETEC.Communication.Tcp.TcpClient;

namespace GfxRemote.GfxServer.Tests
{
    public class GfxRemoteServerTests
    {
        /// <summary>
        /// Upper bound on each TryTake, so a lost message fails an assertion after this delay
        /// instead of hanging the test.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Overrides both request hooks so the test can take what the server dispatched in the
        /// order it arrived.
        /// </summary>
        private class RecordingServer : GfxRemoteServer
        {
            public readonly BlockingCollection<object> Requests = new BlockingCollection<object>();

            protected override void OnShow()
            {
                // OnShow receives no message, so a new Show is recorded to mark that the call
                // happened.
                Requests.Add(new Show());
            }

            protected override void OnExecuteCommand(ExecuteCommand command)
            {
                Requests.Add(command);
            }
        }

        [Fact]
        public void ClientGetsIndexAndContentsAndItsRequestsReachTheServer()
        {
            // Port 0 lets the operating system choose a free port; the listener is stopped at once
            // so the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var gfx = new RecordingServer();
            gfx.Server.Settings.LocalEndPoint = new NetEndPoint(IPAddress.Loopback, port);
            gfx.PublishContent(new Content { Id = "scoreboard", DisplayName = "Scoreboard" });
            var objects = new BlockingCollection<object>();
            // Holds the raw objects the server receives before any decoding, for the type check at
            // the end.
            gfx.Server.ObjectReceived += (h, o) => objects.Add(o);
            gfx.Server.Start();

            var received = new BlockingCollection<object>();
            var client = new TcpClient(new TcpClientSettings
            {
                ServerAddress = new NetEndPoint("127.0.0.1", port),
                Buffer = Definitions.BufferSettings,
                Serialisation = Definitions.SerializationMode
            });
            // The as-cast passes null for anything that is not a string, so only message strings
            // decode to objects.
            client.ObjectReceived += (c, o) => received.Add(RemoteMessageHelper.GetRemoteObject(o as string));
            client.Connect();
            try
            {
                // The order of these two takes relies on the index arriving before the content it
                // lists.
                Assert.True(received.TryTake(out var index, Wait));
                Assert.Equal(new[] { "scoreboard" }, ((ContentIndex)index).ContentIds);
                Assert.True(received.TryTake(out var content, Wait));
                Assert.Equal("Scoreboard", ((Content)content).DisplayName);

                // a message object sent as it is, not as its message string, is not read
                client.Send(new ContentIndex());
                client.Send(RemoteMessageHelper.GetMessageString(new Show()));
                client.Send(RemoteMessageHelper.GetMessageString(new ExecuteCommand { ContentId = "scoreboard", Name = "Next" }));
                // Only the two string messages are expected at the hooks: Show first, then the
                // command.
                Assert.True(gfx.Requests.TryTake(out var show, Wait));
                Assert.IsType<Show>(show);
                Assert.True(gfx.Requests.TryTake(out var command, Wait));
                Assert.Equal("Next", ((ExecuteCommand)command).Name);
                // Checks every raw object the server had received by this point, including
                // whatever the plain ContentIndex send produced.
                Assert.All(objects, o => Assert.IsType<string>(o));
            }
            finally
            {
                // The finally block closes both ends even when an assertion throws.
                client.Disconnect(false);
                gfx.Server.Stop();
            }
        }
    }
}

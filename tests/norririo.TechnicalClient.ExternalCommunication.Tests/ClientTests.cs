/*
 * Tests the technical client's external communication against a plain BRARETEC TcpServer. The
 * server uses the same Definitions buffer, serialisation and binder and decodes with
 * MessageHelper, as the technical client's side does. The first test sends four messages through
 * Client and checks that each decodes exactly once and that only strings arrived. It then sends a
 * CurrentCompetitor back and checks that it reaches the client's hook. The second test calls
 * MessageHelper's name lookup directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BRARETEC.Communication;
using BRARETEC.Communication.Tcp;
using norririo.TechnicalClient.ExternalCommunication;
using norririo.TechnicalClient.ExternalCommunication.Messages;
using norririo.TechnicalClient.ExternalCommunication.Messages.MessagesFromTechnicalClient;
using norririo.TechnicalClient.ExternalCommunication.Messages.MessagesToTechnicalClient;
using Xunit;

namespace ExternalCommunicationTests
{
    public class ClientTests
    {
        /// <summary>
        /// Records what OnCurrentCompetitorReceived is given; the list is locked while adding
        /// because the hook may run on a thread other than the test's.
        /// </summary>
        class RecordingClient : Client
        {
            public readonly List<CurrentCompetitor> Received = new List<CurrentCompetitor>();
            protected override void OnCurrentCompetitorReceived(CurrentCompetitor msg) { lock (Received) Received.Add(msg); }
        }

        /// <summary>
        /// Polls every 10 ms until the condition holds or 5000 ms pass, then returns without
        /// failing, so the assertion after each call decides the outcome.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            var sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 5000) Thread.Sleep(10);
        }

        [Fact]
        public void Messages_reach_the_server_and_the_current_competitor_comes_back()
        {
            // Port 0 yields a free port, and the probe is stopped so the server can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // The technical client's side, built the way it builds its server: norririo.TechnicalClient.ExternalCommunication's framing,
            // serialisation and MessageHelper.
            var decoded = new List<object>();
            var server = new TcpServer(new TcpServerSettings
            {
                LocalEndPoint = new NetEndPoint("127.0.0.1", port),
                Buffer = Definitions.BufferSettings,
                Serialisation = Definitions.SerializationMode
            }) { Binder = Definitions.Binder };
            var received = new List<object>();
            // Keeps each raw object together with its decoding. Passing false looks names up among
            // messages from the technical client, such as StageNextAthlete.
            server.ObjectReceived += (handler, o) => { lock (received) received.Add(o); lock (decoded) decoded.Add(MessageHelper.GetRemoteObject(o as string, false)); };
            server.Start();

            var client = new RecordingClient();
            // Only the port of the client's endpoint is changed, to match the server.
            client.TcpClient.RemoteEndPoint.Port = port;
            try
            {
                client.Connect();
                // Connect can return before the link is up, so the test waits on IsConnected.
                WaitFor(() => client.IsConnected);
                Assert.True(client.IsConnected);

                // A message object sent as it is, not as its message string, is not read at either end.
                client.TcpClient.Send(new SetCurrentValidity { IsValid = false });
                client.Send(new SetCurrentValidity { IsValid = true });
                client.Send(new StageNextAthlete());
                client.Send(new ToggleConcentrationTime());
                client.Send(new StartWindMeasurement());
                // Five sends are made but only four go through Client.Send. The plain object must
                // not add a decoded entry, so exactly four is asserted.
                WaitFor(() => decoded.Count >= 4);
                Assert.Equal(4, decoded.Count);
                // Each send is serialised on its own, so the order on the wire may differ.
                Assert.True(decoded.OfType<SetCurrentValidity>().Single().IsValid);
                Assert.Single(decoded.OfType<StageNextAthlete>());
                Assert.Single(decoded.OfType<ToggleConcentrationTime>());
                Assert.Single(decoded.OfType<StartWindMeasurement>());
                // The plain SetCurrentValidity must not show up as a non-string object.
                lock (received) Assert.All(received, o => Assert.IsType<string>(o));

                var clientReceived = new List<object>();
                // This handler counts each non-null object the underlying TcpClient raises after
                // this point.
                client.TcpClient.ObjectReceived += (c, o) => { if (o != null) lock (clientReceived) clientReceived.Add(o); };
                // Sent as an object rather than a message string, this one is expected not to
                // reach the hook, so only Muster arrives.
                server.Send(new CurrentCompetitor { Name = "Raw" });
                server.Send(MessageHelper.GetMessageString(new CurrentCompetitor { Name = "Muster", Bib = "12", Try = "2", ResultId = "7" }));
                WaitFor(() => client.Received.Count > 0);
                var c = Assert.Single(client.Received);
                Assert.Equal("Muster", c.Name);
                Assert.Equal("12", c.Bib);
                Assert.Equal("2", c.Try);
                // Only the message string reaches this handler as a non-null object.
                lock (clientReceived) Assert.IsType<string>(Assert.Single(clientReceived));
            }
            finally
            {
                client.Disconnect();
                server.Stop();
            }
        }

        [Fact]
        public void Unknown_or_empty_messages_are_rejected()
        {
            // With true, an unknown name and a body of only whitespace both give null.
            Assert.Null(MessageHelper.GetRemoteObject("NoSuchMessage\x02{}", true));
            Assert.Null(MessageHelper.GetRemoteObject("CurrentCompetitor\x02 ", true));
            // A message to the technical client is not looked up among the ones from it.
            Assert.Null(MessageHelper.GetRemoteObject("StageNextAthlete\x02{}", true));
            // With false, the name alone, with no separator or body, still yields a
            // StageNextAthlete.
            Assert.IsType<StageNextAthlete>(MessageHelper.GetRemoteObject("StageNextAthlete", false));
        }
    }
}

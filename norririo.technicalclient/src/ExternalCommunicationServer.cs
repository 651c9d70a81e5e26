using System;
using System.Windows;
using BRARETEC.Communication;
using BRARETEC.Communication.Tcp;

using norririo.TechnicalClient.ExternalCommunication;
using norririo.TechnicalClient.ExternalCommunication.Messages;
using MessagesToTechnicalClient = norririo.TechnicalClient.ExternalCommunication.Messages.MessagesToTechnicalClient;

namespace norririo.technicalclient
{
    /// <summary>
    /// The server used to receive messages sent to the technical client.
    /// In reality, this is a client server (CS) system, where the technical client "serves"
    /// the norririo.
    /// </summary>
    public class ExternalCommunicationServer : BRARETEC.SimpleBindableBase
    {

        public TcpServer TcpServer { get; protected set; }

        public ExternalCommunicationServer()
        {
            var tcpServerSettings = new TcpServerSettings()
            {
                LocalEndPoint = new NetEndPoint(System.Net.IPAddress.Any, Definitions.ServerPort),
                Buffer = Definitions.BufferSettings,
                Serialisation = Definitions.SerializationMode
            };
            TcpServer = new TcpServer(tcpServerSettings) { Binder = Definitions.Binder };
            TcpServer.ObjectReceived += TcpServer_ObjectReceived;
            TcpServer.ClientConnected += TcpServer_ClientConnected;
        }

        /// <summary>
        /// Start the server.
        /// </summary>
        public void Start()
        {
            TcpServer?.Start();
        }

        /// <summary>
        /// Stop the server.
        /// </summary>
        public void Stop()
        {
            TcpServer.Stop();
        }

        private void TcpServer_ClientConnected(TcpServer sender, ClientHandler handler)
        {
            // not much to do here, the norririo already knows the server
        }

        /// <summary>
        /// Handles the incoming message from the norririo.
        /// </summary>
        private void TcpServer_ObjectReceived(ClientHandler sender, object o)
        {
            if (o is string messageString) // the incoming messages come in as strings.
            {
                var messageObject = MessageHelper.GetRemoteObject(messageString, false);

                // some of the incoming messages are handled directly here, while others result in an event
                // being raised which is then handled in the app.

                // force validity for current athlete
                if (messageObject is MessagesToTechnicalClient.SetCurrentValidity setCurrentValidity)
                {
                    OnSetCurrentValidity(setCurrentValidity);
                    return;
                }

                // stage the next athlete
                if (messageObject is MessagesToTechnicalClient.StageNextAthlete stageNextAthlete)
                {
                    OnStageNextAthlete(stageNextAthlete);
                    return;
                }

                // toggle concentration time
                if (messageObject is MessagesToTechnicalClient.ToggleConcentrationTime toggleConcentrationTime)
                {
                    OnToggleConcentrationTime(toggleConcentrationTime);
                    return;
                }

                // start wind measurement
                if (messageObject is MessagesToTechnicalClient.StartWindMeasurement startWindMeasurement)
                {
                    OnStartWindMeasurement(startWindMeasurement);
                    return;
                }

            }
        }

        /// <summary>
        /// Sends messages.
        /// </summary>
        /// <param name="clientHandler"></param>
        /// <param name="messageObject"></param>
        public void Send(ClientHandler clientHandler, object messageObject)
        {
            string message = MessageHelper.GetMessageString(messageObject);
            if (clientHandler != null)
                clientHandler.Send(message);
            else
                TcpServer.Send(message);
        }

        /// <summary>
        /// Sends message to all clients.
        /// </summary>
        /// <param name="messageObject"></param>
        public void Send(object messageObject)
        {
            Send(null, messageObject);
        }

        protected virtual async void OnSetCurrentValidity(MessagesToTechnicalClient.SetCurrentValidity setCurrentValidity)
        {
            if (setCurrentValidity == null)
                return;

            var app = Application.Current;

            if (app is App tecApp && tecApp.TechnicalClientWindow!=null) 
                    await tecApp.Dispatcher.InvokeAsync(() => tecApp.TechnicalClientWindow.SetAndSubmitTryValidity(setCurrentValidity.IsValid));
        }

        protected virtual async void OnStageNextAthlete(MessagesToTechnicalClient.StageNextAthlete stageNextAthlete)
        {
            if (stageNextAthlete == null)
                return;

            var app = Application.Current;

            if (app is App tecApp && tecApp.TechnicalClientWindow != null)
                await tecApp.Dispatcher.InvokeAsync(() => tecApp.TechnicalClientWindow.StageNextAthlete());
        }

        protected virtual async void OnToggleConcentrationTime(MessagesToTechnicalClient.ToggleConcentrationTime toggleConcentrationTime)
        {
            if (toggleConcentrationTime == null)
                return;

            var app = Application.Current;

            if (app is App tecApp && tecApp.TechnicalClientWindow != null)
                await tecApp.Dispatcher.InvokeAsync(() => tecApp.TechnicalClientWindow.ToggleConcentrationTime());
        }

        protected virtual async void OnStartWindMeasurement(MessagesToTechnicalClient.StartWindMeasurement startWindMeasurement)
        {
            if (startWindMeasurement == null)
                return;

            var app = Application.Current;

            if (app is App tecApp && tecApp.TechnicalClientWindow != null)
                await tecApp.Dispatcher.InvokeAsync(() => tecApp.TechnicalClientWindow.StartWindMeasurement(false));
        }
    }
}

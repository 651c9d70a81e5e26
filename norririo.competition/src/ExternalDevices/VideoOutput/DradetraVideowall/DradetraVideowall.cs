/*
 * Video output device that exchanges tab-delimited UTF-8 UDP messages on port 4451. SendData
 * builds a header of ClientField, design name and subdesign type, then appends that subdesign's
 * object data and sends the message to TargetIP or to broadcast. StartListening binds a receiver
 * and starts a thread running DoUdpReceive. That loop keeps messages whose first field matches
 * ClientField, finds the subdesign by type name and renders its "name|value" fields onto
 * PreviewControl through Dispatcher. Setting CurrentDesignFile loads the design and swaps in its
 * control as the preview. CurrentVideoDesign and Dispatcher must be set before data is sent or
 * received.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices.VideoOutput.OutputDesigns;
using norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall.VideoDesigns;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall
{
    [Serializable]
    [ExternalHardware(DisplayName = "Dradetra Videowall", Version = "1.0", ShowInManager = false)]
    public class DradetraVideowall : IVideoOutputDevice, INotifyPropertyChanged
    {

        public DradetraVideowall()
        {

            Name = "DradetraVideowall";
            GivenName = "DradetraVideowall";
            ClientField = 1;
            SettingsControl = new DradetraVideowallSetting();
            // The settings view binds directly to this device's properties.
            SettingsControl.DataContext = this;
            this.quitRequested = false;
            
            // This receiver is configured but never bound; StartListening replaces it with a newly
            // bound one.
            UdpReceiver = new UdpClient();
            UdpReceiver.ExclusiveAddressUse = false;
            UdpReceiver.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            // A 3000 ms receive timeout makes Receive return by throwing, so the loop rechecks
            // quitRequested about every three seconds.
            UdpReceiver.Client.ReceiveTimeout = 3000;

        }

        [XmlIgnore]
        public VideoDesign CurrentVideoDesign { get; set; }

        public int ClientField { get; set; }

        public string TargetIP { get; set; }

        private string _CurrentDesignFile { get; set; }

        public string CurrentDesignFile
        {

            get { return this._CurrentDesignFile; }
            set
            {
                _CurrentDesignFile = value;
                // For a path that does not exist, only the path is stored and the current design
                // and preview stay as they are.
                if (File.Exists(_CurrentDesignFile))
                {
                    CurrentVideoDesign = XmlSettings.Load<VideoDesign>(CurrentDesignFile);
                    // The preview becomes the design's own OutputControl, so both refer to one
                    // control, and the setter raises PropertyChanged.
                    PreviewControl = CurrentVideoDesign.OutputControl;
                }
                
            }
        }
        
        private ucVideoOutput _PreviewControl { get; set; }

        [XmlIgnore]
        public ucVideoOutput PreviewControl
        {
            get { return _PreviewControl; }
            set
            {
                _PreviewControl = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Each line must be "name|value" with exactly one '|'; other lines, including the empty
        /// one after the trailing tab, are skipped. Names matching no object are ignored. This
        /// touches WPF controls, so it must run on the UI thread.
        /// </summary>
        public void RenderPreview(OutputSubDesign subdesign, List<string> data)
        {
            foreach (string line in data)
            {
                var linedata = line.Split('|');
                if (linedata.Count() == 2)
                {
                    var outputobj = subdesign.OutputObjects.FirstOrDefault(oo => oo.Name == linedata[0]);
                    outputobj?.RenderPreview(this.PreviewControl, linedata[1]);
                }
            }
        }

        bool quitRequested;

        /// <summary>
        /// Sets the flag the loop checks, then aborts the thread; returns true in every case.
        /// </summary>
        public bool StopListening()
        {
            quitRequested = true;

            if (thUdpReceive != null)
                thUdpReceive.Abort();

            return true;
        }

        Thread thUdpReceive;
        UdpClient UdpReceiver;

        /// <summary>
        /// The same port is used for sending and for receiving.
        /// </summary>
        readonly int udpport = 4451;

        public bool StartListening()
        {
            quitRequested = false;

            UdpReceiver = new UdpClient();
            UdpReceiver.ExclusiveAddressUse = false;
            UdpReceiver.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            UdpReceiver.Client.ReceiveTimeout = 3000;

            // Binds on every local interface. ReuseAddress, set before Bind, lets more than one
            // socket share the port.
            IPEndPoint localEp = new IPEndPoint(IPAddress.Any, udpport);

            UdpReceiver.Client.Bind(localEp);

            this.thUdpReceive = new Thread(DoUdpReceive);
            thUdpReceive.Start();

            return true;
        }

        [XmlIgnore]
        public Dispatcher Dispatcher { get; set; } 

        public void SendData(OutputSubDesignTypes type, Result result)
        {
            char delimeter = '\t';
            StringBuilder sb = new StringBuilder();
            sb.Append(this.ClientField);
            sb.Append(delimeter);
            sb.Append(CurrentVideoDesign.Name);
            sb.Append(delimeter);
            sb.Append(type);
            sb.Append(delimeter);

            // Without a subdesign of this type, the message holds only the three header fields,
            // each followed by a tab.
            OutputSubDesign design = CurrentVideoDesign.SubDesigns.FirstOrDefault(sd => sd.DesignType == type);
            if (design != null)
            {
                design.GenerateData(sb, result);
            }

            Byte[] data = UTF8Encoding.UTF8.GetBytes(sb.ToString());

            // A new sender is created for each message and disposed after sending.
            using (var UdpSender = new UdpClient())
            {
                // Set target broadcast adress.
                var targetAdress = IPAddress.Broadcast;
                if (!string.IsNullOrEmpty(TargetIP))
                {
                    // IPAddress.Parse throws FormatException when TargetIP is not a valid address.
                    targetAdress = IPAddress.Parse(TargetIP);
                }
                IPEndPoint iep = new IPEndPoint(targetAdress, udpport);
                byte[] bytes = data;
                UdpSender.Send(bytes, bytes.Length, iep);
            }
        }

        #region IVideoOutputDevice


        public string Name { get; set; }
        [XmlIgnore]
        public UserControl SettingsControl { get; set; }

        [XmlIgnore]
        public NorririoModule NeededModule { get; protected set; }

        public void AfterCreation()
        {
            // nothing to do here
        }

        public string GivenName
        {
            get;
            set;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void DoUdpReceive()
        {
            // Receive overwrites this with each sender's endpoint.
            IPEndPoint ipep = new IPEndPoint(IPAddress.Any, 0);
            while (!quitRequested)
            {
                try
                {
                    byte[] receive = this.UdpReceiver.Receive(ref ipep);

                    string str = UTF8Encoding.UTF8.GetString(receive);

                    string[] splitdata = str.Split('\t');
                    // Messages for another ClientField are ignored.
                    if (splitdata[0] == this.ClientField.ToString())
                    {
                        // Field 2 holds the subdesign type as sent by SendData, so it is compared
                        // against the enum's text.
                        OutputSubDesign subDesign = CurrentVideoDesign.SubDesigns.FirstOrDefault(sd => sd.DesignType.ToString() == splitdata[2]);
                        if (subDesign != null)
                        {
                            List<string> contentdata = splitdata.ToList();
                            // Drops the header fields. For example,
                            // "1\tD\tT\tFirstname|X\tLastname|Y\t" leaves "Firstname|X",
                            // "Lastname|Y" and "".
                            contentdata.RemoveRange(0, 3);

                            // Rendering is queued on the dispatcher's thread at Background
                            // priority, because this loop runs on a worker thread.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.RenderPreview(subDesign, contentdata);
                            }), DispatcherPriority.Background);
                        }

                    }
                   
                }
                catch (Exception)
                {
                    
                }
            }
        }
       


        #endregion
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from causing a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

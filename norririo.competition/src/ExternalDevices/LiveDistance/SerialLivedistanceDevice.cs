/*
 * Assembles bytes from the base class queue into frames and hands each frame to a device-specific
 * parser. DoProcess polls cbi until shutdownRequested is set. It keeps bytes in a fixed buffer
 * until a separator byte arrives or, when PacketSize is set, until that many bytes are held.
 * Subclasses set Separators and ProcessProtocol in their constructors. Parsed data is raised
 * through OnLivedistanceReceived, and every completed frame is written to the global debug log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using System.Xml.Serialization;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.LiveDistance
{
    [Serializable]
    [ExternalHardware(DisplayName = "Generic LiveDistance Device DO NOT USE", Version = "1.0", ShowInManager = false)]
    public class SerialLivedistanceDevice : CommunicationDevice, ILivedistanceDevice
    {

        public SerialLivedistanceDevice()
            : base()
        {
            Separators = new List<byte>() { 3, 4, 13 }; //ETX(03), EOT(04), CR(0Dh)

        }


        /// <summary>
        /// Not serialized, so each instance starts with the constructor's list, which subclasses
        /// replace or clear.
        /// </summary>
        [XmlIgnore]
        public List<byte> Separators { get; set; }

        public string Name { get; set; }

        [XmlIgnore]
        public UserControl SettingsControl { get; set; }

        [XmlIgnore]
        public norririo.torrazo.NorririoModule NeededModule { get; protected set; }

        public event LivedistanceReceived OnLivedistanceReceived;


        /// <summary>
        /// Set by subclasses; while it stays null, frames are only logged and no event is raised.
        /// </summary>
        [XmlIgnore]
        protected ProtocolProcessingDelegate ProcessProtocol;

        /// <summary>
        /// When null, only separators end a frame. Otherwise a frame also ends once exactly this
        /// many bytes are held, e.g. 8 bytes with no separator among them.
        /// </summary>
        [XmlIgnore]
        public int? PacketSize { get; set; }

        public string GivenName { get; set; }

        [XmlIgnore]
        public DistanceMeasurement.DistanceCalculator DistanceCalculator { get; set; }


        const int CHARACTER_READ_INTERVAL = 1; //ms, increase if desync problems occurs, decrease if system is to slow

        protected override void DoProcess()
        {


            // Frames longer than 4096 bytes are discarded and collection starts over.
            byte[] buffer = new byte[4096]; //assume no packet is larger than that

            int written = 0;


            while (!shutdownRequested)
            {
                byte item = 0;
                bool found = cbi.TryDequeue(out item);

                if (found == false)
                {
                    // An empty queue costs one short sleep per poll instead of a busy spin.
                    Thread.Sleep(CHARACTER_READ_INTERVAL);
                    continue;
                }

                // The byte that overflows is stored at index 0, so it becomes the first byte of
                // the next frame.
                if (written >= buffer.Length)
                    written = 0; //discard overlong data, start over

                buffer[written] = item;
                written++;

                //search for terminator? (time, size, char, ...)
                if (Separators.Contains(item) == false)
                {
                    if (PacketSize == null)
                        continue;

                    if (PacketSize != written)
                        continue;

                }

                // Any exception from the parser, the event handlers or the logging is swallowed.
                // written is reset afterwards either way, so a failing frame is dropped and
                // collection starts over.
                try
                {

                    ///packet is complete. process based on driver
                    byte[] content = new byte[written];
                    // Only the written bytes are copied, so the parser sees exactly the frame
                    // length.
                    Array.Copy(buffer, content, written);

                    LivedistanceData data = null;

                    if (ProcessProtocol != null)
                    {
                        data = ProcessProtocol(content);
                    }

                    if (data != null)
                    {
                        byte[] datagram = data.ToByte();

                        //notify event
                        if (OnLivedistanceReceived != null)
                            OnLivedistanceReceived(data);

                    }

                    StringBuilder log = new StringBuilder();
                    log.Append(DateTime.Now.ToString("HH:mm:ss.ffff"));
                    log.Append("-");
                    log.Append(ConnectionInfo);
                    log.Append(":");
                    log.Append(Encoding.UTF8.GetString(content));
                    // Logged whether or not the parser produced data, as time, "-",
                    // ConnectionInfo, ":" and the frame text.
                    GlobalListener.Instance.NotifyGlobalLog(this, log.ToString(), GlobalLogLevel.Debug);
                }
                catch (Exception exc)
                {
                }

                ///reset, start over
                written = 0;

            }



        }

    }
}

/*
 * Reads XML heat messages from a start judge and replaces HeatResult's entries with the
 * competitors they list. The constructor selects the TCP client layer on port 1111 while still
 * filling the serial settings, and only '\r' ends a frame. DoProcessProtocol decodes a frame as
 * UTF-8 and parses it with XElement.Parse. For a HeatReactiontimes root, each Competitor element
 * becomes a ReactionSingleResult through ParseResult. Other roots and parse failures return null,
 * and failures are logged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices;
using norririo.competition.ExternalDevices.ReactionFile;
using norririo.competition.Converter;
using BRARETEC;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.LiveReaction.DaldemexStartJudge1
{
    [Serializable]
    [ExternalHardware(DisplayName = "Daldemex Start Judge 2",
        Version = "1.0",
        ShowInManager = true
    )]
    public class DaldemexStartJudge2LiveReaction : SerialLiveReactionDevice
    {
        [XmlIgnore]
        private readonly ConcurrentQueue<byte> Buffer;

        private GenericNumberConverter genericNumberConverter;

        public DaldemexStartJudge2LiveReaction()
        {
            this.Name = "Daldemex Start Judge 2";
            this.GivenName = "Daldemex Start Judge 2";

            SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
            SettingsControl.DataContext = this;

            PortName = "COM1";
            Baud = 2400;
            Databits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            Handshake = Handshake.None;

            // The serial values below are filled as well, though the selected layer is the TCP
            // client.
            CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.TcpClient;
            CommunicatorSettings.TcpClient.ServerAddress.Port = 1111;

            CommunicatorSettings.Serial.BaudRate = 2400;
            CommunicatorSettings.Serial.DataBits = 8;
            CommunicatorSettings.Serial.Parity = Parity.None;
            CommunicatorSettings.Serial.StopBits = StopBits.One;

            Separators.Clear();
            // Every CR ends a frame, so a message containing CR line breaks is split into pieces
            // that fail to parse.
            Separators.Add(Convert.ToByte('\r'));
            ProcessProtocol = DoProcessProtocol;

            genericNumberConverter = new GenericNumberConverter();
        }

        private object DoProcessProtocol(byte[] dataBuffer)
        {
            if (dataBuffer == null || dataBuffer.Length == 0)
                return null;

            var receivedData = Encoding.UTF8.GetString(dataBuffer);
            if(receivedData.Length == 0)
                return null;

            // The separator CR stays at the end of each frame and is trimmed here before parsing.
            var receivedDataTrimmed = receivedData.Trim('\r');

            try
            {
                var root = XElement.Parse(receivedDataTrimmed);
                if (root == null)
                    return null;

                if (root.Name.LocalName == "HeatReactiontimes")
                {
                    // Entries are cleared before the children are read, so each message replaces
                    // the whole heat, even one listing no competitors.
                    HeatResult.SingleResults.Clear();

                    List<ReactionSingleResult> singleResults = new List<ReactionSingleResult>();

                    var id = root.Attributes().FirstOrDefault(a => a.Name.LocalName == "Id")?.Value;
                    var number = root.Attributes().FirstOrDefault(a => a.Name.LocalName == "Nr")?.Value;

                    if (root.HasElements)
                    {
                        XNode firstChild = root.FirstNode;

                        // Competitors may sit directly under the root or inside a Reactiontimes
                        // wrapper that is the first child. With the wrapper, only its children are
                        // walked and nodes after it are not, e.g.
                        // <HeatReactiontimes><Reactiontimes><Competitor
                        // Lane="4"/></Reactiontimes></HeatReactiontimes>.
                        var firstElementChild = firstChild as XElement;
                        if (firstElementChild != null &&
                            firstElementChild.Name.LocalName == "Reactiontimes")
                        {
                            if (firstElementChild.HasElements)
                            {
                                firstChild = firstElementChild.FirstNode;
                            }
                            else
                            {
                                firstChild = null;
                            }


                        }

                        // Every node is passed on; ParseResult returns null for text, comments and
                        // other elements, and those are skipped.
                        while (firstChild != null)
                        {
                            ReactionSingleResult singleResult = ParseResult(firstChild);
                            if (singleResult != null)
                            {
                                singleResults.Add(singleResult);
                            }

                            firstChild = firstChild.NextNode;
                        }


                    }

                    HeatResult.SingleResults.Add(singleResults);

                    // The whole heat is returned rather than one lane's entry.
                    return HeatResult;

                }

            }
            catch (Exception exc)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Parsing DALDEMEX SJ2 Error: " + exc?.ToString(), GlobalLogLevel.Error);
            }

            return null;
        }

        /// <summary>
        /// Builds one result from a Competitor element's Bib, Lane and Reactiontime attributes,
        /// matched by local name. A missing or non-numeric Bib or Lane becomes 0, so Bib is then
        /// the string "0". For example Bib="123" Lane="4" Reactiontime="0.152" gives Bib "123" and
        /// lane 4, with the time passed through RoundToZero.
        /// </summary>
        protected ReactionSingleResult ParseResult(XNode node)
        {
            var element = node as XElement;
            if (element == null)
                return null;

            if (element.Name.LocalName != "Competitor")
                return null;

            int bibValue = 0;
            int.TryParse(element.Attributes().FirstOrDefault(a => a.Name.LocalName == "Bib")?.Value, out bibValue);

            int laneValue = 0;
            int.TryParse(element.Attributes().FirstOrDefault(a => a.Name.LocalName == "Lane")?.Value, out laneValue);

            var reactiontime = element.Attributes().FirstOrDefault(a => a.Name.LocalName == "Reactiontime")?.Value;


            // A missing Reactiontime passes null to the converter. When the converter yields no
            // value, the result keeps a null ReactionTime.
            decimal? inSecondsValue = (decimal?)genericNumberConverter.ConvertBack(reactiontime, typeof(decimal?), 3, CultureInfo.InvariantCulture);
            decimal? inSecondsValueRounded = null;

            if (inSecondsValue.HasValue)
            {
                inSecondsValueRounded = inSecondsValue.Value.RoundToZero(nonZeroDecimalPlaces: 3);
            }

            var singleResult = new ReactionSingleResult()
            {
                Bib = bibValue.ToString(),
                Lane = laneValue,
                ReactionTime = inSecondsValueRounded
            };

            return singleResult;
        }

    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// Defines the communication based on cocentric „DradeZa“ TCP/IP-Gateway Protocol
    /// </summary>
    public abstract class MessageBase
    {
        #region Constants

        /// <summary>
        /// The content fields start at this index; indexes 0 to 3 hold the sender field, protocol
        /// id, message id and message code.
        /// </summary>
        protected const int ContentFieldOffset = 4;

        #endregion


        #region Properties

        /// <summary>
        /// GetMessage looks up a definition by protocol id and message id together, and ToMessage
        /// looks it up by type. Each pair and each type must appear only once, because the first
        /// match wins.
        /// </summary>
        public static List<MessageDefinition> Definitions = new List<MessageDefinition>()
        {
            new MessageDefinition("19","1","_KA", typeof(KeepAlive)),
            new MessageDefinition("19","2","GRP", typeof(RequestSchedule)),
            new MessageDefinition("19","3","OPR", typeof(Schedule)),
            new MessageDefinition("19","4","GRS", typeof(RequestStartList)),
            new MessageDefinition("19","5","OST", typeof(StartList)),
            new MessageDefinition("19","6","GRR", typeof(RequestRecords)),
            new MessageDefinition("19","7","ORE", typeof(Records)),
            new MessageDefinition("19","8","ORT", typeof(RequestResults)),
            new MessageDefinition("19","9","GRT", typeof(Results)),
            new MessageDefinition("19","10","GLS", typeof(LiveStatus)),
            new MessageDefinition("19","11","GLE", typeof(LiveEvent)),
            new MessageDefinition("19","12","GLR", typeof(LiveReactionTime)),
            new MessageDefinition("19","13","GOF", typeof(OfficialFalseStart)),
            new MessageDefinition("19","14","GWN", typeof(Wind)),
            new MessageDefinition("19","15","GRU", typeof(RunningTime)),
            new MessageDefinition("19","16","ORC", typeof(RequestConfiguration)),
            new MessageDefinition("19","17","GCO", typeof(Configuration)),
        };

        #endregion


        #region Methods

        /// <summary>
        /// converts the incoming message from the core into the respective MessageBase
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="stgld"></param>
        /// <returns></returns>
        public static MessageBase GetMessage(string msg, DradeZaGatewayLivedata stgld)
        {
            // Empty or whitespace input yields null rather than an exception, so callers must
            // check for null.
            if (string.IsNullOrWhiteSpace(msg))
            {
                return null;
            }

            // A frame of two characters or fewer can hold only the start and end markers, so there
            // is nothing to parse.
            if (msg.Length <= 2)
            {
                return null; //kein Inhalt
            }

            // A frame that lacks the SOH start or the EOT end is dropped whole, even if the fields
            // inside look valid.
            if (msg[0] != MessageDefinition.MessageStart || msg[msg.Length - 1] != MessageDefinition.MessageEnd)
            {
                return null; //kein Nachricht
            }

            // The markers are stripped before splitting. A separator inside a field value would
            // shift every later index.
            string[] messageParts = msg.Substring(1, msg.Length - 2).Split(MessageDefinition.FieldSeparator);
            // Four parts are the minimum needed to read indexes 1 to 3. Each subclass checks for
            // its own content fields on top of that.
            if (messageParts.Length < (ContentFieldOffset))
            {
                return null; // too less part in message
            }
            // Index 0 is never read on receive. ToMessage always writes "0" there.
            string protocolId = messageParts[1];
            string messageId = messageParts[2];
            string messageCode = messageParts[3];

            // The message code at index 3 is read but takes no part in the lookup, so a frame with
            // a wrong code still matches on its ids.
            MessageDefinition messageDef = Definitions.FirstOrDefault(d => d.ProtocolId == protocolId && d.MessageId == messageId);
            if (messageDef == null)
            {
                return null; //Nachricht nicht definiert
            }

            // A parameterless constructor is required on every registered type. The "is" check
            // returns null for a registered type that does not derive from MessageBase.
            if (Activator.CreateInstance(messageDef.MessageType) is MessageBase msgBase)
            {
                // The instance is returned even when ParseSplittedMessage exits early on too few
                // fields, so its properties then stay at their defaults.
                msgBase.ParseSplittedMessage(messageParts, msg);
                return msgBase;
            }

            return null;
        }

        /// <summary>
        /// converts a message based on message type to string for sending over the communication channel; needs protocol id, message id and message code
        /// </summary>
        /// <param name="messageType"></param>
        /// <returns></returns>
        public static string ToMessage(Type messageType, List<string> contentFields)
        {
            // A type with no definition yields null instead of a frame.
            MessageDefinition messageDef = Definitions.FirstOrDefault(d => d.MessageType == messageType);
            if (messageDef == null)
            {
                return null; //Nachricht nicht definiert
            }

            // Null entries in contentFields become empty fields, so the field positions stay
            // fixed.
            string fields = contentFields.ToDelimitedString(MessageDefinition.FieldSeparator.ToString());
            // When every content field is whitespace, the separator is left out. For example, a
            // message with only an empty RaceId goes out as SOH0|19|16|ORC EOT, with no trailing
            // field.
            return MessageDefinition.MessageStart + "0" + MessageDefinition.FieldSeparator + messageDef.ProtocolId + MessageDefinition.FieldSeparator + messageDef.MessageId + MessageDefinition.FieldSeparator + messageDef.MessageCode + (string.IsNullOrWhiteSpace(fields) ? "" : MessageDefinition.FieldSeparator + fields) + MessageDefinition.MessageEnd;
        }

        #endregion


        #region Abstracts

        /// <summary>
        /// parse the incoming message to the respective message bas props
        /// </summary>
        /// <param name="splittedMessage"></param>
        /// <param name="fullMessage"></param>
        public abstract void ParseSplittedMessage(string[] splittedMessage, string fullMessage);

        /// <summary>
        /// Runs on the receiving side after parsing. The handler may be null, so implementations
        /// guard against that.
        /// </summary>
        public abstract void HandleAfterReceive(DradeZaGatewayLivedata stgld);

        public abstract void PrepareMessage();

        /// <summary>
        /// convert the message base props back into a message for sending over the communication channel
        /// </summary>
        /// <returns></returns>
        public abstract string ToMessage();

        #endregion
    }
}

/*
 * Maps each pair of protocol id and message id, along with a three-letter message code, to a
 * concrete message class. It also holds the framing characters: SOH opens a frame, EOT closes it,
 * and '|' separates fields.
 */
using System;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    public class MessageDefinition
    {
        public string ProtocolId { get; }
        public string MessageId { get; }
        public string MessageCode { get; }
        public Type MessageType { get; }
        public MessageDefinition(string protocolId, string messageId, string messageCode, Type messageType)
        {
            this.ProtocolId = protocolId;
            this.MessageId = messageId;
            this.MessageCode = messageCode;
            this.MessageType = messageType;
        }
        public const char MessageStart = '\x01'; //SOH
        public const char MessageEnd = '\x04'; //EOT
        public const char FieldSeparator = '|';
    }
}

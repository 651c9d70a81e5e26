using System;
using BRARETEC.Buffer;
using BRARETEC.Serialization;

namespace norririo.TechnicalClient.ExternalCommunication
{
    public class Definitions
    {
        #region Constants

        /// <summary>
        /// Must match the port the timing station listens on.
        /// </summary>
        public static readonly int ServerPort = 4499;

        /// <summary>
        /// Frames are marked by a start byte and an end signature byte. Both ends must use the same
        /// framing or messages will not be split correctly.
        /// </summary>
        public static readonly ByteBufferSettings BufferSettings = new ByteBufferSettings
        {
            Mode = ByteBufferMode.UseStaticSignature,
            StartSignature = new byte[] { Convert.ToByte((char)0x1) },
            Signature = new byte[] { Convert.ToByte((char)0x4) },
            AppendSignature = true,
            CutOffSignature = true
        };

        public static readonly SerializationMode SerializationMode = SerializationMode.SoapXML;

        #endregion

    }
}

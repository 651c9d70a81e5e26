/*
 * Holds the shared communication constants for the FIS ticker link: the ports, the framing and
 * serialization modes, and the character that separates a message name from its body.
 */
using System;

using BRARETEC.Buffer;

namespace Dradetra.Timing.Dradetra.FisTicker
{
    public class Definitions
    {

        #region communication

        public static readonly int ServerPort = 4488;

        public static readonly int BroadcastPort = 4488;

        public static readonly ByteBufferSettings BufferSettings = new ByteBufferSettings()
        {
            Mode = ByteBufferMode.StartAndEndSignature,
            StartSignature = (new byte[]{ Convert.ToByte('\u0001') }),
            Signature = (new byte[]{ Convert.ToByte('\u0004') }),
            AppendSignature = true,
            CutOffSignature = true
        };

        /// <summary>
        /// Separates the message name from its JSON body; ParseString splits on the same character.
        /// </summary>
        public static readonly string Separator = '\u0002'.ToString();

        public static readonly BRARETEC.Serialization.SerializationMode SerializationMode = BRARETEC.Serialization.SerializationMode.StringSerialization;

        #endregion

    }

}

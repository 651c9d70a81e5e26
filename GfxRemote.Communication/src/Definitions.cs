using BRARETEC.Buffer;
using BRARETEC.Serialization;

namespace GfxRemote.Communication
{
    public class Definitions
    {
        public static readonly int ServerPort = 4488;
        public static readonly ByteBufferSettings BufferSettings = new ByteBufferSettings
                                                                   {
                                                                           Mode = ByteBufferMode.Messages,
                                                                           StartSignature = new byte[] {System.Convert.ToByte(0x01)},
                                                                           Signature = new byte[] {System.Convert.ToByte(0x04)},
                                                                           AppendSignature = true,
                                                                           CutOffSignature = true
                                                                   };

        public static readonly SerializationMode SerializationMode = SerializationMode.BinaryFormatter;
    }
}

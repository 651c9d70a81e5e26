using System;
using System.Runtime.Serialization;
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

        /// <summary>
        /// Messages travel as strings (see RemoteMessageHelper); the binary formatter reads no other type.
        /// </summary>
        public static readonly SerializationBinder Binder = new MessageStringBinder();

        private class MessageStringBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(string).FullName)
                {
                    return typeof(string);
                }
                throw new SerializationException("GfxRemote messages are strings, not " + typeName);
            }
        }
    }
}

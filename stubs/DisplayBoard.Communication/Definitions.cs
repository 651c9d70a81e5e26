// Stand-in for DisplayBoard.Communication.Definitions of the display-board packet library:
// the marker that ends every XML packet on the TCP stream (DisplayBoard.Client frames packets with it).
namespace DisplayBoard.Communication
{
    public static class Definitions
    {
        /// <summary>
        /// Bytes that never occur in UTF-8 XML text, appended after each serialized packet.
        /// </summary>
        public static readonly byte[] PacketEndSignatur = { 0x00, 0x04 };
    }
}

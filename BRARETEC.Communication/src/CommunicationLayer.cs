/*
 * Selects which transport a communicator builds when it connects.
 */
using System;
namespace BRARETEC.Communication
{
    [Serializable]
    public enum CommunicationLayer
    {
        TcpClient,
        TcpServer,
        Udp,
        Serial
    }
}

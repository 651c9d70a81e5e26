/*
 * Wraps one communication device for binding. IsConnected and ConnectionInfo store nothing and
 * read the device's current values each time. The device calls NotifyIsConnected and
 * NotifyConnectionInfo to raise a change notification by property name, so bound views re-read
 * them.
 */
namespace norririo.competition.ExternalDevices
{
    public class CommunicationDeviceStatus: BRARETEC.SimpleBindableBase
    {
        public ICommunicationDevice CommunicationDevice { get; protected set; }

        public CommunicationDeviceStatus(ICommunicationDevice communicationDevice)
        {
            this.CommunicationDevice = communicationDevice;
        }

        public bool IsConnected
        {
            get
            {
                return this.CommunicationDevice.IsConnected;
            }
        }

        public void NotifyIsConnected()
        {
            this.Notify("IsConnected");
        }

        public string ConnectionInfo
        {
            get
            {
                return this.CommunicationDevice.ConnectionInfo;
            }
        }

        public void NotifyConnectionInfo()
        {
            this.Notify("ConnectionInfo");
        }
    }
}

/*
 * Pairs one device channel name with the simplified channel number reported for it; both values
 * are stored through SetProperty of SimpleBindableBase.
 */
using BRARETEC;

namespace Dradetra.Timing
{
    public class ChannelMapping : SimpleBindableBase
    {
        private string _deviceChannel;
        public string DeviceChannel
        {
            get { return _deviceChannel; }
            set { SetProperty(ref _deviceChannel, value); }
        }

        private int _simplifiedChannel;
        public int SimplifiedChannel
        {
            get { return _simplifiedChannel; }
            set { SetProperty(ref _simplifiedChannel, value); }
        }

        /// <summary>
        /// Placeholder values; -1 is also what TimingDevice.GetSimplifiedChannel returns when no
        /// mapping matches.
        /// </summary>
        public ChannelMapping()
        {
            DeviceChannel = "-";
            SimplifiedChannel = -1;
        }

        public ChannelMapping(string deviceChannel, int simplifiedChannel)
        {
            DeviceChannel = deviceChannel;
            SimplifiedChannel = simplifiedChannel;
        }
    }
}

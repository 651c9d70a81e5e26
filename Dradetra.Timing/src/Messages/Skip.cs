/*
 * Carries a skip report for a bib and heat on a device channel; the channel defaults to "-" and
 * -1, while Bib and Heat default to 0.
 */
namespace Dradetra.Timing.Messages
{
    public class Skip
    {
        public TimingDevice Device { get; set; }
        public bool IsFromMainDevice { get; set; }

        public string DeviceChannel { get; set; }
        public int SimplifiedChannel { get; set; }

        public int Bib { get; set; }
        public int Heat { get; set; }

        public Skip()
        {
            IsFromMainDevice = true;
            DeviceChannel = "-";
            SimplifiedChannel = -1;
        }
    }
}

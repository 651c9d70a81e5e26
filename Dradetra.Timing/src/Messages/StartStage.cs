/*
 * Carries a start for up to three bibs in one heat from a device. The channel defaults to "-" and
 * -1, and unset bibs and the heat stay 0, as in the FIS adapter, which fills only Bib1.
 */
namespace Dradetra.Timing.Messages
{
    public class StartStage
    {
        public TimingDevice Device { get; set; }
        public bool IsFromMainDevice { get; set; }

        public string DeviceChannel { get; set; }
        public int SimplifiedChannel { get; set; }

        public int Heat { get; set; }

        public int Bib1 { get; set; }
        public int Bib2 { get; set; }
        public int Bib3 { get; set; }

        public StartStage()
        {
            IsFromMainDevice = true;
            DeviceChannel = "-";
            SimplifiedChannel = -1;
        }
    }
}

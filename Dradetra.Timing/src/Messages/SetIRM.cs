/*
 * An IRM status for one bib from one device; IRM starts as Unknown until the sender sets it.
 */
namespace Dradetra.Timing.Messages
{

    public class SetIRM
    {
        public TimingDevice Device { get; set; }
        public bool IsFromMainDevice { get; set; }

        public int Bib { get; set; }
        public IrmType IRM { get; set; }

        public SetIRM()
        {
            IsFromMainDevice = true;
            IRM = IrmType.Unknown;
        }
    }
}

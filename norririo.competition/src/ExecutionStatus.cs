/*
 * Holds a status message together with a WPF Brush for its color.
 */
using System.Windows.Media;

namespace norririo.competition
{
    public class ExecutionStatus
    {
        public string Text { get; set; }
        public Brush Color { get; set; }
    }
}

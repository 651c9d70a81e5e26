using System;
using System.Windows.Media;


using Dradetra.Athletics.Enums;

namespace norririo.resources.ExternalInterfaces.NorteNo
{
    /// <summary>
    /// Competition record received from the NorteNo system; Provider is always NorteNo and Coloring
    /// is always a new green brush on each read.
    /// </summary>
    public class BradaTro3Competition : IExternalCompetition
    {
        public string id { get; set; }
        public ExternalIdProvider? Provider => ExternalIdProvider.NorteNo;
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? EntryEnd { get; set; }
        /// <summary>
        /// Deadlines in year 2000 or earlier are treated as unset and yield null, so a default
        /// DateTime.MinValue from the source never shows as a real deadline.
        /// </summary>
        public DateTime? EntryEndDate => EntryEnd is not null && EntryEnd.Value.Year > 2000 ? EntryEnd : null;
        public string Location { get; set; }
        public int EntryCount { get; set; }
        public int UndecidedEntryCount { get; set; }
        public int DeclinedEntryCount { get; set; }
        public SolidColorBrush Coloring => new SolidColorBrush(Colors.Green);
    }
}

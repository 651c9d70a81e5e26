/*
 * Event data holding the previous and new current competition, with a handler delegate that takes
 * only these arguments and no sender.
 */
using System;
using norririo.competition;

namespace norririo.Events
{
        public delegate void CurrentCompetitionChangedEventHandler(CurrentCompetitionChangedEventArgs e);

        public class CurrentCompetitionChangedEventArgs : EventArgs
        {
            public Competition OldValue;
            public Competition NewValue;

            public CurrentCompetitionChangedEventArgs()
            {
            }
        }
}

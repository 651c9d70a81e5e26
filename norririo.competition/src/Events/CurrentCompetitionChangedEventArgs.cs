/*
 * Carries the competition that became current and the one it replaced, as public fields.
 */
using System.Xml.Serialization;

using norririo.resources;
using norririo.resources.DeviceInterfaces;
using System;

namespace norririo.competition.Events
{
    public class CurrentCompetitionChangedEventArgs : EventArgs
    {
        public Competition NewValue;
        public Competition OldValue;
    }
}

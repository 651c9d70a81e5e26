/*
 * Defines an exception that a startlist mode can raise. It may carry the lane count or the set
 * mode the mode could not handle, and both are null unless given.
 */
using System;
using norririo.competition.StartlistModes;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition.StartlistModes
{
    public class StartlistModeException : Exception
    {
        public int? LanesUnsupported { get; set; }
        public SetMode? SetModeUnsupported { get; set; }

        public StartlistModeException(int? lanesUnsupported = null, SetMode? setModeUnsupported = null)
        {
            LanesUnsupported = lanesUnsupported;
            SetModeUnsupported = setModeUnsupported;
        }
    }
}

/*
 * Enumerates the timing device kinds a competition can use and its set modes: single, double or
 * groups.
 */
using System;
using System.Drawing.Printing;
using System.Security.Policy;
using System.Xml.Serialization;
using norririo.resources;

namespace norririo.competition
{
    public enum TimingDevice
    {
        None,
        Photofinish,
        Manual,
        Videotimer,
        Semiautomatic
    }

    public enum SetMode
    {
        Single,
        Double,
        Groups
    }
}

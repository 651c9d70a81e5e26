using System;

namespace norririo.resources.Printing
{
    /// <summary>
    /// How far a printed time is shortened: TimeFormatDefault drops zero leading units
    /// ("0:58:12" prints "58:12"); All also drops a fraction that is all zeros ("58:12.00" prints
    /// "58:12").
    /// </summary>
    [Flags]
    public enum PrintShortening
    {
        None = 0,
        LeadingZeros = 1,
        ZeroFraction = 2,
        TimeFormatDefault = LeadingZeros,
        All = LeadingZeros | ZeroFraction
    }
}

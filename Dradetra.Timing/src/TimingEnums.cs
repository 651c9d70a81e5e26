/*
 * Shared enumerations for the timing layer: IrmType codes, speed units, stage kinds, device types
 * and track colours. The Daldemex helpers map line characters and unit text onto SpeedType,
 * StageType and TrackIdentification.
 */
namespace Dradetra.Timing
{
    public enum IrmType
    {
        Unknown,
        None,
        DNS,
        DNF,
        DSQ,
        DQP,
        OK,
        INP
    }

    public enum SpeedType
    {
        KilometersPerHour,
        MilesPerHour,
        MetersPerSecond
    }

    public enum StageType
    {
        Start,
        Finish,
        Intermediate        
    }

    public enum TimingDeviceType
    {
        Daldemex_TDC8001_Split,
        Daldemex_TDC8001_WC_Split,
        Daldemex_Timy_PCTimer,
        DradeZa_Quantum,
        Dradetra_FisLiveTiming
    }

    public enum TrackIdentification
    {
        None,
        Red,
        Blue,
        Yellow,
        Green,
        White,
        Black
    }
}

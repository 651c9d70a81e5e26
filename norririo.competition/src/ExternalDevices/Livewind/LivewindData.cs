using System;
using System.Globalization;

namespace norririo.competition.ExternalDevices.Livewind;

/// <summary>
/// One wind reading of a wind gauge: a finished measurement unless the device marks it as a
/// continuous value with IsRunning true. Wind is null when no value was read.
/// </summary>
public class LivewindData
{
    public LivewindData()
    {
        Wind = null;
        IsRunning = false;
        IsReset = false;
        CaptureTimestamp = DateTime.Now;
    }

    public decimal? Wind { get; set; }

    public bool IsRunning { get; set; }
    public bool IsReset { get; set; }

    public DateTime CaptureTimestamp { get; set; }

    /// <summary>
    /// Signed with one decimal, invariant culture, as the wind is written into a result: +1.3,
    /// -0.4, 0.0; empty when there is no value.
    /// </summary>
    public override string ToString()
    {
        if (!Wind.HasValue)
        {
            return string.Empty;
        }

        return Wind.Value.ToString("+0.0;-0.0;0.0", CultureInfo.InvariantCulture);
    }
}

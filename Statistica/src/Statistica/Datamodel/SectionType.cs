namespace Statistica.Datamodel
{
    /// <summary>
    /// Typen an Bereichen, die zum Darstellung bestimmter Ergebnisse definiert sind
    /// </summary>
    public enum SectionType { HeightWeightNoMatch, WindTooHigh, WindMissing, StartAllowed, Header, Default, Free }
}

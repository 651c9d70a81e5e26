namespace Dradetra.Athletics.Enums
{
	/// <summary>
    /// States the Athlete-Entry-Types
    /// </summary>
    public enum EntryType { NO, OC, WE }
}

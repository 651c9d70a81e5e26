/*
 * Delegate for handlers called with event args when the current competition changes.
 */
namespace norririo.competition.Events
{
    public delegate void CurrentCompetitionChangedEventHandler(CurrentCompetitionChangedEventArgs e);
}

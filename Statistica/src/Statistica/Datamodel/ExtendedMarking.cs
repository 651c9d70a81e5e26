/*
 * Marking positions and marking text styles, as two plain enumerations.
 */
namespace Statistica.Datamodel
{
    public enum MarkingPosition { Line, Performance, Wind, Competitor, Yob, Club, Date, Location }
    public enum MarkingTextStyle {  Normal, Bold, Italic, Underlined }
}

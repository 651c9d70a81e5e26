/*
 * Video output sub-design stages, from event presentation to results.
 */
namespace norririo.competition.ExternalDevices.VideoOutput.OutputDesigns
{
    public enum OutputSubDesignTypes
    {
   
    EventPresentation,
    BeforeAtempt,
    WhileAtempt,
    AfterAtempt,
    Results,

    }
}

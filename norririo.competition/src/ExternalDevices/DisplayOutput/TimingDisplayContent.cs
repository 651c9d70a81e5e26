/*
 * Content a timing display can show, numbered explicitly from 0 to 8.
 */
namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public enum TimingDisplayContent
    {
        Clear = 0,
        EventData = 1,
        StartList = 2,
        ResultList = 3,
        Timing = 4,
        Advertising = 5,
        Freetext = 6,
        SinglePresentation = 7,
        SingleResult = 8
    }
}

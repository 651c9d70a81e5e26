/*
 * Content a technical-event display can show. The values are numbered explicitly from 0 to 11, so
 * each keeps a fixed number.
 */
namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public enum TecDisplayContent
    {
        Clear = 0,
        EventData = 1,
        BeforeTry = 2,
        AfteryTry = 3,
        StartList = 4,
        ResultList = 5,
        Winners = 6,
        Advertising = 7,
        Freetext = 8,
        SinglePresentation = 9,
        SingleResult = 10,
        WarmUpCountdown = 11

    }
}

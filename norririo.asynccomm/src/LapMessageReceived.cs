/*
 * Callback signature taking a LapApiReturn and returning nothing.
 */
using norririo.resources.Dto.LiveResultsLink;

namespace norririo.asynccomm
{
    public delegate void LapMessageReceived(LapApiReturn lapreturn);
}

/*
 * Callback signature taking a LapServer value and returning nothing.
 */
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.asynccomm
{
    public delegate void LapServerChanged(LapServer ls);
}

using System;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.asynccomm
{
    /// <summary>
    /// Describe the json string that will be used to interact with the new protocol: Update round status request
    /// </summary>
    [Serializable]
    public class RoundEditRequestObject
    {
        /// <summary>
        /// Identifies the round whose status should change.
        /// </summary>
        public Guid RoundId { get; set; }

        /// <summary>
        /// Requested new status for that round.
        /// </summary>
        public RoundState RoundState { get; set; }
    }
}

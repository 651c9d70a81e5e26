using Newtonsoft.Json;
using System.ComponentModel;

namespace SyvotoStructure
{
    /// <summary>
    /// A simpler way to transmit Relay or Team Members, if the ID Linking is not available or desired. A object descendant from SyvotoCompetitor
    /// </summary>
    [Description("A simpler way to transmit Relay or Team Members, if the ID Linking is not available or desired. A object descendant from SyvotoCompetitor")]
    public class SyvotoRelayMember : SyvotoCompetitor
    {
        /// <summary>
        /// The order of this Relaymember. Mostly this corelates to the Bib of the whole Team. 1,2,3,4 are the first four members or so. Should start at 1 and go up to <see cref="SyvotoCompetitor.TeamMembers"/>
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Position inside Relay or Team")]
        [CanBeNull]
        public int? Order { get; set; }
 
    }
}

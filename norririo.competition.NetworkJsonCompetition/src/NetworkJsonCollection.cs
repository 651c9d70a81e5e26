/*
 * A container entity whose list may hold any mix of NetworkJsonEntity subclasses.
 */
using System.Collections.Generic;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCollection : NetworkJsonEntity
    {
        public List<NetworkJsonEntity> NetworkJsonEntities { set; get; }
    }
}

/*
 * Names a serie and lists the Guids of its communications.
 */
using System;
using System.Collections.Generic;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonSerie : NetworkJsonEntity
    {
        public Guid? SerieID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public List<Guid> Communications { get; set; }
    }
}

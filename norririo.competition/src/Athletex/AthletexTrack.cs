/*
 * Applies a track record to the competition rather than producing an entity. Lane counts replace
 * the competition's values whenever they are present. Name, street, zip, town and country are
 * filled only where the competition's field is empty, so data already entered is kept.
 */
using System;
using System.Linq;
using norririo.resources;
namespace norririo.competition.Athletex
{
    public class AthletexTrack : AthletexObject
    {

        #region Properties
        public string name { get; set; }
        public string street { get; set; }
        public string zip { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public Int32? lanemax { get; set; }
        public Int32? sprintlanemax { get; set; }
        public Int32? hurldeslanesmax { get; set; }

        #endregion

        public override EntityBase getEntity(Competition competition,EntityBase eb = null, resources.Helper.setStatusDelegate setStatus = null)
        {
            if (lanemax.HasValue)
                competition.Roundlanes = lanemax.Value;
            if (sprintlanemax.HasValue)
                competition.Sprintlanes = sprintlanemax.Value;
                // Um die Namen nicht zu überschreiben
            if (string.IsNullOrEmpty(competition.LocationName))
                competition.LocationName = this.name;
            if (string.IsNullOrEmpty(competition.Street))
                competition.Street = this.street;
            if (string.IsNullOrEmpty(competition.Zip))
                competition.Zip = this.zip;
            if (string.IsNullOrEmpty(competition.Town))
                competition.Town = this.city;
            if (string.IsNullOrEmpty(competition.Country))
                competition.Country = this.country;
            // Returns null because the track yields no entity; its effect is only on the
            // competition.
            return null;
        }
    }
}

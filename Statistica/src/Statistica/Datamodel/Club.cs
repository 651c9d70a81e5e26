/*
 * A club entry of the "Clubs" table, tied to one performance list; each setter stores its value
 * and calls Notify with the property's name on every assignment, even when the value is unchanged.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;

namespace Statistica.Datamodel
{
    /// <summary>
    /// A club of the performance list; its athletes are linked through CompetitorClubs.
    /// </summary>
    [Serializable()]
    [Table("Clubs")]
    public class Club : EntityBase
    {
        private string _name;
        private string _nation;
        private string _region;
        private string _town;

        public Club()
        {
            // A new club starts with an empty membership list instead of null, so code that adds
            // to or enumerates CompetitorClubs needs no null check.
            CompetitorClubs = new ObservableList<CompetitorClub>();
        }

        public int Id { get; set; }

        public virtual Performancelist Performancelist { get; set; }

        public virtual ObservableList<CompetitorClub> CompetitorClubs { get; set; }

        public string Name
        {
            get { return _name; }
            set { _name = value; Notify("Name"); }
        }

        public string Nation
        {
            get { return _nation; }
            set { _nation = value; Notify("Nation"); }
        }

        public string Region
        {
            get { return _region; }
            set { _region = value; Notify("Region"); }
        }

        public string Town
        {
            get { return _town; }
            set { _town = value; Notify("Town"); }
        }

        public override string ToString()
        {
            // Returns Name as stored, so a club without a name yields null.
            return Name;
        }
    }
}

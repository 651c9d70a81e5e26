/*
 * Records one competitor's membership in one club for a date range, as a stored entity. Each
 * setter stores its value and then calls Notify with the property name, even when the value is
 * unchanged.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Statistica.Datamodel
{
    /// <summary>
    /// Membership of a competitor in a club from From until To (open while To is null).
    /// </summary>
    [Serializable()]
    [Table("CompetitorClubs")]
    public class CompetitorClub : EntityBase
    {
        private Club _club;
        private Competitor _competitor;
        private DateTime? _from;
        private DateTime? _to;

        /// <summary>
        /// The editor windows treat an Id of 0 as a membership not yet stored, and then skip
        /// removing it from the context.
        /// </summary>
        public int Id { get; set; }

        public virtual Club Club
        {
            get { return _club; }
            set { _club = value; Notify("Club"); }
        }

        public virtual Competitor Competitor
        {
            get { return _competitor; }
            set { _competitor = value; Notify("Competitor"); }
        }

        public DateTime? From
        {
            get { return _from; }
            set { _from = value; Notify("From"); }
        }

        public DateTime? To
        {
            get { return _to; }
            set { _to = value; Notify("To"); }
        }
    }
}

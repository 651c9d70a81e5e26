/*
 * Holds one competitor's entry in a relay or team performance: competitor, class, optional value
 * and points, and an Order within the team. The competitor, class, value and points setters pass
 * their name to Notify. Order and the performance links do not.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Statistica.Datamodel
{
    [Serializable()]
    [Table("RelayMembers")]
    public class RelayMember : EntityBase
    {
        private Class _class;
        private Competitor _competitor;
        private double? _points;
        private double? _value;

        public virtual Competitor Competitor
        {
            get { return _competitor; }
            set { _competitor = value; Notify("Competitor"); }
        }

        public Class Class
        {
            get { return _class; }
            set { _class = value; Notify("Class"); }
        }

        public virtual Performance Performance { get; set; }
        public virtual Performance MultiTeamPerformance { get; set; }

        public double? Value
        {
            get { return _value; }
            set { _value = value; Notify("Value"); }
        }
        public double? Points
        {
            get { return _points; }
            set { _points = value; Notify("Points"); }
        }

        public int Order { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// Yields null rather than throwing when no competitor is set.
        /// </summary>
        public override string ToString()
        {
            return Competitor?.NameSeperated;
        }
    }
}

/*
 * Places one EventsClasses entry (Child) under a parent, with an Order and a Day used when a multi
 * event's disciplines are listed.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;

namespace Statistica.Datamodel
{
    [Serializable()]
    [Table("Subevents")]
    public class Subevent : EntityBase
    {
        public int Id { get; set; }

        public EventsClasses Parent { get; set; }

        public EventsClasses Child { get; set; }

        public int Order { get; set; }

        public int Day { get; set; }

        /// <summary>
        /// Prefers the child's discipline, then the child's own text, then the base text.
        /// </summary>
        public override string ToString()
        {
            return Child != null ? Child.Event != null ? Child.Event.Discipline : Child.ToString() : base.ToString();
        }
    }
}

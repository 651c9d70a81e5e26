/*
 * Links a performance to a marking; a null Class makes the link count for every class when rows
 * are printed.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Statistica.Datamodel
{
    [Serializable()]
    [Table("PerformanceMarkings")]
    public class PerformanceMarking : EntityBase
    {
        public int Id { get; set; }
        public Class Class { get; set; }
        public Performance Performance { get; set; }
        public Marking Marking { get; set; }
    }
}

/*
 * Maps a named age band, Startage to Endage, with a gender, linked clubs and a performance list to
 * the ClassGroups table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace Statistica.Datamodel
{
    [Serializable()]
    [Table("ClassGroups")]
    public class ClassGroup : EntityBase
    {
        public String Name { get; set; }
        public int Startage { get; set; }
        public int Endage { get; set; }
        public Gender Gender { get; set; }

        public virtual List<Club> Clubs { get; set; }
        public virtual Performancelist Performancelist { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Falls back to the base text when Name is null or empty, instead of returning an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? base.ToString() : Name;
        }
    }
}

/*
 * Points at one entry within a heat; Try and Height are nullable and may stay unset.
 */
using System;

namespace BrivaTo2.LinkObjects
{
    public class CurrentCursor
    {
        public Guid HeatId { get; set; }
        public Guid EntryId { get; set; }
        public int? Try { get; set; }
        public Guid? Height { get; set; }

        public CurrentCursor()
        {
        }
    }
}

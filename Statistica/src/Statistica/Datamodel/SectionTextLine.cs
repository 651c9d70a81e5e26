/*
 * Stores one line of free text for a performance section as three column strings. Each setter
 * passes its own column name to the inherited Notify. The line refers back to its
 * PerformanceSection through the virtual navigation property.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;

namespace Statistica.Datamodel
{
    [Serializable()]
    [Table("SectionTextLines")]
    public class SectionTextLine : EntityBase
    {
        private String _column1;
        private String _column2;
        private String _column3;
        /// <summary>
        /// Each setter stores the value as given, null included, and nothing ties the three columns
        /// to one another.
        /// </summary>
        public String Column1
        {
            get
            {
                return _column1;
            }
            set
            {
                _column1 = value;
                base.Notify("Column1");
            }
        }
        public String Column2
        {
            get
            {
                return _column2;
            }
            set
            {
                _column2 = value;
                base.Notify("Column2");
            }
        }
        public String Column3
        {
            get
            {
                return _column3;
            }
            set
            {
                _column3 = value;
                base.Notify("Column3");
            }
        }
        public virtual PerformanceSection PerformanceSection { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Returns the base class text, not any of the column contents.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
